/*
 * Code-behind for a free-up-memory settings popup. The constructor casts DataContext to its view
 * model, and the size getters return that view model's width and height, or 0 when it is null.
 */
using WelnoDex.Common;
using ValraRen.TallaVan.ViewModel;
using System.Windows;
using System.Windows.Controls;
using OblaNix.CommonHelper;
namespace ValraRen.TallaVan.View
{
    /// <summary>
    /// FreeUpMemorySettingContent.xaml 的互動邏輯
    /// </summary>
    public partial class FreeUpMemorySettingContent : UserControl, IROGPopupWindowContent
    {
        FreeUpMemorySettingContent_ViewModel ViewModel = null;

        public FreeUpMemorySettingContent()
        {
            this.InitializeComponent();
            this.Loaded += BaseOblaNix_ViewModel.View_Loaded;
            // Throws InvalidCastException if DataContext is of another type; null passes through
            // the cast as null.
            this.ViewModel = (FreeUpMemorySettingContent_ViewModel)this.DataContext;
        }

        /// <summary>
        /// Closing and scaling hooks do nothing here, and CanCloseWindow always allows the popup to
        /// close.
        /// </summary>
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
