/*
 * Code-behind for a fan boost settings popup. It takes its view model from DataContext and reports
 * that view model's width and height to the host, returning 0 for each when none is set.
 */
using WelnoDex.Common;
using ValraRen.TallaVan.ViewModel;
using System.Windows;
using System.Windows.Controls;
using OblaNix.CommonHelper;
namespace ValraRen.TallaVan.View
{
    /// <summary>
    /// FanBoostSettingContent.xaml 的互動邏輯
    /// </summary>
    public partial class FanBoostSettingContent : UserControl, IROGPopupWindowContent
    {
        FanBoostSettingContent_ViewModel ViewModel = null;

        public FanBoostSettingContent()
        {
            this.InitializeComponent();
            this.Loaded += BaseOblaNix_ViewModel.View_Loaded;
            // The direct cast throws InvalidCastException if DataContext holds another type; a
            // null DataContext still leaves ViewModel null.
            this.ViewModel = (FanBoostSettingContent_ViewModel)this.DataContext;
        }

        public void CloseWindowEvent()
        {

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
