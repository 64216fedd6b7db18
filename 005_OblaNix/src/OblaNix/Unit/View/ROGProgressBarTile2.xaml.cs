/*
 * Holds a tile's title, display value, unit and progress value in a view model taken once from
 * DataContext. Three dependency properties feed XAML and bindings, and each change callback
 * converts the new value and pushes it through the matching CLR property into the view model.
 * Reads come back from the view model, not from the dependency properties. The bar type goes to
 * the child element Tile_ProgressBar. The DisplayTitle and DisplayUnit getters read the view model
 * with no null check, so only their setters tolerate a DataContext of another type.
 */
using OblaNix.Unit.ViewModel;
using System.Windows;
using System.Windows.Controls;
using OblaNix.CommonHelper;

namespace OblaNix.Unit.View
{
    /// <summary>
    /// ROGProgressBarTile2.xaml 的互動邏輯
    /// </summary>
    public partial class ROGProgressBarTile2 : UserControl
    {
        /// <summary>
        /// Set once after InitializeComponent and not refreshed if DataContext is replaced.
        /// </summary>
        private ROGProgressBarTile2_ViewModel AttachedViewModel;

        #region DependencyProperty

        /// <summary>
        /// Feeds the view model's Tile_DisplayValue as text, while the int ProgressBarValue below
        /// feeds Tile_ProgressValue; the names cross.
        /// </summary>
        public static readonly DependencyProperty ProgressValueProperty =
            DependencyProperty.Register(
                "ProgressValue",
                typeof(string),
                typeof(ROGProgressBarTile2),
                new PropertyMetadata("", ProgressValueChangedEvent)
            );
        public static readonly DependencyProperty ProgressBarValueProperty =
            DependencyProperty.Register(
                "ProgressBarValue",
                typeof(int),
                typeof(ROGProgressBarTile2),
                new PropertyMetadata(0, ProgressBarValueChangedEvent)
            );
        /// <summary>
        /// Registered as DisplayTitle despite the field name DisplayTextProperty, matching the CLR
        /// property the callback writes.
        /// </summary>
        public static readonly DependencyProperty DisplayTextProperty =
            DependencyProperty.Register(
                "DisplayTitle",
                typeof(string),
                typeof(ROGProgressBarTile2),
                new PropertyMetadata("", DisplayTextChangedEvent)
            );


        /// <summary>
        /// Called a value of property changed
        /// </summary>
        /// <param name="dependencyObject"></param>
        /// <param name="args"></param>
        private static void DisplayTextChangedEvent(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs args)
        {
            ROGProgressBarTile2 roGRadioTile = dependencyObject as ROGProgressBarTile2;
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
            ROGProgressBarTile2 ROGProgress = dependencyObject as ROGProgressBarTile2;
            if (ROGProgress != null && args.NewValue != null)
            {
                int value = 0;
                // A failed parse leaves 0. For example, 30 goes through "30" back to 30.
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
            ROGProgressBarTile2 ROGProgress = dependencyObject as ROGProgressBarTile2;
            if (ROGProgress != null && args.NewValue != null)
            {
                // Stored as the value's ToString text; the empty default is not pushed, since WPF
                // calls back only on a change.
                ROGProgress.ProgressValue = args.NewValue.ToString();
            }
        }
        #endregion

        public ROGProgressBarTile2()
        {
            InitializeComponent();
            Loaded += BaseOblaNix_ViewModel.View_Loaded;
            AttachedViewModel = this.DataContext as ROGProgressBarTile2_ViewModel;
        }

        public string DisplayTitle
        {
            set
            {
                if (this.AttachedViewModel != null)
                {
                    this.AttachedViewModel.Title = value;
                }
            }
            get
            {
                // No null check here, unlike the setter, so reading the title throws when no view
                // model was found.
                return this.AttachedViewModel.Title;
            }
        }

        public string DisplayUnit
        {
            set
            {
                if (this.AttachedViewModel != null)
                {
                    this.AttachedViewModel.Tile_DisplayUnit = value;
                }
            }
            get
            {
                // Same as DisplayTitle: the setter is guarded, the getter is not.
                return this.AttachedViewModel.Tile_DisplayUnit;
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
                // Forwarded to the child element Tile_ProgressBar, not to this tile's view model.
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
