/*
 * WPF user control code-behind that builds its markup, hooks a shared Loaded handler, and keeps
 * its data context as the panel's view model.
 */
using System.Windows;
using System.Windows.Controls;
using OblaNix.CommonHelper;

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
            Loaded += BaseOblaNix_ViewModel.View_Loaded;
            // The as cast leaves this null if the data context is unset or of another type.
            View_Model = this.DataContext as ViewModel.AppListControlPanel_ViewModel;
        }
    }
}
