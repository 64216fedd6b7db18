/*
 * Code-behind for a WPF user control that keeps no state of its own: every public property and the
 * click event are forwarded to the ObvoVel_ViewModel found in DataContext when the control is
 * constructed. XAML bindings reach that view model through two dependency properties, DisplayText
 * and IsClicked. Their change callbacks copy the new value into the matching CLR property, which
 * then writes the view model. If DataContext is not that view model type, reads return defaults,
 * and writes and event subscriptions are dropped.
 */
using System.Windows;
using System.Windows.Controls;
using OblaNix.Unit.ViewModel;
using OblaNix.CommonHelper;

namespace OblaNix.Unit.View
{
    /// <summary>
    /// ObvoVel.xaml 的互動邏輯
    /// </summary>
    public partial class ObvoVel : UserControl
    {
        #region DependencyProperty

        /// <summary>
        /// DisplayText DependencyProperty
        /// </summary>
        public static readonly DependencyProperty ProgressBarValueProperty =
            DependencyProperty.Register("DisplayText", typeof(string), typeof(ObvoVel), new PropertyMetadata("", new PropertyChangedCallback(DisplayTextChangedEvent)));
        /// <summary>
        /// IsClicked DependencyProperty
        /// </summary>
        public static readonly DependencyProperty IsClickedProperty =
            DependencyProperty.Register("IsClicked", typeof(bool), typeof(ObvoVel), new PropertyMetadata(false, new PropertyChangedCallback(IsClickedChangedEvent)));

        /// <summary>
        /// IsClicked Value Change Event
        /// </summary>
        private static void IsClickedChangedEvent(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs args)
        {
            // Runs only when the effective value changes, so the false default is never pushed and
            // the view model keeps its own start value until a different value arrives. The CLR
            // setter writes only the view model and never calls SetValue, so this callback does
            // not call itself again.
            ObvoVel rogSettingButton = dependencyObject as ObvoVel;
            if ((rogSettingButton != null) && (args.NewValue != null))
                rogSettingButton.IsClicked = (bool)args.NewValue;
        }

        /// <summary>
        /// DisplayText Value Change Event
        /// </summary>
        private static void DisplayTextChangedEvent(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs args)
        {
            // A null string is ignored, leaving the view model's text unchanged; binding
            // DisplayText to the default empty string fires nothing.
            ObvoVel rogSettingButton = dependencyObject as ObvoVel;
            if ((rogSettingButton != null) && (args.NewValue != null))
                rogSettingButton.DisplayText = args.NewValue.ToString();
        }
        #endregion

        #region Define Public Event
        /// <summary>
        /// Scene Button Click Event
        /// </summary>
        public event GroupButtonClickHandler ButtonClickEvent
        {
            // Handlers go straight onto the view model's g_ButtonClick; with no view model, both
            // add and remove do nothing and the handler is never called.
            add { if (ViewModel != null) ViewModel.g_ButtonClick += value; }
            remove { if (ViewModel != null) ViewModel.g_ButtonClick -= value; }
        }
        #endregion
        #region Set XAML Element or Hardware Function 

        private ObvoVel_ViewModel ViewModel = null;

        #endregion
        #region Settter And Getter

        
        public ObvoVel()
        {
            InitializeComponent();
            Loaded += BaseOblaNix_ViewModel.View_Loaded;
            // Captured once, right after InitializeComponent; a DataContext assigned later is not
            // picked up, and a DataContext of another type leaves this null.
            ViewModel = this.DataContext as ObvoVel_ViewModel;
        }
        /// <summary>
        /// ID, GroupName and SetButtonType are plain CLR properties, not dependency properties, so
        /// XAML can give them literal values but not bindings; without a view model they read as 0
        /// or empty.
        /// </summary>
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
        /// Backed by the view model's SetProfileButtonType.
        /// </summary>
        public int SetButtonType
        {
            get
            {
                if (ViewModel != null)
                    return ViewModel.SetProfileButtonType;
                return 0;
            }

            set {
                if(ViewModel!=null)
                    ViewModel.SetProfileButtonType = value;
            }
        }

        public bool IsClicked
        {
            get
            {
                if (ViewModel != null)
                    return ViewModel.IsClicked;
                return false;
            }
            set
            {
                if (ViewModel != null)
                    ViewModel.IsClicked = value;
            }
        }
        #endregion
    }
}
