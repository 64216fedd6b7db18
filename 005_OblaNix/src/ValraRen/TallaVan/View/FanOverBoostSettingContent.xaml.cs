/*
 * Code-behind for a fan over-boost settings popup that passes size queries and the MainWindow
 * reference through to the view model held in DataContext. If no view model exists, setting
 * MainWindow is silently dropped and reading it gives null.
 */
using WelnoDex.Common;
using ValraRen.TallaVan.ViewModel;
using System.Windows;
using System.Windows.Controls;
using OblaNix.CommonHelper;
namespace ValraRen.TallaVan.View
{
    /// <summary>
    /// Interaction logic for FanOverBoostSettingContent.xaml
    /// </summary>
    public partial class FanOverBoostSettingContent : UserControl, IROGPopupWindowContent
    {
        FanOverBoostSettingContent_ViewModel ViewModel = null;

        public FanOverBoostSettingContent()
        {
            this.InitializeComponent();
            this.Loaded += BaseOblaNix_ViewModel.View_Loaded;
            // A direct cast, so a DataContext of another type throws here instead of leaving
            // ViewModel null.
            this.ViewModel = (FanOverBoostSettingContent_ViewModel)this.DataContext;
        }

        public void CloseWindowEvent()
        {

        }

        public void ContentWindowScale(double ScaleWidth, double ScaleHeight)
        {

        }

        /// <summary>
        /// Both size getters fall back to 0 when no view model is present.
        /// </summary>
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

        /// <summary>
        /// Kept only on the view model; this control holds no copy of the window reference.
        /// </summary>
        public ELVAVELPopupWindow MainWindow
        {
            get
            {
                if (this.ViewModel != null)
                    return this.ViewModel.MainWindow;

                return null;
            }
            set
            {
                if (this.ViewModel != null)
                    this.ViewModel.MainWindow = value;
            }
        }

        public bool CanCloseWindow()
        {
            return true;
        }
    }
}
