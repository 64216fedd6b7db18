using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using OblaNix.CommonHelper;
using OblaNix.Unit.Model;
using OblaNix.Unit.View;

namespace OblaNix.Unit.ViewModel
{
    /// <summary>
    /// Radio tile: a radio image with its text (the Audio Wizard and Splendid options of a profile); the radio buttons
    /// of one group uncheck each other
    /// </summary>
    public class ROGRadioTile_ViewModel : BaseOblaNix_ViewModel, IOblaNix
    {
        public event ROGRadioChoosedHandler g_ROGRadioChoosedEvent;

        private ROGRadioTile g_RadioControl;
        private bool g_IsChecked;
        private bool g_IsEnableButton = true;
        private bool g_IsMouseOver;
        private int g_ID;
        private int g_RadioType;

        private string g_DisplayText;
        private ImageSource g_DisplayImage;
        private double g_DisplayImageWidth;
        private double g_DisplayTextSize = 16;
        private double g_DisplayTextOpacity = 1;
        private Visibility g_DockingVisibility = Visibility.Hidden;

        public ROGRadioTile_ViewModel()
        {
            UpdateImage();
        }

        public void Control_Loaded(object sender, RoutedEventArgs e)
        {
            g_RadioControl = sender as ROGRadioTile;
            if (g_RadioControl != null)
            {
                g_RadioControl.MouseEnter += new MouseEventHandler(g_RadioControl_MouseEnter);
                g_RadioControl.MouseLeave += new MouseEventHandler(g_RadioControl_MouseLeave);
                g_RadioControl.MouseLeftButtonUp += new MouseButtonEventHandler(g_RadioControl_MouseLeftButtonUp);
                g_RadioControl.SizeChanged += new SizeChangedEventHandler(g_RadioControl_SizeChanged);
                g_RadioControl.ROGRadioButton.Checked += new RoutedEventHandler(ROGRadioButton_Checked);
                ComputerControlRate(g_RadioControl.ActualHeight);
            }
        }

        private void g_RadioControl_MouseEnter(object sender, MouseEventArgs e)
        {
            g_IsMouseOver = true;
            UpdateImage();
        }

        private void g_RadioControl_MouseLeave(object sender, MouseEventArgs e)
        {
            g_IsMouseOver = false;
            UpdateImage();
        }

        private void g_RadioControl_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (!g_IsEnableButton || g_IsChecked)
                return;

            g_RadioControl.ROGRadioButton.IsChecked = true;
            if (g_UserChangeDataHandler != null)
                g_UserChangeDataHandler();
        }

        private void ROGRadioButton_Checked(object sender, RoutedEventArgs e)
        {
            if (g_ROGRadioChoosedEvent != null)
                g_ROGRadioChoosedEvent(g_RadioControl.GroupName, g_ID);
        }

        private void g_RadioControl_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            ComputerControlRate(e.NewSize.Height);
        }

        private void ComputerControlRate(double NewHeight)
        {
            if (double.IsNaN(NewHeight) || NewHeight == 0)
                return;

            DisplayImageWidth = NewHeight * 0.8;
            DisplayTextSize = NewHeight * 0.45;
        }

        private void UpdateImage()
        {
            if (!g_IsEnableButton)
                DisplayImage = g_IsChecked ? BaseRadio.ChoosedOnDisableBitmapImage[g_RadioType] : BaseRadio.UnChoosedOnDisableBitmapImage[g_RadioType];
            else if (g_IsMouseOver)
                DisplayImage = g_IsChecked ? BaseRadio.ChoosedOnOverBitmapImage[g_RadioType] : BaseRadio.UnChoosedOnOverBitmapImage[g_RadioType];
            else
                DisplayImage = g_IsChecked ? BaseRadio.ChoosedOnNormalBitmapImage[g_RadioType] : BaseRadio.UnChoosedOnNormalBitmapImage[g_RadioType];
        }

        public bool ROGIsChecked
        {
            get { return g_IsChecked; }
            set
            {
                g_IsChecked = value;
                UpdateImage();
                NotifyPropertyChanged("ROGIsChecked");
            }
        }

        public bool SettingButtonStatus
        {
            get { return g_IsEnableButton; }
            set
            {
                g_IsEnableButton = value;
                DisplayTextOpacity = value ? 1 : 0.3;
                UpdateImage();
            }
        }

        public int SetRadioType
        {
            set
            {
                if (value < BaseRadio.ChoosedOnNormalBitmapImage.Length)
                {
                    g_RadioType = value;
                    UpdateImage();
                }
            }
        }

        public int ID
        {
            get { return g_ID; }
            set { g_ID = value; }
        }

        public string DisplayText
        {
            get { return g_DisplayText; }
            set
            {
                g_DisplayText = value;
                NotifyPropertyChanged("DisplayText");
            }
        }

        public Visibility DockingVisibility
        {
            get { return g_DockingVisibility; }
            set
            {
                g_DockingVisibility = value;
                NotifyPropertyChanged("DockingVisibility");
            }
        }

        public ImageSource DisplayImage
        {
            get { return g_DisplayImage; }
            set
            {
                g_DisplayImage = value;
                NotifyPropertyChanged("DisplayImage");
            }
        }

        public double DisplayImageWidth
        {
            get { return g_DisplayImageWidth; }
            set
            {
                g_DisplayImageWidth = value;
                NotifyPropertyChanged("DisplayImageWidth");
            }
        }

        public double DisplayTextSize
        {
            get { return g_DisplayTextSize; }
            set
            {
                g_DisplayTextSize = value;
                NotifyPropertyChanged("DisplayTextSize");
            }
        }

        public double DisplayTextOpacity
        {
            get { return g_DisplayTextOpacity; }
            set
            {
                g_DisplayTextOpacity = value;
                NotifyPropertyChanged("DisplayTextOpacity");
            }
        }
    }
}
