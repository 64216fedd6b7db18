using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Threading;

using BriveriaWin32API;
using OblaNix.CommonHelper;
using OblaNix.Page.View;
using OblaNix.Page.ViewModel;
using OblaNix.Panel.View;
using OblaNix.Panel.ViewModel;
using OblaNix.Tile.ViewModel;
using ValraRen.ROGHelper.MonitorInformation;
using ValraRen.TallaVan.Model;
using ValraRen.TallaVan.View;
using ValraRenLibrary;
using WelnoDex.Common;

namespace ValraRen.TallaVan.ViewModel
{
    /// <summary>
    /// The main window's view-model: scales the UI to the window, runs the light animation, places the panels, opens the
    /// pages they ask for, and relays the sync messages between the panels, the utility overlay and the companion program
    /// </summary>
    public class ValraRenWindow_ViewModel : BaseOblaNix_ViewModel
    {
        private const double DEFAULT_WINDOW_WIDTH = 1920;
        private const double DEFAULT_WINDOW_HEIGHT = 1080;

        /// <summary>The companion program (007) that serves the phone, and its hidden window</summary>
        private const string COMPANION_PROGRAM = "ROGGCAndroidService.exe";
        private const string COMPANION_WINDOW_TITLE = "ROG GC Android Service";

        private ValraRenWindow g_Window = null;

        private double g_LightOpacity = 1;
        private double g_LightStep = -0.05;

        public DispatcherTimer LightAnimation;

        // the panels, each with its place in the 1920x1080 design (left, top, width, height)
        private readonly List<KeyValuePair<FrameworkElement, Rect>> g_Places = new List<KeyValuePair<FrameworkElement, Rect>>();
        private ComputerInformationPanel g_ComputerInformationPanel;
        private SimpleMonitorPanel g_SimpleMonitorPanel;
        private ROGGamingModePanel g_GamingModePanel;
        private WifiDirectConnectPanel g_WifiDirectConnectPanel;
        private TurboGearDisplayManualPanel g_TurboGearDisplayPanel;
        private SystemResourcePanel g_SystemResourcePanel;
        private ApplicationUtilityPanel g_UtilityPanel;

        private readonly ROGMonitorByAsyncNamedPipe g_Monitor = new ROGMonitorByAsyncNamedPipe();
        private DispatcherTimer g_MonitorTimer;

        private uint MSG_SYNC_FUNC_MESSAGE = 0;
        private uint MSG_ATK_HOTKEY_NOTIFICATION = 0;

        public ValraRenWindow_ViewModel()
        {
            LightAnimation = new DispatcherTimer();
            LightAnimation.Interval = TimeSpan.FromMilliseconds(50);
            LightAnimation.Tick += LightAnimation_Tick;
        }

        public override void Control_Loaded(object sender, RoutedEventArgs e)
        {
            if (g_Window != null)
                return;
            g_Window = sender as ValraRenWindow;
            base.Control_Loaded(sender, e);

            g_Window.SizeChanged += Window_SizeChanged;
            g_Window.Closed += Window_Closed;
            ChangeScale();

            // the messages of the companion program, the ATK hotkey service and the ROG key window
            IntPtr hwnd = new WindowInteropHelper(g_Window).Handle;
            HwndSource.FromHwnd(hwnd).AddHook(WndProc);
            MSG_SYNC_FUNC_MESSAGE = BriveriaAPIClass.RegistrySpecialWindowMessage(hwnd, "Sync ROG Gaming Center Message With Other Application");
            MSG_ATK_HOTKEY_NOTIFICATION = BriveriaAPIClass.RegistrySpecialWindowMessage(hwnd, "ACPI Notification through ATKHotkey from BIOS");
            DisableWinKeyControl.DisableWinKeyControlMessage = BriveriaAPIClass.RegistrySpecialWindowMessage(hwnd, DisableWinKeyControl.DisableWinKeyControlMessageString);

            PlacePanels();
            LightAnimation.Start();
        }

        #region Panels
        private void PlacePanels()
        {
            g_UtilityPanel = new ApplicationUtilityPanel { ParentWindow = g_Window };
            BaseAppTile_ViewModel.NotifyStatusChangedEvent = NotifyChanged;
            ApplicationUtilityControl.NotifyChangedEvent = (SyncFunc, Value) =>
            {
                g_Window.Dispatcher.BeginInvoke(new Action(() => UpdateTile(SyncFunc)));
                NotifyChanged(SyncFunc, Convert.ToInt32(Value));
            };
            WifiDirectConnectPanel_ViewModel.NotifyStatusChangedEvent = WifiDirectConnectPanel_Request;
            g_MainWindowStatusEvent = () => g_Window.WindowState = WindowState.Minimized;

            g_ComputerInformationPanel = new ComputerInformationPanel();
            g_ComputerInformationPanel.CreateSecondWindowEvent += OpenSecondWindow;
            Place(g_ComputerInformationPanel, new Rect(20, 20, 877, 230), true);

            g_GamingModePanel = new ROGGamingModePanel();
            g_GamingModePanel.CreateSecondWindowEvent += OpenSecondWindow;
            Place(g_GamingModePanel, new Rect(20, 260, 877, 200), false);

            Place(new AppListControlPanel(), new Rect(20, 470, 776, 600), false);

            // the monitor reads the service pipe on its timer once the panel is loaded
            g_SimpleMonitorPanel = new SimpleMonitorPanel();
            g_SimpleMonitorPanel.Initialization(g_Monitor);
            g_SimpleMonitorPanel.CreateSecondWindowEvent += OpenSecondWindow;
            g_MonitorTimer = new DispatcherTimer { Interval = TimeSpan.FromSeconds(1) };
            g_MonitorTimer.Tick += MonitorTimer_Tick;
            g_SimpleMonitorPanel.Loaded += (sender, e) => g_MonitorTimer.Start();
            Place(g_SimpleMonitorPanel, new Rect(917, 20, 983, 505), true);

            if ((AppList.SUPPORT_APPLICATION_LIST & AppList.TurboGear) != 0)
            {
                g_TurboGearDisplayPanel = new TurboGearDisplayManualPanel();
                g_TurboGearDisplayPanel.CreateSecondWindowEvent += OpenSecondWindow;
                Place(g_TurboGearDisplayPanel, new Rect(917, 535, 983, 272), false);
            }

            g_WifiDirectConnectPanel = new WifiDirectConnectPanel();
            Place(g_WifiDirectConnectPanel, new Rect(917, 817, 235, 252), true);

            // the system resources (its own size and margin) show when the computer information asks for them
            g_SystemResourcePanel = new SystemResourcePanel { ParentWindow = g_Window, Visibility = Visibility.Collapsed };
            g_SystemResourcePanel.HorizontalAlignment = HorizontalAlignment.Right;
            g_SystemResourcePanel.VerticalAlignment = VerticalAlignment.Top;
            g_SystemResourcePanel.Background = new SolidColorBrush(Color.FromArgb(0xE0, 0x20, 0x20, 0x20));
            g_Window.WindowConent.Children.Add(g_SystemResourcePanel);

            // the overlay spans the window, over the panels
            g_Window.WindowConent.Children.Add(g_UtilityPanel);
        }

        /// <summary>
        /// Adds a panel at its place; a panel that starts when its IsEnabled changes is placed disabled and enabled once loaded
        /// </summary>
        private void Place(FrameworkElement Panel, Rect DesignPlace, bool EnableAfterLoad)
        {
            Panel.HorizontalAlignment = HorizontalAlignment.Left;
            Panel.VerticalAlignment = VerticalAlignment.Top;
            if (EnableAfterLoad)
            {
                Panel.IsEnabled = false;
                Panel.Loaded += (sender, e) => Panel.IsEnabled = true;
            }
            g_Places.Add(new KeyValuePair<FrameworkElement, Rect>(Panel, DesignPlace));
            g_Window.WindowConent.Children.Add(Panel);
            ELVAVELComponent_ChangeSize();
        }

        public override void ELVAVELComponent_ChangeSize()
        {
            foreach (KeyValuePair<FrameworkElement, Rect> place in g_Places)
            {
                place.Key.Width = place.Value.Width * ELVAVELBase.WidthScale;
                place.Key.Height = place.Value.Height * ELVAVELBase.HeightScale;
                place.Key.Margin = new Thickness(place.Value.Left * ELVAVELBase.WidthScale, place.Value.Top * ELVAVELBase.HeightScale, 0, 0);
            }
        }

        private async void MonitorTimer_Tick(object sender, EventArgs e)
        {
            g_MonitorTimer.Stop();
            await Task.Run(() => g_Monitor.GetCPUInformation(true));
            await g_Monitor.GetGPUInformation(true);
            g_SimpleMonitorPanel.DisplayInformation();
            g_MonitorTimer.Start();
        }
        #endregion

        #region Pages
        /// <summary>
        /// A panel or page asks for another window (CreateWindowEnum)
        /// </summary>
        private void OpenSecondWindow(int EventType)
        {
            switch ((CreateWindowEnum)EventType)
            {
                case CreateWindowEnum.SystemInformationPanel:
                    g_SystemResourcePanel.Visibility = (g_SystemResourcePanel.Visibility == Visibility.Visible) ? Visibility.Collapsed : Visibility.Visible;
                    break;
                case CreateWindowEnum.ConfirmDeleteAllProcesses:
                    // the page ends the listed applications on yes; either answer frees the memory
                    ApplyEnvironmentPage applyPage = new ApplyEnvironmentPage(true);
                    applyPage.SelectedResultEvent += (SelectType, IsYes) => g_ComputerInformationPanel.StartClearMemory(false);
                    ShowPage(applyPage);
                    applyPage.SendBackgroundFromParentWindow(g_Window);
                    break;
                case CreateWindowEnum.TurboGearManualSetting:
                    TurboGearManualSettingPage turboGearPage = new TurboGearManualSettingPage(true);
                    turboGearPage.Closed += (sender, e) =>
                    {
                        if (g_TurboGearDisplayPanel != null)
                            g_TurboGearDisplayPanel.UpdatedInformation();
                        PostToCompanion(ROGSYNCFUNC.STEAMVR_DEVICE_SYNC_GIRD_CONFIRM, 0);
                    };
                    ShowPage(turboGearPage);
                    turboGearPage.SendBackgroundFromParentWindow(g_Window);
                    break;
                case CreateWindowEnum.ResourceReleaseSetting:
                    ResourceReleaseSettingPage releasePage = new ResourceReleaseSettingPage(true);
                    ShowPage(releasePage);
                    releasePage.SendBackgroundFromParentWindow(g_Window);
                    break;
                case CreateWindowEnum.GamingProfileSetting:
                    GamingProfileSettingPage profilePage = new GamingProfileSettingPage(true);
                    profilePage.CreateSecondWindowEvent += OpenSecondWindow;
                    profilePage.Closed += (sender, e) =>
                    {
                        if (profilePage.IsProfileUpdated)
                        {
                            g_GamingModePanel.UpdatedProfile();
                            ApplicationUtilityControl.NotifyProfileContentChange();
                        }
                    };
                    ShowPage(profilePage);
                    profilePage.SendBackgroundFromParentWindow(g_Window);
                    break;
            }
        }

        /// <summary>
        /// A page covers the main window (BasePage_ViewModel.g_WindowWidth/Height hold its size, see ChangeScale)
        /// </summary>
        private void ShowPage(Window Page)
        {
            if (g_Window.WindowState == WindowState.Minimized)
                g_Window.WindowState = WindowState.Normal;
            Page.Owner = g_Window;
            Page.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            Page.Show();
        }

        /// <summary>
        /// The companion program asks whether a new phone may connect: 0 no, 1 yes, 2 yes and trust it
        /// </summary>
        private void AskConnectRequest()
        {
            TrustDeviceDialogPage trustPage = new TrustDeviceDialogPage(true, 0);
            int answer = 0;
            trustPage.SelectedResultEvent += (DialogType, IsYes) => answer = IsYes ? (trustPage.IsTrustDevice ? 2 : 1) : 0;
            trustPage.Closed += (sender, e) => PostToCompanion(ROGSYNCFUNC.STEAMVR_DEVICE_CONNECT_REQUEST, answer);
            ShowPage(trustPage);
            trustPage.SendBackgroundFromParentWindow(g_Window);
        }
        #endregion

        #region Sync with the overlay and the companion program
        /// <summary>
        /// A feature changed here (a tile, the overlay, a profile): the overlay reads it again and the companion tells the phone
        /// </summary>
        private void NotifyChanged(ROGSYNCFUNC SyncFunc, int Value)
        {
            g_Window.Dispatcher.BeginInvoke(new Action(() => g_UtilityPanel.UpdatedUI(SyncFunc, Value)));
            PostToCompanion(SyncFunc, Value);
        }

        /// <summary>
        /// A feature changed elsewhere (the overlay, a gaming profile, the phone): its tile reads it again
        /// </summary>
        private static void UpdateTile(ROGSYNCFUNC SyncFunc)
        {
            switch (SyncFunc)
            {
                case ROGSYNCFUNC.ATK_ESS: EssTile_ViewModel.UpdatedStatus(); break;
                case ROGSYNCFUNC.ATK_HOTZONE: HotZone_ViewModel.UpdatedStatus(); break;
                case ROGSYNCFUNC.ATK_LIGHTBAR: LightBarControl_ViewModel.UpdatedStatus(); break;
                case ROGSYNCFUNC.WIN_KEY_STATUS: DisableWinKey_ViewModel.UpdatedStatus(); break;
                case ROGSYNCFUNC.ELVAVEL_KEY_STATUS: DisableELVAVELKey_ViewModel.UpdatedStatus(); break;
                case ROGSYNCFUNC.TPControl_STATUS:
                case ROGSYNCFUNC.TOUCHPAD_HOTKEY: DisableTouchPad_ViewModel.UpdatedStatus(); break;
                case ROGSYNCFUNC.THERMAL_POLICY_STATUS: ThermalPolicy_ViewModel.UpdatedStatus(); break;
                case ROGSYNCFUNC.ATK_SYSTEMFAN: SystemFanCtrl_ViewModel.UpdatedStatus(); break;
                case ROGSYNCFUNC.ATK_DOCKINGFAN: DockingFanCtrl_ViewModel.UpdatedStatus(); break;
                case ROGSYNCFUNC.ROGGAMEPLUSE:
                    // a gaming profile applied its Macro Key profile
                    if (ELVAVELMacroKey_ViewMode.MacroKeyProfileChangeEvent != null)
                        ELVAVELMacroKey_ViewMode.MacroKeyProfileChangeEvent(0);
                    break;
            }
        }

        private void PostToCompanion(ROGSYNCFUNC SyncFunc, int Value)
        {
            IntPtr companion = User32.FindWindow(IntPtr.Zero, COMPANION_WINDOW_TITLE);
            if (companion != IntPtr.Zero && MSG_SYNC_FUNC_MESSAGE != 0)
                User32.PostMessage(companion, MSG_SYNC_FUNC_MESSAGE, (int)SyncFunc, Value);
        }

        /// <summary>
        /// The Wi-Fi Direct panel's buttons: connect (SWITCHLG 1) starts the companion program, disconnect (SWITCHLG 0) closes
        /// it, trusted phones (NBSHARE) opens the trust list
        /// </summary>
        private void WifiDirectConnectPanel_Request(ROGSYNCFUNC SyncFunc, int Value)
        {
            if (SyncFunc == ROGSYNCFUNC.NBSHARE)
            {
                ELVAVELPopupWindow popup = new ELVAVELPopupWindow { Owner = g_Window, Title = "TRUSTED DEVICES", Width = g_Window.ActualWidth, Height = g_Window.ActualHeight };
                popup.SetWindowContent(new TrustDeviceListContent());
                popup.Show();
                popup.SetBlurredBackground(g_Window.BlureGrid);
            }
            else if (Value == 0)
            {
                PostToCompanion(SyncFunc, Value);
            }
            else if (User32.FindWindow(IntPtr.Zero, COMPANION_WINDOW_TITLE) == IntPtr.Zero)
            {
                try
                {
                    Process.Start(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, COMPANION_PROGRAM));
                }
                catch (Exception)
                {
                    // the panel finds no companion window and shows "no phone" again
                }
            }
        }

        private IntPtr WndProc(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            uint message = (uint)msg;
            if (message == 0)
                return IntPtr.Zero;

            if (message == MSG_SYNC_FUNC_MESSAGE)
            {
                ROGSYNCFUNC SyncFunc = (ROGSYNCFUNC)(sbyte)wParam.ToInt32();
                if (SyncFunc == ROGSYNCFUNC.STEAMVR_DEVICE_SYNC_STATUS)
                    g_WifiDirectConnectPanel.WiFiDirtPanelStatus(lParam.ToInt32());
                else if (SyncFunc == ROGSYNCFUNC.STEAMVR_DEVICE_CONNECT_REQUEST)
                    AskConnectRequest();
                else
                {
                    g_UtilityPanel.UpdatedUI(SyncFunc, lParam.ToInt32());
                    UpdateTile(SyncFunc);
                }
                handled = true;
            }
            else if (message == MSG_ATK_HOTKEY_NOTIFICATION)
            {
                g_UtilityPanel.UpdatedTileNotifyEvent(wParam.ToInt32());
                if (wParam.ToInt32() == (int)ATKNotifyCode.TOUCHPAD_MODE && DisableTouchPad_ViewModel.DisableTouchPadChangeEvent != null)
                    DisableTouchPad_ViewModel.DisableTouchPadChangeEvent();
                else if (wParam.ToInt32() == (int)ATKNotifyCode.DOCKING_MODE)
                {
                    DockingFanCtrl_ViewModel.CheckDockingStatus();
                    DockingFanCtrl_ViewModel.UpdatedStatus();
                }
                handled = true;
            }
            else if (message == DisableWinKeyControl.DisableWinKeyControlMessage && DisableWinKeyControl.DisableWinKeyEvent != null)
            {
                DisableWinKeyControl.DisableWinKeyEvent(wParam.ToInt32(), lParam.ToInt32());
                DisableWinKey_ViewModel.UpdatedStatus();
                handled = true;
            }
            return IntPtr.Zero;
        }
        #endregion

        private void Window_Closed(object sender, EventArgs e)
        {
            g_MonitorTimer.Stop();
            g_Monitor.Close();
            ApplicationUtilityControl.Free();
        }

        private void Window_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            ChangeScale();
        }

        private void ChangeScale()
        {
            BasePage_ViewModel.g_WindowWidth = g_Window.ActualWidth;
            BasePage_ViewModel.g_WindowHeight = g_Window.ActualHeight;
            // the design fills the client area, without the title bar and borders
            ELVAVELBase.WidthScale = g_Window.FullWindowContent.ActualWidth / DEFAULT_WINDOW_WIDTH;
            ELVAVELBase.HeightScale = g_Window.FullWindowContent.ActualHeight / DEFAULT_WINDOW_HEIGHT;
        }

        // the light of the window fades out and in
        private void LightAnimation_Tick(object sender, EventArgs e)
        {
            if (g_LightOpacity + g_LightStep < 0.3 || g_LightOpacity + g_LightStep > 1)
                g_LightStep = -g_LightStep;
            LightOpacity = g_LightOpacity + g_LightStep;
        }

        public double LightOpacity
        {
            get { return g_LightOpacity; }
            set
            {
                g_LightOpacity = value;
                NotifyPropertyChanged("LightOpacity");
            }
        }
    }
}
