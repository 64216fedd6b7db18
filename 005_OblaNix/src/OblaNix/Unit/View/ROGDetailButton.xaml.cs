/*
 * Code-behind for a detail button that forwards a single integer, SetDetialButtonType, and its
 * click event to the ROGDetailButton_ViewModel taken from DataContext at construction. The
 * dependency property, held in the field named DisplayTextProperty, lets XAML bind that integer;
 * its callback writes through the CLR property into the view model.
 */
using System.Windows;
using System.Windows.Controls;
using OblaNix.Unit.ViewModel;
using OblaNix.CommonHelper;

namespace OblaNix.Unit.View
{
    public partial class ROGDetailButton : UserControl
    {
        #region DependencyProperty

        /// <summary>
        /// SetDetialButtonType DependencyProperty
        /// </summary>
        public static readonly DependencyProperty DisplayTextProperty =
            DependencyProperty.Register("SetDetialButtonType", typeof(int), typeof(ROGDetailButton), new PropertyMetadata(0, new PropertyChangedCallback(SetDetialButtonTypeChangedEvent)));
        /// <summary>
        /// SetDetialButtonType Value Change Event
        /// </summary>
        private static void SetDetialButtonTypeChangedEvent(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs args)
        {
            // The default 0 never triggers this, so the view model keeps its own start value until
            // a non-zero value is bound.
            ROGDetailButton oblaNix = dependencyObject as ROGDetailButton;
            if ((oblaNix != null) && (args.NewValue != null))
                oblaNix.SetDetialButtonType = (int)args.NewValue;
        }
        #endregion

        #region Define Public Event
        /// <summary>
        /// Scene Button Click Event
        /// </summary>
        public event DetailButtonClickHandler ButtonClickEvent
        {
            // Handlers attach to the view model's g_DetailButtonClick; with no view model, add and
            // remove do nothing.
            add { if (ViewModel != null) ViewModel.g_DetailButtonClick += value; }
            remove { if (ViewModel != null) ViewModel.g_DetailButtonClick -= value; }
        }
        #endregion
        #region Set XAML Element or Hardware Function 
        /// <summary>
        /// ViewModel
        /// </summary>
        private ROGDetailButton_ViewModel ViewModel = null;
        #endregion
        #region Settter And Getter

        public ROGDetailButton() 
        {
            InitializeComponent();
            Loaded += BaseOblaNix_ViewModel.View_Loaded;
            ViewModel = this.DataContext as ROGDetailButton_ViewModel;
        }

        /// <summary>
        /// Requires DataContext to have been a ROGDetailButton_ViewModel: neither accessor checks
        /// for null, so without it they, and the callback above, throw NullReferenceException.
        /// </summary>
        public int SetDetialButtonType
        {
            get
            {
                return ViewModel.SetDetialButtonType;
            }

            set {
                ViewModel.SetDetialButtonType = value;
            }
        }
        #endregion
    }
}
