/*
 * Drives a WPF image button. Control_Loaded keeps the ROGButton that raised it, picks the normal
 * or disabled image from the BaseButton tables by type index, and hooks mouse and size events. The
 * mouse handlers swap DisplayImage among the over, press and normal images and call g_ButtonClick
 * on a left-button release. The size handler rescales the text margin. SettingButtonStatus ties
 * the image, text opacity and IsEnableButton together. SetDetialButtonType must be set before
 * load, since every image lookup indexes the tables with that value.
 */
namespace OblaNix.Unit.ViewModel
{
    using OblaNix.CommonHelper;
    using OblaNix.Unit.Model;
    using OblaNix.Unit.View;
    using System.Windows;
    using System.Windows.Input;
    using System.Windows.Media;
    using System.Windows.Threading;

    public class ROGButton_ViewModel : BaseOblaNix_ViewModel, IOblaNix
    {
       
        /// <summary>
        /// Callback run on each left-button release over the control; when it is null, the click is
        /// not reported.
        /// </summary>
        public ButtonClickHandler g_ButtonClick;

        /// <summary>
        /// Ratio of the control's actual height to the height derived from its width; it is used
        /// only to scale the text's top margin.
        /// </summary>
        private double g_ScaleRateForHeight;

        private ROGButton g_ButtonControl;

        private string g_GroupName = string.Empty;

        private bool g_IsChecked;

        private int g_ID;

        private int g_Type;

        /// <summary>
        /// Timer with a 10 ms interval whose tick stops it and disables the button.
        /// </summary>
        private DispatcherTimer g_DispatcherTimer;

        /// <summary>
        /// Starts true, so the first load shows the normal image; Control_Loaded and MouseLeave
        /// read it.
        /// </summary>
        private bool g_IsEnableButton = true;

        private bool g_SettingButtonStatus;

        private double g_ButtonWidth;

        private double g_ButtonHeight;

        private Thickness g_TextMargin;

        private ImageSource g_DisplayImage;

        private string g_DisplaText;

        /// <summary>
        /// Public field backing DisplayTextOpacity; 1 is fully visible, and 0.3 is what a disabled
        /// status uses.
        /// </summary>
        public double g_DisplayTextOpacity = 1;


        public ROGButton_ViewModel()
        {
            // The timer is configured here but not started; after each start it ticks once,
            // because the tick handler stops it.
            this.g_DispatcherTimer = new DispatcherTimer();
            this.g_DispatcherTimer.Interval = new System.TimeSpan(0, 0, 0, 0, 10);
            this.g_DispatcherTimer.Tick += new System.EventHandler(g_DispatcherTimer_Tick);
        }

        public void Control_Loaded(object sender, RoutedEventArgs e)
        {
            // If the sender is another type, the cast gives null and no events are hooked, but the
            // image below is still set.
            this.g_ButtonControl = sender as ROGButton;

            // The image choice reads the enable flag as it stands at load, so a status set earlier
            // through SettingButtonStatus is kept.
            if (this.g_IsEnableButton)
            {
                DisplayImage = BaseButton.OnNormalBitmapImage[this.g_Type];
            }
            else
            {
                DisplayImage = BaseButton.OnDisableBitmapImage[this.g_Type];
            }
               
            if (null != this.g_ButtonControl)
            {
                this.g_ButtonControl.MouseLeave += new MouseEventHandler(g_ButtonControl_MouseLeave);
                this.g_ButtonControl.MouseEnter += new MouseEventHandler(g_ButtonControl_MouseEnter);
                // Down and up go to one handler, which tells them apart by ButtonState.
                this.g_ButtonControl.MouseLeftButtonDown += new MouseButtonEventHandler(g_ButtonControl_MouseEvent);
                this.g_ButtonControl.MouseLeftButtonUp += new MouseButtonEventHandler(g_ButtonControl_MouseEvent);
                this.g_ButtonControl.SizeChanged += new SizeChangedEventHandler(userControl_SizeChanged);
            }
        }

        private void g_DispatcherTimer_Tick(object sender, System.EventArgs e)
        {
            // Stopping first makes the timer a one-shot delay: 10 ms after a start the button is
            // disabled once. Only IsEnableButton changes; the image and opacity stay as they were.
            this.g_DispatcherTimer.Stop();
            this.IsEnableButton = false;
        }

        /// <summary>
        /// Full enable/disable switch: unlike IsEnableButton alone, it also swaps the image and
        /// dims the text (false gives the disabled image and 0.3 opacity), then sets the flag.
        /// </summary>
        public bool SettingButtonStatus
        {
            get { return g_SettingButtonStatus; }
            set
            {
                g_SettingButtonStatus = value;
          
               if (value)
               {
                   DisplayImage = BaseButton.OnNormalBitmapImage[this.g_Type];
                   DisplayTextOpacity = 1;
               }
               else
               {
                   DisplayImage = BaseButton.OnDisableBitmapImage[this.g_Type];
                   DisplayTextOpacity = 0.3;
               }
                // Set last, so listeners notified about IsEnableButton already see the new image
                // and opacity.
                IsEnableButton = value;
            }
        }

        public bool IsEnableButton
        {
            get
            {
                return this.g_IsEnableButton;
            }
            set
            {
                this.g_IsEnableButton = value;
                this.NotifyPropertyChanged("IsEnableButton");
            }
        }

        /// <summary>
        /// Index into the BaseButton image tables; a change after load shows only when the next
        /// mouse or status event picks an image.
        /// </summary>
        public int SetDetialButtonType
        {
            get
            {
                return g_Type;
            }
            set
            {
                this.g_Type = value;
                this.NotifyPropertyChanged("SetDetialButtonType");
            }
        }

        private void g_ButtonControl_MouseLeave(object sender, MouseEventArgs e)
        {
            // A disabled button keeps its disabled image when the pointer leaves, instead of
            // returning to normal.
            if (this.g_IsEnableButton)
            {
                DisplayImage = BaseButton.OnNormalBitmapImage[this.g_Type];
            }      
        }

        private void g_ButtonControl_MouseEnter(object sender, MouseEventArgs e)
        {
           DisplayImage = BaseButton.OnOverBitmapImage[this.g_Type];
        }

        private void g_ButtonControl_MouseEvent(object sender, MouseButtonEventArgs e)
        {
            // Pressed shows the press image. Released restores the normal image and then fires the
            // click, so the callback runs after the visual reset.
            if (e.ButtonState == MouseButtonState.Pressed)
            {
               DisplayImage = BaseButton.OnPressBitmapImage[this.g_Type];
            }
            else if (e.ButtonState == MouseButtonState.Released)
            {
                DisplayImage = BaseButton.OnNormalBitmapImage[this.g_Type];
                if (g_ButtonClick != null)
                {
                    g_ButtonClick();
                }
            }
        }

        private void userControl_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            ComputerControlRate(e.NewSize.Width, e.NewSize.Height);
        }

        private void ComputerControlRate(double NewWidth, double NewHeight)
        {
            // NaN or zero sizes return early. A zero width would make ButtonHeight zero, and the
            // scale below would then divide by zero.
            if (double.IsNaN(NewWidth)
                || double.IsNaN(NewHeight)
                || NewWidth == 0
                || NewHeight == 0)
            {
                return;
            }

            // Height is tied to width by a fixed ratio. Example: width 200 and height 60 give
            // ButtonHeight 50.28, a scale of 60 / 50.28 ≈ 1.193 and a text top margin of about
            // -2.39.
            this.ButtonHeight = NewWidth * 0.2514;
            this.ButtonWidth = NewWidth;

            //Comput the scale rate
            this.g_ScaleRateForHeight = NewHeight / this.g_ButtonHeight;

            // Thickness is a struct, so the field is edited in place and then assigned through
            // TextMargin to raise the notification; only Top changes, and the other sides keep
            // their values.
            this.g_TextMargin.Top = -2 * this.g_ScaleRateForHeight;
            this.TextMargin = this.g_TextMargin;
        }

        /// <summary>
        /// Gets profile show TextBlock Widht,Hight,Fontsize
        /// </summary>
        public double ButtonWidth
        {
            get
            {
                return this.g_ButtonWidth;
            }
            set
            {
                this.g_ButtonWidth = value;
                this.NotifyPropertyChanged("ButtonWidth");
            }
        }
        /// <summary>
        /// Gets profile show TextBlock Widht,Hight,Fontsize
        /// </summary>
        public double ButtonHeight
        {
            get
            {
                return this.g_ButtonHeight;
            }
            set
            {
                this.g_ButtonHeight = value;
                this.NotifyPropertyChanged("ButtonHeight");
            }
        }

        /// <summary>
        /// Gets profile show TextBlock Widht,Hight,Fontsize
        /// </summary>
        public Thickness TextMargin
        {
            get
            {
                return this.g_TextMargin;
            }
            set
            {
                this.g_TextMargin = value;
                this.NotifyPropertyChanged("TextMargin");
            }
        }

        /// <summary>
        /// Gets profile show TextBlock Display Image
        /// </summary>
        public ImageSource DisplayImage
        {
            get
            {
                return this.g_DisplayImage;
            }
            set
            {
                this.g_DisplayImage = value;
                this.NotifyPropertyChanged("DisplayImage");
            }
        }

        public string DisplayText
        {
            get
            {
                return this.g_DisplaText;
            }
            set
            {
                this.g_DisplaText = value;
                this.NotifyPropertyChanged("DisplayText");
            }
        }

        public string GroupName
        {
            get
            {
                return this.g_GroupName;
            }
            set
            {
                this.g_GroupName = value;
                this.NotifyPropertyChanged("GroupName");
            }
        }
        public bool IsChecked
        {
            get
            {
                return this.g_IsChecked;
            }
            set
            {
                this.g_IsChecked = value;
                this.NotifyPropertyChanged("IsChecked");
            }
        }
        public int ID
        {
            get
            {
                return this.g_ID;
            }
            set
            {
                // ID raises no change notification, unlike the other settable properties here.
                this.g_ID = value;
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
