/*
 * Wraps a check box view model in a user control, passing the checked state and a radio-choice
 * event through to that view model. The view model is read from DataContext right after
 * InitializeComponent, so the markup must supply it. IsChecked is also a dependency property, and
 * its change callback copies a bound value into the view model.
 */
using System.Windows;
using System.Windows.Controls;
using OblaNix.Unit.ViewModel;
using OblaNix.CommonHelper;

namespace OblaNix.Unit.View
{
    /// <summary>
    /// ELVAVELCheckBox.xaml 的互動邏輯
    /// </summary>
    public partial class ELVAVELCheckBox : UserControl
    {
        /// <summary>
        /// The default is false, and the callback fires only when the value changes, so a binding
        /// that supplies false at start never reaches the view model.
        /// </summary>
        public static readonly DependencyProperty IsCheckedProperty =
            DependencyProperty.Register("IsChecked", typeof(bool), typeof(ELVAVELCheckBox), new PropertyMetadata(false, IsCheckedChangedEvent));

        /// <summary>
        /// Runs on each change of the dependency property and forwards the new value through the
        /// IsChecked wrapper, which writes to the view model and not back to the dependency
        /// property.
        /// </summary>
        private static void IsCheckedChangedEvent(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs args)
        {
            ELVAVELCheckBox Obj = dependencyObject as ELVAVELCheckBox;
            if (Obj != null)
            {
                if (args.NewValue != null)
                    Obj.IsChecked = (bool)args.NewValue;
            }
        }

        /// <summary>
        /// Handlers are stored on the view model's g_ROGRadioChoosedEvent, so they are raised from
        /// there.
        /// </summary>
        public event ROGRadioChoosedHandler ROGRadioChoosedEvent 
        {
            add { AttachedViewModel.g_ROGRadioChoosedEvent += value; }
            remove { AttachedViewModel.g_ROGRadioChoosedEvent -= value; }
        } 

        public ELVAVELCheckBox()
        {
            InitializeComponent();
            Loaded += BaseOblaNix_ViewModel.View_Loaded;

            AttachedViewModel = this.DataContext as ELVAVELCheckBox_ViewModel;
        }

        private ELVAVELCheckBox_ViewModel AttachedViewModel;

        public int ID
        {
            get { return AttachedViewModel.ID; }
            set { AttachedViewModel.ID = value; }
        }

        public string GroupName
        {
            get { return string.Empty; }
            set { }
        }

        public bool IsChecked
        {
            get
            {
                // Reads false when no view model was found in DataContext.
                return AttachedViewModel != null ? AttachedViewModel.IsChecked : false;
            }
            set
            {
                if (AttachedViewModel != null)
                {
                    AttachedViewModel.IsChecked = value;
                }
            }
        }

    }
}
