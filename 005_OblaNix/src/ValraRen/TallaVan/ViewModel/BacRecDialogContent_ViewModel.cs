/*
 * Backs a WPF dialog body with bindable text, visibility and layout values, and reports which
 * button the user pressed. Control_Loaded captures the BacRecDialogContent view and picks a setup
 * routine by DialogType. That routine fills button captions and the message from the view's
 * resources, and then the base class takes over and Unloaded is hooked. ROGComponent_ChangeSize
 * turns the base screen size and fixed offsets into scaled widths, margins and font sizes using
 * the shared ELVAVELBase scale factors. A one-second DispatcherTimer counts a caption down, and
 * ExecuteMouseEvent stops it and passes 1 or 0 to the view's callback.
 */
using WelnoDex.Common;
using ValraRen.TallaVan.View;
using System;
using System.Management;
using System.Net.NetworkInformation;
using System.Threading;
using System.Windows;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using OblaNix.CommonHelper;

namespace ValraRen.TallaVan.ViewModel
{
    /// <summary>
    /// Overrides the load, mouse and resize hooks of BaseOblaNix_ViewModel. g_Content is set only
    /// when Control_Loaded runs, so the setup routines and ExecuteMouseEvent depend on that call
    /// having happened first.
    /// </summary>
    public class BacRecDialogContent_ViewModel : BaseOblaNix_ViewModel
    {
        /// <summary>Default SceEn Width</summary>
        private double DEFAULT_SCREEN_WIDTH = 853.0;

        /// <summary>Default Screen Height</summary>
        private double DEFAULT_SCREEN_HEIGHT = 315.0;

        #region "Variable"

        /// <summary>Device Name</summary>
        private string DeviceName;

        /// <summary>Device MAC</summary>
        private string DeviceMAC;

        /// <summary>Content</summary>
        private BacRecDialogContent g_Content;

        /// <summary>Waiting Timer</summary>
        private DispatcherTimer WaitingTimer;

        /// <summary>Timer String</summary>
        private string TimerString;

        /// <summary>
        /// Chooses the setup path in Control_Loaded and must be set before the view loads. Only
        /// LoginROGAccountNotDevice leads to setup; any other value, including the Unknow default,
        /// makes Control_Loaded return early.
        /// </summary>
        public ConfirmType DialogType = ConfirmType.Unknow;

        /// <summary>Is Enable Button</summary>
        private bool g_IsEnableButton = true;

        /// <summary>Yes Button</summary>
        private string g_YesButton = string.Empty;

        /// <summary>NO button</summary>
        private string g_NoButton = string.Empty;

        /// <summary>Mini Height</summary>
        private double g_MiniHeight = 40.0;

        /// <summary>No Button Visibility</summary>
        private Visibility g_NoButtonVisibility = Visibility.Visible;

        /// <summary>ButtonWidth</summary>
        private double g_ButtonWidth = 110.0;

        #region "Message/Image"

        /// <summary>Describe Message Width</summary>
        private double g_DescribeMessageWidth = 0.0;

        /// <summary>Button Margin</summary>
        private Thickness g_ButtonMargin = new Thickness();

        /// <summary>Recovery Image</summary>
        private BitmapImage g_RecoveryImage = null;

        /// <summary>Disclaimer Image</summary>
        private BitmapImage g_DisclaimerImage = null;

        /// <summary>Describe Message Margin</summary>
        private Thickness g_DescribeMessageMargin = new Thickness();

        /// <summary>Describe Message</summary>
        private string g_DescribeMessage = null;

        /// <summary>Describe Font Size</summary>
        private double g_DescribeFontSize = 20.0;

        /// <summary>Reboot Time Message Margin</summary>
        private Thickness g_RebootTimeMessageMargin = new Thickness();

        /// <summary>Visibility</summary>
        private Visibility g_RebootTimeMessageVisibility = Visibility.Hidden;

        /// <summary>Reboot Time Font Size</summary>
        private double g_RebootTimeFontSize = 12.0;

        /// <summary>Recovery Panel Visibility</summary>
        private Visibility g_RecoveryPanelVisibility = Visibility.Hidden;

        /// <summary>Disclaimer With</summary>
        private double g_DisclaimerWidth = 0.0;

        /// <summary>Disclaimer Height</summary>
        private double g_DisclaimerHeight = 0.0;

        /// <summary>Recovery Image Width</summary>
        private double g_RecoveryImageWidth = 0.0;

        /// <summary>Recovery Image Height</summary>
        private double g_RecoveryImageHeight = 0.0;

        /// <summary>Recovery Image Margin</summary>
        private Thickness g_RecoveryImageMargin = new Thickness();

        /// <summary>Recovery Panel Margin</summary>
        private Thickness g_RecoveryPanelMargin = new Thickness();

        #endregion "Message/Image"

        #region "Trust Device Check Box"

        /// <summary>CheckBox Panel Visibility</summary>
        private Visibility g_CheckBoxPanelVisibility = Visibility.Hidden;

        /// <summary>CheckBox Panel Margin</summary>
        private Thickness g_CheckBoxPanelMargin = new Thickness();

        /// <summary>Trust Device Message Margin</summary>
        private Thickness g_TrustDeviceCheckMessageMargin = new Thickness();

        /// <summary>Trust Device Panel Width</summary>
        private double g_CheckBoxPanelWidth = 0.0;

        /// <summary>Trust Device Is Check</summary>
        private bool g_TrustDeviceIsCheck = false;

        #endregion Trust Device Check Box

        #endregion "Variable"

        #region "Init/ConnectInformation/TrustDeviceMessage - Initialize"

        /// <summary>Constructor</summary>
        public BacRecDialogContent_ViewModel()
        {
        }

        /// <summary>ConnectInformation</summary>
        /// <param name="_DeviceName">Device Name</param>
        /// <param name="_DeviceMAC">Device MAC</param>
        public void ConnectInformation(string _DeviceName, string _DeviceMAC)
        {
            // Stored for TrustDeviceMessage, which formats them into the trust message as
            // arguments {0} and {1}, so this must run before that routine.
            DeviceName = _DeviceName;
            DeviceMAC = _DeviceMAC;
        }

        /// <summary>Trust Device Message</summary>
        private void TrustDeviceMessage()
        {
            // d is reused for each resource lookup below; TryFindResource returns null when the
            // key is not found, which is why each result is checked before use.
            object d = null;

            #region "Timer"

            // The Tag holds the remaining count, starting at 9, which WaitingTimer_Tick decrements
            // once per tick; the interval is zero hours, zero minutes and one second.
            WaitingTimer = new DispatcherTimer();
            WaitingTimer.Interval = new System.TimeSpan(0, 0, 1);
            WaitingTimer.Tag = 9;
            WaitingTimer.Tick += new System.EventHandler(WaitingTimer_Tick);
            WaitingTimer.Start();

            #endregion "Timer"

            #region "Screen Setting"

            // These replace the base size that ROGComponent_ChangeSize reads, so the trust layout
            // is 650 by 300 before scaling instead of 853 by 315.
            DEFAULT_SCREEN_WIDTH = 650.0;
            DEFAULT_SCREEN_HEIGHT = 300.0;
            CheckBoxPanelVisibility = Visibility.Visible;

            #endregion "Screen Setting"

            #region "Initial"

            // g_Content must already be set by Control_Loaded here; if it were still null this
            // lookup would throw a NullReferenceException.
            d = g_Content.TryFindResource("Yes");
            if (d != null)
            {
                YesButton = d.ToString();
            }
            else
            {
                YesButton = "Yes";
            }

            // TimerString must keep a {0} placeholder because both this routine and
            // WaitingTimer_Tick format the countdown into it; the fallback pattern gives, for
            // example, No [9].
            d = g_Content.TryFindResource("No2");
            TimerString = "No{0}";
            if (d != null)
            {
                TimerString = d.ToString();
            }

            #region "Message"

            d = g_Content.TryFindResource("TrustDeviceMessage");
            if (d != null)
            {
                // If the resource is missing, DescribeMessage keeps whatever value it had before.
                DescribeMessage = string.Format(d.ToString(), DeviceName, DeviceMAC);
            }

            #endregion "Message"

            #endregion "Initial"

            #region "Yes Timer"

            // Seeds the caption with the starting count of 9, matching the timer Tag; with the
            // fallback pattern this yields No [9].
            NoButton = string.Format(TimerString, " [9]");

            #endregion "Yes Timer"
        }

        /// <summary>Connect Device Not Ready Message</summary>
        /// <param name="DialogType">Dialog Type</param>
        private void ConnectDeviceNotReadyMessage(ConfirmType DialogType)
        {
            // The DialogType parameter hides the public field of the same name for the whole body
            // of this method.
            object d = null;

            #region "Button"

            // Only one button is shown for this message, labelled from the Ok resource or, when
            // that is missing, the literal OK.
            NoButtonVisibility = Visibility.Hidden;
            d = g_Content.TryFindResource("Ok");
            if (d != null)
            {
                YesButton = d.ToString();
            }
            else
            {
                YesButton = "OK";
            }

            #endregion Button

            #region "Message"

            // The description lookup runs only for LoginROGAccountNotDevice, the single type that
            // Control_Loaded sends here.
            if (DialogType == ConfirmType.LoginROGAccountNotDevice)
            {
                d = g_Content.TryFindResource("LoginROGAccountDescribe");
            }

            if (d != null)
            {
                DescribeMessage = d.ToString();
            }

            #endregion Message

            #region "Screen"

            // Restores the default base size, undoing the 650 by 300 that TrustDeviceMessage
            // writes, so ROGComponent_ChangeSize scales from 853 by 315.
            DEFAULT_SCREEN_WIDTH = 853.0;
            DEFAULT_SCREEN_HEIGHT = 315.0;

            #endregion Screen
        }

        #endregion "Init/ConnectInformation/TrustDeviceMessage - Initialize"

        /// <summary>Control_Loaded - Event</summary>
        /// <param name="sender">sender</param>
        /// <param name="e">e</param>
        public override void Control_Loaded(object sender, RoutedEventArgs e)
        {
            #region "Content"

            // The as cast yields null when the sender is not a BacRecDialogContent, and g_Content
            // would then be null when the Unloaded hook below is added.
            g_Content = sender as BacRecDialogContent;

            #endregion "Content"

            #region "DialogType"

            // Any type without a case leaves before base.Control_Loaded and the Unloaded hook, so
            // the base class sees no load for those dialogs.
            switch (DialogType)
            {
                case ConfirmType.LoginROGAccountNotDevice:
                    ConnectDeviceNotReadyMessage(DialogType);
                    break;
                default:
                    return;
            }

            #endregion "DialogType"

            // The base call comes after the setup, so captions, message and base size are already
            // in place when the base class handles loading.
            base.Control_Loaded(sender, e);

            // The handler removes itself on unload, so each load leaves exactly one subscription
            // active.
            g_Content.Unloaded += new RoutedEventHandler(Content_Unloaded);
        }

        #region "Event"

        /// <summary>Content Unloaded</summary>
        /// <param name="sender">sender</param>
        /// <param name="e">e</param>
        private void Content_Unloaded(object sender, RoutedEventArgs e)
        {
            base.Control_Unloaded(sender, e);

            // Removing a freshly created delegate works because delegates compare equal by target
            // and method, so this detaches the one added in Control_Loaded.
            g_Content.Unloaded -= new RoutedEventHandler(Content_Unloaded);
        }

        #endregion "Event"

        #region "WaitingTimer_Tick - Timer Action"

        /// <summary>WaitingTimer_Tick</summary>
        /// <param name="sender">sender</param>
        /// <param name="e">e</param>
        private void WaitingTimer_Tick(object sender, System.EventArgs e)
        {
            // Stopping first and restarting only while time remains means each interval is
            // measured from the end of the handler, and no tick runs after the count reaches zero.
            System.Windows.Threading.DispatcherTimer _SenderTimer = sender as System.Windows.Threading.DispatcherTimer;
            if (_SenderTimer != null)
            {
                _SenderTimer.Stop();

                #region "Timer Initial, Rest Timer"

                int _RestNumberInt = 0;
                // A missing or non-numeric Tag leaves the count at 0, which jumps straight to the
                // finished branch below.
                if (_SenderTimer.Tag != null && int.TryParse(_SenderTimer.Tag.ToString(), out _RestNumberInt) == true)
                {
                    _RestNumberInt--;
                }

                #endregion "Timer Initial, Rest Timer"

                #region "Timer"

                // Worked example: Tag 9 gives 8, the caption becomes the pattern with [8], Tag
                // becomes 8 and the timer restarts. The tick that reads 1 gives 0 and ends the
                // countdown, nine ticks or about nine seconds after start.
                if (_RestNumberInt > 0)
                {
                    string _RestNumberString = string.Format(TimerString, " [" + _RestNumberInt + "]");
                    YesButton = _RestNumberString;
                    _SenderTimer.Tag = _RestNumberInt;
                    _SenderTimer.Start();
                }
                else
                {
                    // Formatting with an empty string drops the bracketed count, so the fallback
                    // No{0} becomes No.
                    string _RestNumberString = string.Format(TimerString, "");
                    IsEnableButton = true;
                    YesButton = _RestNumberString;
                }

                #endregion "Timer"
            }
        }

        #endregion "WaitingTimer_Tick - Timer Action"

        #region "User Action"

        /// <summary>ROG Component Call Function(If You Funcion Override)</summary>
        /// <param name="e">e</param>
        public override void ExecuteMouseEvent(object[] e)
        {
            #region "WaitingTimer"

            if (WaitingTimer != null)
            {
                ////-- Enter No Button Do Not Action Dispatchertimer Action, If Dispatchertimer not Stop Action, User Press Button Is Clear
                WaitingTimer.Stop();
            }

            #endregion "WaitingTimer"

            // Without the view or its callback the click is ignored, although the timer has
            // already been stopped above.
            if (g_Content != null)
            {
                if (g_Content.OblaNixNotifyCallback != null)
                {
                    // e[0] is read without a length check, so e must hold at least one element; an
                    // element that is not an ELVAVELButton is ignored.
                    WelnoDex.Common.ELVAVELButton _ROGButton = e[0] as WelnoDex.Common.ELVAVELButton;
                    if (_ROGButton != null)
                    {
                        int ConfirmReturn = 0;
                        // Only a Tag whose text is exactly YES counts as confirm and returns 1;
                        // every other tag gives 0. The button's Tag must be non-null for ToString
                        // to succeed.
                        if (_ROGButton.Tag.ToString() == "YES")
                        {
                            ConfirmReturn = 1;
                        }
                        // Window.GetWindow passes the window hosting the view, so the callback
                        // receives the dialog window together with the 1 or 0 result.
                        g_Content.OblaNixNotifyCallback.Invoke(Window.GetWindow(g_Content), ConfirmReturn);
                    }
                }
            }
        }

        #endregion "User Action"

        /// <summary>Changge Size</summary>
        public override void ROGComponent_ChangeSize()
        {
            #region "Window Size"

            // Worked example: with both scales at 1.5 and the default 853 by 315, the control is
            // 1279.5 by 472.5 and MiniHeight is 75.
            UserControlWidth = DEFAULT_SCREEN_WIDTH * WelnoDex.Common.ELVAVELBase.WidthScale;
            UserControlHeight = DEFAULT_SCREEN_HEIGHT * WelnoDex.Common.ELVAVELBase.HeightScale;
            MiniHeight = 50 * WelnoDex.Common.ELVAVELBase.HeightScale;

            #endregion "Window Size"

            #region "Text Info Size"

            // Thickness is a value type, so the field is edited in place and then assigned through
            // the property to raise the change notification.
            g_DescribeMessageMargin.Left = 50 * WelnoDex.Common.ELVAVELBase.WidthScale;
            g_DescribeMessageMargin.Top = 50 * WelnoDex.Common.ELVAVELBase.HeightScale;
            // Aligns the reboot-time and recovery-panel margins to the same left edge. These
            // fields are written directly, so no change notification goes out for them here.
            g_RebootTimeMessageMargin.Left = g_RecoveryPanelMargin.Left = g_DescribeMessageMargin.Left;

            DescribeMessageMargin = g_DescribeMessageMargin;
            DescribeFontSize = 24 * WelnoDex.Common.ELVAVELBase.WidthScale;
            // Subtracting 100 leaves the 50-unit left margin plus a matching 50 on the right. At
            // scale 1 this is 753 for the 853 width, or 550 for the 650 trust layout.
            DescribeMessageWidth = (this.DEFAULT_SCREEN_WIDTH - 100) * WelnoDex.Common.ELVAVELBase.WidthScale;

            #endregion "Text Info Size"

            #region "Button Size"

            // Button width and margins scale the same way; at scale 1 the width is 410, with a
            // right margin of 50 and a bottom margin of 25.
            ButtonWidth = 410 * WelnoDex.Common.ELVAVELBase.WidthScale;
            g_ButtonMargin.Right = 50 * WelnoDex.Common.ELVAVELBase.WidthScale;
            g_ButtonMargin.Bottom = 25 * WelnoDex.Common.ELVAVELBase.HeightScale;
            ButtonMargin = g_ButtonMargin;

            #endregion "Button Size"
        }

        #region "Property"

        /// <summary>No Button</summary>
        public Visibility NoButtonVisibility
        {
            get { return g_NoButtonVisibility; }
            set
            {
                g_NoButtonVisibility = value;
                // Each setter passes its own property name as a string, and that string must match
                // the property name exactly for bindings to refresh.
                NotifyPropertyChanged("NoButtonVisibility");
            }
        }

        /// <summary>Describe Message Size</summary>
        public double DescribeMessageWidth
        {
            get { return g_DescribeMessageWidth; }
            set
            {
                g_DescribeMessageWidth = value;
                NotifyPropertyChanged("DescribeMessageWidth");
            }
        }

        /// <summary>Is Enable Button</summary>
        public bool IsEnableButton
        {
            get { return g_IsEnableButton; }
            set
            {
                // Set to true when the countdown ends; nothing in this class sets it back to
                // false.
                g_IsEnableButton = value;
                NotifyPropertyChanged("IsEnableButton");
            }
        }

        /// <summary>No Button</summary>
        public string NoButton
        {
            get { return g_NoButton; }
            set
            {
                // TrustDeviceMessage writes the initial count here, while the tick handler writes
                // later counts to YesButton.
                g_NoButton = value;
                NotifyPropertyChanged("NoButton");
            }
        }

        /// <summary>Yes Button</summary>
        public string YesButton
        {
            get { return g_YesButton; }
            set
            {
                // Written both by the setup routines and by each countdown tick, so a tick
                // overwrites any caption set earlier.
                g_YesButton = value;
                NotifyPropertyChanged("YesButton");
            }
        }

        /// <summary>Mini Height</summary>
        public double MiniHeight
        {
            get { return g_MiniHeight; }
            set
            {
                // ROGComponent_ChangeSize replaces the 40 default with 50 scaled by HeightScale.
                g_MiniHeight = value;
                NotifyPropertyChanged("MiniHeight");
            }
        }

        /// <summary>ButtonWidth</summary>
        public double ButtonWidth
        {
            get { return g_ButtonWidth; }
            set
            {
                g_ButtonWidth = value;
                NotifyPropertyChanged("ButtonWidth");
            }
        }

        /// <summary>Button Margin Size</summary>
        public Thickness ButtonMargin
        {
            // The getter returns a copy of the struct, so edits to the returned value never reach
            // the field; assign a whole Thickness to change it.
            get { return g_ButtonMargin; }
            set
            {
                g_ButtonMargin = value;
                NotifyPropertyChanged("ButtonMargin");
            }
        }

        /// <summary>Recovery Image</summary>
        public BitmapImage RecoveryImage
        {
            get { return g_RecoveryImage; }
            set
            {
                g_RecoveryImage = value;
                NotifyPropertyChanged("RecoveryImage");
            }
        }

        /// <summary>Disclaimer Image</summary>
        public BitmapImage DisclaimerImage
        {
            get { return g_DisclaimerImage; }
            set
            {
                g_DisclaimerImage = value;
                NotifyPropertyChanged("DisclaimerImage");
            }
        }

        /// <summary>Describe Message Margin</summary>
        public Thickness DescribeMessageMargin
        {
            get { return g_DescribeMessageMargin; }
            set
            {
                g_DescribeMessageMargin = value;
                NotifyPropertyChanged("DescribeMessageMargin");
            }
        }

        /// <summary>Describe Message</summary>
        public string DescribeMessage
        {
            get { return g_DescribeMessage; }
            set
            {
                // Filled by both setup routines from view resources; it stays null if no matching
                // resource is found.
                g_DescribeMessage = value;
                NotifyPropertyChanged("DescribeMessage");
            }
        }

        /// <summary>Describe Font Size</summary>
        public double DescribeFontSize
        {
            get { return g_DescribeFontSize; }
            set
            {
                g_DescribeFontSize = value;
                NotifyPropertyChanged("DescribeFontSize");
            }
        }

        /// <summary>Reboot Time Message Margin</summary>
        public Thickness RebootTimeMessageMargin
        {
            get { return g_RebootTimeMessageMargin; }
            set
            {
                g_RebootTimeMessageMargin = value;
                NotifyPropertyChanged("RebootTimeMessageMargin");
            }
        }

        /// <summary>Visibility</summary>
        public Visibility RebootTimeMessageVisibility
        {
            get { return g_RebootTimeMessageVisibility; }
            set
            {
                g_RebootTimeMessageVisibility = value;
                NotifyPropertyChanged("RebootTimeMessageVisibility");
            }
        }

        /// <summary>Reboot Time Font Size</summary>
        public double RebootTimeFontSize
        {
            get { return g_RebootTimeFontSize; }
            set
            {
                g_RebootTimeFontSize = value;
                NotifyPropertyChanged("RebootTimeFontSize");
            }
        }

        /// <summary>Recovery Panel Visibility</summary>
        public Visibility RecoveryPanelVisibility
        {
            get { return g_RecoveryPanelVisibility; }
            set
            {
                g_RecoveryPanelVisibility = value;
                NotifyPropertyChanged("RecoveryPanelVisibility");
            }
        }

        /// <summary>Disclaimer With</summary>
        public double DisclaimerWidth
        {
            get { return g_DisclaimerWidth; }
            set
            {
                g_DisclaimerWidth = value;
                NotifyPropertyChanged("DisclaimerWidth");
            }
        }

        /// <summary>Disclaimer Height</summary>
        public double DisclaimerHeight
        {
            get { return g_DisclaimerHeight; }
            set
            {
                g_DisclaimerHeight = value;
                NotifyPropertyChanged("DisclaimerHeight");
            }
        }

        /// <summary>Recovery Image Width</summary>
        public double RecoveryImageWidth
        {
            get { return g_RecoveryImageWidth; }
            set
            {
                g_RecoveryImageWidth = value;
                NotifyPropertyChanged("RecoveryImageWidth");
            }
        }

        /// <summary>Recovery Image Height</summary>
        public double RecoveryImageHeight
        {
            get { return g_RecoveryImageHeight; }
            set
            {
                g_RecoveryImageHeight = value;
                NotifyPropertyChanged("RecoveryImageHeight");
            }
        }

        /// <summary>Recovery Image Margin</summary>
        public Thickness RecoveryImageMargin
        {
            get { return g_RecoveryImageMargin; }
            set
            {
                g_RecoveryImageMargin = value;
                NotifyPropertyChanged("RecoveryImageMargin");
            }
        }

        /// <summary>Recovery Panel Margin</summary>
        public Thickness RecoveryPanelMargin
        {
            get { return g_RecoveryPanelMargin; }
            set
            {
                g_RecoveryPanelMargin = value;
                NotifyPropertyChanged("RecoveryPanelMargin");
            }
        }

        /// <summary>CheckBox Panel Visibility</summary>
        public Visibility CheckBoxPanelVisibility
        {
            get { return g_CheckBoxPanelVisibility; }
            set
            {
                // Hidden by default and made visible only by TrustDeviceMessage.
                g_CheckBoxPanelVisibility = value;
                NotifyPropertyChanged("CheckBoxPanelVisibility");
            }
        }

        /// <summary>CheckBox Panel Margin</summary>
        public Thickness CheckBoxPanelMargin
        {
            get { return g_CheckBoxPanelMargin; }
            set
            {
                g_CheckBoxPanelMargin = value;
                NotifyPropertyChanged("CheckBoxPanelMargin");
            }
        }

        /// <summary>Trust Device Message Margin</summary>
        public Thickness TrustDeviceCheckMessageMargin
        {
            get { return g_TrustDeviceCheckMessageMargin; }
            set
            {
                g_TrustDeviceCheckMessageMargin = value;
                NotifyPropertyChanged("TrustDeviceCheckMessageMargin");
            }
        }

        /// <summary>Trust Device CheckBox Width</summary>
        public double CheckBoxPanelWidth
        {
            get { return g_CheckBoxPanelWidth; }
            set
            {
                g_CheckBoxPanelWidth = value;
                NotifyPropertyChanged("CheckBoxPanelWidth");
            }
        }

        /// <summary>Trust Device Is Check</summary>
        public bool TrustDeviceIsCheck
        {
            get { return g_TrustDeviceIsCheck; }
            set
            {
                // The value is stored and announced to bindings only; ExecuteMouseEvent's callback
                // carries just the 1 or 0 result.
                g_TrustDeviceIsCheck = value;
                NotifyPropertyChanged("TrustDeviceIsCheck");
            }
        }

        #endregion "Property"
    }
}
