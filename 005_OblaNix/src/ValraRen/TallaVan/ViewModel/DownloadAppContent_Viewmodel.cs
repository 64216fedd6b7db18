/*
 * Gives a WPF popup view sizes and margins scaled from a 753 by 446 design to the current scale
 * factors, and asks the host to close the popup on a mouse action. Control_Loaded keeps the view
 * and hooks its Unloaded event, which unhooks itself and runs the base teardown.
 * ROGComponent_ChangeSize works out each dimension from ELVAVELBase.WidthScale and HeightScale and
 * sets it through a bindable property whose setter raises a change notification by name.
 */
using System.Windows;
using WelnoDex.Common;
using ValraRen.TallaVan.View;
using OblaNix.CommonHelper;

namespace ValraRen.TallaVan.ViewModel
{
    public class DownloadAppContent_ViewModel : BaseOblaNix_ViewModel
    {
        /// <summary>
        /// Set in Control_Loaded and read by the Unloaded handler and ExecuteMouseEvent, so those
        /// need a load to have happened first.
        /// </summary>
        private DownloadAppContent g_Content;

        /// <summary>
        /// These starting values are what the bound view sees until ROGComponent_ChangeSize
        /// replaces them with scaled ones.
        /// </summary>
        private double g_DescribeFontSize = 20;
        private double g_ButtonWidth = 110;
        private double g_ChinaQRCodePanelWidth;
        /// <summary>
        /// Thickness is a value type, so these margins are edited member by member on the field and
        /// then passed whole to their properties to raise the notification.
        /// </summary>
        private Thickness g_AndroidQRCodeMargin;
        private Thickness g_iOSQRCodeMargin;
        private Thickness g_ChinaAreaQRCodeMargin;
        private double g_QRCodePanelHeight;

        private double g_QRCodeWidth;
        private Thickness g_DescribeMessageMargin;
        private Thickness g_ButtonMargin;

        public override void Control_Loaded(object sender, RoutedEventArgs e)
        {
            // A sender of another type leaves g_Content null, and the subscription two lines below
            // then throws.
            this.g_Content = sender as ValraRen.TallaVan.View.DownloadAppContent;
            base.Control_Loaded(sender, e);
            this.g_Content.Unloaded += Content_Unloaded;
        }

        void Content_Unloaded(object sender, RoutedEventArgs e)
        {
            // Unsubscribing here pairs with the subscription made on each load, so a later load
            // does not stack a second handler.
            this.g_Content.Unloaded -= Content_Unloaded;
            base.Control_Unloaded(sender, e);
        }

        public override void ROGComponent_ChangeSize()
        {
            // For example, WidthScale 1.5 gives a width of 753 * 1.5 = 1129.5.
            UserControlWidth = DEFAULT_SCREEN_WIDTH * ELVAVELBase.WidthScale;
            UserControlHeight = DEFAULT_SCREEN_HEIGHT * ELVAVELBase.HeightScale;

            QRCodeWidth = 128 * ELVAVELBase.WidthScale;
            ButtonWidth = 410 * ELVAVELBase.WidthScale;

            DescribeFontSize = 24 * ELVAVELBase.WidthScale;
            // Only Top and Left change; Right and Bottom keep their earlier value, 0 unless set
            // elsewhere.
            g_DescribeMessageMargin.Top = 50 * ELVAVELBase.HeightScale;
            g_DescribeMessageMargin.Left = 55 * ELVAVELBase.WidthScale;
            this.DescribeMessageMargin = g_DescribeMessageMargin;

            QRCodePanelHeight = 255 * ELVAVELBase.HeightScale;
            // All three QR code margins share one scaled top offset. Android and iOS each get
            // their own Left, and the China area gets a Right.
            g_AndroidQRCodeMargin.Top = g_iOSQRCodeMargin.Top = g_ChinaAreaQRCodeMargin.Top = 120 * ELVAVELBase.HeightScale;
            g_iOSQRCodeMargin.Left = 345 * ELVAVELBase.WidthScale;
            g_AndroidQRCodeMargin.Left = 110 * ELVAVELBase.WidthScale;
            g_ChinaAreaQRCodeMargin.Right = 40 * ELVAVELBase.WidthScale;
            ChinaQRCodePanelWidth = 150 * ELVAVELBase.HeightScale;
            // Passing the edited fields back through the setters stores the same value and raises
            // PropertyChanged, so bindings pick up the new offsets.
            this.AndroidQRCodeMargin = g_AndroidQRCodeMargin;
            this.iOSQRCodeMargin = g_iOSQRCodeMargin;
            this.ChinaAreaQRCodeMargin = g_ChinaAreaQRCodeMargin;
        }

        public override void ExecuteMouseEvent(object[] e)
        {
            // The argument array is ignored: any mouse event calls the host with the containing
            // window and the string ClosePopupAppWindow.
            if (this.g_Content.OblaNixNotifyCallback != null)
                g_Content.OblaNixNotifyCallback(Window.GetWindow(g_Content), "ClosePopupAppWindow");
        }

        public double ChinaQRCodePanelWidth
        {
            get { return g_ChinaQRCodePanelWidth; }
            set
            {
                g_ChinaQRCodePanelWidth = value;
                this.NotifyPropertyChanged("ChinaQRCodePanelWidth");
            }
        }

        public Thickness AndroidQRCodeMargin
        {
            get { return g_AndroidQRCodeMargin; }
            set
            {
                g_AndroidQRCodeMargin = value;
                this.NotifyPropertyChanged("AndroidQRCodeMargin");
            }
        }

        public Thickness iOSQRCodeMargin
        {
            get { return g_iOSQRCodeMargin; }
            set
            {
                g_iOSQRCodeMargin = value;
                this.NotifyPropertyChanged("iOSQRCodeMargin");
            }
        }

        public Thickness ChinaAreaQRCodeMargin
        {
            get { return g_ChinaAreaQRCodeMargin; }
            set
            {
                g_ChinaAreaQRCodeMargin = value;
                this.NotifyPropertyChanged("ChinaAreaQRCodeMargin");
            }
        }

        public double QRCodePanelHeight
        {
            get { return g_QRCodePanelHeight; }
            set
            {
                g_QRCodePanelHeight = value;
                this.NotifyPropertyChanged("QRCodePanelHeight");
            }
        }

        public double QRCodeWidth
        {
            get { return g_QRCodeWidth; }
            set
            {
                g_QRCodeWidth = value;
                this.NotifyPropertyChanged("QRCodeWidth");
            }
        }

        public Thickness DescribeMessageMargin
        {
            get
            {
                return g_DescribeMessageMargin;
            }
            set
            {
                g_DescribeMessageMargin = value;
                this.NotifyPropertyChanged("DescribeMessageMargin");
            }
        }

        public double DescribeFontSize
        {
            get { return g_DescribeFontSize; }
            set
            {
                g_DescribeFontSize = value;
                this.NotifyPropertyChanged("DescribeFontSize");
            }
        }

        public Thickness ButtonMargin
        {
            get { return g_ButtonMargin; }
            set
            {
                g_ButtonMargin = value;
                this.NotifyPropertyChanged("ButtonMargin");
            }
        }

        public double ButtonWidth
        {
            get { return g_ButtonWidth; }
            set
            {
                g_ButtonWidth = value;
                this.NotifyPropertyChanged("ButtonWidth");
            }
        }

        /// <summary>
        /// This design size is what the scale factors multiply, so changing it changes the base
        /// size of the whole layout.
        /// </summary>
        private static double DEFAULT_SCREEN_WIDTH = 753;
        private static double DEFAULT_SCREEN_HEIGHT = 446;
    }
}
