/*
 * Exposes an integer scroll bar whose title, range and current value live in its view model, read
 * from DataContext right after InitializeComponent. TitleContent, MinimumValue, MaximumValue and
 * CurrentValue are also dependency properties so that markup can bind them. Each change callback
 * pushes the new value through the matching CLR wrapper, which writes to the view model. The
 * wrappers never write the dependency properties back, so after code sets a wrapper the dependency
 * property keeps its older value. Setting CurrentValue moves the dot only when the value actually
 * changes.
 */
using System.Windows;
using System.Windows.Controls;
using OblaNix.Unit.ViewModel;
using OblaNix.CommonHelper;

namespace OblaNix.Unit.View
{
    /// <summary>
    /// ELVAVELLongScrollBar.xaml 的互動邏輯
    /// </summary>
    public partial class ELVAVELLongScrollBar : UserControl
    {

        /// <summary>
        /// The default is empty, and the callback runs only when the value differs from it, so a
        /// bound empty title never reaches the view model.
        /// </summary>
        public static readonly DependencyProperty TitleContentProperty =
            DependencyProperty.Register("TitleContent", typeof(string), typeof(ELVAVELLongScrollBar), new PropertyMetadata(string.Empty, TitleContentChangedEvent));

        private static void TitleContentChangedEvent(DependencyObject dependencyObject,
            DependencyPropertyChangedEventArgs args)
        {
            ELVAVELLongScrollBar Obj = dependencyObject as ELVAVELLongScrollBar;
            if (Obj != null)
            {
                if (args.NewValue != null)
                    Obj.TitleContent = args.NewValue.ToString();
            }
        }

        /// <summary>
        /// Registered before its callback, which is declared further down; a static field
        /// initializer may name a static method declared later.
        /// </summary>
        public static readonly DependencyProperty MaximumValueProperty =
            DependencyProperty.Register("MaximumValue", typeof(int), typeof(ELVAVELLongScrollBar), new PropertyMetadata(0, MaximumValueChangedEvent));

        /// <summary>
        /// The cast to int holds because the property is registered as int, and WPF rejects values
        /// of other types before this callback runs.
        /// </summary>
        private static void MinimumValueChangedEvent(DependencyObject dependencyObject,
            DependencyPropertyChangedEventArgs args)
        {
            ELVAVELLongScrollBar Obj = dependencyObject as ELVAVELLongScrollBar;
            if (Obj != null)
            {
                if (args.NewValue != null)
                    Obj.MinimumValue = (int)args.NewValue;
            }
        }

        public static readonly DependencyProperty MinimumValueProperty =
    DependencyProperty.Register("MinimumValue", typeof(int), typeof(ELVAVELLongScrollBar), new PropertyMetadata(0, MinimumValueChangedEvent));




        /// <summary>
        /// Routes through the CurrentValue wrapper, so a bound value also repositions the dot
        /// whenever it differs from the view model's value.
        /// </summary>
        private static void CurrentValueChangedEvent(DependencyObject dependencyObject,
            DependencyPropertyChangedEventArgs args)
        {
            ELVAVELLongScrollBar Obj = dependencyObject as ELVAVELLongScrollBar;
            if (Obj != null)
            {
                if (args.NewValue != null)
                    Obj.CurrentValue = (int)args.NewValue;
            }
        }

        /// <summary>
        /// With a default of 0, a first bound value of 0 raises no callback, leaving the view
        /// model's own starting value in place.
        /// </summary>
        public static readonly DependencyProperty CurrentValueProperty =
    DependencyProperty.Register("CurrentValue", typeof(int), typeof(ELVAVELLongScrollBar), new PropertyMetadata(0, CurrentValueChangedEvent));


        private static void MaximumValueChangedEvent(DependencyObject dependencyObject,
            DependencyPropertyChangedEventArgs args)
        {
            ELVAVELLongScrollBar Obj = dependencyObject as ELVAVELLongScrollBar;
            if (Obj != null)
            {
                if (args.NewValue != null)
                    Obj.MaximumValue = (int)args.NewValue;
            }
        }


        public ELVAVELLongScrollBar()
        {
            InitializeComponent();
            Loaded += BaseOblaNix_ViewModel.View_Loaded;

            ViewModel = this.DataContext as ELVAVELLongScrollBar_ViewModel;
        }

        private ELVAVELLongScrollBar_ViewModel ViewModel;

        public event ScrollBarChangeHandler ScrollBarChangedEvent
        {
            add
            {
                // With no view model the handler is dropped and never raised.
                if (ViewModel != null)
                    ViewModel.g_ScrollBarChangeEvent += value;
            }
            remove
            {
                if (ViewModel != null)
                    ViewModel.g_ScrollBarChangeEvent -= value;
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
            set { if (ViewModel != null) ViewModel.GroupName = value; }
        }

        public int EventID
        {
            get
            {
                // Reads 0 when no view model was found.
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

        public int MinimumValue
        {
            get
            {
                if (ViewModel != null)
                    return ViewModel.MinimumValue;
                return 0;
            }
            set
            {
                if (ViewModel != null)
                    ViewModel.MinimumValue = value;
            }
        }

        public int CurrentValue
        {
            set 
            {
                // The equality test reads the view model's value, not the dependency property's.
                // Example: with the view model at 5, setting 5 does nothing. Setting 8 stores 8
                // first and then calls AjustDotPosition(8), so the dot is moved with the new value
                // already stored.
                if (ViewModel != null && CurrentValue != value)
                {
                    ViewModel.CurrentValue = value;
                    ViewModel.AjustDotPosition(value);
                }
            }
            get
            {
                if (ViewModel != null)
                    return ViewModel.CurrentValue;
                return 0;
            }
        }

        public int MaximumValue
        {
            get
            {
                // Reads 0 when no view model was found, the same as a real maximum of 0.
                if (ViewModel != null)
                    return ViewModel.MaximumValue;
                return 0;
            }
            set
            {
                if (ViewModel != null)
                    ViewModel.MaximumValue = value;
            }
        }

        public string TitleContent
        {
            get
            {
                if (ViewModel != null)
                    return ViewModel.TitleContent;
                return string.Empty;
            }
            // Assignments are ignored when there is no view model.
            set { if (ViewModel != null) ViewModel.TitleContent = value; }
        }

    }
}
