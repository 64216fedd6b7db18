/*
 * Hosts popup content whose size comes from a view model taken from the XAML DataContext. It
 * reports that size to the popup, ignores scaling, does nothing on close and always allows
 * closing.
 */
using System.Windows;
using System.Windows.Controls;
using System.Resources;
using System.Windows.Threading;

using WelnoDex.Common;
using ValraRen.TallaVan.ViewModel;
using OblaNix.CommonHelper;

namespace ValraRen.TallaVan.View
{
    /// <summary>
    /// AndroidConnectContent.xaml 的互動邏輯
    /// </summary>
    public partial class AndroidConnectContent : UserControl , IROGPopupWindowContent
    {
        #region parameter
        /// <summary>
        /// The event's accessors keep handlers in the public OblaNixNotifyCallback field, so
        /// subscribing here or adding to the field builds one shared delegate chain.
        /// </summary>
        public event OblaNixEventHandler OblaNixNotifyEvent			//宣告OblaNixEventHandler事件OblaNixNotifyEvent
        {
            add { OblaNixNotifyCallback += value; }
            remove { OblaNixNotifyCallback -= value; }
        }
        public OblaNixEventHandler OblaNixNotifyCallback;
        private AndroidConnectContent_ViewModel ViewModel;
        #endregion

        #region Public method
        public ELVAVELPopupWindow ParentWindow { get; set; }
        #endregion

        public AndroidConnectContent()
        {
            // Merged before InitializeComponent so resource references in the markup can resolve
            // while it is parsed.
            this.Resources.MergedDictionaries.Add(ELVAVELBase.LoadResource());
            InitializeComponent();
            Loaded += BaseOblaNix_ViewModel.View_Loaded;
            // Read once after InitializeComponent, so the DataContext must be set in the markup;
            // if it is missing or of another type, ViewModel stays null.
            ViewModel = this.DataContext as AndroidConnectContent_ViewModel;
        }
        #region IROGPopupContentWindow 成員
        public void CloseWindowEvent()
        {
        }

        public void ContentWindowScale(double ScaleWidth, double ScaleHeight)
        {
        }

        public double getContentWidth()
        {
            // With no view model, width and height both report 0.
            if (ViewModel != null)
            {
                return ViewModel.UserControlWidth;
            }
            return 0;
        }

        public double getContentHeight()
        {
            if (ViewModel != null)
            {
                return ViewModel.UserControlHeight;
            }
            return 0;
        }

        public bool CanCloseWindow()
        {
            return true;
        }
        #endregion
    }
}
