/*
 * Code-behind for a WPF button control that forwards every property and its click event to the
 * ROGButton_ViewModel taken from DataContext at construction. DisplayText and IsEnableButton are
 * dependency properties, so XAML can bind them; their change callbacks pass the new value through
 * the CLR property into the view model. ID, GroupName and SetButtonType are plain properties that
 * can only be assigned. Without that view model, reads return defaults and writes are dropped.
 */
using System.Windows;
using System.Windows.Controls;
using OblaNix.Unit.ViewModel;
using OblaNix.CommonHelper;

namespace OblaNix.Unit.View
{
    /// <summary>
    /// ROGButton.xaml 的互動邏輯
    /// </summary>
    public partial class ROGButton : UserControl
    {
        #region DependencyProperty

        /// <summary>
        /// DisplayText DependencyProperty
        /// </summary>
        public static readonly DependencyProperty DisplayTextProperty =
            DependencyProperty.Register("DisplayText", typeof(string), typeof(ROGButton), new PropertyMetadata("", new PropertyChangedCallback(DisplayTextChangedEvent)));
        /// <summary>
        /// IsEnableButton DependencyProperty
        /// </summary>
        public static readonly DependencyProperty IsEnableButtonProperty =
            DependencyProperty.Register("IsEnableButton", typeof(bool), typeof(ROGButton), new PropertyMetadata(true, new PropertyChangedCallback(IsEnableButtonChangedEvent)));

        /// <summary>
        /// DisplayText Value Change Event
        /// </summary>
        private static void DisplayTextChangedEvent(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs args)
        {
            // Ignores a null string; the CLR setter writes only the view model, so there is no
            // recursion back into this callback.
            ROGButton oblaNix = dependencyObject as ROGButton;
            if ((oblaNix != null) && (args.NewValue != null))
                oblaNix.DisplayText = args.NewValue.ToString();
        }

        /// <summary>
        /// IsEnableButton Value Change Event
        /// </summary>
        private static void IsEnableButtonChangedEvent(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs args)
        {
            // The metadata default is true, but callbacks fire only on change, so true is never
            // pushed: until IsEnableButton becomes false, the view model's SettingButtonStatus
            // keeps its own initial value. A boxed bool is never null, so the null check always
            // passes here.
            ROGButton oblaNix = dependencyObject as ROGButton;
            if ((oblaNix != null) && (args.NewValue != null))
                oblaNix.IsEnableButton = (bool)args.NewValue;
        }
        #endregion

        #region Define Public Event
        /// <summary>
        /// Scene Button Click Event
        /// </summary>
        public event ButtonClickHandler ButtonClickEvent
        {
            // Subscriptions go to the view model's g_ButtonClick and are lost silently if no view
            // model was found.
            add { if (ViewModel != null) ViewModel.g_ButtonClick += value; }
            remove { if (ViewModel != null) ViewModel.g_ButtonClick -= value; }
        }
        #endregion
        #region Set XAML Element or Hardware Function 

        private ROGButton_ViewModel ViewModel = null;

        #endregion
        #region Settter And Getter

        public ROGButton()
        {
            InitializeComponent();
            Loaded += BaseOblaNix_ViewModel.View_Loaded;
            // Read once after InitializeComponent; later DataContext changes are not seen.
            ViewModel = this.DataContext as ROGButton_ViewModel;
        }

        /// <summary>
        /// Reads false without a view model even though the dependency property defaults to true,
        /// so the two can disagree.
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
                if (ViewModel != null)
                    return ViewModel.ID;
                return 0;
            }
            set
            {
                if (ViewModel != null)
                    ViewModel.ID = value;
            }
        }

        public string GroupName
        {
            get
            {
                if (ViewModel != null)
                    return ViewModel.GroupName;
                return string.Empty;
            }

            set
            {
                if (ViewModel != null)
                    ViewModel.GroupName = value;
            }
        }

        public string DisplayText
        {
            get
            {
                if (ViewModel != null)
                    return ViewModel.DisplayText;
                return string.Empty;
            }
            set
            {
                if (ViewModel != null)
                    ViewModel.DisplayText = value;
            }
        }

        /// <summary>
        /// Backed by the view model's SetDetialButtonType.
        /// </summary>
        public int SetButtonType
        {
            get
            {
                if (ViewModel != null)
                    return ViewModel.SetDetialButtonType;
                return 0;
            }

            set {
                if(ViewModel!=null)
                    ViewModel.SetDetialButtonType = value;
            }
        }
        #endregion
    }
}
