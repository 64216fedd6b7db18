/*
 * Backs a progress-bar tile view with bindable text, font sizes and layout sizes that are rescaled
 * whenever the tile is resized. Control_Loaded keeps the ROGProgressBarTile sender and subscribes
 * to its SizeChanged event. Each resize passes the new size to ComputerControlRate, which divides
 * it by a 350 by 95 reference size and multiplies fixed design measurements by those ratios,
 * pushing each result through a property setter so bindings refresh. Tile_ProgressValue is not
 * stored here but forwarded to the progress bar inside the tile, so it reads 0 and ignores writes
 * until Control_Loaded has run with a ROGProgressBarTile sender.
 */
using System.Windows;
using System.Windows.Controls;
using OblaNix.CommonHelper;
using OblaNix.Unit.View;

namespace OblaNix.Unit.ViewModel
{
    public class ROGProgressBarTile_ViewModel : BaseOblaNix_ViewModel , IOblaNix
    {
        /// <summary>
        /// Reference size that the literal measurements in ComputerControlRate are expressed in; a
        /// tile of exactly 350 by 95 gets scale rates of 1 and keeps those literals unchanged.
        /// </summary>
        private static readonly double DEFAULT_CONTROL_HEIGHT = 95;
        private static readonly double DEFAULT_CONTROL_WIDTH = 350;

        string g_Title = string.Empty;
        string g_DisplayValue = string.Empty;
        string g_DisplayUnit = string.Empty;

        /// <summary>
        /// Ratios of the current size to the reference size, recomputed on every resize. Width
        /// drives the fonts and horizontal measures, and height drives the vertical measures.
        /// </summary>
        protected double g_ScaleRateForWidth;
        protected double g_ScaleRateForHeight;

        private double g_TitleFontSize;
        private double g_DisplayUintFontSize;
        private double g_DisplayValueFontSize;
        /// <summary>
        /// Set in Control_Loaded; stays null if the sender was not a ROGProgressBarTile, in which
        /// case no resize handling is attached.
        /// </summary>
        private ROGProgressBarTile g_TileControl;

        private double g_ProgressBarGridWidth;
        private double g_ProgressBarGridHeight;
        private double g_ProgressBarWidth;
        private double g_ProgressBarHeight;
        private Thickness g_ProgressBarGridMargin;
        private Thickness g_ItemNameMargin;

        public ROGProgressBarTile_ViewModel()
        {
            // All three font sizes start at 12 until the first resize replaces them with scaled
            // values.
            g_DisplayUintFontSize = g_DisplayValueFontSize = g_TitleFontSize = 12;
        }

        #region Interface Implement
        public void Control_Loaded(object sender, RoutedEventArgs e)
        {
            g_TileControl = sender as ROGProgressBarTile;
            if (null != g_TileControl)
            {
                // Scaling is driven solely by SizeChanged; nothing here computes sizes at load
                // time.
                g_TileControl.SizeChanged += new SizeChangedEventHandler(ELVAVELProgressBarTile_SizeChanged);
            }
        }

        void ELVAVELProgressBarTile_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            ComputerControlRate(e.NewSize.Width, e.NewSize.Height);
        }
        #endregion

        #region Private Method
        void ComputerControlRate(double NewWidth, double NewHeight)
        {
            // Example: a 700 by 190 tile gives rates of 2 and 2, so the title and value fonts
            // become 36, the unit font 26, the bar 532 by 78 and its grid 572 by 110.
            g_ScaleRateForHeight = NewHeight / DEFAULT_CONTROL_HEIGHT;
            g_ScaleRateForWidth = NewWidth / DEFAULT_CONTROL_WIDTH;

            // Font sizes follow width only, so a tile stretched only vertically keeps its text
            // size.
            TitleFontSize = 18.0 * g_ScaleRateForWidth;
            DisplayValueFontSize = 18.0 * g_ScaleRateForWidth;
            DisplayUintFontSize = 13.0 * g_ScaleRateForWidth;

            ProgressBarWidth = 266 * g_ScaleRateForWidth;
            ProgressBarHeight = 39 * g_ScaleRateForHeight;

            ProgressBarGridWidth = 286 * g_ScaleRateForWidth;
            ProgressBarGridHeight = 55 * g_ScaleRateForHeight;

            // Only Top and Left of the stored margin are changed, and Right and Bottom keep their
            // current values. The struct is then assigned back through the property because
            // editing the field alone raises no change notification.
            g_ProgressBarGridMargin.Top = 40 * g_ScaleRateForHeight;
            g_ProgressBarGridMargin.Left = 20 * g_ScaleRateForWidth;
            ProgressBarGridMargin = g_ProgressBarGridMargin;
        }
        #endregion

        #region Property
        public string Tile_DisplayValue
        {
            get { return g_DisplayValue; }
            set
            {
                g_DisplayValue = value;
                NotifyPropertyChanged("Tile_DisplayValue");
            }
        }

        public string Tile_DisplayUnit
        {
            get { return g_DisplayUnit; }
            set
            {
                g_DisplayUnit = value;
                NotifyPropertyChanged("Tile_DisplayUnit");
            }
        }

        public string Title
        {
            get { return g_Title; }
            set
            {
                g_Title = value;
                NotifyPropertyChanged("Title");
            }
        }

        public double TitleFontSize
        {
            get { return g_TitleFontSize; }
            set
            {
                g_TitleFontSize = value;
                NotifyPropertyChanged("TitleFontSize");
            }
        }

        public double DisplayValueFontSize
        {
            get { return g_DisplayValueFontSize; }
            set
            {
                g_DisplayValueFontSize = value;
                NotifyPropertyChanged("DisplayValueFontSize");
            }
        }

        public double DisplayUintFontSize
        {
            get { return g_DisplayUintFontSize; }
            set
            {
                g_DisplayUintFontSize = value;
                NotifyPropertyChanged("DisplayUintFontSize");
            }
        }

        /// <summary>
        /// Proxies to ProgressValue on the tile's embedded progress bar. No notification is raised
        /// here, so bindings on this property do not refresh when it is written.
        /// </summary>
        public int Tile_ProgressValue
        {
            get
            {
                if (null != g_TileControl)
                {
                    return g_TileControl.Tile_ProgressBar.ProgressValue;
                }
                else
                {
                    return 0;
                }
            }
            set
            {
                if(null != g_TileControl)
                {
                    g_TileControl.Tile_ProgressBar.ProgressValue = value;
                }
            }
        }

        public double ProgressBarGridWidth
        {
            get
            {
                return  g_ProgressBarGridWidth;
            }
            set
            {
                g_ProgressBarGridWidth = value;
                NotifyPropertyChanged("ProgressBarGridWidth");
            }
        }

        public double ProgressBarGridHeight
        {
            get
            {
                return g_ProgressBarGridHeight;
            }
            set
            {
                g_ProgressBarGridHeight = value;
                NotifyPropertyChanged("ProgressBarGridHeight");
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

        /// <summary>
        /// Not touched by ComputerControlRate; it changes only when assigned from outside.
        /// </summary>
        public Thickness ItemNameMargin
        {
            get
            {
                return g_ItemNameMargin;
            }
            set
            {
                g_ItemNameMargin = value;
                NotifyPropertyChanged("ItemNameMargin");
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
        #endregion
    }
}
