/*
 * Code-behind for the privacy policy popup. It merges the resources returned by
 * ELVAVELBase.LoadResource before building its markup, then forwards size queries and the popup
 * window reference to the view model taken from DataContext. Closing goes through that stored
 * window.
 */
using WelnoDex.Common;
using ValraRen.TallaVan.ViewModel;
using System.Windows;
using System.Windows.Controls;
using OblaNix.CommonHelper;

namespace ValraRen.TallaVan.View
{
    /// <summary>
    /// SettingPrivacyPolicyPanel.xaml 的互動邏輯
    /// </summary>
    public partial class SettingPrivacyPolicyPanel : UserControl, IROGPopupWindowContent
    {

        public OblaNixEventHandler OblaNixNotifyCallback;
        SettingPrivacyPolicyPanel_ViewModel ViewModel = null;

        public SettingPrivacyPolicyPanel()
        {
            // Added before InitializeComponent so that resource references in the markup can
            // resolve while the elements are created.
            this.Resources.MergedDictionaries.Add(ELVAVELBase.LoadResource());

            this.InitializeComponent();
            this.Loaded += BaseOblaNix_ViewModel.View_Loaded;
            this.ViewModel = this.DataContext as SettingPrivacyPolicyPanel_ViewModel;
        }

        public void CloseWindowEvent()
        {
            // Closes the popup held by the view model; when neither a view model nor a window is
            // set, nothing happens.
            if (this.PopupWindow != null)
                this.PopupWindow.Close();
        }

        /// <summary>
        /// Must be assigned after construction for CloseWindowEvent to act; the reference lives
        /// only on the view model.
        /// </summary>
        public ELVAVELPopupWindow PopupWindow
        {
            get
            {
                if (this.ViewModel != null)
                    return this.ViewModel.PopupWindow;

                return null;
            }
            set
            {
                if (this.ViewModel != null)
                    this.ViewModel.PopupWindow = value;
            }
        }

        public void ContentWindowScale(double ScaleWidth, double ScaleHeight)
        {

        }

        public double getContentWidth()
        {
            if (this.ViewModel != null)
                return this.ViewModel.UserControlWidth;

            return 0;
        }

        public double getContentHeight()
        {
            if (this.ViewModel != null)
                return this.ViewModel.UserControlHeight;

            return 0;
        }

        public bool CanCloseWindow()
        {
            return true;
        }
    }
}
