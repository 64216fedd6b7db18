/*
 * Drives an image-based progress bar in which a background image and a foreground image sit under
 * a mask whose width and height are recomputed from the progress value. Control_Loaded picks the
 * images from the static BaseProgressBar tables, scales to the control's set size and subscribes
 * to SizeChanged. ComputerControlRate scales BaseProgressBar's part sizes to the control, resets
 * the bar and mask to the full control size, then reapplies any progress. ProgressValue clamps
 * input to 0..100 and calls UpdatedImage, which turns the value into mask dimensions that shrink
 * as progress grows.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using OblaNix.CommonHelper;
using OblaNix.Unit.Model;

namespace OblaNix.Unit.ViewModel
{
    public class ROGProgressBar_ViewModel : BaseOblaNix_ViewModel , IOblaNix
    {
        protected int g_ProgressValue;
        protected int g_ProgressBarType;
        protected string g_StringFormat = string.Empty;
        private System.Windows.Threading.DispatcherTimer DT = new System.Windows.Threading.DispatcherTimer();
        protected double g_ScaleRateForWidth;
        protected double g_ScaleRateForHeight;

        /// <summary>
        /// Mask dimensions in control units; at value 100 the width and height both reach 0, and
        /// lower values leave more of the mask in place.
        /// </summary>
        protected double g_ProgressBarMaskWidth;
        protected double g_ProgressBarMaskHeight;
        protected double g_ProgressBarHeight;
        protected double g_ProgressBarWidth;
        /// <summary>
        /// Size of one part of the bar image, scaled from BaseProgressBar's part image size to the
        /// control. The width is used for values 8 to 15 and the height for values 1 to 7.
        /// </summary>
        protected double PartHeightBase;
        protected double PartWidthBase;
        protected static bool IsLoaded;


        private ImageSource g_BackgroundImageSource;
        private ImageSource g_ForegroundImageSource;
        private Thickness g_ProgressBarGridMargin;
        private double g_ProgressBarGridWidth;
       
        public ROGProgressBar_ViewModel()
        {

        }

        #region Property
        public ImageSource BackgroundImageSource
        {
            get { return g_BackgroundImageSource; }
            set
            {
                g_BackgroundImageSource = value;
                NotifyPropertyChanged("BackgroundImageSource");
            }
        }

        public ImageSource ForegroundImageSource
        {
            get { return g_ForegroundImageSource; }
            set
            {
                g_ForegroundImageSource = value;
                NotifyPropertyChanged("ForegroundImageSource");
            }
        }

        public Thickness ProgressBarGridMargin
        {
            get
            {
                return g_ProgressBarGridMargin;
            }
            set
            {
                g_ProgressBarGridMargin = value;
                NotifyPropertyChanged("ProgressBarGridMargin");
            }
        }

        public double ProgressBarGridWidth
        {
            get
            {
                return g_ProgressBarGridWidth;
            }
            set
            {
                g_ProgressBarGridWidth = value;
                NotifyPropertyChanged("ProgressBarGridWidth");
            }
        }

        /// <summary>
        /// The setter only stores the index; it takes effect when Control_Loaded picks the
        /// foreground image, so setting it afterwards changes nothing visible.
        /// </summary>
        public int SetProgressBarType
        {
            get
            {
                return g_ProgressBarType;
            }
            set
            {
                g_ProgressBarType = value;
            }
        }

        public double ProgressBarWidth
        {
            get
            {
                return g_ProgressBarWidth;
            }
            set
            {
                g_ProgressBarWidth = value;
                NotifyPropertyChanged("ProgressBarWidth");
            }
        }
        

        public double ProgressBarHeight
        {
            get
            {
                return g_ProgressBarHeight;
            }
            set
            {
                g_ProgressBarHeight = value;
                NotifyPropertyChanged("ProgressBarHeight");
            }
        }

        public double ProgressBarMaskHeight
        {
            get
            {
                return g_ProgressBarMaskHeight;
            }
            set
            {
                g_ProgressBarMaskHeight = value;
                NotifyPropertyChanged("ProgressBarMaskHeight");
            }
        }

        public double ProgressBarMaskWidth
        {
            get
            {
                return g_ProgressBarMaskWidth;
            }
            set
            {
                g_ProgressBarMaskWidth = value;

                // Clamping keeps the mask width non-negative, for example when PartWidthBase
                // exceeds the truncated bar width.
                if (g_ProgressBarMaskWidth < 0)
                {
                    g_ProgressBarMaskWidth = 0;
                }
                NotifyPropertyChanged("ProgressBarMaskWidth");
            }
        }

        public int ProgressValue
        {
            get
            {
                return g_ProgressValue;
            }
            set
            {
                // Out-of-range input is clamped, so -5 stores 0 and 130 stores 100. UpdatedImage
                // runs on every assignment, even when the value is unchanged.
                if (value <= 0)
                {
                    g_ProgressValue = 0;
                }
                else if (value >= 100)
                {
                    g_ProgressValue = 100;
                }
                else
                {
                    g_ProgressValue = value;
                }

                UpdatedImage();
            }
        }
        #endregion

        #region Interface Implement
        public void Control_Loaded(object sender, RoutedEventArgs e)
        {
            UserControl UC = sender as UserControl;

            // Width and Height here are the explicitly set sizes. If either is 0, scaling waits
            // for SizeChanged. Unset sizes are NaN and pass this check, but ComputerControlRate
            // rejects NaN itself.
            if (UC.Width != 0 && UC.Height != 0)
            {
                ComputerControlRate(UC.Width, UC.Height);
            }

            // The grid margin field is reset to zero without raising a change notification.
            g_ProgressBarGridMargin = new Thickness();

            UC.SizeChanged += new SizeChangedEventHandler(ELVAVELProgressBar_SizeChanged);

            BackgroundImageSource = BaseProgressBar.BackgroundBitmapImage;
            // An out-of-range type falls back to the first foreground image instead of indexing
            // past the array.
            if (g_ProgressBarType >= BaseProgressBar.ForegroundFullBitmapImage.Length)
            {
                g_ProgressBarType = 0;
            }
            ForegroundImageSource = BaseProgressBar.ForegroundFullBitmapImage[g_ProgressBarType];
        }

        void ELVAVELProgressBar_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            ComputerControlRate(e.NewSize.Width, e.NewSize.Height);
        }
        #endregion

        #region Private Method
        private void ComputerControlRate(double NewWidth, double NewHeight)
        {
            // Unset (NaN) or zero sizes would give NaN or zero scale rates, so they leave all
            // sizes as they were.
            if (double.IsNaN(NewWidth) || double.IsNaN(NewHeight) || 0 == NewWidth || 0 == NewHeight)
            {
                return;
            }

            // The rates map the background image's pixel size to the control size. For example, a
            // 200-pixel-wide image on a 400-wide control gives 2, so PartWidthBase is twice
            // BaseProgressBar.PartWidthImageSize.
            g_ScaleRateForHeight = NewHeight / BaseProgressBar.BackgroundBitmapImage.PixelHeight;
            g_ScaleRateForWidth = NewWidth / BaseProgressBar.BackgroundBitmapImage.PixelWidth;


            PartHeightBase = BaseProgressBar.PartHeightImageSize * g_ScaleRateForHeight;
            PartWidthBase = BaseProgressBar.PartWidthImageSize * g_ScaleRateForWidth;

            ProgressBarHeight = NewHeight;
            ProgressBarWidth = NewWidth;

            // The mask is reset to full size, which matches zero progress. UpdatedImage then
            // shrinks it, but only when the stored value is above 0.
            ProgressBarMaskHeight = NewHeight;
            ProgressBarMaskWidth = NewWidth;

            if (0 < g_ProgressValue)
            {
                UpdatedImage();
            }
        }

        private void UpdatedImage()
        {
            // Width rule: values 0 to 7 keep the full width, 8 to 15 remove exactly one part
            // width, and from 16 on the mask narrows in proportion. For example, a 300-wide bar at
            // value 40 gives 300 - round(120) = 180, and at 100 it gives 0.
            if (g_ProgressValue >= 0 && g_ProgressValue <= 7)
            {
                ProgressBarMaskWidth = (int)(g_ProgressBarWidth);
            }
            else if (g_ProgressValue >= 8 && g_ProgressValue <= 15)
            {
                ProgressBarMaskWidth = (int)(g_ProgressBarWidth) - PartWidthBase;
            }
            else
            {
                ProgressBarMaskWidth = (int)(g_ProgressBarWidth) - System.Math.Round(g_ProgressBarWidth * g_ProgressValue * 0.01);
            }

            // Height rule: for values 1 to 7, the mask loses an eighth of a part height per step,
            // rounded up. For example, part height 16 at value 3 gives ceil(6) = 6 off the height.
            // At 100 the mask height is 0, and every other value, including 0 and 8 to 99, keeps
            // the full height.
            if (g_ProgressValue >= 1 && g_ProgressValue <= 7)
            {
                ProgressBarMaskHeight = (int)(g_ProgressBarHeight) - System.Math.Ceiling(PartHeightBase * g_ProgressValue * 0.125);
            }
            else if (100 == g_ProgressValue)
            {
                ProgressBarMaskHeight = 0;
            }
            else
            {
                ProgressBarMaskHeight = (int)(g_ProgressBarHeight);
            }
        }
        #endregion
    }
}
