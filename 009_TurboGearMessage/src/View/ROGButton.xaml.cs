/*
 * A WPF user control that exposes button settings and a click event, while its state lives in a
 * ROGButton_ViewModel taken from its DataContext. Every CLR property and the event forward to that
 * view model, and each falls back to a default or does nothing when no such view model is present.
 * The two dependency properties let XAML set or bind DisplayText and IsEnableButton; their change
 * callbacks copy the new value into the matching CLR property, which passes it on to the view
 * model.
 */
using System.Windows;
using System.Windows.Controls;
using TurboGearMessage.ViewModel;

namespace TurboGearMessage.View
{
    /// <summary>
    /// ROGButton.xaml 的互動邏輯
    /// </summary>
    public partial class ROGButton : UserControl
    {
        private ROGButton_ViewModel ViewModel;
        public ROGButton()
        {
            this.InitializeComponent();
            // Read after InitializeComponent so any DataContext assigned by the XAML is in place.
            // If the DataContext is missing or of another type, ViewModel stays null, since the
            // DataContext is not read again here.
            this.ViewModel = this.DataContext as ROGButton_ViewModel;
        }

        /// <summary>
        /// Handlers are stored on the view model's g_ButtonClick delegate, which the view model
        /// invokes on left button release; a handler added while ViewModel is null is dropped.
        /// </summary>
        public event ButtonClickHandler ButtonClickEvent
        {
            add
            {
                if(this.ViewModel != null)
                    this.ViewModel.g_ButtonClick += value;
            }
            remove
            {
                if (this.ViewModel != null)
                    this.ViewModel.g_ButtonClick -= value;
            }
        }



        public static readonly DependencyProperty DisplayTextProperty = DependencyProperty.Register("DisplayText",
                                        typeof(string), typeof(ROGButton), new PropertyMetadata("", new PropertyChangedCallback(DisplayTextChangedEvent)));

        private static void DisplayTextChangedEvent(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs args)
        {
            ROGButton control = dependencyObject as ROGButton;
            if (control != null && args.NewValue != null)
            {
                control.DisplayText = args.NewValue.ToString();
            }
        }

        public static readonly DependencyProperty IsEnableButtonProperty = DependencyProperty.Register("IsEnableButton",
                                        typeof(bool), typeof(ROGButton), new PropertyMetadata(true, new PropertyChangedCallback(IsEnableButtonChangedEvent)));

        /// <summary>
        /// The callback runs only when the value changes, so the default of true is not pushed to
        /// the view model on its own.
        /// </summary>
        private static void IsEnableButtonChangedEvent(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs args)
        {
            ROGButton control = dependencyObject as ROGButton;
            if (control != null && args.NewValue != null)
            {
                control.IsEnableButton = (bool)args.NewValue;
            }
        }

        /// <summary>
        /// Maps to SettingButtonStatus rather than the view model's IsEnableButton, so setting it
        /// also swaps the normal or disabled image and the text opacity. Setting this wrapper
        /// directly does not update the dependency property value.
        /// </summary>
        public bool IsEnableButton
        {
            get
            {
                if (ViewModel != null)
                    return ViewModel.SettingButtonStatus;
                return false;
            }

            set
            {
                if (ViewModel != null)
                    ViewModel.SettingButtonStatus = value;
            }
        }

        public int ID
        {
            get
            {
                if(ViewModel != null)
                {
                    return ViewModel.ID;
                }
                return 0;
            }
            set
            {
                if(ViewModel != null)
                {
                    ViewModel.ID = value;
                }
            }
        }

        public string GroupName
        {
            get
            {
                if(ViewModel !=null)
                {
                    return ViewModel.GroupName;
                }
                return string.Empty;
            }
            set
            {
                if(ViewModel != null)
                {
                    ViewModel.GroupName = value;
                }   
            }
        }

        public string DisplayText
        {
            get
            {
                if(ViewModel != null)
                {
                    return ViewModel.DisplayText;
                }
                return string.Empty;
            }
            set
            { 
                if(ViewModel != null)
                {
                    ViewModel.DisplayText = value;
                }
            }
        }

        public int SetButtonType
        {
            get
            {
                if(ViewModel != null)
                {
                    return ViewModel.SetDetialButtonType;
                }
                return 0;
            }

            set
            {
                if(ViewModel !=null)
                {
                    ViewModel.SetDetialButtonType = value;
                }
            }
        }
    }
}
