using System.Windows;
using System.Windows.Controls;
using OblaNix.Panel.ViewModel;
using OblaNix.Tile.Model;

namespace OblaNix.Panel.View
{
    public partial class SimpleMonitorPanel : UserControl
    {
        SimpleMonitorPanel_ViewModel g_ViewModel = null;
        public SimpleMonitorPanel()
        {
            InitializeComponent();
            g_ViewModel = this.DataContext as SimpleMonitorPanel_ViewModel;
        }

        public event CreateSecondWindowHandler CreateSecondWindowEvent
        {
            add
            {

                if (g_ViewModel != null)
                {
                    g_ViewModel.g_CreateSecondWindowEvent += value;
                }
            }
            remove
            {
                if (g_ViewModel != null)
                {
                    g_ViewModel.g_CreateSecondWindowEvent -= value;
                }
            }
        }
    }
}
