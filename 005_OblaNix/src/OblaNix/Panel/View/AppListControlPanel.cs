using System.Windows;
using System.Windows.Controls;

namespace OblaNix.Panel.View
{
    /// <summary>
    ///  AppListControlPanel
    /// </summary>
    public partial class AppListControlPanel : UserControl
    {
        private ViewModel.AppListControlPanel_ViewModel View_Model;

        public AppListControlPanel()
        {
            InitializeComponent();
            View_Model = this.DataContext as ViewModel.AppListControlPanel_ViewModel;
        }
    }
}
