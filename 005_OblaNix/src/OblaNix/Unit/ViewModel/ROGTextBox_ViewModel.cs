/*
 * View model for a ROGTextBox. On Loaded it takes the control and subscribes to its size, mouse
 * and text-box events. From then on it swaps the frame image between normal and focused forms,
 * scales font size and left margin with control width, and calls g_UserChangeDataHandler for
 * edits. SetTextType must be set before Loaded, since it indexes both the BaseText image arrays
 * and DEFAULT_FONT_SIZE.
 */
#region Using

using System.Windows;
using OblaNix.CommonHelper;
using OblaNix.Unit.Model;
using OblaNix.Unit.View;

#endregion


namespace OblaNix.Unit.ViewModel
{
    public class ROGTextBox_ViewModel : BaseOblaNix_ViewModel, IOblaNix
    {
        #region const area

        /// <summary>
        /// Base font size per text type at the 289-pixel reference width: type 0 uses 20 and type 1
        /// uses 15. Any other type makes ComputerControlRate throw an IndexOutOfRangeException.
        /// </summary>
        static readonly double[] DEFAULT_FONT_SIZE = new double[] {20, 15};

        #endregion

        #region member

        ROGTextBox g_OblaNix;
        double g_ScaleRateForWidth;
        bool g_IsInitialValue;

        #endregion

        #region constructor

        #region ELVAVELTextBox_ViewModel

        public ROGTextBox_ViewModel()
        {
            // This font size is used until the first SizeChanged computes a scaled one.
            g_DisplayTextSize = 12;
        }

        #endregion

        #endregion

        #region function area

        #region Control_Loaded

        public void Control_Loaded(object sender, RoutedEventArgs e)
        {
            g_OblaNix = sender as ROGTextBox;
            DisplayImage = BaseText.OnNormalBitmapImage[g_TextType];
            if (g_OblaNix != null)
            {
                g_OblaNix.SizeChanged += userControl_SizeChanged;
                g_OblaNix.MouseDown += userControl_MouseEvent;
                g_OblaNix.InputText.LostFocus += InputText_LostFoucs;
                g_OblaNix.InputText.GotFocus += InputText_GotFocus;
                g_OblaNix.InputText.TextChanged += InputText_TextChanged;
            }
        }

        #endregion

        /// <summary>
        /// Skips the handler for the one change that follows a DisplayText assignment, then clears
        /// the flag so later edits reach the handler.
        /// </summary>
        void InputText_TextChanged(object sender, System.Windows.Controls.TextChangedEventArgs e)
        {
            if (g_UserChangeDataHandler != null && !g_IsInitialValue)
            {
                g_UserChangeDataHandler();
            }
            g_IsInitialValue = false;
        }

        void InputText_GotFocus(object sender, RoutedEventArgs e)
        {
            DisplayImage = BaseText.OnFocusedBitmapImage[g_TextType];
        }

        void InputText_LostFoucs(object sender, RoutedEventArgs e)
        {
            DisplayImage = BaseText.OnNormalBitmapImage[g_TextType];
        }
        void userControl_MouseEvent(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
           if (g_OblaNix != null)
           {
               // A click anywhere on the control moves focus to the inner text box, which also
               // switches the frame to the focused image.
               g_OblaNix.InputText.Focus();
           }
        }


        #region userControl_SizeChanged

        void userControl_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            ComputerControlRate(e.NewSize.Width, e.NewSize.Height);
        }

        #endregion

        #endregion

        #region ComputerControlRate

        private void ComputerControlRate(double NewWidth, double NewHeight)
        {
            // Zero or NaN sizes are ignored, so the previous font size and margin are kept rather
            // than set to 0, NaN or infinity.
            if (
                double.IsNaN(NewWidth) ||
                double.IsNaN(NewHeight) ||
                NewWidth == 0 ||
                NewHeight == 0)
            {
                return;
            }

            // Example: type 0 at width 578 gives scale 2, font size 40 and left margin 40; type 1
            // at width 289 gives 15 and 15.
            g_ScaleRateForWidth = NewWidth / 289;
            DisplayTextSize = DEFAULT_FONT_SIZE[g_TextType]*g_ScaleRateForWidth;
            g_InputTextMargin.Left = DEFAULT_FONT_SIZE[g_TextType] * g_ScaleRateForWidth;
            // Thickness is a struct, so editing only the field's Left notifies no one. Assigning
            // the value back through the property raises the change.
            InputTextMargin = g_InputTextMargin;
           
        }

        #endregion



        #region Properties

        #region InputTextMargin

        Thickness g_InputTextMargin;
        public Thickness InputTextMargin
        {
            get
            {
                return g_InputTextMargin;
            }

            set
            {
                g_InputTextMargin = value;
                NotifyPropertyChanged("InputTextMargin");
            }
        }

        #endregion

        #region SetTextType

        int g_TextType;
        public int SetTextType
        {
            get
            {
                return g_TextType;
            }

            // Raises no change notification. The value is read on Loaded, on focus changes and on
            // resizes.
            set
            {
                g_TextType = value;
            }
        }
        #endregion

        #region DisplayImage

        System.Windows.Media.ImageSource g_DisplayImage;
        public System.Windows.Media.ImageSource DisplayImage
        {
            get
            {
                return g_DisplayImage;
            }

            set
            {
                g_DisplayImage = value;
                NotifyPropertyChanged("DisplayImage");
            }
        }

        #endregion

        #region DisplayTextSize

        double g_DisplayTextSize;
        public double DisplayTextSize
        {
            get
            {
                return g_DisplayTextSize;
            }

            set
            {
                g_DisplayTextSize = value;
                NotifyPropertyChanged("DisplayTextSize");
            }
        }

        #endregion
        #region DisplayText

        string g_DisplayText;

        public string DisplayText
        {
            get
            {
                return g_DisplayText;
            }

            set
            {
                // The flag is set before the value is stored and announced, so the TextChanged
                // that the new value may cause sees it.
                g_IsInitialValue = true;
                g_DisplayText = value;
                NotifyPropertyChanged("DisplayText");
            }
        }
        #endregion
        #endregion
    }
}
