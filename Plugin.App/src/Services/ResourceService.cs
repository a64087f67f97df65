/*
 * Loads resources through the base Load as soon as it is constructed, and reports a light theme.
 */
using Plugin.Sdk.Wpf.Services;

namespace Plugin.App.Services
{
    public class ResourceService : BaseResourceService
    {
        public ResourceService()
        {
            Load();
        }

        protected override bool IsDarkTheme => false;
    }
}
