/*
 * Runs an image-drawn on/off switch whose knob can be clicked or dragged along a track.
 * Control_Loaded stores the ROGSwitch sender, picks the knob image for the current state, wires
 * mouse handlers on the knob and track image, sizes everything from the control and dims the
 * control while it is disabled. ComputerControlRate scales the knob to the background image and
 * sets g_TotalMoveDistance, the knob's travel from off (left margin 0) to on (left margin equal to
 * that distance). On release, on leaving the knob, or when a drag runs past either end, the knob's
 * position against half the travel decides SwitchStatus. That setter snaps the knob, swaps the
 * image and raises g_SwitchChangeEvent on a real change.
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

    public class ROGSwitch_ViewModel : BaseOblaNix_ViewModel, IOblaNix
    {
        protected double g_ScaleRateForWidth;
        protected double g_ScaleRateForHeight;

        #region Private Member
        private double g_SwitchImageWidth;
        private double g_SwitchWidth;
        private double g_SwitchHeight;

        /// <summary>
        /// Track width minus knob width; the knob's Left margin runs from 0 (off) to this value
        /// (on).
        /// </summary>
        private double g_TotalMoveDistance;
        private Thickness g_SwitImagePosition;
        private ImageSource g_CurrentForegroundImage;

        private bool g_SwitchStatus;
        /// <summary>
        /// True between a left press on the knob and its release or the pointer leaving it; moves
        /// drag the knob only while it is set.
        /// </summary>
        private bool g_IsStartMoving;

        /// <summary>
        /// Pointer position at the previous drag step, relative to the switch control; each move
        /// adds only the difference since then.
        /// </summary>
        private Point lastPoint;

        private string g_GroupName;
        private int g_EventID;

        public event SwitchChangeHandler g_SwitchChangeEvent;
        ROGSwitch g_SwitchControl;

        private bool g_SwitchIsEnable;

        private double g_WhiteSpace;
        #endregion

        #region Interface Method
        public void Control_Loaded(object sender, RoutedEventArgs e)
        {
            g_SwitchControl = sender as ROGSwitch;

            if (g_SwitchStatus)
            {
                ForegroundImageSource = BaseSwitch.OnNormalBitmapImage;
            }
            else
            {
                ForegroundImageSource = BaseSwitch.OffNormalBitmapImage;
            }

            if (null != g_SwitchControl)
            {
                // The track reacts to MouseUp alone, while the knob routes both down and up to one
                // handler that tells them apart by e.LeftButton.
                g_SwitchControl.SwitchBackgroundImage.MouseUp += new MouseButtonEventHandler(SwitchBackgroundImage_MouseUp);
                g_SwitchControl.SwitchImage.MouseDown += new MouseButtonEventHandler(SwitchImage_MouseLeftButtonEvent);
                g_SwitchControl.SwitchImage.MouseUp += new MouseButtonEventHandler(SwitchImage_MouseLeftButtonEvent);
                g_SwitchControl.SwitchImage.MouseMove += new MouseEventHandler(SwitchImage_MouseMove);
                g_SwitchControl.SwitchImage.MouseLeave += new MouseEventHandler(SwitchImage_MouseLeave);
                g_SwitchControl.IsEnabledChanged += new DependencyPropertyChangedEventHandler(g_SwitchControl_IsEnabledChanged);
                g_SwitchControl.SwitchImage.MouseEnter += new MouseEventHandler(SwitchImage_MouseEnter);

                // Uses the explicit Width and Height; NaN or 0 makes ComputerControlRate return,
                // leaving sizing to the SizeChanged handler attached next.
                ComputerControlRate(g_SwitchControl.Width, g_SwitchControl.Height);

                g_SwitchControl.SizeChanged += new SizeChangedEventHandler(userControl_SizeChanged);
            }

            // Disabled switches are drawn at half opacity, here at load and later in
            // g_SwitchControl_IsEnabledChanged.
            if (g_SwitchControl.IsEnabled)
            {
                g_SwitchControl.Opacity = 1.0;
            }
            else
            {
                g_SwitchControl.Opacity = 0.5;                
            }
        }

        void g_SwitchControl_IsEnabledChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if ((bool)e.NewValue == true)
            {
                g_SwitchControl.Opacity = 1.0;
            }
            else
            {
                g_SwitchControl.Opacity = 0.5;
            }
        }

        private void userControl_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            ComputerControlRate(e.NewSize.Width, e.NewSize.Height);
        }

        private void ComputerControlRate(double NewWidth, double NewHeight)
        {
            if (double.IsNaN(NewWidth) || double.IsNaN(NewHeight) || 0 == NewWidth || 0 == NewHeight)
            {
                return;
            }

            // Example: a background 100 wide, a click image 40 wide and a control 200 wide give a
            // width rate of 2, a knob 80 wide and a travel of 200 - 80 = 120.
            g_ScaleRateForHeight = NewHeight / BaseSwitch.BackgroundBitmapImage.Height;
            g_ScaleRateForWidth = NewWidth / BaseSwitch.BackgroundBitmapImage.Width;

            SwitchWidth = NewWidth;
            SwitchHeight = NewHeight;
            SwitchImageWidth = BaseSwitch.ClickBitmapImage.Width * g_ScaleRateForWidth;

            g_TotalMoveDistance = g_SwitchWidth - g_SwitchImageWidth;

            // Only an on switch has its knob moved after a resize, because its position depends on
            // the new travel.
            if (g_SwitchStatus)
            {
                g_SwitImagePosition.Left = g_TotalMoveDistance;
                SwitchImagePosition = g_SwitImagePosition;
            }
        }
        #endregion
        public ROGSwitch_ViewModel()
        {
            g_SwitImagePosition = new Thickness(0, 0, 0, 0);
            g_SwitchChangeEvent = null;
        }

        #region Property
        public bool SwitchIsEnabled
        {
            get
            {
                return g_SwitchIsEnable;
            }
            set
            {
                // Ignored until Control_Loaded has found a ROGSwitch; before that, neither the
                // flag nor the control changes.
                if(null == g_SwitchControl)
                {
                    return ;
                }

                g_SwitchIsEnable = value;
                g_SwitchControl.IsEnabled = value;
            }
        }

        public double WhiteSpace
        {
            get
            {
                return g_WhiteSpace;
            }
            set
            {
                g_WhiteSpace = value;
                NotifyPropertyChanged("WhiteSpace");
            }
        }

        public ImageSource BackgroundImageSource
        {
            // Always BaseSwitch.BackgroundBitmapImage; there is no setter and no notification.
            get { return BaseSwitch.BackgroundBitmapImage; }
        }

        public ImageSource ForegroundImageSource
        {
            get
            {
                return g_CurrentForegroundImage;
            }
            set
            {
                g_CurrentForegroundImage = value;
                NotifyPropertyChanged("ForegroundImageSource");
            }
        }

        public Thickness SwitchImagePosition
        {
            get
            {
                return g_SwitImagePosition;
            }
            set
            {
                g_SwitImagePosition = value;
                NotifyPropertyChanged("SwitchImagePosition");
            }
        }

        public double SwitchWidth
        {
            get
            {
                return g_SwitchWidth;
            }
            set
            {
                g_SwitchWidth = value;
                NotifyPropertyChanged("SwitchWidth");
            }
        }

        public double SwitchHeight
        {
            get
            {
                return g_SwitchHeight;
            }
            set
            {
                g_SwitchHeight = value;
                NotifyPropertyChanged("SwitchHeight");
            }
        }

        public double SwitchImageWidth
        {
            get
            {
                return g_SwitchImageWidth;
            }
            set
            {
                g_SwitchImageWidth = value;
                NotifyPropertyChanged("SwitchImageWidth");
            }
        }

        public bool SwitchStatus
        {
            get { return g_SwitchStatus; }
            set
            {
                // Assigning the same value still calls UpdateImage, which snaps a knob left
                // between the ends by a drag back to its end. g_SwitchChangeEvent fires only when
                // the value actually changes.
                if (g_SwitchStatus != value)
                {
                    g_SwitchStatus = value;

                    UpdateImage();

                    if (null != g_SwitchChangeEvent)
                    {
                        g_SwitchChangeEvent(g_GroupName, g_EventID, g_SwitchStatus);
                    }
                }
                else
                {
                    UpdateImage();
                }
            }
        }

        public void UpdateImage()
        {
            // The struct is zeroed except Left, then assigned back through SwitchImagePosition so
            // the binding is notified.
            g_SwitImagePosition.Top = g_SwitImagePosition.Right = g_SwitImagePosition.Bottom = 0;

            if (g_SwitchStatus)
            {
                g_SwitImagePosition.Left = g_TotalMoveDistance;
                ForegroundImageSource = BaseSwitch.OnNormalBitmapImage;
            }
            else
            {
                g_SwitImagePosition.Left = 0;
                ForegroundImageSource = BaseSwitch.OffNormalBitmapImage;
            }
            SwitchImagePosition = g_SwitImagePosition;
        }

        public int EventID
        {
            get { return g_EventID; }
            set
            {
                g_EventID = value;
                NotifyPropertyChanged("EventID");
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

        #region Private Method
        /// <summary>
        /// Hover swaps the knob image only; position and state stay as they are.
        /// </summary>
        void SwitchImage_MouseEnter(object sender, MouseEventArgs e)
        {
            if (g_SwitchStatus)
            {
                ForegroundImageSource = BaseSwitch.OnHoverBitmapImage;
            }
            else
            {
                ForegroundImageSource = BaseSwitch.OffHoverBitmapImage;
            }
        }

        void SwitchImage_MouseLeave(object sender, MouseEventArgs e)
        {
            HaveScoll = false;
            g_IsStartMoving = false;
            
            // Leaving the knob ends any drag and settles the state by the knob's actual margin on
            // the control: more than half the travel means on. For example, with a travel of 120,
            // a margin of 70 gives on and a margin of 60 gives off.
            SwitchStatus = (g_SwitchControl.SwitchImage.Margin.Left > g_TotalMoveDistance / 2);
        }

        void SwitchImage_MouseMove(object sender, MouseEventArgs e)
        {
            if (!g_IsStartMoving)
            {
                return;
            }

            MoveSwitchImage(e);
        }

        private void MoveSwitchImage(MouseEventArgs e)
        {
            Point nowPoints = e.GetPosition(g_SwitchControl);
            // New offset is the knob's current margin plus the horizontal move since lastPoint.
            double moveOffSet = (g_SwitchControl.SwitchImage.Margin.Left) + (nowPoints.X - lastPoint.X);
            lastPoint = nowPoints;

            // Inside the travel the knob just follows the pointer, and the state is decided later.
            if (moveOffSet <= g_TotalMoveDistance && moveOffSet >= 0)
            {
                g_SwitImagePosition.Left = moveOffSet;
                SwitchImagePosition = g_SwitImagePosition;

                return;
            }

            bool oldStatus = g_SwitchStatus;

            // Past either end the drag settles at once: an offset at or below half the travel
            // gives off, otherwise on. For example, with a travel of 120, an offset of -3 gives
            // off and 125 gives on.
            if (moveOffSet <= g_TotalMoveDistance / 2.0)
            {
                SwitchStatus = false;
            }
            else
            {
                SwitchStatus = true;
            }

            // g_UserChangeDataHandler, when set, is called only when this drag changed the state.
            if (oldStatus != g_SwitchStatus&& null != g_UserChangeDataHandler)
            {
                g_UserChangeDataHandler();
            }
        }

        void SwitchBackgroundImage_MouseUp(object sender, MouseButtonEventArgs e)
        {
            HaveScoll = false;
            // A click on the track always flips the state, so the user-change handler runs on
            // every such click.
            SwitchStatus = !g_SwitchStatus;
            if(null != g_UserChangeDataHandler)
            {
                g_UserChangeDataHandler();
            }
        }

        private void SwitchImage_MouseLeftButtonEvent(object sender, MouseButtonEventArgs e)
        {
            if (MouseButtonState.Pressed == e.LeftButton)
            {
                // Pressing shows the click image and starts a drag from the current pointer
                // position.
                ForegroundImageSource = BaseSwitch.ClickBitmapImage;
                HaveScoll = g_IsStartMoving = true;
                lastPoint = e.GetPosition(g_SwitchControl);
            }
            else if (MouseButtonState.Released == e.LeftButton)
            {
                HaveScoll = g_IsStartMoving = false;
                
                bool oldStatus = g_SwitchStatus;
                
                // Release settles the state the same way as leaving the knob, and the user-change
                // handler runs only if the state flipped.
                SwitchStatus = (g_SwitchControl.SwitchImage.Margin.Left > g_TotalMoveDistance / 2.0);

                if (oldStatus != g_SwitchStatus && null != g_UserChangeDataHandler)
                {
                    g_UserChangeDataHandler();
                }
            }
        }
        #endregion
    }
}
