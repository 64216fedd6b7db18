/*
 * Drives a modal reboot or notice dialog page, exposing every layout and text value as a bound
 * property. SettingDialogType picks one of four dialog kinds (0–3) and sets which message parts
 * are visible. When the page raises Loaded, AttachedPage_Loaded wires the buttons, picks a
 * background brush and, for kinds other than 3, may run a nine-second countdown that keeps the
 * buttons disabled. ComputerControlRate then scales sizes and margins from the page size. The Yes
 * and No handlers report the choice through g_SelectedResultHandler and close the page, and Yes
 * also writes registry flags that change how later dialogs behave. SettingDialogType must run
 * before Loaded fires, because the Loaded handler and the layout code branch on the stored kind.
 */
using System;
using System.Windows;
using ValraRenLibrary;
using ROGRegistry = ValraRenLibrary.ROGRegistry;
using OblaNix.Page.Model;
using OblaNix.Unit.ViewModel;
using System.Windows.Controls;
using System.Windows.Media;
using OblaNix.Page.View;
using ValraRenXMLHelper;

namespace OblaNix.Page.ViewModel
{
    /// <summary>
    /// NotifyPropertyChanged, SetBlurredBackground and the DEFAULT_WINDOW_* values are used here
    /// without being declared in this class, so they come from BasePage_ViewModel.
    /// </summary>
    public class RebootDialog_ViewModel : BasePage_ViewModel
    {
        /// <summary>
        /// Raised with (g_SelectType, true) by Yes or (g_SelectType, false) by No, but only for
        /// kinds 0–2; kind 3 never raises it.
        /// </summary>
        public event SelectedResultHandler g_SelectedResultHandler;
        //添加降噪重启模式
        public int g_TurboGearMode = -1;
        //縮放比
        private double g_ScaleRateForWidth = 0;
        private double g_ScaleRateForHeight = 0;
        //对话框类型
        private int g_SelectType = 0;
        //载入的页面
        private RebootDialogPage g_RebootPage = null;
        //计时显示格式
        private string TimerString=null;


        
        #region  绑定变数

        //"You may need to reboot your device for these changes to take effect."
        private Visibility g_MinuteMessageVisibility = Visibility.Hidden;
        //No按钮是否可见
        private Visibility g_NoBottonVisibility = Visibility.Visible;

        //对话框是否可用
        private bool g_IsEnableButton;
        //对话框显示文字
        private string g_DisplayTextMessage;
        //对话框文字大小
        private double g_DialogDisplayFontSize = 24;
        //内容宽度
        private double g_ContentWidth;
        //内容高度
        private double g_ContentHeight;
        //對話方內容第二行
        private Thickness g_DialogDisplayMessage2Margin;
        //內容第一行
        private Thickness g_RecoveryMessageMargin;

        //Set Visibility
        private Visibility g_DialogMessageVisibility = Visibility.Hidden;
        /// <summary>
        /// These start Hidden and are only ever switched to Visible by SettingDialogType; nothing
        /// here hides them again.
        /// </summary>
        private Visibility g_DialogMessage1Visibility = Visibility.Hidden;
        private Visibility g_DialogMessage2Visibility = Visibility.Hidden;
        
        //對話方大小
        private double g_DialogPanelWidth;
        private double g_DialogPanelHeight;

        //Yes按钮位置
        private Thickness g_YesButtonMargin;
        //No按钮位置
        private Thickness g_NoButtonMargin;
        //按钮宽度
        private double g_ButtonWidth;
        //按钮高度
        private double g_ButtonHeight;
        //按钮文字Size
        private double g_ButtonFontSize = 24;


        /// <summary>
        /// Chosen in AttachedPage_Loaded from BaseRebootDialogPage.DialogImageBrush, indexed by a
        /// DialogType value.
        /// </summary>
        private ImageBrush g_DialogPanelBackground;


        /// <summary>
        /// Checkbox size and message margin are computed only for kind 3, the only kind that makes
        /// the checked message visible.
        /// </summary>
        private double g_ELVAVELCheckBoxHeight;
        private double g_ELVAVELCheckBoxWidth;
        private Visibility g_CheckedDisplayMessageVisibility = Visibility.Hidden;
        private Thickness g_CheckedDisplayMessageMargin;
        #endregion

        /// <summary>
        /// All setup is deferred until the page instance arrives through
        /// DoSpecificLoadSourceInitialzed.
        /// </summary>
        public RebootDialog_ViewModel()
        {
        }

        /// <summary>
        /// Keeps the page only if it really is a RebootDialogPage and defers the rest to its Loaded
        /// event, so the named child controls exist when the buttons are wired.
        /// </summary>
        protected override void DoSpecificLoadSourceInitialzed(Object sender)
        {
            g_RebootPage = sender as RebootDialogPage;
            if (g_RebootPage != null)
            {
                g_RebootPage.Loaded += new RoutedEventHandler(AttachedPage_Loaded);
            }
        }

        /// <summary>
        /// g_RebootPage is dereferenced without a null check, so call this only after
        /// DoSpecificLoadSourceInitialzed has stored a RebootDialogPage.
        /// </summary>
        public void SetBackgroundFromParentWindow(Window window)
        {
            SetBlurredBackground(window, g_RebootPage.BlurredImage);
        }

        /// <summary>
        /// 页面加载后
        /// </summary>
        private  void AttachedPage_Loaded(Object sender, RoutedEventArgs e)
        {
            // Re-reads the page from the event sender; if the cast fails nothing is wired and no
            // layout is computed.
            g_RebootPage = sender as RebootDialogPage;
            if (g_RebootPage != null)
            {
                // Kind 3 is a notice with a single button, enabled at once and with no countdown;
                // its No button is never wired, and SettingDialogType hides it.
                if (g_SelectType == 3)
                {
                    g_RebootPage.YesButton.ButtonClickEvent += new ButtonClickHandler(YesButton_ButtonClickEvent);
                    DisplayTextMessage = "OK";
                    DialogPanelBackground = BaseRebootDialogPage.DialogImageBrush[(int)BaseRebootDialogPage.DialogType.SilenceReboot];
                    IsEnableButton = true;
                }
                else
                {
                    //绑定事件
                    g_RebootPage.NoButton.ButtonClickEvent += new ButtonClickHandler(NoButton_ButtonClickEvent);
                        g_RebootPage.YesButton.ButtonClickEvent += new ButtonClickHandler(YesButton_ButtonClickEvent);

                        // Kind 1 uses the SilenceReboot brush, while kinds 0, 2 and any other
                        // value use ThermalPolicy.
                        if (g_SelectType == 1)
                        {
                            DialogPanelBackground = BaseRebootDialogPage.DialogImageBrush[(int)BaseRebootDialogPage.DialogType.SilenceReboot];
                        }
                        else
                        {
                            DialogPanelBackground = BaseRebootDialogPage.DialogImageBrush[(int)BaseRebootDialogPage.DialogType.ThermalPolicy];
                        }
                    // TryFindResource returns null instead of throwing when the key is absent,
                    // which lets the fallback format stay in place.
                    Object resource = g_RebootPage.TryFindResource("Yes2");
                    TimerString = "Yes{0}";
                    if (resource != null)
                    {
                            TimerString = resource.ToString();
                    }

                    // The countdown runs only while the overclock flag is unset; because Yes sets
                    // that flag, every later dialog opens with the buttons enabled immediately.
                    if (!ROGRegistry.ROGRegSetting.GetOverClockFlag())
                    {
                        IsEnableButton = false;

                        //计时
                        System.Windows.Threading.DispatcherTimer dispatcherTimer = new System.Windows.Threading.DispatcherTimer();
                        // One-second ticks, with the remaining seconds kept in Tag. With the
                        // fallback format the text goes "Yes (9)", then "Yes(8)" … "Yes(1)", and
                        // on the ninth tick it becomes "Yes" and the buttons unlock. The first
                        // text has a space before the bracket and later ones do not.
                        dispatcherTimer.Interval = new TimeSpan(0, 0, 1);
                        dispatcherTimer.Tag = (int)9;
                        dispatcherTimer.Tick += new EventHandler(WaitingTimer_Tick);
                        dispatcherTimer.Start();
                        DisplayTextMessage = String.Format(TimerString, " (9)");
                    }
                    else
                    {
                        IsEnableButton = true;
                        DisplayTextMessage = String.Format(TimerString, "");
                    }
                    }

                // Width and Height are NaN unless set explicitly on the page; in that case
                // ComputerControlRate returns early and the layout values stay at their defaults.
                ComputerControlRate(g_RebootPage.Width, g_RebootPage.Height);
            }

        }

        /// <summary>
        /// The timer is stopped on every tick and restarted only while time remains, so it cannot
        /// fire again once the count reaches zero.
        /// </summary>
        private void WaitingTimer_Tick(object sender, EventArgs e)
        {
            System.Windows.Threading.DispatcherTimer dispatcherTimer = sender as System.Windows.Threading.DispatcherTimer;
            if (dispatcherTimer != null)
            {
                //停止计时
                dispatcherTimer.Stop();
                int Counter = 0;
                // Tag holds a boxed int, and ToString plus TryParse recovers it. If Tag is null or
                // unparsable, Counter stays 0 and the dialog unlocks at once.
                if (dispatcherTimer.Tag != null && Int32.TryParse(dispatcherTimer.Tag.ToString(), out Counter))
                {
                    Counter -= 1;
                }

                // Example: Tag 3 becomes Counter 2, which is positive, so "(2)" is shown and 2 is
                // stored; later Tag 1 becomes 0, so the else branch enables the buttons.
                if (Counter > 0)
                {
                    DisplayTextMessage = String.Format(TimerString, "(" + Counter + ")");
                    dispatcherTimer.Tag = Counter;
                    dispatcherTimer.Start();
                }
                else
                {
                    IsEnableButton = true;
                    DisplayTextMessage = DisplayTextMessage = String.Format(TimerString,"");
                }

            }
        }

        /// <summary>
        /// No按钮事件
        /// </summary>
        private void NoButton_ButtonClickEvent()
        {
            // Nothing happens if no page was attached, including no callback.
            if (g_RebootPage != null)
            {
                if (g_SelectedResultHandler != null)
                {
                    //触发事件
                    g_SelectedResultHandler(g_SelectType, false);
                }
                //關閉視窗
                g_RebootPage.Close();
            }
        }

        /// <summary>
        /// yes按钮事件
        /// </summary>
        private void YesButton_ButtonClickEvent()
        {
            if (g_RebootPage != null)
            {
                // For kind 3, Yes only stores the "don't show again" choice; it neither raises the
                // result event nor touches the overclock flag.
                if (g_SelectType == 3)
                {
                    // IsChecked is a nullable bool, so only an explicit true records the choice,
                    // while false or indeterminate does not.
                    if (g_RebootPage.CheckedMessage.IsChecked == true)
                    {
                        ROGRegistry.ROGRegSetting.SetThermalPolicyCloseMessage();
                    }
                }
                else
                {
                    if (g_SelectedResultHandler != null)
                    {
                        //触发事件
                        g_SelectedResultHandler(g_SelectType, true);
                    }
                    // Set after the callback, whatever the subscriber does; this is the flag that
                    // skips the countdown in later dialogs.
                    ROGRegistry.ROGRegSetting.SetOverClockFlag();
                }
                g_RebootPage.Close();
            }
        }

        /// <summary>
        /// 倍率计算
        /// </summary>
        /// <param name="NewWidth"></param>
        /// <param name="NewHeight"></param>
        private void ComputerControlRate(double NewWidth, double NewHeight)
        {
            // NaN means the page size was never set. A zero size would give zero scale factors and
            // collapse every control, so the previous layout is kept instead.
            if (Double.IsNaN(NewWidth) || Double.IsNaN(NewHeight) || NewWidth == 0 || NewHeight == 0)
            {
                return;
            }
            ContentWidth = NewWidth;
            ContentHeight = NewHeight;
            // Example: a page twice DEFAULT_WINDOW_WIDTH gives g_ScaleRateForWidth 2, so
            // ButtonWidth becomes 402 and DialogPanelWidth 1494.
            g_ScaleRateForHeight = g_ContentHeight / DEFAULT_WINDOW_HIEGHT;
            g_ScaleRateForWidth = g_ContentWidth / DEFAULT_WINDOW_WIDTH;
            // Thickness is a struct, so editing the backing fields raises no notification;
            // assigning them back through the properties below is what updates the bindings.
            g_RecoveryMessageMargin.Left = g_DialogDisplayMessage2Margin.Left = 20 * g_ScaleRateForWidth;
            g_DialogDisplayMessage2Margin.Top = 20 * g_ScaleRateForHeight;
            g_RecoveryMessageMargin.Top = 235 * g_ScaleRateForHeight;

            DialogDisplayMessage2Margin = g_DialogDisplayMessage2Margin;
            RecoveryMessageMargin = g_RecoveryMessageMargin;
            ButtonWidth = 201 * g_ScaleRateForWidth;
            ButtonHeight = 55 * g_ScaleRateForHeight;

            ButtonFontSize = 24 * g_ScaleRateForWidth;
            // Dialog text is tied to the button font, so both scale from 24 by the width ratio.
            DialogDisplayFontSize = g_ButtonFontSize;

            DialogPanelWidth = 747 * g_ScaleRateForWidth;
            // Panel heights before scaling are 450 for kind 3, 281 for kind 1 and 650 otherwise.
            if (g_SelectType == 3)
            {
                DialogPanelHeight = 450 * g_ScaleRateForHeight;

                ELVAVELCheckBoxHeight = 48 * g_ScaleRateForHeight;
                ELVAVELCheckBoxWidth = 37 * g_ScaleRateForWidth;

                // Reuses the left margin computed above, so this must stay after the
                // RecoveryMessageMargin calculation.
                g_CheckedDisplayMessageMargin.Left = g_RecoveryMessageMargin.Left;
                g_CheckedDisplayMessageMargin.Bottom = 60 * g_ScaleRateForHeight;
                CheckedDisplayMessageMargin = g_CheckedDisplayMessageMargin;

                // With No hidden in kind 3, Yes takes the 529 position that No uses in the other
                // kinds.
                g_YesButtonMargin.Left = 529 * g_ScaleRateForWidth;
            }
            else
            {
                if (g_SelectType == 1)
                {
                    DialogPanelHeight = 281 * g_ScaleRateForHeight;
                }
                else
                {
                    DialogPanelHeight = 650 * g_ScaleRateForHeight;
                }

                g_YesButtonMargin.Left = 350 * g_ScaleRateForWidth;
                g_NoButtonMargin.Left = 529 * g_ScaleRateForWidth;

            }

            // Both buttons share the same scaled bottom offset; in kind 3 the No margin is still
            // published even though that button is hidden.
            g_YesButtonMargin.Bottom = g_NoButtonMargin.Bottom = 5 * g_ScaleRateForHeight;


            YesButtonMargin = g_YesButtonMargin;
            NoButtonMargin = g_NoButtonMargin;

        }

        /// <summary>
        /// 对话框种类
        /// 0 : Turbo模式切换需要重启
        /// 1 : Silence模式切換需要重启
        /// 2 : PerformanceOn模式切换需要重启
        /// 3 : 提示讯息
        /// </summary>
        /// <param name="SelectType"></param>
        public void SettingDialogType(int SelectType)
        {
            // Stored before the switch so that values outside 0–3 are still kept; they change no
            // visibility and later follow the non-3 paths.
            g_SelectType = SelectType;
            switch (SelectType)
            {
                //0 : Turbo模式切换成功需要重启
                case 0:
                    {
                        DialogMessageVisibility = Visibility.Visible;
                        MinuteMessageVisibility = Visibility.Visible;
                        break;
                    }
                //1 : Silence模式切換成功需要重启
                case 1:
                    {
                        DialogMessage1Visibility = Visibility.Visible;
                        break;
                    }
                //2 : PerformanceOn模式切换成功需要重启
                case 2:
                    {
                        DialogMessageVisibility = Visibility.Visible;
                        break;
                    }
                case 3:
                    {
                        DialogMessage2Visibility = Visibility.Visible;
                        NoBottonVisibility = Visibility.Hidden;
                        CheckedDisplayMessageVisibility = Visibility.Visible;
                        break;
                    }
            }
        }



        /// <summary>
        /// Each property below stores its value and raises NotifyPropertyChanged with its own name;
        /// that string must match the property name exactly, spelling included, or bound controls
        /// will not refresh.
        /// </summary>
        public Visibility NoBottonVisibility
        {
            get
            {
                return g_NoBottonVisibility;
            }
            set
            {
                g_NoBottonVisibility = value;
                NotifyPropertyChanged("NoBottonVisibility");
            }
        }

        /// <summary>
        /// False while the countdown runs; set true at once for kind 3, when the overclock flag is
        /// set, or when the countdown ends.
        /// </summary>
        public bool IsEnableButton
        {
            get
            {
                return g_IsEnableButton;
            }
            set
            {
                g_IsEnableButton = value;
                NotifyPropertyChanged("IsEnableButton");
            }
        }
        /// <summary>
        /// Holds the formatted countdown text, or "OK" for kind 3.
        /// </summary>
        public string DisplayTextMessage
        {
            get
            {
                return g_DisplayTextMessage;
            }
            set
            {
                g_DisplayTextMessage = value;
                NotifyPropertyChanged("DisplayTextMessage");
            }
        }

        public Visibility MinuteMessageVisibility
        {
            get
            {
                return g_MinuteMessageVisibility;
            }
            set
            {
                g_MinuteMessageVisibility = value;
                NotifyPropertyChanged("MinuteMessageVisibility");
            }
        }


        /// <summary>
        /// Written by ComputerControlRate from the page size before the scale factors are derived
        /// from it.
        /// </summary>
        public double ContentWidth
        {
            get
            {
                return g_ContentWidth;
            }
            set
            {
                g_ContentWidth = value;
                NotifyPropertyChanged("ContentWidth");
            }

        }
        public double ContentHeight
        {
            get
            {
                return g_ContentHeight;
            }
            set
            {
                g_ContentHeight = value;
                NotifyPropertyChanged("ContentHeight");
            }

        }

        /// <summary>
        /// Its Left also seeds CheckedDisplayMessageMargin.Left for kind 3.
        /// </summary>
        public Thickness RecoveryMessageMargin
        {
            get
            {
                return g_RecoveryMessageMargin;
            }
            set
            {
                g_RecoveryMessageMargin = value;
                NotifyPropertyChanged("RecoveryMessageMargin");
            }
        }

        public Thickness DialogDisplayMessage2Margin
        {
            get
            {
                return g_DialogDisplayMessage2Margin;
            }
            set
            {
                g_DialogDisplayMessage2Margin = value;
                NotifyPropertyChanged("DialogDisplayMessage2Margin");
            }
        }

        public double DialogDisplayFontSize
        {
            get
            {
                return g_DialogDisplayFontSize;
            }
            set
            {
                g_DialogDisplayFontSize = value;
                NotifyPropertyChanged("DialogDisplayFontSize");
            }
        }


        public Thickness YesButtonMargin
        {
            get
            {
                return g_YesButtonMargin;
            }
            set
            {
                g_YesButtonMargin = value;
                NotifyPropertyChanged("YesButtonMargin");
            }
        }
        public Thickness NoButtonMargin
        {
            get
            {
                return g_NoButtonMargin;
            }
            set
            {
                g_NoButtonMargin = value;
                NotifyPropertyChanged("NoButtonMargin");
            }
        }
        public Visibility DialogMessageVisibility
        {
            get
            {
                return g_DialogMessageVisibility;
            }
            set
            {
                g_DialogMessageVisibility = value;
                NotifyPropertyChanged("DialogMessageVisibility");
            }
        }
        public Visibility DialogMessage1Visibility
        {
            get
            {
                return g_DialogMessage1Visibility;
            }
            set
            {
                g_DialogMessage1Visibility = value;
                NotifyPropertyChanged("DialogMessage1Visibility");
            }
        }
        public Visibility DialogMessage2Visibility
        {
            get
            {
                return g_DialogMessage2Visibility;
            }
            set
            {
                g_DialogMessage2Visibility = value;
                NotifyPropertyChanged("DialogMessage2Visibility");
            }
        }

        public double ButtonFontSize
        {
            get
            {
                return g_ButtonFontSize;
            }
            set
            {
                g_ButtonFontSize = value;
                NotifyPropertyChanged("ButtonFontSize");
            }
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
                NotifyPropertyChanged("ButtonWidth");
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
                NotifyPropertyChanged("ButtonHeight");
            }
        }

        /// <summary>
        /// Set once on Loaded; the brush is taken from the shared DialogImageBrush array rather
        /// than created here.
        /// </summary>
        public ImageBrush DialogPanelBackground
        {
            get
            {
                return g_DialogPanelBackground;
            }
            set
            {
                g_DialogPanelBackground = value;
                NotifyPropertyChanged("DialogPanelBackground");
            }

        }
        public double DialogPanelWidth
        {
            get
            {
                return g_DialogPanelWidth;
            }
            set
            {
                g_DialogPanelWidth = value;
                NotifyPropertyChanged("DialogPanelWidth");
            }
        }
        /// <summary>
        /// Scaled by height, with a base value that depends on the dialog kind.
        /// </summary>
        public double DialogPanelHeight
        {
            get
            {
                return g_DialogPanelHeight;
            }
            set
            {
                g_DialogPanelHeight = value;
                NotifyPropertyChanged("DialogPanelHeight");
            }
        }



        public Thickness CheckedDisplayMessageMargin
        {
            get
            {
                return g_CheckedDisplayMessageMargin;
            }
            set
            {
                g_CheckedDisplayMessageMargin = value;
                NotifyPropertyChanged("CheckedDisplayMessageMargin");
            }
        }

        public Visibility CheckedDisplayMessageVisibility
        {
            get
            {
                return g_CheckedDisplayMessageVisibility;
            }
            set
            {
                g_CheckedDisplayMessageVisibility = value;
                NotifyPropertyChanged("CheckedDisplayMessageVisibility");
            }
        }

        /// <summary>
        /// Only computed for kind 3; otherwise it stays 0.
        /// </summary>
        public double ELVAVELCheckBoxHeight
        {
            get
            {
                return g_ELVAVELCheckBoxHeight;
            }
            set
            {
                g_ELVAVELCheckBoxHeight = value;
                NotifyPropertyChanged("ELVAVELCheckBoxHeight");
            }
        }
        public double ELVAVELCheckBoxWidth
        {
            get
            {
                return g_ELVAVELCheckBoxWidth;
            }
            set
            {
                g_ELVAVELCheckBoxWidth = value;
                NotifyPropertyChanged("ELVAVELCheckBoxWidth");
            }
        }
    }
}
