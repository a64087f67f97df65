using System;
using System.Windows;

namespace Plugin.Sdk.Wpf.Services
{
    /// <summary>
    /// Theme resources for the plug-in's windows; a window merges Resources into its own.
    /// </summary>
    public abstract class BaseResourceService
    {
        private static readonly Uri LightThemeUri = new Uri("/Plugin.App;component/src/Sdk/Wpf/Themes/Light.xaml", UriKind.Relative);

        public ResourceDictionary Resources { get; } = new ResourceDictionary();

        protected abstract bool IsDarkTheme { get; }

        /// <summary>
        /// Only the light set ships; with a dark theme the windows keep the system look.
        /// </summary>
        public void Load()
        {
            if (!IsDarkTheme)
                Resources.MergedDictionaries.Add((ResourceDictionary)Application.LoadComponent(LightThemeUri));
        }
    }
}
