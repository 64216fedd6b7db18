/*
 * Puts a text box named InputText behind a small API that is split between a ROGTextBox_ViewModel,
 * taken from DataContext in the constructor, and the InputText element itself. Writes to
 * DisplayText and SetTextType go to the view model. Reading DisplayText, and both reading and
 * writing IsReadOnly and MaximumFontLength, go directly to InputText. The DisplayText dependency
 * property's callback passes each new value through the CLR setter to the view model.
 */
using OblaNix.Unit.ViewModel;
using System.Windows;
using System.Windows.Controls;
using OblaNix.CommonHelper;

namespace OblaNix.Unit.View
{
    /// <summary>
    /// ROGTextBox.xaml 的互動邏輯
    /// </summary>
    public partial class ROGTextBox : UserControl
    {
        /// <summary>
        /// Read once in the constructor. Members that use it do nothing, or return defaults, when
        /// it is null.
        /// </summary>
        private ROGTextBox_ViewModel ViewModel;
        public event UserChangeDataHandler UserChangedDataEvent
        {
            // Handlers are kept on the view model's event. With no view model, the subscription is
            // silently dropped.
            add { if (this.ViewModel != null) { this.ViewModel.g_UserChangeDataHandler += value; } }
            remove { if (this.ViewModel != null) { this.ViewModel.g_UserChangeDataHandler -= value; } }
        }
        public ROGTextBox()
        {
            this.InitializeComponent();
            this.Loaded += BaseOblaNix_ViewModel.View_Loaded;
            // Read after InitializeComponent so that a DataContext from the XAML is already set. A
            // DataContext of another type leaves this null.
            this.ViewModel = this.DataContext as ROGTextBox_ViewModel;
        }

        /// <summary>
        /// The getter returns the text currently shown in InputText, including what the user has
        /// typed. That is not necessarily the last value passed to the setter, which writes only to
        /// the view model.
        /// </summary>
        public string DisplayText
        {
            get
            {
                return InputText.Text;
            }
            set
            {
                if (this.ViewModel != null)
                    this.ViewModel.DisplayText = value;
            }
        }
        /// <summary>
        /// Without a view model, this reads as 0 and writes are ignored.
        /// </summary>
        public int SetTextType
        {
            get
            {
                if (this.ViewModel != null)
                    return this.ViewModel.SetTextType;
                return 0;
            }

            set
            {
                if (this.ViewModel != null)
                    this.ViewModel.SetTextType = value;
            }
        }
        /// <summary>
        /// Works on InputText directly, so it still works when there is no view model.
        /// </summary>
        public bool IsReadOnly
        {
            get
            {
                return InputText.IsReadOnly;
            }
            set
            {
                InputText.IsReadOnly = value;
            }
        }
        /// <summary>
        /// This is TextBox.MaxLength on InputText, where 0 means there is no length limit.
        /// </summary>
        public int MaximumFontLength
        {
            get
            {
                return InputText.MaxLength;
            }
            set
            {
                InputText.MaxLength = value;
            }
        }

        #region DependencyProperty

        /// <summary>
        /// The default is string.Empty. The callback runs only on a change, so setting an empty
        /// string first does not reach the view model.
        /// </summary>
        public static readonly DependencyProperty DisplayTextProperty = DependencyProperty.Register(
           "DisplayText",
           typeof(string),
           typeof(ROGTextBox),
           new PropertyMetadata(string.Empty, DisplayTextChangedEvent));

        #endregion DependencyProperty

        #region DependencyChangeEvenet

        /// <summary>
        /// The non-null check comes before ToString. The new value is handed to the CLR setter,
        /// which forwards it to the view model.
        /// </summary>
        private static void DisplayTextChangedEvent(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs args)
        {
            if (dependencyObject is ROGTextBox && null != args.NewValue)
            {
                ((ROGTextBox)dependencyObject).DisplayText = args.NewValue.ToString();
            }
        }

        #endregion DependencyChangeEvenet
    }
}
