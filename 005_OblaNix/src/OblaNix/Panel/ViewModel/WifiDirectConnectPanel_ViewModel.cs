/*
 * Backs a WPF panel that shows a link between this computer and a phone. It exposes bindable
 * sizes, images, names and visibilities, and turns numeric connection states into changes of those
 * values. One-time setup runs the first time the view becomes enabled after Control_Loaded has
 * captured it: it wires button, mouse and size events, builds the arrow animation timer and arrow
 * list, and applies the stored connection status if a given external window exists.
 * WiFiDirtPanelStatus is the central state switch, reached from button clicks, a one-second
 * polling timer that watches for that window, and setup. ComputerControlRate rescales every layout
 * value from the panel's size relative to a 280 by 300 reference.
 */
using System.Windows;
using System.Windows.Controls;

using System.Windows.Media;
using System.Windows.Input;

using ValraRenLibrary;
using ValraRenLibrary.ROGSystemInformation;
using ValraRenLibrary.ROGRegistry;

using OblaNix.Unit.ViewModel;

using OblaNix.CommonHelper;
using OblaNix.Panel.View;
using OblaNix.Panel.Model;

using System.Windows.Threading;
using System;
using System.Diagnostics;
using BriveriaWin32API;

namespace OblaNix.Panel.ViewModel
{
    public class WifiDirectConnectPanel_ViewModel : BaseOblaNix_ViewModel, IOblaNix
    {
        
        /// <summary>
        /// Last status passed to WiFiDirtPanelStatus; it is stored even when the value matches no
        /// case there.
        /// </summary>
        private int g_NowStatus = 1;
        /// <summary>
        /// Visibility of the QR code popup, toggled by the mouse handlers on the connect button and
        /// on the panel itself.
        /// </summary>
        private Visibility g_QRCodePanel = Visibility.Hidden;
        private Visibility g_DisconnectButtonVisibility = Visibility.Hidden;
        #region WifiDirectPanel
        private double g_WifiDirectPanelOpacity = 1;

        private bool g_WifiDirectPanelIsEnable = true;

        #endregion
        /// <summary>
        /// Arrow size and font defaults below hold only until ComputerControlRate first runs with a
        /// usable size.
        /// </summary>
        private Visibility g_ArrowProgressVisibility = Visibility.Hidden;
        private Visibility g_NBModeNameVisibility = Visibility.Hidden;
        private double g_ArrowImageWidth = 16;
        private double g_ArrowImageHeight = 14;
        private double g_MachineNameFontSize = 12;
        #region IOblaNix Member
        /// <summary>
        /// Static, so every instance of this view model shares the last panel passed to
        /// Control_Loaded and the same notification delegate.
        /// </summary>
        static WifiDirectConnectPanel g_WiFiDirectConenctPanel;
        public static NotifyStatusChangedDelegate NotifyStatusChangedEvent = null;
        static Process androidservice = null;
        /// <summary>
        /// Only captures the view and waits for it to become enabled; all wiring happens in
        /// WFiDirectConenctPanel_IsEnabledChanged. If sender is not a WifiDirectConnectPanel the
        /// field becomes null and nothing is subscribed.
        /// </summary>
        public void Control_Loaded(object sender, RoutedEventArgs e)
        {
            g_WiFiDirectConenctPanel = sender as WifiDirectConnectPanel;
            if (g_WiFiDirectConenctPanel != null)
            {
                g_WiFiDirectConenctPanel.IsEnabledChanged += WFiDirectConenctPanel_IsEnabledChanged;
            }
        }
        /// <summary>
        /// Created in the enable handler, so WiFiDirtPanelStatus relies on that handler having run
        /// before it touches this timer.
        /// </summary>
        DispatcherTimer g_ArrorAnimationTimer;
        /// <summary>
        /// Holds the six arrow images in the order Arrow1 to Arrow6; the animation indexes into it
        /// directly.
        /// </summary>
        Image[] ArrowImageList;
        private bool bIsRegistryService;
        /// <summary>
        /// Highlights one arrow per tick and counts the index stored in the timer's Tag downwards,
        /// wrapping to 5 after 0. With the initial Tag of 3 the bright arrow runs 3, 2, 1, 0, then
        /// Tag becomes -1, is reset to 5, and continues 5, 4 and so on. A null Tag also starts at
        /// 5.
        /// </summary>
        void ArrorAnimationTimer_Tick(object sender, EventArgs e)
        {
            DispatcherTimer Timer = sender as DispatcherTimer;
            {
                object Tag = Timer.Tag;
                if (Tag == null) Tag = 5;
                int index = (int)Tag;
                if (index < 0) index = 5;
                for (int i = 0; i < ArrowImageList.Length; i++)
                {
                    if (i == index)
                    {
                        ArrowImageList[i].Opacity = 1;
                    }
                    else
                    {
                        ArrowImageList[i].Opacity = 0.5;
                    }
                }
                // Stores the decremented index, so the next tick highlights the arrow before this
                // one; negative values are wrapped at the top of the next tick.
                Timer.Tag = --index;
            }
        }
        /// <summary>
        /// Reference size of the control; the scale factors are the actual size divided by these,
        /// so a 280 by 300 panel keeps the base values.
        /// </summary>
        private static readonly double DEFAULT_CONTROL_HEIGHT = 300;
        private static readonly double DEFAULT_CONTROL_WIDTH = 280;
        private double g_ScaleRateForHeight = 0;
        private double g_ScaleRateForWidth = 0;
        private Thickness g_Padding;
        private double g_ToolTipWidth;
        private double g_ToolTipHeight;
        private double g_QRCodeWidth;
        private double g_SecondSection;
        private Visibility g_ConnectDeviceButtonVisibility;
        private Visibility g_TrustDeviceDeviceButtonVisibility;
        private string g_NBModeName;
        private ImageSource g_PhoneImage;
        private double g_ComputerImageWidth;
        private double g_ComputerImageHeight;
        private ImageSource g_ComputerImage;
        private ImageSource g_ArrowImage;
        private double g_StatusButtonWidth;
        private double g_StatusButtonHeight;
        private string g_PhoneName;
        private Thickness g_TwoSectionMargin;
        private Thickness g_OneSectionMargin;
        private Thickness g_ThreeSectionMargin;
        private Thickness g_FourSectionMargin;
        private Thickness g_FiveSectionMargin;
        
        /// <summary>
        /// Subscribed in the enable handler; it reads the control's Width and Height rather than
        /// the event's new size, so it rescales only when those are set.
        /// </summary>
        private void WiFiDirectConenctPanel_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            ComputerControlRate(g_WiFiDirectConenctPanel.Width, g_WiFiDirectConenctPanel.Height);
        }
        /// <summary>
        /// PhoneImage index 0 is the default image; index 1 is used only in status 4.
        /// </summary>
        private void LoadImageSource()
        {
            ArrowImage = BaseWifiDirectConnectPanel.ArrowImage;
            ComputerImage = BaseWifiDirectConnectPanel.ComputerImage;
            PhoneImage = BaseWifiDirectConnectPanel.PhoneImage[0];
        }
        /// <summary>
        /// Sets every arrow to the same opacity, 1 when on and 0.5 when off, which also clears any
        /// single highlight left by the animation timer.
        /// </summary>
        public void InitialArrowAnimation(bool IsTurnOn)
        {
            double Opacity=0.5;
            if (IsTurnOn)
            {
                Opacity = 1;
            }
            for (int i = 0;  i < ArrowImageList.Length; i++)
            {
                ArrowImageList[i].Opacity = Opacity;
            }
        }
        /// <summary>
        /// Maps a status code to panel state. 1 resets to idle unless the external window is open,
        /// 2 shows the running arrow animation and starts polling, 3 and 4 stop polling and show
        /// static bright arrows with the device name from the registry setting (4 also swaps the
        /// phone image), and 5 dims and disables the panel. Other values only update g_NowStatus.
        /// </summary>
        public void WiFiDirtPanelStatus(int Status)
        {
            g_NowStatus = Status;
            switch (Status)
            {
                case 1:
                    {
                        // If the external window still exists, idle is not shown: polling starts
                        // and the method recurses into status 5, so the panel stays disabled until
                        // the tick handler sees the window close and calls status 1 again.
                        if (User32.FindWindow(IntPtr.Zero, "ROG GC Android Service") != IntPtr.Zero)
                        {
                            EnableCheckStatusTimer(0);
                            WiFiDirtPanelStatus(5);
                        }
                        else
                        {
                            WifiDirectPanelIsEnable = true;
                            WifiDirectPanelOpacity = 1;
                            // PhoneName and PhoneName2 share one backing field, but each setter
                            // raises only its own change notice, so both are assigned to refresh
                            // both bindings.
                            PhoneName = null;
                            PhoneName2 = null;
                            g_ArrorAnimationTimer.Stop();
                            ArrowProgressVisibility = Visibility.Hidden;
                            ConnectDeviceButtonVisibility = Visibility.Visible;
                            PhoneImage = BaseWifiDirectConnectPanel.PhoneImage[0];
                        }
                    }
                    break;
                case 2:
                    {
                        // Starts the one-second window check; if the window goes away while
                        // connecting, the tick handler drops the panel back to status 1.
                        EnableCheckStatusTimer(0);
                        WifiDirectPanelIsEnable = true;
                        WifiDirectPanelOpacity = 1;
                        InitialArrowAnimation(false);
                        ArrowProgressVisibility = Visibility.Visible;
                        g_ArrorAnimationTimer.Start();
                        PhoneImage = BaseWifiDirectConnectPanel.PhoneImage[0];
                        ConnectDeviceButtonVisibility = Visibility.Hidden;
                        PhoneName = null;
                        PhoneName2 = null;
                    }
                    break;
                case 3:
                    {
                        // The polling timer may not exist yet, since it is created lazily by
                        // EnableCheckStatusTimer.
                        if (RegistryAndroidService != null)
                        {
                            RegistryAndroidService.Stop();
                        }
                        g_ArrorAnimationTimer.Stop();
                        ArrowProgressVisibility = Visibility.Visible;
                        ConnectDeviceButtonVisibility = Visibility.Hidden;
                        InitialArrowAnimation(true);
                        PhoneName2 = ROGRegSetting.DeviceName;
                        PhoneName = ROGRegSetting.DeviceName;
                    }
                    break;
                case 4:
                    {
                        if (RegistryAndroidService != null)
                        {
                            RegistryAndroidService.Stop();
                        }
                        // Stops the sweep before InitialArrowAnimation(true), otherwise a pending
                        // tick would dim all arrows but one again.
                        g_ArrorAnimationTimer.Stop();
                        ArrowProgressVisibility = Visibility.Visible;
                        ConnectDeviceButtonVisibility = Visibility.Hidden;
                        InitialArrowAnimation(true);
                        PhoneImage = BaseWifiDirectConnectPanel.PhoneImage[1];
                        PhoneName2 = ROGRegSetting.DeviceName;
                        PhoneName = ROGRegSetting.DeviceName;
                    }
                    break;
                case 5:
                    {
                        WifiDirectPanelIsEnable = false;
                        WifiDirectPanelOpacity = 0.5;
                    }
                    break;
            }
        }

        /// <summary>
        /// Lazily created polling timer that checks once a second whether the external window still
        /// exists.
        /// </summary>
        DispatcherTimer RegistryAndroidService;

        /// <summary>
        /// Stops the timer first and restarts it only while the window is still found, so exactly
        /// one status 1 call happens once the window closes, and the timer then stays stopped until
        /// EnableCheckStatusTimer starts it again.
        /// </summary>
        private void RegistryAndroidService_Tick(object sender, EventArgs e)
        {
            DispatcherTimer RegistryAndroidService = (DispatcherTimer)sender;
            RegistryAndroidService.Stop();
            if (User32.FindWindow(IntPtr.Zero, "ROG GC Android Service") != IntPtr.Zero)
            {
                RegistryAndroidService.Start();
            }
            else
            {
                WiFiDirtPanelStatus(1);
            }            
        }
        /// <summary>
        /// Creates the timer on first use with a one-second interval and hooks the tick once; later
        /// calls only overwrite Tag and restart it, so repeated calls never add duplicate handlers.
        /// </summary>
        void EnableCheckStatusTimer(int status)
        {
            if (RegistryAndroidService == null)
            {
                RegistryAndroidService = new DispatcherTimer();
                RegistryAndroidService.Interval = new TimeSpan(0, 0, 1);
                RegistryAndroidService.Tick += RegistryAndroidService_Tick;
            }
            RegistryAndroidService.Tag = status;
            RegistryAndroidService.Start();
        }
        /// <summary>
        /// Restarts the one-second window check when the process ends, passing 255 as the Tag.
        /// </summary>
        private void Androidservice_Exited(object sender, EventArgs e)
        {
            EnableCheckStatusTimer(255);
        }
        /// <summary>
        /// Dispatches on the button's Tag text. "1" notifies SWITCHLG with 1 and moves to status 2,
        /// "2" notifies NBSHARE with 0 and leaves the status alone, and "3" notifies SWITCHLG with
        /// 0 and moves to status 5. Other tags do nothing. The notifications are skipped when no
        /// delegate is assigned.
        /// </summary>
        private  void Button_ButtonClickEvent(object Tag)
        {
            string TagStr = Tag.ToString();
            if (TagStr == "1")
            {
                NotifyStatusChangedEvent?.Invoke(ROGSYNCFUNC.SWITCHLG, 1);
                WiFiDirtPanelStatus(2);
            }
            else if (TagStr == "2")
            {
                NotifyStatusChangedEvent?.Invoke(ROGSYNCFUNC.NBSHARE, 0);
            }
            else if (TagStr == "3")
            {
                NotifyStatusChangedEvent?.Invoke(ROGSYNCFUNC.SWITCHLG, 0);
                WiFiDirtPanelStatus(5);

            }
        }
        /// <summary>
        /// Runs the one-time setup when the view first becomes enabled and ignores transitions to
        /// disabled.
        /// </summary>
        private void WFiDirectConenctPanel_IsEnabledChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if ((bool)e.NewValue)
            {
                // Unsubscribing first makes this block run only once, so later enable changes do
                // not attach the button, size and mouse handlers twice.
                g_WiFiDirectConenctPanel.IsEnabledChanged -= WFiDirectConenctPanel_IsEnabledChanged;
                g_WiFiDirectConenctPanel.ConnectDeviceButton.ButtonClickEvent += Button_ButtonClickEvent;
                g_WiFiDirectConenctPanel.TrustDeviceButton.ButtonClickEvent += Button_ButtonClickEvent;
                g_WiFiDirectConenctPanel.DisconnectButton.ButtonClickEvent += Button_ButtonClickEvent;
                g_WiFiDirectConenctPanel.SizeChanged += WiFiDirectConenctPanel_SizeChanged;
                g_WiFiDirectConenctPanel.ConnectDeviceButton.MouseEnter += ConnectDeviceButton_MouseEnter;
                g_WiFiDirectConenctPanel.QRCodePanel.MouseLeave += QRCodePanel_MouseLeave;
                g_WiFiDirectConenctPanel.ConnectDeviceButton.MouseLeave += ConnectDeviceButton_MouseLeave;

                // Order matters here: images, sizes, the arrow timer and ArrowImageList must all
                // exist before WiFiDirtPanelStatus below, because the status cases start or stop
                // the timer and set arrow opacities.
                LoadImageSource();
                ComputerControlRate(g_WiFiDirectConenctPanel.Width, g_WiFiDirectConenctPanel.Height);
                g_ArrorAnimationTimer = new DispatcherTimer();
                g_ArrorAnimationTimer.Interval = new TimeSpan(0, 0, 0, 0, 250);
                // Starting Tag 3 makes the first tick highlight the fourth arrow; see
                // ArrorAnimationTimer_Tick for the sequence.
                g_ArrorAnimationTimer.Tag = 3;
                g_ArrorAnimationTimer.Tick += ArrorAnimationTimer_Tick;
                NBModeName = SystemInformationHelper.ProduceModel();
                ArrowImageList = new Image[] { g_WiFiDirectConenctPanel.Arrow1, g_WiFiDirectConenctPanel.Arrow2, g_WiFiDirectConenctPanel.Arrow3, g_WiFiDirectConenctPanel.Arrow4, g_WiFiDirectConenctPanel.Arrow5, g_WiFiDirectConenctPanel.Arrow6 };
                // The stored connection status is applied only when the external window is
                // present; otherwise the panel keeps its field defaults.
                if (User32.FindWindow(IntPtr.Zero, "ROG GC Android Service") != IntPtr.Zero)
                {
                    WiFiDirtPanelStatus((int)ValraRenLibrary.ROGRegistry.ROGRegSetting.ConnectStatus);
                }
                // Runs the scaling again after setup, using the same Width and Height as the first
                // call.
                ComputerControlRate(g_WiFiDirectConenctPanel.Width, g_WiFiDirectConenctPanel.Height);
            }
        }

        private void QRCodePanel_MouseLeave(object sender, MouseEventArgs e)
        {
            QRCodePanel = Visibility.Hidden;
        }

        /// <summary>
        /// Hides the QR popup when the pointer leaves through the left or top edge, or at a Y less
        /// than StatusButtonHeight. Leaving lower down keeps it visible, and the QR panel's own
        /// MouseLeave hides it later.
        /// </summary>
        private void ConnectDeviceButton_MouseLeave(object sender, MouseEventArgs e)
        {
            Point mp = e.GetPosition(g_WiFiDirectConenctPanel.ConnectDeviceButton);
            if (mp.X <= 0 || mp.Y <= 0 || mp.Y < g_StatusButtonHeight)
                QRCodePanel = Visibility.Hidden;
        }

        private void ConnectDeviceButton_MouseEnter(object sender, MouseEventArgs e)
        {
            QRCodePanel = Visibility.Visible;
        }



        #endregion
        /// <summary>
        /// Scales most values by width only; the height factor is used just for the second
        /// section's top margin, the tooltip height and the top and bottom padding. With a 560 by
        /// 600 panel both factors are 2, giving StatusButtonWidth 90, ArrowImageWidth 32, font size
        /// 36, QRCodeWidth 224, ToolTipHeight 500 and padding 14.
        /// </summary>
        private void ComputerControlRate(double NewWidth, double NewHeight)
        {
            // WPF reports an unset Width or Height as NaN; returning here leaves the previous
            // sizes instead of scaling by NaN or zero.
            if (Double.IsNaN(NewWidth) || Double.IsNaN(NewHeight) || NewWidth == 0 || NewHeight == 0) return;
            g_ScaleRateForHeight = NewHeight / DEFAULT_CONTROL_HEIGHT;
            g_ScaleRateForWidth = NewWidth / DEFAULT_CONTROL_WIDTH;
            StatusButtonWidth = 45 * g_ScaleRateForWidth;
            // Reads the field that the StatusButtonWidth setter just wrote, so the button, arrow
            // height and computer image all become squares of that width.
            StatusButtonHeight = g_StatusButtonWidth;
            ArrowImageHeight = g_StatusButtonWidth;
            ArrowImageWidth = 16 * g_ScaleRateForWidth;
            ComputerImageHeight = g_StatusButtonWidth;
            ComputerImageWidth = g_StatusButtonWidth;
            MachineNameFontSize = 18 * g_ScaleRateForWidth;
            SecondSection = 100 * g_ScaleRateForWidth;
            // Thickness is a struct, so changing a field of the backing value raises no notice;
            // each margin is then reassigned through its property to notify the binding.
            g_OneSectionMargin.Right = 180*g_ScaleRateForWidth;
            OneSectionMargin = g_OneSectionMargin;
            g_TwoSectionMargin.Right = 105 * g_ScaleRateForWidth;
            g_TwoSectionMargin.Top = 5 * g_ScaleRateForHeight;
            TwoSectionMargin = g_TwoSectionMargin;
            g_ThreeSectionMargin.Right = 100*g_ScaleRateForWidth;
            ThreeSectionMargin = g_ThreeSectionMargin;
            g_FourSectionMargin.Right = 35 * g_ScaleRateForWidth;
            FourSectionMargin = g_FourSectionMargin;
            ToolTipHeight = 250 * g_ScaleRateForHeight;
            QRCodeWidth = 112 * g_ScaleRateForWidth;
            g_Padding.Top = g_Padding.Bottom = 7 * g_ScaleRateForHeight;
            g_Padding.Left = g_Padding.Right = 7 * g_ScaleRateForWidth;
            Padding = g_Padding;           
        }
        /// <summary>
        /// Each property setter stores the value and raises NotifyPropertyChanged with a literal
        /// name, which has to match the property name for bindings to refresh.
        /// </summary>
        public Visibility QRCodePanel
        {
            get
            {
                return g_QRCodePanel;
            }
            set
            {
                g_QRCodePanel = value;
                NotifyPropertyChanged("QRCodePanel");
            }
        }
        public Thickness Padding
        {
            get
            {
                return g_Padding;
            }
            set
            {
                g_Padding = value;
                NotifyPropertyChanged("Padding");
            }
        }
        public double QRCodeWidth
        {
            get
            {
                return g_QRCodeWidth;
            }
            set
            {
                g_QRCodeWidth = value;
                NotifyPropertyChanged("QRCodeWidth");
            }
        }
        public double ToolTipWidth
        {
            get
            {
                return g_ToolTipWidth;
            }
            set
            {
                g_ToolTipWidth = value;
                NotifyPropertyChanged("ToolTipWidth");
            }
        }
        public double ToolTipHeight
        {
            get
            {
                return g_ToolTipHeight;
            }
            set
            {
                g_ToolTipHeight = value;
                NotifyPropertyChanged("ToolTipHeight");
            }
        }
        public double SecondSection
        {
            get
            {
                return g_SecondSection;
            }
            set
            {
                g_SecondSection = value;
                NotifyPropertyChanged("SecondSection");
            }
        }

        public Visibility DisconnectButtonVisibility
        {
            get { 
                return g_DisconnectButtonVisibility; 
            }
            set {
                g_DisconnectButtonVisibility = value;
                NotifyPropertyChanged("DisconnectButtonVisibility");
            }
        }
        public Visibility TrustDeviceDeviceButtonVisibility
        {
            get { 
                return g_TrustDeviceDeviceButtonVisibility; 
            }
            set {
                g_TrustDeviceDeviceButtonVisibility = value;
                NotifyPropertyChanged("TrustDeviceDeviceButtonVisibility");
            }
        }
        public Visibility ConnectDeviceButtonVisibility
        {
            get { 
                return g_ConnectDeviceButtonVisibility; 
            }
            set {
                g_ConnectDeviceButtonVisibility = value;
                NotifyPropertyChanged("ConnectDeviceButtonVisibility");
            }
        }
        public string NBModeName
        {
            get { 
                return g_NBModeName; 
            }
            set {
                g_NBModeName = value;
                NotifyPropertyChanged("NBModeName");
            }
        }
        public ImageSource PhoneImage {
            get { 
                return g_PhoneImage; 
            }
            set {
                g_PhoneImage = value;
                NotifyPropertyChanged("PhoneImage");
            }
        }
        public double ComputerImageHeight
        {
            get { 
                return g_ComputerImageHeight; 
            }
            set {
                g_ComputerImageHeight = value;
                NotifyPropertyChanged("ComputerImageHeight");
            }
        }
        public double ComputerImageWidth {
            get {
                return g_ComputerImageWidth; 
            }
            set
            {
                g_ComputerImageWidth = value;
                NotifyPropertyChanged("ComputerImageWidth");
            }
        }
        public ImageSource ComputerImage {
            get { 
                return g_ComputerImage;
            }
            set
            {
                g_ComputerImage = value;
                NotifyPropertyChanged("ComputerImage");
            }
        }
        public ImageSource ArrowImage
        {
            get { return g_ArrowImage; }
            set
            {
                g_ArrowImage = value;
                NotifyPropertyChanged("ArrowImage");
            }
        }
        public double StatusButtonWidth
        {
            get { 
                return g_StatusButtonWidth; 
            }
            set {
                g_StatusButtonWidth = value;
                NotifyPropertyChanged("StatusButtonWidth");
            }
        }
        public double StatusButtonHeight
        {
            get { 
                return g_StatusButtonHeight; 
            }
            set
            {
                g_StatusButtonHeight = value;
                NotifyPropertyChanged("StatusButtonHeight");
            }
        }
        public double WifiDirectPanelOpacity
        {
            get { 
                return g_WifiDirectPanelOpacity; 
            }
            set
            {
                g_WifiDirectPanelOpacity = value;
                NotifyPropertyChanged("WifiDirectPanelOpacity");
            }
        }
        public bool WifiDirectPanelIsEnable
        {
            get { 
                return g_WifiDirectPanelIsEnable; 
            }
            set
            {
                g_WifiDirectPanelIsEnable = value;
                NotifyPropertyChanged("WifiDirectPanelIsEnable");
            }
        }
        /// <summary>
        /// Read from the environment on every get and never notified; bindings pick it up only when
        /// they first read it.
        /// </summary>
        public string MachineName
        {
            get
            {
                return System.Environment.MachineName;
            }
        }

        /// <summary>
        /// Same backing field as PhoneName, shortened for display: names longer than 7 characters
        /// keep the first 7 plus "...", so "GalaxyPhone" shows as "GalaxyP...". A null name stays
        /// null.
        /// </summary>
        public string PhoneName2
        {
            get
            {
                if (g_PhoneName != null&&g_PhoneName.Length>7)
                {
                    return g_PhoneName.Substring(0, 7) + "...";
                }
                return g_PhoneName;
            }
            set
            {
                g_PhoneName = value;
                NotifyPropertyChanged("PhoneName2");
            }
        }
        public string PhoneName
        {
            get
            {
                return g_PhoneName;               
            }
            set
            {
                g_PhoneName = value;
                NotifyPropertyChanged("PhoneName");
            }
        }
        /// <summary>
        /// Applies the same 7-character cut to the machine name; "WORKSTATION-01" becomes
        /// "WORKSTA...".
        /// </summary>
        public string MachineName2
        {
            get
            {
                string MachineName = System.Environment.MachineName;
                if (MachineName.Length > 7)
                {
                    return MachineName.Substring(0, 7) + "...";
                }
                return MachineName;
            }
        }

        public Visibility ArrowProgressVisibility {
            get { 
                return g_ArrowProgressVisibility; 
            }
            set
            {
                g_ArrowProgressVisibility = value;
                NotifyPropertyChanged("ArrowProgressVisibility");
            }
        }
        /// <summary>
        /// No code in this class changes this from its initial Hidden value; only a binding or
        /// another caller would.
        /// </summary>
        public Visibility NBModeNameVisibility
        {
            get { 
                return g_NBModeNameVisibility ; 
            }
            set {
                g_NBModeNameVisibility = value;
                NotifyPropertyChanged("NBModeNameVisibility");
            }
        }
        public double ArrowImageWidth {
            get { 
                return g_ArrowImageWidth; 
            }
            set {
                g_ArrowImageWidth = value;
                NotifyPropertyChanged("ArrowImageWidth");
            }
        }        
        public double ArrowImageHeight{
            get { 
                return g_ArrowImageHeight; 
            }
            set
            {
                g_ArrowImageHeight = value;
                NotifyPropertyChanged("ArrowImageHeight");
            }
        }
        public double MachineNameFontSize
        {
            get { 
                return g_MachineNameFontSize; 
            }
            set
            {
                g_MachineNameFontSize = value;
                NotifyPropertyChanged("MachineNameFontSize");
            }
        }
        public Thickness TwoSectionMargin
        {
            get
            {
                return g_TwoSectionMargin;
            }
            set
            {
                g_TwoSectionMargin = value;
                NotifyPropertyChanged("TwoSectionMargin");
            }
        }
        public Thickness OneSectionMargin
        {
            get
            {
                return g_OneSectionMargin;
            }
            set
            {
                g_OneSectionMargin = value;
                NotifyPropertyChanged("OneSectionMargin");
            }
        }
        public Thickness ThreeSectionMargin
        {
            get
            {
                return g_ThreeSectionMargin;
            }
            set
            {
                g_ThreeSectionMargin = value;
                NotifyPropertyChanged("ThreeSectionMargin");
            }
        }
        public Thickness FourSectionMargin
        {
            get
            {
                return g_FourSectionMargin;
            }
            set
            {
                g_FourSectionMargin = value;
                NotifyPropertyChanged("FourSectionMargin");
            }
        }
        /// <summary>
        /// ComputerControlRate does not set this margin, so it keeps its default unless assigned
        /// elsewhere.
        /// </summary>
        public Thickness FiveSectionMargin
        {
            get
            {
                return g_FiveSectionMargin;
            }
            set
            {
                g_FiveSectionMargin = value;
                NotifyPropertyChanged("FiveSectionMargin");
            }
        }
    }
}
