/*
 * Code-behind for the iOS-connection popup content. It merges the shared resource dictionary
 * before building the markup and then takes its view model from the DataContext for the size
 * queries. A missing view model gives a size of 0. Closing is always allowed, and the close and
 * scale callbacks have no effect.
 */
using WelnoDex.Common;
using ValraRen.TallaVan.ViewModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;
using ValraRenLibrary;
using Microsoft.Win32;
using OblaNix.CommonHelper;



namespace ValraRen.TallaVan.View
{
    /// <summary>
    /// iOSConnectContent.xaml 的互動邏輯
    /// </summary>
    public partial class iOSConnectContent : System.Windows.Controls.UserControl, IROGPopupWindowContent
    {
        /// <summary>
        /// Handlers added through the event are kept in the public OblaNixNotifyCallback field.
        /// </summary>
        public event OblaNixEventHandler OblaNixNotifyEvent
        {
            add { OblaNixNotifyCallback += value; }
            remove { OblaNixNotifyCallback -= value; }
        }
        public OblaNixEventHandler OblaNixNotifyCallback;
        iOSConnectContent_ViewModel ViewModel = null;
        public ELVAVELPopupWindow ParentWindow { get; set; }

        public iOSConnectContent()
        {
            // Added ahead of InitializeComponent so resource lookups in the markup can find the
            // shared entries.
            this.Resources.MergedDictionaries.Add(WelnoDex.Common.ELVAVELBase.LoadResource());
            InitializeComponent();
            Loaded += BaseOblaNix_ViewModel.View_Loaded;
            // Taken after InitializeComponent so that a DataContext assigned in the markup exists.
            // Otherwise ViewModel stays null.
            ViewModel = this.DataContext as iOSConnectContent_ViewModel;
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

        /// <summary>
        /// 是否可以進行關閉Window視窗
        /// </summary>
        /// <returns></returns>
        public bool CanCloseWindow()
        {
            // Closing is always permitted.
            return true;
        }
    }
}
