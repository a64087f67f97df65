using ReactiveUI;

namespace Plugin.Sdk.Wpf.ViewModels
{
    /// <summary>
    /// Screen of one plug-in window. View is that window, typed as object so that code which
    /// never opens a window does not load WPF.
    /// </summary>
    public class AppRouterScreen : IScreen
    {
        public RoutingState Router { get; } = new RoutingState();

        public object View { get; set; }
    }
}
