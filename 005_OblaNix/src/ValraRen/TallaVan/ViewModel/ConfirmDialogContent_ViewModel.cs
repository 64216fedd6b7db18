using System;
using System.Windows;
using System.Windows.Threading;

using WelnoDex.Common;
using ValraRen.TallaVan.View;
using OblaNix.CommonHelper;

namespace ValraRen.TallaVan.ViewModel
{
    /// <summary>
    /// The question of a ConfirmDialogContent, by its DialogType. The answer goes to the content's OblaNixNotifyCallback
    /// (sender = the dialog window): 0 No (or the countdown of the trust question ran out), 1 Yes / OK,
    /// 2 Yes with "trust this device" checked
    /// </summary>
    public class ConfirmDialogContent_ViewModel : BaseOblaNix_ViewModel
    {
        private const int TRUST_DEVICE_WAITING_SECONDS = 9;

        private double DEFAULT_SCREEN_WIDTH = 853.0;
        private double DEFAULT_SCREEN_HEIGHT = 315.0;

        private ConfirmDialogContent g_Content;

        private string DeviceName;
        private string DeviceMAC;

        private DispatcherTimer WaitingTimer;
        private string TimerString;

        public ConfirmDialogType DialogType = ConfirmDialogType.Unknow;

        private string g_YesButton = "Yes";
        private string g_NoButton = "No";
        private Visibility g_NoButtonVisibility = Visibility.Visible;
        private double g_ButtonWidth = 110.0;
        private Thickness g_ButtonMargin = new Thickness();

        private string g_DescribeMessage;
        private double g_DescribeFontSize = 20.0;
        private double g_DescribeMessageWidth;
        private Thickness g_DescribeMessageMargin = new Thickness();

        private Visibility g_CheckBoxPanelVisibility = Visibility.Collapsed;
        private bool g_TrustDeviceIsCheck = false;

        public void ConnectInformation(string _DeviceName, string _DeviceMAC)
        {
            DeviceName = _DeviceName;
            DeviceMAC = _DeviceMAC;
        }

        public override void Control_Loaded(object sender, RoutedEventArgs e)
        {
            g_Content = sender as ConfirmDialogContent;

            YesButton = FindString("Yes", "Yes");
            NoButton = FindString("No", "No");
            switch (DialogType)
            {
                case ConfirmDialogType.OverclockRebootImageMessage:
                case ConfirmDialogType.OverclockRebootShortMessage:
                    DescribeMessage = FindString("OverclockRebootMessage", "The new settings take effect after the computer restarts. Restart now?");
                    break;
                case ConfirmDialogType.OverclockRebootImageMessageWithRebootTimeMessage:
                    DescribeMessage = FindString("OverclockRebootMessage", "The new settings take effect after the computer restarts. Restart now?")
                        + Environment.NewLine + FindString("RebootTimeMessage", "The restart may take a few minutes.");
                    break;
                case ConfirmDialogType.TrustDeviceMessage:
                    TrustDeviceMessage();
                    break;
                case ConfirmDialogType.DiscreteToOptimus:
                    DescribeMessage = FindString("DiscreteToOptimusMessage", "Switch the graphics to Optimus mode? The change takes effect after the computer restarts.");
                    break;
                case ConfirmDialogType.OptimusToDiscrete:
                    DescribeMessage = FindString("OptimusToDiscreteMessage", "Switch the graphics to discrete mode? The change takes effect after the computer restarts.");
                    break;
                case ConfirmDialogType.WiFiIsNotReadyMessage:
                    NotReadyMessage(FindString("WiFiIsNotReadyMessage", "Wi-Fi is not available on this computer."));
                    break;
                case ConfirmDialogType.BluetoothIsNoteReadyMessage:
                    NotReadyMessage(FindString("BluetoothIsNoteReadyMessage", "Bluetooth is not available on this computer."));
                    break;
                case ConfirmDialogType.WiFiNotConnectedMessage:
                    NotReadyMessage(FindString("WiFiNotConnectedMessage", "Wi-Fi is turned off. Turn it on to connect your phone."));
                    break;
                default:
                    return;
            }

            base.Control_Loaded(sender, e);
            g_Content.Unloaded += Content_Unloaded;
        }

        private void Content_Unloaded(object sender, RoutedEventArgs e)
        {
            if (WaitingTimer != null)
                WaitingTimer.Stop();
            base.Control_Unloaded(sender, e);
            g_Content.Unloaded -= Content_Unloaded;
        }

        private string FindString(string Key, string DefaultString)
        {
            object d = g_Content.TryFindResource(Key);
            return (d != null) ? d.ToString() : DefaultString;
        }

        // a phone asks to connect: Yes, No with a countdown, and "trust this device"
        private void TrustDeviceMessage()
        {
            DEFAULT_SCREEN_WIDTH = 650.0;
            DEFAULT_SCREEN_HEIGHT = 300.0;
            CheckBoxPanelVisibility = Visibility.Visible;

            DescribeMessage = string.Format(FindString("TrustDeviceMessage", "Do you trust the device {0} ({1})?"), DeviceName, DeviceMAC);
            TimerString = FindString("No2", "No{0}");
            NoButton = string.Format(TimerString, " [" + TRUST_DEVICE_WAITING_SECONDS + "]");

            WaitingTimer = new DispatcherTimer();
            WaitingTimer.Interval = new TimeSpan(0, 0, 1);
            WaitingTimer.Tag = TRUST_DEVICE_WAITING_SECONDS;
            WaitingTimer.Tick += WaitingTimer_Tick;
            WaitingTimer.Start();
        }

        // Wi-Fi or Bluetooth is not ready: a message with OK
        private void NotReadyMessage(string Message)
        {
            NoButtonVisibility = Visibility.Collapsed;
            YesButton = FindString("Ok", "OK");
            DescribeMessage = Message;
        }

        private void WaitingTimer_Tick(object sender, EventArgs e)
        {
            int restSeconds = (int)WaitingTimer.Tag - 1;
            WaitingTimer.Tag = restSeconds;
            if (restSeconds > 0)
            {
                NoButton = string.Format(TimerString, " [" + restSeconds + "]");
            }
            else
            {
                WaitingTimer.Stop();
                NotifyResult(0);
            }
        }

        public override void ExecuteMouseEvent(object[] e)
        {
            ELVAVELButton button = e[0] as ELVAVELButton;
            if (button == null)
                return;

            if (WaitingTimer != null)
                WaitingTimer.Stop();

            int result = 0;
            if (button.Tag.ToString() == "YES")
                result = (DialogType == ConfirmDialogType.TrustDeviceMessage && g_TrustDeviceIsCheck) ? 2 : 1;
            NotifyResult(result);
        }

        private void NotifyResult(int Result)
        {
            if (g_Content != null && g_Content.OblaNixNotifyCallback != null)
                g_Content.OblaNixNotifyCallback(Window.GetWindow(g_Content), Result);
        }

        public override void ROGComponent_ChangeSize()
        {
            UserControlWidth = DEFAULT_SCREEN_WIDTH * ELVAVELBase.WidthScale;
            UserControlHeight = DEFAULT_SCREEN_HEIGHT * ELVAVELBase.HeightScale;

            g_DescribeMessageMargin.Left = 50 * ELVAVELBase.WidthScale;
            g_DescribeMessageMargin.Top = 50 * ELVAVELBase.HeightScale;
            DescribeMessageMargin = g_DescribeMessageMargin;
            DescribeFontSize = 24 * ELVAVELBase.WidthScale;
            DescribeMessageWidth = (DEFAULT_SCREEN_WIDTH - 100) * ELVAVELBase.WidthScale;

            ButtonWidth = 200 * ELVAVELBase.WidthScale;
            g_ButtonMargin.Right = 25 * ELVAVELBase.WidthScale;
            g_ButtonMargin.Bottom = 25 * ELVAVELBase.HeightScale;
            ButtonMargin = g_ButtonMargin;
        }

        #region Property
        public string YesButton
        {
            get { return g_YesButton; }
            set
            {
                g_YesButton = value;
                NotifyPropertyChanged("YesButton");
            }
        }

        public string NoButton
        {
            get { return g_NoButton; }
            set
            {
                g_NoButton = value;
                NotifyPropertyChanged("NoButton");
            }
        }

        public Visibility NoButtonVisibility
        {
            get { return g_NoButtonVisibility; }
            set
            {
                g_NoButtonVisibility = value;
                NotifyPropertyChanged("NoButtonVisibility");
            }
        }

        public double ButtonWidth
        {
            get { return g_ButtonWidth; }
            set
            {
                g_ButtonWidth = value;
                NotifyPropertyChanged("ButtonWidth");
            }
        }

        public Thickness ButtonMargin
        {
            get { return g_ButtonMargin; }
            set
            {
                g_ButtonMargin = value;
                NotifyPropertyChanged("ButtonMargin");
            }
        }

        public string DescribeMessage
        {
            get { return g_DescribeMessage; }
            set
            {
                g_DescribeMessage = value;
                NotifyPropertyChanged("DescribeMessage");
            }
        }

        public double DescribeFontSize
        {
            get { return g_DescribeFontSize; }
            set
            {
                g_DescribeFontSize = value;
                NotifyPropertyChanged("DescribeFontSize");
            }
        }

        public double DescribeMessageWidth
        {
            get { return g_DescribeMessageWidth; }
            set
            {
                g_DescribeMessageWidth = value;
                NotifyPropertyChanged("DescribeMessageWidth");
            }
        }

        public Thickness DescribeMessageMargin
        {
            get { return g_DescribeMessageMargin; }
            set
            {
                g_DescribeMessageMargin = value;
                NotifyPropertyChanged("DescribeMessageMargin");
            }
        }

        public Visibility CheckBoxPanelVisibility
        {
            get { return g_CheckBoxPanelVisibility; }
            set
            {
                g_CheckBoxPanelVisibility = value;
                NotifyPropertyChanged("CheckBoxPanelVisibility");
            }
        }

        public bool TrustDeviceIsCheck
        {
            get { return g_TrustDeviceIsCheck; }
            set
            {
                g_TrustDeviceIsCheck = value;
                NotifyPropertyChanged("TrustDeviceIsCheck");
            }
        }
        #endregion
    }
}
