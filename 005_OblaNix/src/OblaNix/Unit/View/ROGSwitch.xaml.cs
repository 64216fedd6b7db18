/*
 * Exposes a switch whose state, group name, event ID and enabled flag all live in a
 * ROGSwitch_ViewModel taken from DataContext. The constructor reads that view model once, right
 * after InitializeComponent. Each property and event accessor checks it for null first, so without
 * a view model the getters return empty defaults, the setters do nothing and subscriptions are
 * dropped. A single dependency property, registered as "IsEnableButton", reaches the view model
 * through the IsEnableButton CLR property, which writes SwitchIsEnabled.
 */
using OblaNix.Unit.ViewModel;
using System.Windows;
using System.Windows.Controls;
using OblaNix.CommonHelper;

namespace OblaNix.Unit.View
{
    /// <summary>
    /// ROGSwitch.xaml 的互動邏輯
    /// </summary>
    public partial class ROGSwitch : UserControl
    {
        /// <summary>
        /// Set once in the constructor and never replaced, so a DataContext assigned later has no
        /// effect here.
        /// </summary>
        private ROGSwitch_ViewModel ViewModel;

        public event UserChangeDataHandler UserChangedDataEvent
        {
            // Handlers are stored on the view model's event. If the view model is null, the
            // handler is discarded without an error and will never be called.
            add { if (this.ViewModel != null) { this.ViewModel.g_UserChangeDataHandler += value; } }
            remove { if (this.ViewModel != null) { this.ViewModel.g_UserChangeDataHandler -= value; } }
        }

        public event SwitchChangeHandler SwitchChangedEvent
        {
            // Same rule as the event above: with no view model, the subscription is lost.
            add { if (this.ViewModel != null) { this.ViewModel.g_SwitchChangeEvent += value; } }
            remove { if (this.ViewModel != null) { this.ViewModel.g_SwitchChangeEvent -= value; } }
        }

        #region DependencyProperty

        /// <summary>
        /// Registered under the name "IsEnableButton", so XAML or a binding on IsEnableButton goes
        /// through this property and its callback. The callback runs only when the value changes,
        /// so a value of false equal to the default never reaches SwitchIsEnabled.
        /// </summary>
        public static readonly DependencyProperty SwitchStatusChangedEventProperty = DependencyProperty.Register(
           "IsEnableButton",
           typeof(bool),
           typeof(ROGSwitch),
           new PropertyMetadata(false, SwitchStatusChangedEvent)); 

        #endregion DependencyProperty

        #region DependencyChangeEvenet

        /// <summary>
        /// A static callback shared by all instances. It casts the sender to find which control
        /// changed and passes the new value on to that control.
        /// </summary>
        private static void SwitchStatusChangedEvent(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs args)
        {
            if (dependencyObject is ROGSwitch && null != args.NewValue)
            {
                ((ROGSwitch)dependencyObject).IsEnableButton = (bool)args.NewValue;
            }
        }

        #endregion DependencyChangeEvenet

        /*Public Methods*/
        public ROGSwitch()
        {
            this.InitializeComponent();
            this.Loaded += BaseOblaNix_ViewModel.View_Loaded;
            // Read after InitializeComponent so that a DataContext set by the XAML is visible. A
            // DataContext of another type gives null.
            this.ViewModel = this.DataContext as ROGSwitch_ViewModel;
        }

        /// <summary>
        /// This property, EventID and SwitchStatus below all pass values straight through to the
        /// view model. Without a view model they read as an empty string, 0 and false.
        /// </summary>
        public string GroupName
        {
            get
            {
                if (this.ViewModel != null)
                    return this.ViewModel.GroupName;
                return string.Empty;
            }
            set
            {
                if (this.ViewModel != null)
                    this.ViewModel.GroupName = value;
            }
        }

        public int EventID
        {
            get
            {
                if (this.ViewModel != null)
                    return this.ViewModel.EventID;
                return 0;
            }
            set
            {
                if (this.ViewModel != null)
                    this.ViewModel.EventID = value;
            }
        }

        public bool SwitchStatus
        {
            get
            {
                if (this.ViewModel != null)
                    return this.ViewModel.SwitchStatus;
                return false;
            }
            set
            {
                if (this.ViewModel != null)
                    this.ViewModel.SwitchStatus = value;
            }
        }

        /// <summary>
        /// The control's name for the view model's SwitchIsEnabled. It is also the target of the
        /// dependency property callback.
        /// </summary>
        public bool IsEnableButton
        {
            get
            {
                if (this.ViewModel != null)
                {
                    return this.ViewModel.SwitchIsEnabled;
                }
                return false;
            }
            set 
            {
                if (this.ViewModel != null)
                {
                    this.ViewModel.SwitchIsEnabled = value;
                }
            }
        }
    }
}
