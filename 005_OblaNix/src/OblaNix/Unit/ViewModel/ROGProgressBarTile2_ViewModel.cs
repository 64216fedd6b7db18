namespace OblaNix.Unit.ViewModel
{
    using OblaNix.CommonHelper;
    using OblaNix.Unit.View;
    using System.Windows;

    /// <summary>
    /// View model for a tile with a title, progress bar, value and unit. Its layout is designed at
    /// 440 by 110 and scaled to the actual size.
    /// </summary>
    internal class ROGProgressBarTile2_ViewModel : BaseOblaNix_ViewModel, IOblaNix
    {
        /// <summary>
        /// The design size. Actual width and height are divided by these to get the scale rates.
        /// </summary>
        private static readonly double DEFAULT_CONTROL_HEIGHT = 110.0;
        private static readonly double DEFAULT_CONTROL_WIDTH = 440.0;

        protected double g_ScaleRateForWidth;
        protected double g_ScaleRateForHeight;

        /// <summary>
        /// Gets or sets progressBarTile of Title
        /// </summary>
        private string g_Title = string.Empty;

        /// <summary>
        /// Gets profile show TextBlock Display Text
        /// </summary>
        private string g_DisplayUnit = string.Empty;

        /// <summary>
        /// Gets profile show TextBlock Display Text
        /// </summary>
        private string g_DisplayValue = string.Empty;

        /// <summary>
        /// Gets profile show TextBlock Widht,Hight,Fontsize
        /// </summary>
        private double g_DisplayUintFontSize;

        /// <summary>
        /// Gets profile show TextBlock Widht,Hight,Fontsize
        /// </summary>
        private double g_DisplayValueFontSize;

        private ROGProgressBarTile2 g_TileControl;

        /// <summary>
        /// Gets or sets profile show TextBlock Widht,Hight,Fontsize
        /// </summary>
        private double g_ProgressBarWidth;

        /// <summary>
        /// Gets or sets profile show TextBlock Widht,Hight,Fontsize
        /// </summary>
        private double g_ProgressBarHeight;

        /// <summary>
        /// Gets or sets ProgressBarTile left & top
        /// </summary>
        private Thickness g_ProgressBarMargin;

        /// <summary>
        /// Gets or sets ProgressBarTile left & top
        /// </summary>
        private Thickness g_ValueMargin;

        /// <summary>
        /// Gets or sets ProgressBarTile left & top
        /// </summary>
        private Thickness g_ItemNameMargin;

        /// <summary>
        /// Initializes a new instance of the ROGProgressBarTile2_ViewModel class
        /// </summary>
        public ROGProgressBarTile2_ViewModel()
        {
            // Both fonts stay at 12 until the first resize with a nonzero, non-NaN size.
            g_DisplayValueFontSize = g_DisplayUintFontSize = 12.0;
        }

        public void Control_Loaded(object sender, RoutedEventArgs e)
        {
            this.g_TileControl = sender as ROGProgressBarTile2;

            // Uses the declared Width and Height. When these are unset, they are NaN, the call
            // returns early, and the layout waits for SizeChanged.
            this.ComputerControlRate(this.g_TileControl.Width, this.g_TileControl.Height);

            if (null != this.g_TileControl)
            {
                this.g_TileControl.SizeChanged += new SizeChangedEventHandler(this.ROGProgressBarTile_SizeChanged);
            }
        }

        private void ROGProgressBarTile_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            ComputerControlRate(e.NewSize.Width, e.NewSize.Height);
        }

        /// <summary>
        /// NaN or zero sizes are skipped, because they would give NaN or infinite rates. For
        /// example, 880 by 220 doubles every value: value font 40, unit font 30, bar 618 by 92,
        /// item left 26, bar margin 30 left and 100 top, value margin 660 left and 76 top.
        /// </summary>
        private void ComputerControlRate(double NewWidth, double NewHeight)
        {
            if (double.IsNaN(NewWidth)
                || double.IsNaN(NewHeight)
                || NewWidth == 0
                || NewHeight == 0)
            {
                return;
            }

            //Comput the scale rate
            this.g_ScaleRateForHeight = NewHeight / DEFAULT_CONTROL_HEIGHT;
            this.g_ScaleRateForWidth = NewWidth / DEFAULT_CONTROL_WIDTH;

            // Font sizes follow the width rate only, so a wide, short tile keeps large text.
            this.DisplayValueFontSize = 20.0 * this.g_ScaleRateForWidth;
            this.DisplayUintFontSize = 15.0 * this.g_ScaleRateForWidth;

            this.ProgressBarWidth = 309 * this.g_ScaleRateForWidth;
            this.ProgressBarHeight = 46 * this.g_ScaleRateForHeight;

            // Thickness is a struct. Each changed copy is assigned back through its property to
            // raise the notification. Unset sides keep their earlier values.
            this.g_ItemNameMargin.Left = 13 * this.g_ScaleRateForWidth;
            this.ItemNameMargin = this.g_ItemNameMargin;

            this.g_ProgressBarMargin.Top = 50 * this.g_ScaleRateForHeight;
            this.g_ProgressBarMargin.Left = 15 * this.g_ScaleRateForWidth;
            this.ProgressBarMargin = this.g_ProgressBarMargin;

            this.g_ValueMargin.Top = 38 * this.g_ScaleRateForHeight;
            // The value starts at 330, just past the bar's right end at 15 + 309 = 324, leaving 6
            // design units between them.
            this.g_ValueMargin.Left = 330 * this.g_ScaleRateForWidth;
            this.ValueMargin = this.g_ValueMargin;
        }

        /// <summary>
        /// Gets or sets progressBarTile of Title
        /// </summary>
        public string Title
        {
            get
            {
                return this.g_Title;
            }
            set
            {
                this.g_Title = value;
                this.NotifyPropertyChanged("Title");
            }
        }

        /// <summary>
        /// Forwards to the inner progress bar. Before load, a get returns 0 and a set is dropped.
        /// No change notification is raised here.
        /// </summary>
        public int Tile_ProgressValue
        {
            get
            {
                if (null != this.g_TileControl)
                {
                    return this.g_TileControl.Tile_ProgressBar.ProgressValue;
                }

                return 0;
            }
            set
            {
                if (null != this.g_TileControl)
                {
                    this.g_TileControl.Tile_ProgressBar.ProgressValue = value;
                }
            }
        }
        
        /// <summary>
        /// Gets profile show TextBlock Display Text
        /// </summary>
        public string Tile_DisplayValue
        {
            get
            {
                return this.g_DisplayValue;
            }
            set
            {
                this.g_DisplayValue = value;
                this.NotifyPropertyChanged("Tile_DisplayValue");
            }
        }

        /// <summary>
        /// Gets or sets Gets profile show TextBlock Widht,Hight,Fontsize
        /// </summary>
        public double DisplayValueFontSize
        {
            get
            {
                return this.g_DisplayValueFontSize;
            }
            set
            {
                this.g_DisplayValueFontSize = value;
                this.NotifyPropertyChanged("DisplayValueFontSize");
            }
        }

        /// <summary>
        /// Gets or sets Gets profile show TextBlock Widht,Hight,Fontsize
        /// </summary>
        public double DisplayUintFontSize
        {
            get
            {
                return this.g_DisplayUintFontSize;
            }
            set
            {
                this.g_DisplayUintFontSize = value;
                this.NotifyPropertyChanged("DisplayUintFontSize");
            }
        }

        /// <summary>
        /// Gets profile show TextBlock Display Text
        /// </summary>
        public string Tile_DisplayUnit
        {
            get
            {
                return this.g_DisplayUnit;
            }
            set
            {
                this.g_DisplayUnit = value;
                this.NotifyPropertyChanged("Tile_DisplayUnit");
            }
        }

        /// <summary>
        /// Gets profile show TextBlock Widht,Hight,Fontsize
        /// </summary>
        public double ProgressBarWidth
        {
            get
            {
                return this.g_ProgressBarWidth;
            }
            set
            {
                this.g_ProgressBarWidth = value;
                this.NotifyPropertyChanged("ProgressBarWidth");
            }
        }

        /// <summary>
        /// Gets profile show TextBlock Widht,Hight,Fontsize
        /// </summary>
        public double ProgressBarHeight
        {
            get
            {
                return this.g_ProgressBarHeight;
            }
            set
            {
                this.g_ProgressBarHeight = value;
                this.NotifyPropertyChanged("ProgressBarHeight");
            }
        }

        /// <summary>
        /// Gets profile show TextBlock Widht,Hight,Fontsize
        /// </summary>
        public Thickness ItemNameMargin
        {
            get
            {
                return this.g_ItemNameMargin;
            }
            set
            {
                this.g_ItemNameMargin = value;
                this.NotifyPropertyChanged("ItemNameMargin");
            }
        }
        /// <summary>
        /// Gets profile show TextBlock Widht,Hight,Fontsize
        /// </summary>
        public Thickness ProgressBarMargin
        {
            get
            {
                return this.g_ProgressBarMargin;
            }
            set
            {
                this.g_ProgressBarMargin = value;
                this.NotifyPropertyChanged("ProgressBarMargin");
            }
        }

        /// <summary>
        /// Gets profile show TextBlock Widht,Hight,Fontsize
        /// </summary>
        public Thickness ValueMargin
        {
            get
            {
                return this.g_ValueMargin;
            }
            set
            {
                this.g_ValueMargin = value;
                this.NotifyPropertyChanged("ValueMargin");
            }
        }
    }
}
