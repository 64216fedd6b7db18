/*
 * Code-behind for the backup-and-recovery popup content. It merges the shared resource dictionary,
 * builds the markup, and then takes its view model from the DataContext. Content size and whether
 * the window may close are delegated to that view model. If no view model is found, size is 0 and
 * closing is allowed.
 */
using System.Windows.Controls;
using WelnoDex.Common;
using System.Windows;
using ValraRen.TallaVan.ViewModel;
using OblaNix.CommonHelper;

namespace ValraRen.TallaVan.View
{
    /// <summary>
    /// BackupRecoveryContent.xaml 的互動邏輯
    /// </summary>
    public partial class BackupRecoveryContent : UserControl, IROGPopupWindowContent
    {
        /// <summary>
        /// Handlers are stored in the public OblaNixNotifyCallback field, not in event storage.
        /// </summary>
        public event OblaNixEventHandler OblaNixNotifyEvent
        {
            add { OblaNixNotifyCallback += value; }
            remove { OblaNixNotifyCallback -= value; }
        }
        public OblaNixEventHandler OblaNixNotifyCallback = null;
        BackupRecoveryContent_ViewModel ViewModel = null;
        public ELVAVELPopupWindow ParentWindow { get; set; }

        public BackupRecoveryContent()
        {
            // Merged before InitializeComponent so that resource references in the markup can
            // resolve when it is parsed.
            this.Resources.MergedDictionaries.Add(ELVAVELBase.LoadResource());
            InitializeComponent();
            Loaded += BaseOblaNix_ViewModel.View_Loaded;
            ViewModel = this.DataContext as BackupRecoveryContent_ViewModel;
        }

        public void CloseWindowEvent()
        {            
        }

        public void ContentWindowScale(double ScaleWidth, double ScaleHeight)
        {

        }

        public double getContentWidth()
        {
            return (ViewModel != null) ? ViewModel.UserControlWidth : 0;
        }

        public double getContentHeight()
        {
            return (ViewModel != null) ? ViewModel.UserControlHeight : 0;
        }

        public bool CanCloseWindow()
        {
            // The view model decides whether closing is allowed; without one, closing is allowed.
            return (ViewModel != null) ? ViewModel.CanCloseWindow() : true;
        }
    }
}
