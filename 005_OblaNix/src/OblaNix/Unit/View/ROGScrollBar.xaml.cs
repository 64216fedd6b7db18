/*
 * Code-behind for a value control whose state lives entirely in the ROGScrollBar_ViewModel taken
 * from DataContext at construction. Six dependency properties (TitleContent, Unit, MinimumValue,
 * MaximumValue, LimitMaximumValue, CurrentValue) let XAML bind it; each change callback copies the
 * new value into the matching CLR property, which writes the view model. GroupName, EventID and
 * IsInteger are plain properties, and the change event is forwarded to the view model's
 * g_ScrollBarChangeEvent. Setting CurrentValue also calls the view model's AjustDotPosition, and
 * no range checks between the minimum, maximum and current values are made here.
 */
using System.Windows;
using System.Windows.Controls;
using OblaNix.Unit.ViewModel;
using OblaNix.CommonHelper;

namespace OblaNix.Unit.View
{
    /// <summary>
    /// ROGScrollBar.xaml 的互動邏輯
    /// </summary>
    public partial class ROGScrollBar : UserControl
    {
        #region Set XAML Element or Hardware Function 

        /// <summary>
        /// Set only in the constructor; every accessor below checks it for null and falls back to
        /// 0.0, false or an empty string.
        /// </summary>
        private ROGScrollBar_ViewModel ViewModel = null;

        #endregion
        #region Settter And Getter
        
        /// <summary>
        /// TitleContent DependencyProperty
        /// </summary>
        public static readonly DependencyProperty TitleContentProperty =
            DependencyProperty.Register("TitleContent", typeof(string), typeof(ROGScrollBar), new PropertyMetadata("", new PropertyChangedCallback(TitleContentChangedEvent)));

        /// <summary>
        /// Fires only when the text changes, so the empty default never reaches the view model; a
        /// null value is ignored.
        /// </summary>
        private static void TitleContentChangedEvent(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs args)
        {
            ROGScrollBar rogScrollBar = dependencyObject as ROGScrollBar;
            if ((rogScrollBar != null) && (args.NewValue != null))
                rogScrollBar.TitleContent = args.NewValue.ToString();
        }
        
        /// <summary>
        /// Unit DependencyProperty
        /// </summary>
        public static readonly DependencyProperty UnitStringProperty =
            DependencyProperty.Register("Unit", typeof(string), typeof(ROGScrollBar), new PropertyMetadata(string.Empty, new PropertyChangedCallback(UnitChangedEvent)));

        /// <summary>
        /// Unit Value Change Event
        /// </summary>
        private static void UnitChangedEvent(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs args)
        {
            // The dependency property is registered under the name Unit, while the CLR property it
            // feeds is UnitString, which writes the view model's Unit; bindings in XAML use Unit.
            ROGScrollBar scrollBar = dependencyObject as ROGScrollBar;
            if ((scrollBar != null) && (args.NewValue != null))
                scrollBar.UnitString = (string)args.NewValue;
        }

        /// <summary>
        /// MaximumValue DependencyProperty
        /// </summary>
        public static readonly DependencyProperty MaximumValueProperty =
            DependencyProperty.Register("MaximumValue", typeof(double), typeof(ROGScrollBar), new PropertyMetadata(0.0, new PropertyChangedCallback(MaximumValueChangedEvent)));
        
        /// <summary>
        /// LimitMaximumValue DependencyProperty
        /// </summary>
        public static readonly DependencyProperty LimitMaximumValueProperty =
            DependencyProperty.Register("LimitMaximumValue", typeof(double), typeof(ROGScrollBar), 
                                                            new PropertyMetadata(0.0, new PropertyChangedCallback(LimitMaximumValueChangedEvent)));

        /// <summary>
        /// MinimumValue DependencyProperty
        /// </summary>
        public static readonly DependencyProperty MinimumValueProperty =
            DependencyProperty.Register("MinimumValue", typeof(double), typeof(ROGScrollBar), new PropertyMetadata(0.0, new PropertyChangedCallback(MinimumValueChangedEvent)));

        /// <summary>
        /// CurrentValue DependencyProperty
        /// </summary>
        public static readonly DependencyProperty CurrentValueProperty =
            DependencyProperty.Register("CurrentValue", typeof(double), typeof(ROGScrollBar), new PropertyMetadata(0.0, new PropertyChangedCallback(CurrentValueChangedEvent)));
        
        /// <summary>
        /// Minimum Value Change Event
        /// </summary>
        private static void MinimumValueChangedEvent(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs args)
        {
            // The boxed double is never null for this double-typed property, so the check always
            // passes. The ELVAVELScrollBar2 case is tested first and returns, so an object
            // matching it never reaches the ROGScrollBar branch; CurrentValue and MaximumValue use
            // the same two-step dispatch.
            if (args.NewValue != null)
            {
                var progressBar_2Tone = dependencyObject as ELVAVELScrollBar2;
                if (progressBar_2Tone != null)
                {
                    progressBar_2Tone.MinimumValue = (double)args.NewValue;
                    return;
                }

                var CPUFanControl = dependencyObject as ROGScrollBar;
                if (CPUFanControl != null)
                    CPUFanControl.MinimumValue = (double)args.NewValue;
            }
        }

        /// <summary>
        /// Current Value Change Event
        /// </summary>
        private static void CurrentValueChangedEvent(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs args)
        {
            // Each of these callbacks forwards its value alone: binding MinimumValue to 10,
            // MaximumValue to 100 and CurrentValue to 150 passes 150 on unchanged, since nothing
            // in this class clamps it.
            if (args.NewValue != null)
            {
                var progressBar_2Tone = dependencyObject as ELVAVELScrollBar2;
                if (progressBar_2Tone != null)
                {
                    progressBar_2Tone.CurrentValue = (double)args.NewValue;
                    return;
                }

                var CPUFanControl = dependencyObject as ROGScrollBar;
                if (CPUFanControl != null)
                    CPUFanControl.CurrentValue = (double)args.NewValue;
            }
        }

        /// <summary>
        /// Maximum Value Change Event
        /// </summary>
        private static void MaximumValueChangedEvent(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs args)
        {
            // With the 0.0 default, a binding that yields 0.0 never fires this callback, so the
            // view model keeps its own initial maximum.
            if (args.NewValue != null)
            {
                var progressBar_2Tone = dependencyObject as ELVAVELScrollBar2;
                if (progressBar_2Tone != null)
                {
                    progressBar_2Tone.MaximumValue = (double)args.NewValue;
                    return;
                }

                var CPUFanControl = dependencyObject as ROGScrollBar;
                if (CPUFanControl != null)
                    CPUFanControl.MaximumValue = (double)args.NewValue;
            }
        }

        /// <summary>
        /// LimitMaximumValue Value Change Event
        /// </summary>
        private static void LimitMaximumValueChangedEvent(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs args)
        {
            // Unlike the three callbacks above, this one handles only ROGScrollBar.
            ROGScrollBar CPUFanControl = dependencyObject as ROGScrollBar;
            if ((CPUFanControl != null) && (args.NewValue != null))
                CPUFanControl.LimitMaximumValue = (double)args.NewValue;
        }

        #region Define Public Event
        /// <summary>
        /// Change Event For Outside Use
        /// </summary>
        public event ScrollBarChangeHandler ScrollBarChangedEvent
        {
            // Handlers attach to the view model's g_ScrollBarChangeEvent; with no view model they
            // are dropped, and a later remove also does nothing.
            add { if (ViewModel != null) ViewModel.g_ScrollBarChangeEvent += value; }
            remove { if (ViewModel != null) ViewModel.g_ScrollBarChangeEvent -= value; }
        }
        #endregion
        #endregion
        public ROGScrollBar()
        {
            InitializeComponent();
            Loaded += BaseOblaNix_ViewModel.View_Loaded;
            // Captured once after InitializeComponent; changing DataContext afterwards does not
            // rebind these accessors.
            ViewModel = this.DataContext as ROGScrollBar_ViewModel;
        }
        /// <summary>
        /// Group Name
        /// </summary>
        public string GroupName
        {
            get {
                if (ViewModel != null)
                    return ViewModel.GroupName;
                return string.Empty;
            }

            set {
                if (ViewModel != null)
                    ViewModel.GroupName = value;
            }
        }

        /// <summary>
        /// EventID, like GroupName and IsInteger, is a plain CLR property, so XAML can assign it a
        /// literal but cannot bind it.
        /// </summary>
        public int EventID
        {
            get
            {
                if (ViewModel != null)
                    return ViewModel.EventID;
                return 0;
            }
            set
            {
                if (ViewModel != null)
                    ViewModel.EventID = value;
            }
        }

        public double MinimumValue
        {
            get
            {
                if (ViewModel != null)
                    return ViewModel.MinimumValue;
                return 0.0;
            }
            set
            {
                if (ViewModel != null)
                    ViewModel.MinimumValue = value;
            }
        }



        /// <summary>
        /// Passed straight to the view model; nothing in this class rounds values based on it.
        /// </summary>
        public bool IsInteger
        {
            get
            {
                if (ViewModel != null)
                    return ViewModel.IsInteger;
                return false;
            }
            set
            {
                if (ViewModel != null)
                    ViewModel.IsInteger = value;
            }
        }

        public double CurrentValue
        {
            get
            {
                if (ViewModel != null)
                    return ViewModel.CurrentValue;
                return 0.0;
            }
            set
            {
                if (ViewModel != null)
                {
                    // The value is stored first and then passed to AjustDotPosition, so the view
                    // model's CurrentValue already holds the new value when that call runs. No
                    // other setter makes this second call.
                    ViewModel.CurrentValue = value;
                    ViewModel.AjustDotPosition(value);
                }
            }
        }

        public double MaximumValue
        {
            get
            {
                if (ViewModel != null)
                    return ViewModel.MaximumValue;
                return 0.0;
            }
            set
            {
                if (ViewModel != null)
                    ViewModel.MaximumValue = value;
            }
        }

        /// <summary>
        /// Held separately from MaximumValue; nothing here keeps it at or below MaximumValue.
        /// </summary>
        public double LimitMaximumValue
        {
            get
            {
                if (ViewModel != null)
                    return ViewModel.LimitMaximumValue;
                return 0.0;
            }
            set
            {
                if (ViewModel != null)
                    ViewModel.LimitMaximumValue = value;
            }
        }
        /// <summary>
        /// Set Title Content For Outskirts
        /// </summary>
        public string TitleContent
        {
            // Reads the view model's TitleContent, or an empty string when no view model was
            // found.
            get
            {
                if (ViewModel!=null)
                    return ViewModel.TitleContent;
                return string.Empty;
            }
            set
            {
                if (ViewModel != null)
                    ViewModel.TitleContent = value;        
            }
        }

        /// <summary>
        /// Show String Type of Control Unit
        /// </summary>
        public string UnitString
        {
            // Maps to the view model's Unit, so the name differs between the CLR property and both
            // the dependency property and the view model.
            get
            {
                if (ViewModel != null)
                    return ViewModel.Unit;
                return string.Empty;
            }
            set
            {
                if (ViewModel != null)
                    ViewModel.Unit = value;
            }
        }
    }
}
