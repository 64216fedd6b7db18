/*
 * Backs an image-drawn radio button whose picture is chosen from the static BaseRadio tables by
 * checked state, mouse state and a radio type index. Control_Loaded stores the ROGRadio sender and
 * attaches mouse handlers to it plus Checked and Unchecked handlers on its inner ROGRadioButton.
 * Hovering shows the over image, leaving or releasing the left button shows the normal image, and
 * pressing toggles IsChecked and shows the disable image. When the inner button reports a checked
 * state, g_ROGRadioChoosedEvent is raised with the group name and ID.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using OblaNix.CommonHelper;
using OblaNix.Unit.Model;
using OblaNix.Unit.View;

namespace OblaNix.Unit.ViewModel
{
    public class ROGRadio_ViewModel : BaseOblaNix_ViewModel, IOblaNix
    {
        string g_GroupName = string.Empty;
        
        ROGRadio g_RadioControl;
        bool g_IsChecked;
        int g_ID;
        /// <summary>
        /// Index into every BaseRadio image array. It stays 0 until SetRadioType assigns a value
        /// within range.
        /// </summary>
        int g_ELVAVELRadioType;

        private string g_DisplayText;
        private ImageSource g_DisplayImage;
        private double g_DisplayImageWidth;
        private double g_DisplayImageHeight;

        /// <summary>
        /// Raised with GroupName and ID when the inner button's handler sees a checked state;
        /// nothing is raised on uncheck.
        /// </summary>
        public event ROGRadioChoosedHandler g_ROGRadioChoosedEvent;

        public ROGRadio_ViewModel()
        {
            // g_ELVAVELRadioType is still 0 here, so the first unchosen normal image is shown
            // until a type or state is set.
            g_DisplayImage = BaseRadio.UnChoosedOnNormalBitmapImage[g_ELVAVELRadioType];
        }

        #region Interface Implement
        public void Control_Loaded(object sender, RoutedEventArgs e)
        {
            g_RadioControl = sender as ROGRadio;
            if (null != g_RadioControl)
            {
                g_RadioControl.MouseUp += new MouseButtonEventHandler(g_RadioControl_MouseUp);
                // One handler takes both left-button down and up and tells them apart by
                // e.ButtonState.
                g_RadioControl.MouseLeftButtonUp += new MouseButtonEventHandler(g_RadioControl_MouseLeftButton);
                g_RadioControl.MouseLeftButtonDown += new MouseButtonEventHandler(g_RadioControl_MouseLeftButton);
                g_RadioControl.MouseLeave += new MouseEventHandler(g_RadioControl_MouseLeave);
                g_RadioControl.MouseEnter += new MouseEventHandler(g_RadioControl_MouseEnter);
                g_RadioControl.ROGRadioButton.Checked += new RoutedEventHandler(ELVAVELRadioButton_Checked);
                // Checked and Unchecked share one handler, which reads the button's current
                // IsChecked.
                g_RadioControl.ROGRadioButton.Unchecked += new RoutedEventHandler(ELVAVELRadioButton_Checked);
            }
        }

        private void SetELVAVELRadioToNormalMode()
        {
            if(g_IsChecked)
            {
                DisplayImage=BaseRadio.ChoosedOnNormalBitmapImage[g_ELVAVELRadioType];
            }
            else
            {
                DisplayImage = BaseRadio.UnChoosedOnNormalBitmapImage[g_ELVAVELRadioType];
            }
        }

        private void SetELVAVELRadioToPressMode()
        {
            // The toggle goes through the IsChecked setter, which sets a normal image and
            // notifies. The lines below then replace that image with the pressed look.
            IsChecked = !g_IsChecked;
            
            if (g_IsChecked)
            {
                DisplayImage = BaseRadio.ChoosedOnDisableBitmapImage[g_ELVAVELRadioType];
            }
            else
            {
                DisplayImage = BaseRadio.UnChoosedOnDisableBitmapImage[g_ELVAVELRadioType];
            }
        }

        private void SetELVAVELRadioToOverMode()
        {
            if (g_IsChecked)
            {
                DisplayImage = BaseRadio.ChoosedOnOverBitmapImage[g_ELVAVELRadioType];
            }
            else
            {
                DisplayImage = BaseRadio.UnChoosedOnOverBitmapImage[g_ELVAVELRadioType];
            }
        }

        void g_RadioControl_MouseEnter(object sender, MouseEventArgs e)
        {
            SetELVAVELRadioToOverMode();
        }

        void g_RadioControl_MouseLeave(object sender, MouseEventArgs e)
        {
            SetELVAVELRadioToNormalMode();
        }

        void g_RadioControl_MouseLeftButton(object sender, MouseButtonEventArgs e)
        {
            if (MouseButtonState.Pressed == e.ButtonState)
            {
                SetELVAVELRadioToPressMode();
            }
            else if (MouseButtonState.Released == e.ButtonState)
            {
                SetELVAVELRadioToNormalMode();
            }
        }

        void g_RadioControl_MouseUp(object sender, MouseButtonEventArgs e)
        {
        }

        void ELVAVELRadioButton_Checked(object sender, RoutedEventArgs e)
        {
            CheckBox CHK = sender as CheckBox;
            if (null != CHK)
            {
                // Writes the field rather than the IsChecked property, so no IsChecked
                // notification is raised from here.
                g_IsChecked = CHK.IsChecked.Value;
                SetELVAVELRadioToNormalMode();
                // Fires only for a checked state, after the normal image has been refreshed.
                if (g_IsChecked && null != g_ROGRadioChoosedEvent)
                {
                    g_ROGRadioChoosedEvent(g_GroupName , g_ID);
                }
            }
        }

        private void userControl_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            if (double.IsNaN(e.NewSize.Width) || double.IsNaN(e.NewSize.Height))
            {
                return;
            }

            ComputerControlRate(e.NewSize.Width, e.NewSize.Height);
        }

        private void ComputerControlRate(double NewWidth, double NewHeight)
        {
        }
        #endregion

        #region Property
        public ImageSource DisplayImage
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

        public double DisplayImageWidth
        {
            get
            {
                return g_DisplayImageWidth;
            }
            set
            {
                g_DisplayImageWidth = value;
                NotifyPropertyChanged("DisplayImageWidth");
            }
        }

        /// <summary>
        /// The setter changes only the flag and the image and raises no choose event.
        /// </summary>
        public bool IsChecked
        {
            get { return g_IsChecked; }
            set
            {
                g_IsChecked = value;
                if (g_IsChecked)
                {
                    DisplayImage = BaseRadio.ChoosedOnNormalBitmapImage[g_ELVAVELRadioType];
                }
                else
                {
                    DisplayImage = BaseRadio.UnChoosedOnNormalBitmapImage[g_ELVAVELRadioType];
                }
                NotifyPropertyChanged("IsChecked");
            }
        }

        public double DisplayImageHeight
        {
            get
            {
                return g_DisplayImageHeight;
            }
            set
            {
                g_DisplayImageHeight = value;
                NotifyPropertyChanged("DisplayImageHeight");
            }
        }

        public string DisplayText
        {
            get
            {
                return g_DisplayText;
            }
            set
            {
                g_DisplayText = value;
                NotifyPropertyChanged("DisplayText");
            }
        }

        /// <summary>
        /// Write-only. Values at or beyond the length of ChoosedOnNormalBitmapImage are ignored.
        /// Once a control is loaded, the image follows the inner button's IsChecked (null counts as
        /// unchecked); before that, it follows the stored flag. For example, with a loaded control
        /// whose button is unchecked, type 2 shows UnChoosedOnNormalBitmapImage[2] even if
        /// g_IsChecked is true.
        /// </summary>
        public int SetRadioType
        {
            set
            {
                if (value < BaseRadio.ChoosedOnNormalBitmapImage.Length)
                {
                    g_ELVAVELRadioType = value;
                    if (null != g_RadioControl ? true == g_RadioControl.ROGRadioButton.IsChecked : g_IsChecked)
                    {
                        DisplayImage = BaseRadio.ChoosedOnNormalBitmapImage[g_ELVAVELRadioType];
                    }
                    else
                    {
                        DisplayImage = BaseRadio.UnChoosedOnNormalBitmapImage[g_ELVAVELRadioType];
                    }
                }
            }
        }

        /// <summary>
        /// No notification is raised; the value is passed along with the choose event.
        /// </summary>
        public int ID
        {
            get { return g_ID; }
            set
            {
                g_ID = value;
            }
        }

        public string GroupName
        {
            get
            {
                return g_GroupName;
            }
            set
            {
                g_GroupName = value;
                NotifyPropertyChanged("GroupName");
            }
        }
        #endregion
    }
}
