/*
 * Holds a tile's title, display value, unit and progress value in a view model taken once from
 * DataContext. Three dependency properties feed XAML and bindings: each change callback converts
 * the new value and writes it through the matching CLR property into the view model. The getters
 * read back from the view model, never from the dependency properties. The bar type goes instead
 * to the child element Tile_ProgressBar. With no view model, writes are dropped and reads return
 * an empty string or 0.
 */
using OblaNix.Unit.ViewModel;
using System.Windows;
using System.Windows.Controls;
using OblaNix.CommonHelper;

namespace OblaNix.Unit.View
{
    /// <summary>
    /// ROGProgressBarTile.xaml 的互動邏輯
    /// </summary>
    public partial class ROGProgressBarTile : UserControl
    {
        /// <summary>
        /// Captured once after InitializeComponent. A DataContext that is not a
        /// ROGProgressBarTile_ViewModel leaves it null, and a later DataContext change is not
        /// picked up.
        /// </summary>
        private ROGProgressBarTile_ViewModel AttachedViewModel;

        #region DependencyProperty

        /// <summary>
        /// The names cross: this string ProgressValue feeds the view model's Tile_DisplayValue,
        /// while the int ProgressBarValue below feeds Tile_ProgressValue, so check which one a
        /// binding targets.
        /// </summary>
        public static readonly DependencyProperty ProgressValueProperty =
            DependencyProperty.Register(
                "ProgressValue",
                typeof(string),
                typeof(ROGProgressBarTile),
                new PropertyMetadata("", ProgressValueChangedEvent)
            );
        public static readonly DependencyProperty ProgressBarValueProperty =
            DependencyProperty.Register(
                "ProgressBarValue",
                typeof(int),
                typeof(ROGProgressBarTile),
                new PropertyMetadata(0, ProgressBarValueChangedEvent)
            );
        /// <summary>
        /// The field is named DisplayTextProperty but the property is registered as DisplayTitle,
        /// the name of the CLR property its callback writes.
        /// </summary>
        public static readonly DependencyProperty DisplayTextProperty =
            DependencyProperty.Register(
                "DisplayTitle",
                typeof(string),
                typeof(ROGProgressBarTile),
                new PropertyMetadata("", DisplayTextChangedEvent)
            );


        /// <summary>
        /// Called a value of property changed
        /// </summary>
        /// <param name="dependencyObject"></param>
        /// <param name="args"></param>
        private static void DisplayTextChangedEvent(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs args)
        {
            ROGProgressBarTile roGRadioTile = dependencyObject as ROGProgressBarTile;
            if (roGRadioTile != null && args.NewValue != null)
            {
                roGRadioTile.DisplayTitle = args.NewValue.ToString();
            }
        }

        /// <summary>
        /// Called a value of property changed
        /// </summary>
        /// <param name="dependencyObject"></param>
        /// <param name="args"></param>
        private static void ProgressBarValueChangedEvent(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs args)
        {
            ROGProgressBarTile ROGProgress = dependencyObject as ROGProgressBarTile;
            if (ROGProgress != null && args.NewValue != null)
            {
                int value = 0;
                // TryParse leaves 0 on failure, so an int 75 goes through "75" back to 75, and
                // unparsable text would become 0.
                int.TryParse(args.NewValue.ToString(), out value);
                ROGProgress.ProgressBarValue = value;
            }
        }

        /// <summary>
        /// Called a value of property changed
        /// </summary>
        /// <param name="dependencyObject"></param>
        /// <param name="args"></param>
        private static void ProgressValueChangedEvent(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs args)
        {
            ROGProgressBarTile ROGProgress = dependencyObject as ROGProgressBarTile;
            if (ROGProgress != null && args.NewValue != null)
            {
                // The new value is stored as its ToString text. The empty default is never pushed,
                // because WPF calls this only when the value changes.
                ROGProgress.ProgressValue = args.NewValue.ToString();
            }
        }
        #endregion

        public ROGProgressBarTile()
        {
            InitializeComponent();
            Loaded += BaseOblaNix_ViewModel.View_Loaded;
            AttachedViewModel = this.DataContext as ROGProgressBarTile_ViewModel;
        }

        public string DisplayTitle
        {
            get
            {
                if (this.AttachedViewModel != null)
                {
                    return this.AttachedViewModel.Title;
                }
                return string.Empty;
            }
            set
            {
                if (this.AttachedViewModel != null)
                {
                    this.AttachedViewModel.Title = value;
                }
            }
        }

        /// <summary>
        /// Has no dependency property behind it, so it can be set from code or a plain XAML
        /// attribute but cannot be a binding target.
        /// </summary>
        public string DisplayUnit
        {
            get
            {
                if (this.AttachedViewModel != null)
                {
                    return this.AttachedViewModel.Tile_DisplayUnit;
                }
                return string.Empty;
            }
            set
            {
                if (this.AttachedViewModel != null)
                {
                    this.AttachedViewModel.Tile_DisplayUnit = value;
                }
            }
        }

        public int ProgressBarValue
        {
            get
            {
                if (this.AttachedViewModel != null)
                {
                    return this.AttachedViewModel.Tile_ProgressValue;
                }

                return 0;
            }
            set
            {
                if (this.AttachedViewModel != null)
                {
                    this.AttachedViewModel.Tile_ProgressValue = value;
                }
            }
        }

        public int SetProcessBarType
        {
            get
            {
                // Goes to the child element Tile_ProgressBar rather than to this tile's view
                // model, so the bar type lives in the child's own state.
                return this.Tile_ProgressBar.SetProcessBarType;
            }
            set
            {
                this.Tile_ProgressBar.SetProcessBarType = value;
            }
        }

        public string ProgressValue
        {
            get
            {
                if (this.AttachedViewModel != null)
                {
                    return this.AttachedViewModel.Tile_DisplayValue;
                }
                return string.Empty;
            }
            set
            {
                if (this.AttachedViewModel != null)
                {
                    this.AttachedViewModel.Tile_DisplayValue = value;
                }
            }
        }
    }
}
