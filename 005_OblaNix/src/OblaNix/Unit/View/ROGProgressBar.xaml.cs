/*
 * Holds a progress bar's value and bar type in a view model taken once from DataContext. The
 * dependency property feeds XAML and bindings: its change callback parses the new value and writes
 * it through the ProgressValue CLR property into the view model. The getter reads the view model,
 * not the dependency property. With no view model, writes are dropped and reads return 0.
 */
using OblaNix.Unit.ViewModel;
using System.Windows;
using System.Windows.Controls;
using OblaNix.CommonHelper;

namespace OblaNix.Unit.View
{
    /// <summary>
    /// ROGProgressBar.xaml 的互動邏輯
    /// </summary>
    public partial class ROGProgressBar : UserControl
    {
        private ROGProgressBar_ViewModel AttachedViewModel;

        #region DependencyProperty

        /// <summary>
        /// The field is named ProgressBarValueProperty but the property is registered as
        /// ProgressValue. WPF calls the callback only when the effective value changes, so the
        /// default 0 never reaches the view model this way.
        /// </summary>
        public static readonly DependencyProperty ProgressBarValueProperty =
            DependencyProperty.Register(
                "ProgressValue",
                typeof(int),
                typeof(ROGProgressBar),
                new PropertyMetadata(0, ProgressBarValueChangedEvent)
            );

        /// <summary>
        /// Called a value of property changed
        /// </summary>
        /// <param name="dependencyObject"></param>
        /// <param name="args"></param>
        private static void ProgressBarValueChangedEvent(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs args)
        {
            ROGProgressBar ROGProgress = dependencyObject as ROGProgressBar;
            if (ROGProgress != null && args.NewValue != null)
            {
                int value = 0;
                // The value goes through ToString and TryParse, and a failed parse leaves value at
                // 0. So 57 arrives as 57, and unparsable text would become 0.
                int.TryParse(args.NewValue.ToString(), out value);
                ROGProgress.ProgressValue = value;
            }
        }
        #endregion

        /// <summary>
        /// InitializeComponent runs first so that a DataContext set in the XAML exists before the
        /// cast; any other type leaves AttachedViewModel null.
        /// </summary>
        public ROGProgressBar()
        {
            InitializeComponent();
            Loaded += BaseOblaNix_ViewModel.View_Loaded;
            AttachedViewModel = this.DataContext as ROGProgressBar_ViewModel;
        }

        public int ProgressValue
        {
            get
            {
                if (this.AttachedViewModel != null)
                {
                    return this.AttachedViewModel.ProgressValue;
                }

                return 0;
            }
            set
            {
                if (this.AttachedViewModel != null)
                {
                    this.AttachedViewModel.ProgressValue = value;
                }
            }
        }

        /// <summary>
        /// Unlike the tile controls, which forward this to a child bar, here it goes to this
        /// control's own view model.
        /// </summary>
        public int SetProcessBarType
        {
            get
            {
                if (this.AttachedViewModel != null)
                {
                    return this.AttachedViewModel.SetProgressBarType;
                }

                return 0;
            }
            set
            {
                if (this.AttachedViewModel != null)
                {
                    this.AttachedViewModel.SetProgressBarType = value;
                }
            }
        }
    }
}
