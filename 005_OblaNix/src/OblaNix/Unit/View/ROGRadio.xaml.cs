/*
 * Wraps a radio-style control around a view model taken from DataContext, and forwards its
 * properties and its choose event to that view model. The view model is read once in the
 * constructor, after InitializeComponent. The IsChecked and ROGRatioType dependency properties
 * have change callbacks that copy each new value into the matching CLR property, and that property
 * writes it to the view model.
 */
using OblaNix.Unit.ViewModel;
using System.Windows;
using System.Windows.Controls;
using OblaNix.CommonHelper;

namespace OblaNix.Unit.View
{
    /// <summary>
    /// ROGRadio.xaml 的互動邏輯
    /// </summary>
    public partial class ROGRadio : UserControl
    {
        /// <summary>
        /// Captured once in the constructor. IsChecked falls back to false or does nothing when
        /// this is null.
        /// </summary>
        private ROGRadio_ViewModel AttachedViewModel = null;

        /*ROG RadioButtun Event*/
        public event ROGRadioChoosedHandler ROGRadioChoosedEvent
        {
            // Handlers are stored on the view model's own event, so the view model is what raises
            // ROGRadioChoosedEvent.
            add { this.AttachedViewModel.g_ROGRadioChoosedEvent += value; }
            remove { this.AttachedViewModel.g_ROGRadioChoosedEvent -= value; }
        }

        public ROGRadio()
        {
            this.InitializeComponent();
            this.Loaded += BaseOblaNix_ViewModel.View_Loaded;
            // Read after InitializeComponent so that any DataContext assigned by the XAML is
            // already in place. A DataContext of any other type gives null here.
            AttachedViewModel = this.DataContext as ROGRadio_ViewModel;
        }

        /// <summary>
        /// This property is write-only, and each value goes to the view model's SetRadioType.
        /// </summary>
        public int ROGRatioType
        {
            set
            {
                this.AttachedViewModel.SetRadioType = value;
            }
        }

        public int ID
        {
            get { return this.AttachedViewModel.ID; }
            set { this.AttachedViewModel.ID = value; }
        }

        public string GroupName
        {
            get { return string.Empty; }
            set { }
        }

        /// <summary>
        /// Works on the view model, not on IsCheckedProperty. Setting this from code leaves the
        /// dependency property value unchanged.
        /// </summary>
        public bool IsChecked 
        {
            get 
            {
                if (AttachedViewModel != null)
                    return AttachedViewModel.IsChecked;
                return false;
            }
            set 
            {
                if (AttachedViewModel != null)
                    AttachedViewModel.IsChecked = value;
            }
        }

        #region DependencyProperty

        /// <summary>
        /// WPF calls the callback only when the value changes, so the default false is never pushed
        /// to the view model on its own.
        /// </summary>
        public static readonly DependencyProperty IsCheckedProperty = DependencyProperty.Register(
           "IsChecked",
           typeof(bool),
           typeof(ROGRadio),
           new PropertyMetadata(false, IsCheckedChangedEvent));

        /// <summary>
        /// For the same reason, the default 0 does not reach SetRadioType unless a different value
        /// is set first.
        /// </summary>
        public static readonly DependencyProperty ROGRatioTypeProperty = DependencyProperty.Register(
           "ROGRatioType",
           typeof(int),
           typeof(ROGRadio),
           new PropertyMetadata(0, ROGRatioTypeChangedEvent));

        #endregion DependencyProperty

        #region DependencyChangeEvenet

        private static void IsCheckedChangedEvent(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs args)
        {
            if (dependencyObject is ROGRadio && null != args.NewValue)
            {
                ((ROGRadio)dependencyObject).IsChecked = (bool)args.NewValue;
            }
        }

        private static void ROGRatioTypeChangedEvent(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs args)
        {
            if (dependencyObject is ROGRadio && null != args.NewValue)
            {
                ((ROGRadio)dependencyObject).ROGRatioType = (int)args.NewValue;
            }
        }

        #endregion DependencyChangeEvenet
    }
}
