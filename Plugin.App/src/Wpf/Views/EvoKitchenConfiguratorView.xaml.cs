using System.Windows.Controls;

namespace Plugin.App.Wpf.Views
{
    /// <summary>
    /// Kitchen service settings form; its data context is EvoKitchenConfiguratorViewModel.
    /// </summary>
    public partial class EvoKitchenConfiguratorView : UserControl
    {
        public EvoKitchenConfiguratorView()
        {
            InitializeComponent();
        }
    }
}
