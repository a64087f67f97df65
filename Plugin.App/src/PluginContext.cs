using Autofac;

namespace Plugin.App
{
    /// <summary>
    /// The plug-in's container, built by the start class. It lives in Plugin.App so that it wins
    /// over the host's PluginContext in files that import Resto.Front.Api.
    /// </summary>
    public static class PluginContext
    {
        public static IContainer Container { get; set; }
    }
}
