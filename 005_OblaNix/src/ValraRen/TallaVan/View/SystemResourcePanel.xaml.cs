/*
 * Exposes the hosting ValraRenWindow through ParentWindow, which forwards to the view model taken
 * from the XAML DataContext.
 */
using System.Windows;
using System.Windows.Controls;
using System.Resources;
using System.Windows.Threading;

using ValraRen.TallaVan.ViewModel;
using OblaNix.CommonHelper;

namespace ValraRen.TallaVan.View
{
    /// <summary>
    /// SystemResourcePanel.xaml 的互動邏輯
    /// </summary>
    public partial class SystemResourcePanel : UserControl
    {
        #region 參數
        private SystemResourcePanel_ViewModel ViewModel;
        #endregion

        public SystemResourcePanel()
        {
            InitializeComponent();
            Loaded += BaseOblaNix_ViewModel.View_Loaded;
            // Read once right after InitializeComponent; if the DataContext is missing or of
            // another type, ParentWindow reads null and ignores writes.
            ViewModel = this.DataContext as SystemResourcePanel_ViewModel;
        }
        #region Public method
        public ValraRenWindow ParentWindow
        {
            get 
            {
                if (ViewModel != null)
                {
                    return ViewModel.ParentWindow;
                }

                return null;
            }
            set
            {
                if (ViewModel != null)
                {
                    ViewModel.ParentWindow = value;
                }
            }
        }

        #endregion
    }
}
