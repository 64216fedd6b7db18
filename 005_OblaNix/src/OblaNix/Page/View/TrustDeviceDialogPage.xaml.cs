/*
 * Code-behind for a device-trust dialog window. The constructor passes the dialog type to the view
 * model taken from the DataContext, hooks the loaded and source-initialized handlers, and shows
 * the border only in window mode. Mouse handlers drive the controls: clicking the message text
 * toggles the trust check box, clicking a list item toggles that device, and hovering switches an
 * item's radio look. The parent window sends itself for the background, and answers come back
 * through an event forwarded to the view model.
 */
namespace OblaNix.Page.View
{
    /// <summary>
    /// TrustDeviceDialogPage.xaml 的互動邏輯
    /// </summary>
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using OblaNix.Unit.View;
    using OblaNix.Page.ViewModel;
    using System.Windows.Media.Animation;
    using OblaNix.Page.Model;
    using OblaNix.CommonHelper;
    public partial class TrustDeviceDialogPage : Window
    {
        private TrustDeviceDialog_ViewModel ViewModel = null;
        public TrustDeviceDialogPage(bool IsWindowMode, int DialogType)
        {                                                                                                               
            InitializeComponent();                                                                                      
            Loaded += BaseOblaNix_ViewModel.View_Loaded;
            ViewModel = (DataContext as TrustDeviceDialog_ViewModel);
            // The type is set before SourceInitialized can fire, so the view model already knows
            // it when the window handle is created.
            ViewModel.DialogType = DialogType;
            SourceInitialized += ViewModel.ELVAVELWindow_SourceInitialized;
            if (IsWindowMode)
            {
                WindowBorder.Visibility = Visibility.Visible;
            }
            else
            {
                WindowBorder.Visibility = Visibility.Collapsed;
            }
        }

        public void SendBackgroundFromParentWindow(Window window)
        {
            //把父頁面的背景快照照片送到此頁面
            if (ViewModel != null)
            {
                ViewModel.SetBackgroundFromParentWindow(window);
            }
        }

        /// <summary>
        /// Raised when the page closes by its buttons: the dialog type, and yes (the phone accepted, or the unchecked
        /// phones saved) or no
        /// </summary>
        public event SelectedResultHandler SelectedResultEvent
        {
            add { ViewModel.g_SelectedResultHandler += value; }
            remove { ViewModel.g_SelectedResultHandler -= value; }
        }

        /// <summary>
        /// DialogType 0: the user asked to trust the phone
        /// </summary>
        public bool IsTrustDevice
        {
            // Reflects the check box at the moment it is read, so read it once the dialog has
            // answered.
            get { return TrustCheckBox.IsChecked; }
        }

        /// <summary>
        /// Clicking the message text toggles the check box as well, so the label behaves as part of
        /// the control.
        /// </summary>
        private void TrustCheckBoxMessage_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            TrustCheckBox.IsChecked = !TrustCheckBox.IsChecked;
        }

        private void ListViewItem_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Assumes every sender is a ListViewItem whose content is a TrustDeviceItem.
            TrustDeviceItem p_Item = (sender as ListViewItem).Content as TrustDeviceItem;
            p_Item.IsChecked = !p_Item.IsChecked;
            if (ViewModel != null)
            {
                // The button stays enabled while at least one device remains checked; unchecking
                // the last one disables it.
                ViewModel.IsEnableButton =!p_Item.IsAllUnchecked;
            }

        }
        private void DialogType1_MouseEnter(object sender, MouseEventArgs e)
        {
            TrustDeviceItem p_Item = (sender as ListViewItem).Content as TrustDeviceItem;
            // Hovering and leaving switch the item's radio between its over and normal looks.
            p_Item.SetROGRadioToOverMode();
        }
        private void DialogType1_MouseLeave(object sender, MouseEventArgs e)
        {
            TrustDeviceItem p_Item = (sender as ListViewItem).Content as TrustDeviceItem;
            p_Item.SetROGRadioToNormalMode();
        }

        private void CloseFunction_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Close();
        }
    }
}
