/*
 * Drives the look and click behaviour of one ROGButton. When Control_Loaded runs with the control
 * as sender, the view model keeps the control, shows the normal or disabled image, and subscribes
 * to its mouse and size events. Later handlers swap DisplayImage between the BaseButton images,
 * picked by the type index, and raise g_ButtonClick on left button release. The bound width and
 * height are derived from the control's new width on each size change, and every bindable property
 * except ID raises NotifyPropertyChanged.
 */
using System;
using System.Security.Principal;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using TurboGearMessage.Model;
using TurboGearMessage.View;

namespace TurboGearMessage.ViewModel
{
    public class ROGButton_ViewModel : BaseOblaNix_ViewModel, IOblaNix
    {
        /// <summary>
        /// Public delegate that the control's ButtonClickEvent adds to and removes from; it is null
        /// until a handler is attached.
        /// </summary>
        public ButtonClickHandler g_ButtonClick = null;
        ROGButton g_ButtonControl = null;
        private bool g_IsChecked = false;
        private int g_ID = 0;
        private string g_GroupName = string.Empty;
        public double g_DisplayTextOpacity = 1;             //文字透明度
        private bool g_IsEnableButton = true;
        /// <summary>
        /// Index into each BaseButton image array, set through SetDetialButtonType; it must be a
        /// valid index for those arrays.
        /// </summary>
        private int g_Type;
        private DispatcherTimer g_DispatcherTimer;
        private bool g_SettingButtonStatus;         //設定按鈕狀態
        private double g_ButtonWidth;
        private double g_ButtonHeight;
        private Thickness g_TextMargin;
        private BitmapImage g_DisplayImage;
        private string g_DisplaText;
        public ROGButton_ViewModel()
        {
            g_DispatcherTimer = new DispatcherTimer();
            // Ten milliseconds; the tick handler stops the timer, so each Start gives one tick.
            g_DispatcherTimer.Interval = new TimeSpan(0, 0, 0, 0, 10);
            g_DispatcherTimer.Tick += g_DispatcherTimer_Tick;
        }
        /// <summary>
        /// 初始化Button和設定事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void Control_Loaded(object sender, RoutedEventArgs e)
        {
            // The BaseButton arrays must already be loaded here; the first image follows
            // g_IsEnableButton, which starts true.
            g_ButtonControl = sender as ROGButton;
            if (g_IsEnableButton)
                DisplayImage = BaseButton.OnNormalBitmapImage[g_Type];
            else
                DisplayImage = BaseButton.OnDisableBitmapImage[g_Type];
            //取得Control對象並設定事件
            if (g_ButtonControl != null)
            {
                g_ButtonControl.MouseLeave += g_ButtonControl_MouseLeave;
                g_ButtonControl.MouseEnter += g_ButtonControl_MouseEnter;
                g_ButtonControl.MouseLeftButtonDown += g_ButtonControl_MouseEvent;
                g_ButtonControl.MouseLeftButtonUp += g_ButtonControl_MouseEvent;
                g_ButtonControl.SizeChanged += userControl_SizeChanged;
            }
        }
        /// <summary>
        /// 關閉按鈕圖片停滯圖片定時器
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void g_DispatcherTimer_Tick(object sender, EventArgs e)
        {
            // Stopping first makes the timer one-shot; clearing IsEnableButton then keeps
            // MouseLeave from restoring the normal image.
            g_DispatcherTimer.Stop();
            IsEnableButton = false;
        }
        /// <summary>
        /// 設定按鈕狀態
        /// </summary>
        public bool SettingButtonStatus
        {
            get
            {
                return g_SettingButtonStatus;
            }
            set
            {
                g_SettingButtonStatus = value;
                // For example, false shows the disabled image with text at 0.3 opacity and sets
                // IsEnableButton false, so later MouseLeave events leave the image alone; true
                // restores the normal image and full opacity.
                if (value)
                {
                    DisplayImage = BaseButton.OnNormalBitmapImage[g_Type];
                    DisplayTextOpacity = 1;
                }
                else
                {
                    DisplayImage = BaseButton.OnDisableBitmapImage[g_Type];
                    DisplayTextOpacity = 0.3;
                }
                IsEnableButton = value;
            }
        }

        public bool IsEnableButton
        {
            get
            {
                return g_IsEnableButton;
            }
            set
            {
                g_IsEnableButton = value;
                this.NotifyPropertyChanged("IsEnableButton");
            }
        }

        /// <summary>
        /// Set Button's image type
        /// </summary>
        public int SetDetialButtonType
        {
            get
            { 
                return g_Type;
            }
            // Changing the type does not refresh DisplayImage; the new index is used on the next
            // mouse or status change.
            set
            {
                g_Type=value;
                NotifyPropertyChanged("SetDetialButtonType");
            }
        }
        /// <summary>
        /// Control滑鼠離開前
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void g_ButtonControl_MouseLeave(object sender, MouseEventArgs e)
        {
            // Only an enabled button is returned to the normal image; otherwise the image
            // currently shown stays.
            if (g_IsEnableButton)
                DisplayImage = BaseButton.OnNormalBitmapImage[g_Type];
        }

        /// <summary>
        /// Control滑鼠進入時
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void g_ButtonControl_MouseEnter(object sender, MouseEventArgs e)
        {
            DisplayImage = BaseButton.OnOverBitmapImage[g_Type];
        }

        /// <summary>
        /// Control滑鼠狀態切換(點擊和離開)
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void g_ButtonControl_MouseEvent(object sender, MouseButtonEventArgs e)
        {
            // Both left button down and up are routed here, so ButtonState tells them apart:
            // pressed shows the pressed image, and release invokes g_ButtonClick if any handler is
            // attached.
            if (e.ButtonState == MouseButtonState.Pressed)
                DisplayImage = BaseButton.OnPressBitmapImage[g_Type];
            else if (e.ButtonState == MouseButtonState.Released)
            {
                if (g_ButtonClick != null)
                {
                    g_ButtonClick();
                }
            }
        }
        /// <summary>
        /// Button尺寸變更時
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void userControl_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            ComputerControlRate(e.NewSize.Width, e.NewSize.Height);
        }

        /// <summary>
        /// 計算按鈕尺寸
        /// </summary>
        /// <param name="NewWidth"></param>
        /// <param name="NewHeight"></param>
        private void ComputerControlRate(double NewWidth, double NewHeight)
        {
            // NaN or zero sizes are ignored, so the bound size is never derived from a missing
            // measurement.
            if (double.IsNaN(NewWidth) || double.IsNaN(NewHeight) || NewWidth == 0 || NewHeight == 0)
                return;

            // Height follows only the width, at a fixed ratio: a width of 200 gives a height of
            // 200 × 0.2514 = 50.28, whatever NewHeight was.
            ButtonHeight = NewWidth * 0.2514;
            ButtonWidth = NewWidth;
        }

        public double ButtonWidth
        {
            get
            {
                return g_ButtonWidth;
            }

            set
            {
                g_ButtonWidth = value;
                this.NotifyPropertyChanged("ButtonWidth");
            }
        }

        public double ButtonHeight
        {
            get
            {
                return g_ButtonHeight;
            }

            set
            {
                g_ButtonHeight = value;
                this.NotifyPropertyChanged("ButtonHeight");
            }
        }

        public Thickness TextMargin
        {
            get
            {
                return g_TextMargin;
            }

            set
            {
                g_TextMargin = value;
                this.NotifyPropertyChanged("TextMargin");
            }
        }

        /// <summary>
        /// Set from the mouse handlers and SettingButtonStatus; each assignment notifies, even when
        /// the same image is set again.
        /// </summary>
        public BitmapImage DisplayImage
        {
            get
            { return g_DisplayImage; }
            set
            {
                g_DisplayImage = value;
                this.NotifyPropertyChanged("DisplayImage");
            }
        }

        public string DisplayText
        {
            get
            {
                return g_DisplaText;
            }

            set
            {
                g_DisplaText = value;
                this.NotifyPropertyChanged("DisplayText");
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
                this.NotifyPropertyChanged("GroupName");
            }
        }

        public bool IsChecked
        {
            get
            {
                return g_IsChecked;
            }

            set
            {
                g_IsChecked = value;
                this.NotifyPropertyChanged("IsChecked");
            }
        }

        /// <summary>
        /// ID raises no change notification, unlike the other properties, so bindings to it are not
        /// refreshed when it changes.
        /// </summary>
        public int ID
        {
            get
            {
                return g_ID;
            }

            set
            {
                g_ID = value;
            }
        }

        /// <summary>
        /// The public field g_DisplayTextOpacity can be written directly, which skips this
        /// notification.
        /// </summary>
        public double DisplayTextOpacity
        {
            get
            {
                 return g_DisplayTextOpacity;
            }
            set
            {
                g_DisplayTextOpacity = value;
                NotifyPropertyChanged("DisplayTextOpacity");
            }
        }
    }
}
