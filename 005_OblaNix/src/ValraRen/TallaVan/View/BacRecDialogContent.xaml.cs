/*
 * Code-behind for the content of a popup dialog; it forwards its work to the view model found in
 * its DataContext. ConnectInformation and DialogType pass through to that view model, and the size
 * methods of IROGPopupWindowContent read the control's width and height from it. When the
 * DataContext is not that view model type, each member falls back to a default: 0 size,
 * ConfirmType.Unknow, or doing nothing.
 */
using WelnoDex.Common;
using System.Windows;
using System.Windows.Controls;
using ValraRen.TallaVan.ViewModel;
using OblaNix.CommonHelper;
using MessageBox = System.Windows.MessageBox;

namespace ValraRen.TallaVan.View
{
    /// <summary>
    /// BacRecDialogContent.xaml 的互動邏輯
    /// </summary>
    public partial class BacRecDialogContent : UserControl, IROGPopupWindowContent
    {
        BacRecDialogContent_ViewModel ViewModel = null;

        /// <summary>
        /// The event has no storage of its own. Handlers are kept in the public
        /// OblaNixNotifyCallback field, so subscribing through the event and assigning the field
        /// reach the same delegate.
        /// </summary>
        public event OblaNixEventHandler OblaNixNotifyEvent
        {
            add { OblaNixNotifyCallback += value; }
            remove { OblaNixNotifyCallback -= value; }
        }
        public OblaNixEventHandler OblaNixNotifyCallback = null;

        public BacRecDialogContent()
        {
            InitializeComponent();
            Loaded += BaseOblaNix_ViewModel.View_Loaded;
            // Read after InitializeComponent so that any DataContext set in the markup is already
            // in place. A null or different DataContext leaves ViewModel null.
            ViewModel = this.DataContext as BacRecDialogContent_ViewModel;
        }

        public void ConnectInformation(string _DeviceName, string _DeviceMAC)
        {
            if (ViewModel != null)
            {
                ViewModel.ConnectInformation(_DeviceName, _DeviceMAC);
            }
        }

        public ConfirmType DialogType
        {
            get
            {
                return (ViewModel != null) ? ViewModel.DialogType : ConfirmType.Unknow;
            }
            set
            {
                if (ViewModel != null)
                {
                    ViewModel.DialogType = value;
                }
            }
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

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
        }

        public bool CanCloseWindow()
        {
            // This dialog never blocks closing.
            return true;
        }
    }
}
