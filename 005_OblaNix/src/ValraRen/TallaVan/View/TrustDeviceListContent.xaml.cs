using System.Windows.Controls;
using WelnoDex.Common;
using ValraRen.TallaVan.ViewModel;
using OblaNix.CommonHelper;

namespace ValraRen.TallaVan.View
{
    /// <summary>
    /// The trusted phones: the checked ones are removed from the trust list by the Remove button
    /// </summary>
    public partial class TrustDeviceListContent : UserControl, IROGPopupWindowContent
    {
        TrustDeviceListContent_ViewModel ViewModel = null;

        public TrustDeviceListContent()
        {
            this.Resources.MergedDictionaries.Add(ELVAVELBase.LoadResource());
            this.InitializeComponent();
            this.Loaded += BaseOblaNix_ViewModel.View_Loaded;
            this.ViewModel = this.DataContext as TrustDeviceListContent_ViewModel;
        }

        public void CloseWindowEvent()
        {
        }

        public void ContentWindowScale(double ScaleWidth, double ScaleHeight)
        {
        }

        public double getContentWidth()
        {
            return (this.ViewModel != null) ? this.ViewModel.UserControlWidth : 0;
        }

        public double getContentHeight()
        {
            return (this.ViewModel != null) ? this.ViewModel.UserControlHeight : 0;
        }

        public bool CanCloseWindow()
        {
            return true;
        }
    }
}
