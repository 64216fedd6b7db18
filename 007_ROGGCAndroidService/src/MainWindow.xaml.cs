/*
 * Runs a WPF window that attaches to the running gaming-center desktop window, brings up a
 * BelreVik link to a remote device and, once a socket is up, wraps it in a
 * ROGGamingCenterNetworkHelper that carries commands both ways. The constructor runs setup in a
 * fixed order: find the desktop window and hook window messages, start a background worker whose
 * completion starts BelreVik, then prepare the sync timer and resource strings. Connection events
 * from BelreVik and from the helper are marshalled onto the UI thread and handled in one switch.
 * That switch records state in registry settings, tells the desktop app through a shared sync
 * message, and closes or restarts the link. Hardware notices (power source, hotkeys, docking,
 * profile and registry changes) arrive as window messages and restart a 500 ms timer. SyncStatus
 * then sends one packed status word to the device, and trusted devices are looked up and stored
 * through TrustDeviceConfigure.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Net.NetworkInformation;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interop;
using System.Diagnostics;
using System.Runtime.InteropServices;
using BriveriaWin32API;
using ValraRenLibrary;
using ValraRenLibrary.ROGSystemInformation;
using ROGRegistry = ValraRenLibrary.ROGRegistry;
using Microsoft.Win32;
using SelriNia;
using ValraRenCommonLibrary;
using ValraRenXMLHelper;
using System.Windows.Threading;
using System.Windows.Automation;
using ValraRen.ROGHelper.MonitorInformation;
using System.IO.Pipes;
using System.ComponentModel;
using WI = System.Security.Principal.WindowsIdentity;
using WP = System.Security.Principal.WindowsPrincipal;

namespace ROGGCAndroidService
{
    /// <summary>
    /// MainWindow.xaml 的互動邏輯
    /// </summary>
    public partial class MainWindow : Window
    {
        protected const UInt32 LAUNCH_BRIVERIA_PORTAL_WITHOUT_TOAST_MSG = 0x01;
        protected const UInt32 LAUNCH_BRIVERIA_PORTAL_WITH_TOAST_MSG = 0x02;
        protected const UInt32 BRIVERIA_DISABLE_WINDOWS_KEY_TOAST_MSG = 0x03;
        protected const UInt32 DISPLAY_BRIVERIA_PORTAL_WITHOUT_TOAST_MSG = 0x04;
        protected const UInt32 BRIVERIA_ROG_WIN_KEY_STATUS_MESSAGE = 0x1;
        protected const UInt32 BRIVERIA_ROG_ROG_KEY_STATUS_MESSAGE = 0x2;
        /// <summary>
        /// Window-message ids filled in at runtime from the names passed to
        /// BriveriaAPIClass.RegistrySpecialWindowMessage. Each stays 0 until it is registered. Only
        /// MSG_SYNC_FUNC_MESSAGE is registered at startup; the rest are registered in
        /// RegisterForNotifications after the first socket connects.
        /// </summary>
        protected UInt32 MSG_BRIVERIA_ROG_WINDOW_TOAST = 0;
        protected UInt32 MSG_BRIVERIA_ROG_WINDOW_CONTROL = 0;
        protected UInt32 MSG_ATK_HOTKEY_NOTIFICATION_FROM_BIOS = 0;
        protected UInt32 MSG_SYNC_FUNC_MESSAGE = 0;
        protected UInt32 MSG_AURA_PROFILE_CHANGE_EVENT = 0;
        protected UInt32 MSG_AURA_CORE_PROFILE_CHANGE_EVENT = 0;
        protected UInt32 MSG_MARCOKEY_PROFILE_CHANGE_EVENT = 0;
        /// <summary>
        /// Values written to the registry ConnectStatus setting and sent as the int argument of the
        /// sync-status notice to the desktop app: 1 when no peer adapter or socket was found, 3 for
        /// a connected untrusted device, 4 for a connected trusted one.
        /// </summary>
        private const UInt32 REG_STATUS_NOTFIND_OTHER_ADAPTER = 1;
        private const UInt32 REG_STATUS_UNTRUSTDEVICE = 3;
        private const UInt32 REG_STATUS_TRUSTDEVICE = 4;
        /// <summary>
        /// Coalesces status changes: every event stops and restarts it, so a burst within 500 ms
        /// gives one SyncStatus. Its Tag holds the retry count used while the network helper is
        /// still initializing.
        /// </summary>
        private DispatcherTimer CollectionNotifyEventTimer;
        /// <summary>
        /// Created by the first fan-overboost hotkey and reused for every later one.
        /// </summary>
        private DispatcherTimer FanOverboostHotKeyEventTimer = null;
        /// <summary>
        /// Power-source bits merged into the status word. The value is 0 until the first
        /// power-setting broadcast, then 0x02000000 on AC or 0x01000000 otherwise.
        /// </summary>
        private int g_IsACModel = 0x00000000;
        private DOCKING_STATUS g_DockingStatus = DOCKING_STATUS.DOCKING_STATUS_NO_SUPPORT;
        private DOUBLE_POWER_STATUS g_DoublePowerStatus = DOUBLE_POWER_STATUS.POWERSTATUS_NO_SUPPORT;
        /// <summary>
        /// Snapshot of the real turbo gear mode, taken in RegisterForNotifications and refreshed in
        /// RegistryChangeEvent. SyncStatus ORs it into the low bits of the status word.
        /// </summary>
        private int g_RealTurboGearMode = 0;
        /// <summary>
        /// -1 means no limiter id has been seen yet, so the first RegistryChangeEvent sends any id
        /// other than -1.
        /// </summary>
        private Int32 g_CurrentNVPrefLimiter = -1;
        /// <summary>
        /// Set only when normal logging is enabled. It gates the per-endpoint log lines in the
        /// FIND_OTHER_ADAPTER case.
        /// </summary>
        private bool IsEnableLog = false;
        private const int WM_WTSSESSION_CHANGE = 0x02B1;
        private const int WTS_CONSOLE_DISCONNECT = 0x02;
        /// <summary>
        /// Handle of this window, created in MainWindow_SourceInitialized through EnsureHandle.
        /// Every message registration, the session notification and the power notification target
        /// it.
        /// </summary>
        private IntPtr g_windowHandle = IntPtr.Zero;
        /// <summary>
        /// Process that owns the desktop window. Its exit closes this service only until a socket
        /// connects; after that the Exited subscription is removed.
        /// </summary>
        private Process ROGGamingCenterProcess = null;
        private NETWORKTYPE UseNetworkType = NETWORKTYPE.WIFIADAPTER;
        private BelreVik g_WifiDirectSocketHelper = null;
        private ROGGamingCenterNetworkHelper g_ROGGamingCenterHelper = null;
        /// <summary>
        /// Handler that Dispatcher_Function invokes on the UI thread. It is null until the
        /// background worker completes, so P_Exited does nothing before then.
        /// </summary>
        private ConnecteionStatusDelegate DispatcherDelegate = null;
        private ROGMonitorByAsyncNamedPipe g_ROGMonitorInformationPipe = null;
        /// <summary>
        /// Set when the desktop app or a console disconnect asks for shutdown. The
        /// RFCOMM_DISCONNECT that follows then closes the window instead of reconnecting.
        /// </summary>
        private bool IsCloseByDesktopUI = false;
        /// <summary>
        /// Name and MAC of the device currently requesting or holding the link. Both are cleared
        /// whenever the link is dropped or restarted.
        /// </summary>
        private TrustDevice g_ConnectDevice = null;


        /// <summary>
        /// Runs setup inline rather than from WPF events: handle and hooks first, then timer and
        /// resource strings. The worker started in the first step reports completion on this
        /// dispatcher only once it pumps, so the timer exists by the time connection events arrive.
        /// </summary>
        public MainWindow()
        {
            InitializeComponent();
            MainWindow_SourceInitialized();
            Window_Loaded();
        }
        ~MainWindow()
        {
            Window_Closing();
        }

        private void MainWindow_SourceInitialized()
        {
            // The desktop app is found by its exact window title. If no such window exists, Close
            // is posted with BeginInvoke: the constructor still finishes, including Window_Loaded,
            // and the window closes once the dispatcher runs.
            IntPtr ROGGcExe = User32.FindWindow(IntPtr.Zero, "BRIVERIA ROG Gaming Center");
            if (ROGGcExe == IntPtr.Zero)
            {
                Dispatcher.BeginInvoke(new Action(Close));
                return;
            }
            int pid = 0;
            uint dwThreadId = User32.GetWindowThreadProcessId(ROGGcExe, out pid);
            // Watches the owner's exit; P_Exited turns it into a disconnect that ends in Close.
            ROGGamingCenterProcess = Process.GetProcessById(pid);
            ROGGamingCenterProcess.EnableRaisingEvents = true;
            ROGGamingCenterProcess.Exited += P_Exited;




            // EnsureHandle creates the HWND before the window is shown, so messages can be
            // registered and hooked from inside the constructor.
            g_windowHandle = new WindowInteropHelper(this).EnsureHandle();

            // The sync message carries traffic with the desktop app in both directions. The
            // network helper gets the same id through its static field.
            MSG_SYNC_FUNC_MESSAGE = BriveriaAPIClass.RegistrySpecialWindowMessage(g_windowHandle, "Sync ROG Gaming Center Message With Other Application");
            ROGGamingCenterNetworkHelper.MSG_SYNC_FUNC_MESSAGE = MSG_SYNC_FUNC_MESSAGE;
            ACPISimulationAPIHelper.WindowsHandle = g_windowHandle;



            /*使用者桌面工作階段變更情形時，所引發的事件*/
            HwndSource source = HwndSource.FromHwnd(g_windowHandle);
            // WndProc sees every message for this window. That includes the registered ids and the
            // session-change messages that WTSRegisterSessionNotification enables for the current
            // session.
            source.AddHook(new HwndSourceHook(WndProc));
            Wtsapi32.WTSRegisterSessionNotification(g_windowHandle, Wtsapi32.NOTIFY_FOR_THIS_SESSION);

            // The log file name carries the start time as HHmmss: for example, 09:05:03 gives
            // ROGAndroidServiceLog_090503, in a folder under CommonApplicationData.
            if (ROGRegistry.ROGRegSetting.IsEnableNormalLog())
            {
                string publicFolder = System.Environment.GetFolderPath(System.Environment.SpecialFolder.CommonApplicationData);
                Logger.init(String.Format("ROGAndroidServiceLog_{0:00}{1:00}{2:00}", DateTime.Now.Hour, DateTime.Now.Minute, DateTime.Now.Second), publicFolder + @"\ASUS\ROGGamingCenter");
                Logger.enable(-1);
                IsEnableLog = true;
            }
            // DoWork runs on a pool thread. RunWorkerCompleted comes back on this UI thread
            // because the worker is started from it, and BelreVik is created and started there.
            BackgroundWorker InitialLibrary = new BackgroundWorker();
            InitialLibrary.DoWork += InitialLibrary_DoWork;
            InitialLibrary.RunWorkerCompleted += InitialLibrary_RunWorkerCompleted;
            InitialLibrary.RunWorkerAsync();
        }

        /// <summary>
        /// Raised on a pool thread, so the handler is marshalled with Invoke. Passing false makes
        /// the RFCOMM_DISCONNECT case take its closing branch rather than reconnect.
        /// </summary>
        private void P_Exited(object sender, EventArgs e)
        {
            if (DispatcherDelegate != null)
                this.Dispatcher.Invoke(DispatcherDelegate, ConnectStatus.RFCOMM_DISCONNECT, false);
        }

        private void InitialLibrary_DoWork(object sender, DoWorkEventArgs e)
        {
            // The transport type is the numeric registry setting cast to NETWORKTYPE. The field
            // default WIFIADAPTER holds until this runs.
            UseNetworkType = (NETWORKTYPE)ValraRenLibrary.ROGRegistry.ROGRegSetting.UseWiFiMode;

            // Every network helper created later receives this one pipe instance.
            g_ROGMonitorInformationPipe = new ROGMonitorByAsyncNamedPipe();

            // the GPU helper publishes the GPU description the phone gets with the device information, as in the gaming centre
            ROGGPUControlLibrary.ROGGPUControlHelper gpu = new ROGGPUControlLibrary.ROGGPUControlHelper();
            // When Initialization with argument 1 succeeds it is followed straight by
            // UnInitialization; nothing from the helper is kept.
            if (gpu.Initialization(1))
                gpu.UnInitialization();
        }
        /// <summary>
        /// Wires the connection handler before Start, because Dispatcher_Function invokes
        /// DispatcherDelegate for every status BelreVik raises.
        /// </summary>
        private void InitialLibrary_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            Logger.log_info("Begin - ", this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name);
            g_WifiDirectSocketHelper = new BelreVik();
            // BelreVik reports every transport alike: one handler (AccessPointSocketHelper_ConnectionStatusEvent is an older copy of it)
            DispatcherDelegate = new ConnecteionStatusDelegate(WifiDirectSocketHelper_ConnectionStatusEvent);

            g_WifiDirectSocketHelper.Start(UseNetworkType, Dispatcher_Function);
            Logger.log_info("End -", this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name);
        }

        private void Window_Loaded()
        {
            // Native libraries are looked up, through SetDllDirectory, in an x64 or x86 folder
            // beside the executable that matches the process bitness.
            string BaseExe = Path.GetDirectoryName(Process.GetCurrentProcess().Modules[0].FileName);
            if (Environment.Is64BitProcess)
                BaseExe += "\\x64";
            else BaseExe += "\\x86";

            Kernel32.SetDllDirectory(BaseExe);

            // Tag starts at 0 as the retry counter read by CollectionNotifyEventTimer_Tick. The
            // timer is created stopped and is first started when a socket connects.
            CollectionNotifyEventTimer = new DispatcherTimer();
            CollectionNotifyEventTimer.Tag = 0;
            CollectionNotifyEventTimer.Interval = new TimeSpan(0, 0, 0, 0, 500);
            CollectionNotifyEventTimer.Tick += CollectionNotifyEventTimer_Tick;

            g_ConnectDevice = new TrustDevice();

            // Localized units for SystemInformationHelper come from the window's resources, with
            // English text used when a key is not found.
            object GBUnitObj = this.TryFindResource("GB");
            if (GBUnitObj == null)
                SystemInformationHelper.GBString = "GB";
            else SystemInformationHelper.GBString = GBUnitObj.ToString();

            object availableObj = this.TryFindResource("Available");
            if (availableObj == null)
                SystemInformationHelper.availableString = "available";
            else SystemInformationHelper.availableString = availableObj.ToString();

        }

        /// <summary>
        /// Stops the network helper and drops the references to it and to the monitor pipe. Reached
        /// from the finalizer and from message 0x0010.
        /// </summary>
        private void Window_Closing()
        {
            if (g_ROGGamingCenterHelper != null)
                g_ROGGamingCenterHelper.Stop();
            g_ROGMonitorInformationPipe = null;
            g_ROGGamingCenterHelper = null;

             Logger.log_info("Windows Close ", this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name);
        }



        /// <summary>
        /// Dispatches hooked window messages by id. An exception from any branch is logged and
        /// swallowed, and IntPtr.Zero is always returned. handled is set only for the power,
        /// hotkey, macro-key and sync branches, so the Aura, 0x0010 and session branches still get
        /// default processing. Until RegisterForNotifications runs, the hotkey and profile ids are
        /// 0, so those branches compare msg against 0.
        /// </summary>
        private IntPtr WndProc(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            try
            {
                // Every WM_POWERBROADCAST is marked handled here; OnPowerBroadcast then acts only
                // on power-setting changes.
                if (msg == (int)0x0218)//WM_POWERBROADCAST
                {
                    OnPowerBroadcast(wParam, lParam);
                    handled = true;
                }
                else if (msg == MSG_ATK_HOTKEY_NOTIFICATION_FROM_BIOS)//MSG_ATKPLATFORM_ATK
                {
                    // The low 32 bits of wParam carry the ATK notify code.
                    int iNotify = ((IntPtr)wParam).ToInt32();
                    switch (iNotify)
                    {
                        // Profile, docking and ADOD codes only restart the status timer.
                        // SyncStatus then reads the actual docking and power state itself.
                        case (int)ATKNotifyCode.PROFILEMODE:
                        case (int)ATKNotifyCode.DOCKING_MODE:
                        case (int)ATKNotifyCode.ADODMODE:
                            ATKNotifyEvent(iNotify);
                            break;
                        case (int)ATKNotifyCode.FAN_OVERBOOST_HOTKEY_MODE:
                            // Debounce: each press restarts the 500 ms timer, so several quick
                            // presses send one fan command, 500 ms after the last press.
                            if (FanOverboostHotKeyEventTimer == null)
                            {
                                FanOverboostHotKeyEventTimer = new DispatcherTimer();
                                FanOverboostHotKeyEventTimer.Interval = new TimeSpan(0, 0, 0, 0, 500);
                                FanOverboostHotKeyEventTimer.Tick += FanOverboostHotKeyEventTimer_Tick;
                            }
                            FanOverboostHotKeyEventTimer.Stop();
                            FanOverboostHotKeyEventTimer.Start();
                            break;
                        case (int)ATKNotifyCode.TOUCHPAD_MODE:
                            if (g_ROGGamingCenterHelper != null)
                            {
                                // Blocks this UI thread for 500 ms before reading the touchpad
                                // state. The value sent is 1 when the touchpad reads as on and 0
                                // for any other state.
                                Thread.Sleep(500);
                                TouchPadControl tpc = new TouchPadControl();
                                if (tpc.IsInitization)
                                {
                                    int status = 0;

                                    if (tpc.BriveriaTPStatusRead() == TOUCHPAD_STATUS.TOUCHPAD_STATUS_ON)
                                        status = 1;
                                    tpc.Uninitization();
                                    g_ROGGamingCenterHelper.SyncROGFunc(ROGSYNCFUNC.TOUCHPAD_HOTKEY, new IntPtr(status));
                                }
                            }
                            break;
                        default:
                            break;
                    }
                    handled = true;
                }
                else if (msg == (int)MSG_MARCOKEY_PROFILE_CHANGE_EVENT)
                {
                    if (g_ROGGamingCenterHelper != null)
                    {
                        // The profile is forwarded only for wParam 0 or 1. For macro keys lParam
                        // is passed on unchanged.
                        if (((IntPtr)wParam).ToInt32() == 0 || ((IntPtr)wParam).ToInt32() == 1)
                            g_ROGGamingCenterHelper.MacroKeyProfileChangeEvent((uint)(Int32)lParam);
                    }

                    Logger.log_info(msg.ToString() + " : " + wParam.ToString() + " - " + lParam.ToString(), this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name);
                    handled = true;
                }
                else if (msg == MSG_AURA_PROFILE_CHANGE_EVENT)
                {
                    if (g_ROGGamingCenterHelper != null)
                    {
                        if (((IntPtr)wParam).ToInt32() == 0 || ((IntPtr)wParam).ToInt32() == 1)
                        {
                            // Aura profiles are sent one-based: lParam 0 becomes profile 1.
                            g_ROGGamingCenterHelper.ROGAuraProfileChangeEvent((uint)(Int32)lParam + 1);
                        }
                    }

                    Logger.log_info(msg.ToString() + " : " + wParam.ToString() + " - " + lParam.ToString(), this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name);
                }
                else if (msg == MSG_AURA_CORE_PROFILE_CHANGE_EVENT)
                {
                    if (g_ROGGamingCenterHelper != null)
                    {
                        if (((IntPtr)wParam).ToInt32() == 0 || ((IntPtr)wParam).ToInt32() == 1)
                        {
                            g_ROGGamingCenterHelper.ROGAuraCoreProfileChangeEvent((uint)(Int32)lParam + 1);
                        }
                    }
                    Logger.log_info(msg.ToString() + " : " + wParam.ToString() + " - " + lParam.ToString(), this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name);
                }
                else if (msg == MSG_SYNC_FUNC_MESSAGE)
                {
                    // Only the low byte of wParam selects the function, read as a signed byte:
                    // wParam 0x105 gives function 5, and 0xFF gives -1.
                    ROGSYNCFUNC function = (ROGSYNCFUNC)(SByte)((Int32)(IntPtr)wParam);
                    if (function == ROGSYNCFUNC.REGISTRY_NOTIFY_CHANGE)
                    {
                        // A registry-change notice raises RegistryChangeAction.
                        // RegistryChangeEvent receives it only after a connection has subscribed
                        // it.
                        RelayCommandNotifyHelper.NotifyChange();
                    }
                    else if (function == ROGSYNCFUNC.STEAMVR_DEVICE_SYNC_STATUS)
                    {
                        // The flag stops the next disconnect from reconnecting. With a live link
                        // the remote side is asked to close; otherwise the window closes at once.
                        IsCloseByDesktopUI = true;
                        if (g_ROGGamingCenterHelper != null)
                            g_ROGGamingCenterHelper.SendRequestCommand(new ROGNetworkCommand(ROG_GAMING_CENTER_COMMAND.ANDROID_SERVICE_CLOSE, DATATYPE.NONE_DATA, null));
                        else Close();
                    }
                    else if (function == ROGSYNCFUNC.STEAMVR_DEVICE_CONNECT_REQUEST)
                    {
                        // Reply to a deferred connection request: lParam carries the desktop app's
                        // decision back to BelreVik (see CONNECT_REQUET_DEVICE).
                        if (g_WifiDirectSocketHelper != null)
                            g_WifiDirectSocketHelper.SetConnectionRequest(((IntPtr)lParam).ToInt32(), false);
                    }
                    else if (function == ROGSYNCFUNC.STEAMVR_DEVICE_SYNC_GIRD_STATUS)
                    {
                        if (g_ROGGamingCenterHelper != null)
                            g_ROGGamingCenterHelper.SendRequestCommand(
                                new ROGNetworkCommand(ROG_GAMING_CENTER_COMMAND.STEAMVR_DEVICE_SYNC_STATUS, DATATYPE.STRING_DATA, "Change"));
                    }
                    else if (function == ROGSYNCFUNC.STEAMVR_DEVICE_SYNC_GIRD_CONFIRM)
                    {
                        if (g_ROGGamingCenterHelper != null)
                        {
                            // Offsets are read as text from the manual configuration. A missing or
                            // non-numeric value stays 0; others are divided by 1000 with
                            // truncation, so "150000" is sent as 150 and "-1500" as -1.
                            int[] clockData = new int[2];
                            ROGTurboGearManualConfiguration ROGTgMConfig = new ROGTurboGearManualConfiguration();
                            int.TryParse(ROGTgMConfig.GPUProcessorClockOffset, out clockData[0]);
                            int.TryParse(ROGTgMConfig.GPUMemoryClockOffset, out clockData[1]);
                            ROGTgMConfig = null;

                            if (clockData[0] != 0)
                                clockData[0] = clockData[0] / 1000;
                            if (clockData[1] != 0)
                                clockData[1] = clockData[1] / 1000;

                            g_ROGGamingCenterHelper.SendRequestCommand(
                                new ROGNetworkCommand(ROG_GAMING_CENTER_COMMAND.UPDATE_ROGSERVICE_CLOCK_OFFSET, DATATYPE.I4_ARRAY_DATA, clockData));
                        }
                    }
                    else if (function == ROGSYNCFUNC.FORCE_REINITIZATION)
                    {
                        // Tears down the link. When a BelreVik instance exists, a fresh one is
                        // started with the transport type re-read from the registry; without one,
                        // only the helper is stopped.
                        if (g_ROGGamingCenterHelper != null)
                        {
                            g_ROGGamingCenterHelper.Stop();
                            g_ROGGamingCenterHelper = null;
                        }

                        if (g_WifiDirectSocketHelper != null)
                        {
                            g_WifiDirectSocketHelper.Stop();
                            g_WifiDirectSocketHelper = null;

                            UseNetworkType = (NETWORKTYPE)ValraRenLibrary.ROGRegistry.ROGRegSetting.UseWiFiMode;
                            ROGRegistry.ROGRegSetting.ConnectStatus = (UInt32)ConnectStatus.TRYING_CONNECT;


                            // The device identity is cleared so the next connection request fills
                            // it again.
                            g_ConnectDevice.DeviceName = null;
                            g_ConnectDevice.DeviceMacAddress = null;

                            if (g_ROGGamingCenterHelper != null)
                                g_ROGGamingCenterHelper.Stop();
                            g_ROGGamingCenterHelper = null;
                            g_WifiDirectSocketHelper = null;

                            g_WifiDirectSocketHelper = new BelreVik();
                            g_WifiDirectSocketHelper.Start(UseNetworkType, Dispatcher_Function);

                            // Tells the desktop app the service is back to trying to connect.
                            InitializationHelper.AsyncROGGaminCenterStatus(MSG_SYNC_FUNC_MESSAGE, ROGSYNCFUNC.STEAMVR_DEVICE_SYNC_STATUS, (int)ConnectStatus.TRYING_CONNECT);
                        }

                    }
                    else
                    {
                        // Every other function is forwarded to the connected device with lParam as
                        // its argument. It is dropped while no link exists.
                        if (g_ROGGamingCenterHelper != null)
                            g_ROGGamingCenterHelper.SyncROGFunc(function, lParam);
                    }
                    Logger.log_info(msg.ToString() + " : " + function.ToString() + " - " + lParam.ToString(), this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name);

                    handled = true;
                }
                else if (msg == 0x0010)
                {
                    // Runs the teardown in Window_Closing but does not mark the message handled.
                    Window_Closing();
                }
                else if (msg == WM_WTSSESSION_CHANGE)
                {
                    // A console disconnect ends the service through the same path as the desktop
                    // request. The close command goes out only when a link exists to carry it.
                    if (((IntPtr)wParam).ToInt32() == WTS_CONSOLE_DISCONNECT)
                    {
                        IsCloseByDesktopUI = true;

                        if (g_ROGGamingCenterHelper != null)
                            g_ROGGamingCenterHelper.SendRequestCommand(new ROGNetworkCommand(ROG_GAMING_CENTER_COMMAND.ANDROID_SERVICE_CLOSE, DATATYPE.NONE_DATA, null));
                    }
                }
            }
            catch (Exception e)
            {
                Logger.log_info(e.ToString(), this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name);
            }

            return IntPtr.Zero;
        }

        /// <summary>
        /// Waits for the network helper to finish initializing before sending status. Each tick
        /// without a ready helper restarts the timer and increments Tag, up to 10 extra ticks of
        /// 500 ms, about 5 s. After that SyncStatus is sent as long as a helper exists, even if it
        /// is not yet initialized. Tag is set to 0 only in Window_Loaded, so once it reaches 10,
        /// later starts skip the wait.
        /// </summary>
        private void CollectionNotifyEventTimer_Tick(object sender, EventArgs e)
        {
            Logger.log_info("Begin - ", this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name);

            DispatcherTimer timer = (DispatcherTimer)sender;
            // The timer works one-shot: it is stopped on every tick and restarted only for a
            // retry.
            timer.Stop();
            if (g_ROGGamingCenterHelper != null && g_ROGGamingCenterHelper.IsInitialization)
            {
                SyncStatus();
            }
            else
            {
                if (timer.Tag != null)
                {

                    int TryTime = (int)timer.Tag;
                    if (TryTime < 10)
                    {
                        timer.Tag = ++TryTime;
                        timer.Start();
                    }
                    else
                    {
                        if (g_ROGGamingCenterHelper != null)
                            SyncStatus();
                    }
                }

            }
        }

        /// <summary>
        /// Once the hotkey burst has settled, sends the current full-speed fan setting read from
        /// the registry.
        /// </summary>
        private void FanOverboostHotKeyEventTimer_Tick(object sender, EventArgs e)
        {
            FanOverboostHotKeyEventTimer.Stop();
            if (g_ROGGamingCenterHelper != null)
                g_ROGGamingCenterHelper.SendRequestCommand(
                    new ROGNetworkCommand(ROG_GAMING_CENTER_COMMAND.ADJUST_FAN_FAN_OBB_FULL, DATATYPE.I4_DATA, ROGRegistry.ROGRegSetting.FanOverBoostFullStatus));
        }

        /// <summary>
        /// Callback given to BelreVik and to each network helper. Invoke runs the handler
        /// synchronously on the UI thread, so the raising thread waits until it returns.
        /// </summary>
        private void Dispatcher_Function(ConnectStatus connectstatus, object connectresult)
        {
            this.Dispatcher.Invoke(DispatcherDelegate, connectstatus, connectresult);
        }
        /// <summary>
        /// Returns the text between the first '#' and the first '_' of a device id: "abc#12:34_x"
        /// gives "12:34". Because 1 is added to IndexOf, iIndex is never -1. With no '#', the text
        /// before the first '_' is returned. With no '_', or with '_' at or before the '#', the
        /// result is empty.
        /// </summary>
        public string CaptureMacAddress(string id)
        {
            int iIndex = id.IndexOf("#") + 1;
            int iIndex2 = id.IndexOf("_");
            if (iIndex != -1 && iIndex2 != -1 && iIndex < iIndex2)
            {
                return id.Substring(iIndex, iIndex2 - iIndex);
            }
            return String.Empty;
        }

        /// <summary>
        /// Handles every status from BelreVik and from the network helper on the UI thread. It
        /// keeps the registry ConnectStatus and the desktop app informed, and builds msg into one
        /// log line at the end.
        /// </summary>
        private void WifiDirectSocketHelper_ConnectionStatusEvent(ConnectStatus connectstatus, object connectresult)
        {
            Logger.log_info("Begin - ", this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name);

            string msg = connectstatus.ToString() + " - ";

            switch (connectstatus)
            {
                case ConnectStatus.ADVERTISER_STATUS_CHANGE:
                    // Any advertiser change puts the visible status back to trying to connect.
                    ValraRenLibrary.ROGRegistry.ROGRegSetting.ConnectStatus = (uint)ConnectStatus.TRYING_CONNECT;
                    break;

                case ConnectStatus.CONNECT_REQUET_DEVICE:
                    // The requesting device's identity is copied from BelreVik and stored in
                    // registry settings before the request is decided.
                    g_ConnectDevice.DeviceName = g_WifiDirectSocketHelper.DeviceName;
                    g_ConnectDevice.DeviceMacAddress = g_WifiDirectSocketHelper.DeviceMacAddress;
                    msg += "Request Device Name - " + g_ConnectDevice.DeviceName;
                    msg += " - Request Device id - " + g_ConnectDevice.DeviceMacAddress;


                    ValraRenLibrary.ROGRegistry.ROGRegSetting.MacAddress = g_ConnectDevice.DeviceMacAddress;
                    ValraRenLibrary.ROGRegistry.ROGRegSetting.DeviceName = g_ConnectDevice.DeviceName;
                    ValraRenLibrary.ROGRegistry.ROGRegSetting.ConnectStatus = (uint)ConnectStatus.TRYING_CONNECT;
                    // connectresult is a bool here. False accepts the request at once through
                    // SetConnectionRequest. True defers the decision to the desktop app, whose
                    // answer returns through the sync message and reaches SetConnectionRequest in
                    // WndProc.
                    if (!(bool)connectresult)
                        g_WifiDirectSocketHelper.SetConnectionRequest((int)ConnectStatus.TRYING_CONNECT, true);
                    else InitializationHelper.AsyncROGGaminCenterStatus(MSG_SYNC_FUNC_MESSAGE, ROGSYNCFUNC.STEAMVR_DEVICE_CONNECT_REQUEST, 0);


                    break;
                case ConnectStatus.FIND_OTHER_ADAPTER:
                    // A non-null endpoint list is only logged. Null means no peer adapter was
                    // found; that is reported as status 1 and closes the service.
                    IReadOnlyList<Windows.Networking.EndpointPair> EPPair = connectresult as IReadOnlyList<Windows.Networking.EndpointPair>;
                    if (EPPair != null)
                    {
                        if (IsEnableLog)
                        {
                            foreach (Windows.Networking.EndpointPair item in EPPair)
                            {
                                Logger.log_info("Local Host Name - " + item.LocalHostName, this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name);
                                Logger.log_info("Local Service Name - " + item.LocalServiceName, this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name);
                                Logger.log_info("Remote Host Name - " + item.RemoteHostName, this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name);
                                Logger.log_info("Remote Service Name - " + item.RemoteServiceName, this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name);
                            }
                        }

                    }
                    else
                    {
                        ValraRenLibrary.ROGRegistry.ROGRegSetting.ConnectStatus = REG_STATUS_NOTFIND_OTHER_ADAPTER;

                        g_ConnectDevice.DeviceName = null;
                        g_ConnectDevice.DeviceMacAddress = null;


                        InitializationHelper.AsyncROGGaminCenterStatus(MSG_SYNC_FUNC_MESSAGE, ROGSYNCFUNC.STEAMVR_DEVICE_SYNC_STATUS, (int)REG_STATUS_NOTFIND_OTHER_ADAPTER);


                        msg += "EndpointPair is null 1";
                        // Close is called from inside this handler; the End log line below still
                        // runs afterwards.
                        Close();
                    }
                    break;

                case ConnectStatus.TRYING_CONNECT:
                    // TRYING_CONNECT and CONNECT_TASK_DONE only add to the log line.
                    // CONNECT_TASK_DONE expects a boxed AsyncStatus, because its cast is an
                    // unboxing.
                    Windows.Devices.WiFiDirect.WiFiDirectDevice wifidirect = connectresult as Windows.Devices.WiFiDirect.WiFiDirectDevice;
                    if (wifidirect != null)
                        msg += wifidirect.DeviceId + "-" + wifidirect.ConnectionStatus.ToString();
                    else msg += "Not Find Wifi Direct Device!";
                    break;
                case ConnectStatus.CONNECT_TASK_DONE:
                    Windows.Foundation.AsyncStatus asyncstatus = (Windows.Foundation.AsyncStatus)connectresult;
                    msg += asyncstatus.ToString();
                    break;
                case ConnectStatus.CONNECT_SOCKET_DONE:
                    Windows.Networking.Sockets.StreamSocket StreamSocket_Client = connectresult as Windows.Networking.Sockets.StreamSocket;
                    if (StreamSocket_Client != null)
                    {
                        // A connected socket gets a new network helper that shares the monitor
                        // pipe. The helper's own status events come back here through
                        // Dispatcher_Function.
                        g_ROGGamingCenterHelper = new ROGGamingCenterNetworkHelper(g_ROGMonitorInformationPipe, StreamSocket_Client);
                        g_ROGGamingCenterHelper.SetSyncFuncMessge = MSG_SYNC_FUNC_MESSAGE;
                        g_ROGGamingCenterHelper.ConnectionStatusEvent += Dispatcher_Function;
                        // The hotkey, profile and power notices are registered only now, so they
                        // are not recognized before the first connection.
                        RegisterForNotifications();

                        if (ROGGamingCenterProcess != null)
                        {
                            // From here on the desktop app's exit no longer closes the service;
                            // the link's own disconnect takes over.
                            ROGGamingCenterProcess.EnableRaisingEvents = false;
                            ROGGamingCenterProcess.Exited -= P_Exited;
                        }
                        // Starts the first status sync, which the timer holds back until the
                        // helper reports it is initialized.
                        if (CollectionNotifyEventTimer != null)
                            CollectionNotifyEventTimer.Start();
                    }

                    if (g_ROGGamingCenterHelper != null)
                    {
                        // A trusted device is reported as 4 and saved to the trust list when
                        // BelreVik does not already hold it; any other device is reported as 3.
                        if (g_WifiDirectSocketHelper.IsTrustDevice)
                        {
                            ValraRenLibrary.ROGRegistry.ROGRegSetting.ConnectStatus = REG_STATUS_TRUSTDEVICE;
                            InitializationHelper.AsyncROGGaminCenterStatus(MSG_SYNC_FUNC_MESSAGE, ROGSYNCFUNC.STEAMVR_DEVICE_SYNC_STATUS, (int)REG_STATUS_TRUSTDEVICE);
                            if (!g_WifiDirectSocketHelper.IsExistDevice)
                                g_WifiDirectSocketHelper.SaveTheDeviceAsTrustDevice();
                        }
                        else
                        {
                            ValraRenLibrary.ROGRegistry.ROGRegSetting.ConnectStatus = REG_STATUS_UNTRUSTDEVICE;
                            InitializationHelper.AsyncROGGaminCenterStatus(MSG_SYNC_FUNC_MESSAGE, ROGSYNCFUNC.STEAMVR_DEVICE_SYNC_STATUS, (int)REG_STATUS_UNTRUSTDEVICE);
                        }
                        msg += "Initialization ROGGamingCenterNeworkHelper is successful. - Is TrustDeivce : " + g_WifiDirectSocketHelper.IsTrustDevice.ToString();
                    }
                    else
                    {
                        // With no helper, for example when the socket was null, status 1 is
                        // reported and the service closes.
                        ValraRenLibrary.ROGRegistry.ROGRegSetting.ConnectStatus = REG_STATUS_NOTFIND_OTHER_ADAPTER;
                        InitializationHelper.AsyncROGGaminCenterStatus(MSG_SYNC_FUNC_MESSAGE, ROGSYNCFUNC.STEAMVR_DEVICE_SYNC_STATUS, (int)REG_STATUS_NOTFIND_OTHER_ADAPTER);
                        Close();
                        msg += "Initialization ROGGamingCenterNeworkHelper is fail.";
                    }
                    break;
                // Reconnects only when connectresult is true and no shutdown was requested.
                // P_Exited passes false, and a desktop or console close sets IsCloseByDesktopUI,
                // so both end in Close.
                case ConnectStatus.RFCOMM_DISCONNECT:
                    //Restart watcher to find network adapater
                    if ((bool)connectresult && !IsCloseByDesktopUI)
                    {
                        // Restart: clear the device, stop the helper and BelreVik, start a new
                        // BelreVik on the same transport type and tell the desktop app it is
                        // trying again.
                        ValraRenLibrary.ROGRegistry.ROGRegSetting.ConnectStatus = (uint)ConnectStatus.TRYING_CONNECT;


                        g_ConnectDevice.DeviceName = null;
                        g_ConnectDevice.DeviceMacAddress = null;

                        if (g_ROGGamingCenterHelper != null)
                            g_ROGGamingCenterHelper.Stop();
                        g_ROGGamingCenterHelper = null;
                        if (g_WifiDirectSocketHelper != null)
                            g_WifiDirectSocketHelper.Stop();
                        g_WifiDirectSocketHelper = null;

                        g_WifiDirectSocketHelper = new BelreVik();
                        g_WifiDirectSocketHelper.Start(UseNetworkType, Dispatcher_Function);
                        InitializationHelper.AsyncROGGaminCenterStatus(MSG_SYNC_FUNC_MESSAGE, ROGSYNCFUNC.STEAMVR_DEVICE_SYNC_STATUS, (int)ConnectStatus.TRYING_CONNECT);
                        msg += "Reinistialization";
                    }
                    else
                    {
                        // Final disconnect: status 1 goes to the registry and the desktop app,
                        // then the window closes.
                        ValraRenLibrary.ROGRegistry.ROGRegSetting.ConnectStatus = REG_STATUS_NOTFIND_OTHER_ADAPTER;

                        InitializationHelper.AsyncROGGaminCenterStatus(MSG_SYNC_FUNC_MESSAGE, ROGSYNCFUNC.STEAMVR_DEVICE_SYNC_STATUS, (int)REG_STATUS_NOTFIND_OTHER_ADAPTER);
                        Close();

                        Logger.log_info(msg + " Close Andriod Service ", this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name);
                    }
                    break;
                case ConnectStatus.ADAPTER_CONNECTION_STATUS_CHANGE:
                    break;
            }
            Logger.log_info("End - " + msg, this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name);
        }


        /// <summary>
        /// Follows the same status flow as WifiDirectSocketHelper_ConnectionStatusEvent, but the
        /// event arguments are WiFiDirect objects. Advertiser status and error are logged, and the
        /// MAC is cut out of the device id with CaptureMacAddress. Trust is decided here by
        /// FindThisDeviceIsTrustDevice rather than by a bool from BelreVik, and a trusted device
        /// not yet held is saved through this class's SaveTheDeviceAsTrustDevice.
        /// </summary>
        private void AccessPointSocketHelper_ConnectionStatusEvent(ConnectStatus connectstatus, object connectresult)
        {
            Logger.log_info("Begin - ", this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name);
            
            string msg = connectstatus.ToString() + " - ";
            
            switch (connectstatus)
            {
                case ConnectStatus.ADVERTISER_STATUS_CHANGE:
                    Windows.Devices.WiFiDirect.WiFiDirectAdvertisementPublisherStatusChangedEventArgs wifidirectPublisherevent =
                        connectresult as Windows.Devices.WiFiDirect.WiFiDirectAdvertisementPublisherStatusChangedEventArgs;
                    msg += wifidirectPublisherevent.Status.ToString() + " - " + wifidirectPublisherevent.Error.ToString();
                    ValraRenLibrary.ROGRegistry.ROGRegSetting.ConnectStatus = (uint)ConnectStatus.TRYING_CONNECT;
                    break;

                case ConnectStatus.CONNECT_REQUET_DEVICE:
                    Windows.Devices.WiFiDirect.WiFiDirectConnectionRequest wifidirectRequestevent =
                        connectresult as Windows.Devices.WiFiDirect.WiFiDirectConnectionRequest;

                    g_ConnectDevice.DeviceName = wifidirectRequestevent.DeviceInformation.Name;
                    g_ConnectDevice.DeviceMacAddress = CaptureMacAddress(wifidirectRequestevent.DeviceInformation.Id);
                    msg += "Request Device Name - " + g_ConnectDevice.DeviceName;
                    msg += " - Request Device id - " + g_ConnectDevice.DeviceMacAddress;

                    ValraRenLibrary.ROGRegistry.ROGRegSetting.MacAddress = g_ConnectDevice.DeviceMacAddress;
                    ValraRenLibrary.ROGRegistry.ROGRegSetting.DeviceName = g_ConnectDevice.DeviceName;
                    ValraRenLibrary.ROGRegistry.ROGRegSetting.ConnectStatus = (uint)ConnectStatus.TRYING_CONNECT;
                    // A MAC already in the trust list is accepted at once; an unknown one goes to
                    // the desktop app for a decision.
                    if (FindThisDeviceIsTrustDevice(g_ConnectDevice.DeviceMacAddress, g_ConnectDevice.DeviceName))
                        g_WifiDirectSocketHelper.SetConnectionRequest((int)ConnectStatus.TRYING_CONNECT, true);
                    else InitializationHelper.AsyncROGGaminCenterStatus(MSG_SYNC_FUNC_MESSAGE, ROGSYNCFUNC.STEAMVR_DEVICE_CONNECT_REQUEST, 0);


                    break;
                case ConnectStatus.FIND_OTHER_ADAPTER:
                    IReadOnlyList<Windows.Networking.EndpointPair> EPPair = connectresult as IReadOnlyList<Windows.Networking.EndpointPair>;
                    if (EPPair != null)
                    {
                        if (IsEnableLog)
                        {
                            foreach (Windows.Networking.EndpointPair item in EPPair)
                            {
                                Logger.log_info("Local Host Name - " + item.LocalHostName, this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name);
                                Logger.log_info("Local Service Name - " + item.LocalServiceName, this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name);
                                Logger.log_info("Remote Host Name - " + item.RemoteHostName, this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name);
                                Logger.log_info("Remote Service Name - " + item.RemoteServiceName, this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name);
                            }
                        }

                    }
                    else
                    {
                        ValraRenLibrary.ROGRegistry.ROGRegSetting.ConnectStatus = REG_STATUS_NOTFIND_OTHER_ADAPTER;

                        g_ConnectDevice.DeviceName = null;
                        g_ConnectDevice.DeviceMacAddress = null;


                        InitializationHelper.AsyncROGGaminCenterStatus(MSG_SYNC_FUNC_MESSAGE, ROGSYNCFUNC.STEAMVR_DEVICE_SYNC_STATUS, (int)REG_STATUS_NOTFIND_OTHER_ADAPTER);


                        msg += "EndpointPair is null 1";
                        Close();
                    }
                    break;

                case ConnectStatus.TRYING_CONNECT:
                    Windows.Devices.WiFiDirect.WiFiDirectDevice wifidirect = connectresult as Windows.Devices.WiFiDirect.WiFiDirectDevice;
                    if (wifidirect != null)
                        msg += wifidirect.DeviceId + "-" + wifidirect.ConnectionStatus.ToString();
                    else msg += "Not Find Wifi Direct Device!";
                    break;
                case ConnectStatus.CONNECT_TASK_DONE:
                    Windows.Foundation.AsyncStatus asyncstatus = (Windows.Foundation.AsyncStatus)connectresult;
                    msg += asyncstatus.ToString();
                    break;
                case ConnectStatus.CONNECT_SOCKET_DONE:
                    // Socket handling and trust reporting here match the other handler.
                    Windows.Networking.Sockets.StreamSocket StreamSocket_Client = connectresult as Windows.Networking.Sockets.StreamSocket;
                    if (StreamSocket_Client != null)
                    {
                        g_ROGGamingCenterHelper = new ROGGamingCenterNetworkHelper(g_ROGMonitorInformationPipe, StreamSocket_Client);
                        g_ROGGamingCenterHelper.SetSyncFuncMessge = MSG_SYNC_FUNC_MESSAGE;
                        g_ROGGamingCenterHelper.ConnectionStatusEvent += Dispatcher_Function;
                        RegisterForNotifications();

                        if (ROGGamingCenterProcess != null)
                        {
                            ROGGamingCenterProcess.EnableRaisingEvents = false;
                            ROGGamingCenterProcess.Exited -= P_Exited;
                        }

                        if (CollectionNotifyEventTimer != null)
                            CollectionNotifyEventTimer.Start();
                    }

                    if (g_ROGGamingCenterHelper != null)
                    {
                        if (g_WifiDirectSocketHelper.IsTrustDevice)
                        {
                            ValraRenLibrary.ROGRegistry.ROGRegSetting.ConnectStatus = REG_STATUS_TRUSTDEVICE;
                            InitializationHelper.AsyncROGGaminCenterStatus(MSG_SYNC_FUNC_MESSAGE, ROGSYNCFUNC.STEAMVR_DEVICE_SYNC_STATUS, (int)REG_STATUS_TRUSTDEVICE);
                            if (!g_WifiDirectSocketHelper.IsExistDevice)
                                SaveTheDeviceAsTrustDevice();
                        }
                        else
                        {
                            ValraRenLibrary.ROGRegistry.ROGRegSetting.ConnectStatus = REG_STATUS_UNTRUSTDEVICE;
                            InitializationHelper.AsyncROGGaminCenterStatus(MSG_SYNC_FUNC_MESSAGE, ROGSYNCFUNC.STEAMVR_DEVICE_SYNC_STATUS, (int)REG_STATUS_UNTRUSTDEVICE);
                        }
                        msg += "Initialization ROGGamingCenterNeworkHelper is successful. - Is TrustDeivce : " + g_WifiDirectSocketHelper.IsTrustDevice.ToString();
                    }
                    else
                    {
                        ValraRenLibrary.ROGRegistry.ROGRegSetting.ConnectStatus = REG_STATUS_NOTFIND_OTHER_ADAPTER;
                        InitializationHelper.AsyncROGGaminCenterStatus(MSG_SYNC_FUNC_MESSAGE, ROGSYNCFUNC.STEAMVR_DEVICE_SYNC_STATUS, (int)REG_STATUS_NOTFIND_OTHER_ADAPTER);
                        Close();
                        msg += "Initialization ROGGamingCenterNeworkHelper is fail.";
                    }

                    break;
                // Uses the same reconnect-or-close rule as the other handler: reconnect only when
                // connectresult is true and IsCloseByDesktopUI is not set.
                case ConnectStatus.RFCOMM_DISCONNECT:
                    //Restart watcher to find network adapater
                    if ((bool)connectresult && !IsCloseByDesktopUI)
                    {
                        ValraRenLibrary.ROGRegistry.ROGRegSetting.ConnectStatus = (uint)ConnectStatus.TRYING_CONNECT;


                        g_ConnectDevice.DeviceName = null;
                        g_ConnectDevice.DeviceMacAddress = null;

                        g_ROGGamingCenterHelper.Stop();
                        g_ROGGamingCenterHelper = null;

                        if (g_WifiDirectSocketHelper != null)
                            g_WifiDirectSocketHelper.Stop();
                        g_WifiDirectSocketHelper = null;

                        g_WifiDirectSocketHelper = new BelreVik();
                        g_WifiDirectSocketHelper.Start(UseNetworkType, Dispatcher_Function);
                        InitializationHelper.AsyncROGGaminCenterStatus(MSG_SYNC_FUNC_MESSAGE, ROGSYNCFUNC.STEAMVR_DEVICE_SYNC_STATUS, (int)ConnectStatus.TRYING_CONNECT);
                        msg += "Reinistialization";
                    }
                    else
                    {
                        ValraRenLibrary.ROGRegistry.ROGRegSetting.ConnectStatus = REG_STATUS_NOTFIND_OTHER_ADAPTER;

                        InitializationHelper.AsyncROGGaminCenterStatus(MSG_SYNC_FUNC_MESSAGE, ROGSYNCFUNC.STEAMVR_DEVICE_SYNC_STATUS, (int)REG_STATUS_NOTFIND_OTHER_ADAPTER);
                        Close();

                        Logger.log_info(msg + " Close Andriod Service ", this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name);
                    }


                    break;
                case ConnectStatus.ADAPTER_CONNECTION_STATUS_CHANGE:
                    break;
            }
            Logger.log_info("End - " + msg, this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name);
        }

        /// <summary>
        /// Scans the trust list in order and returns true at the first entry whose MAC equals
        /// MacAddress, compared as an exact, case-sensitive string. If that entry's stored name
        /// differs, it is updated to DeviceName and the file is saved. An empty list gives false.
        /// </summary>
        private bool FindThisDeviceIsTrustDevice(string MacAddress, string DeviceName)
        {
            Logger.log_info("Begin - ", this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name);
            #region foreach  TrustDevice.xml elhelp
            bool bRetVal = false;
            TrustDeviceConfigure TrustDeviceSetting = new TrustDeviceConfigure(XmlHelper.DEFAULT_XML_BASE_PATH, false);
            for (int i = 0; i < TrustDeviceSetting.Count; i++)
            {
                TrustDeviceSetting.SelectedElementIndex = i;
                if (MacAddress == TrustDeviceSetting.MacAddress)
                {
                    if (TrustDeviceSetting.DeviceName != DeviceName)
                    {
                        TrustDeviceSetting.DeviceName = DeviceName;
                        TrustDeviceSetting.SaveConfigureFileWithEncrypt();
                    }
                    bRetVal = true;
                    break;
                }
            }
            TrustDeviceSetting = null;
            #endregion
            Logger.log_info("End - bRetVal " + bRetVal.ToString(), this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name);

            return bRetVal;
        }

        /// <summary>
        /// Adds an entry with the current device's name and MAC, but only when a MAC is known. The
        /// key is "_" followed by a new GUID, so it never starts with a digit, and a negative
        /// AddElement result skips the save. No duplicate check is made here; its caller checks
        /// IsExistDevice first.
        /// </summary>
        private void SaveTheDeviceAsTrustDevice()
        {
            Logger.log_info(String.Format("Begin {0} - {1}", g_ConnectDevice.DeviceMacAddress, g_ConnectDevice.DeviceName), this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name);
            if (!String.IsNullOrEmpty(g_ConnectDevice.DeviceMacAddress))
            {
                TrustDeviceConfigure TrustDeviceSetting = new TrustDeviceConfigure(XmlHelper.DEFAULT_XML_BASE_PATH, true);
                if (TrustDeviceSetting.AddElement(string.Format("_{0}", Guid.NewGuid().ToString()), true) >= 0)
                {
                    TrustDeviceSetting.DeviceName = g_ConnectDevice.DeviceName;
                    TrustDeviceSetting.MacAddress = g_ConnectDevice.DeviceMacAddress;
                    TrustDeviceSetting.SaveConfigureFileWithEncrypt();
                }
                TrustDeviceSetting = null;
            }
            Logger.log_info("End - ", this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name);

        }

        #region BRIVERIA ROG Key  & ATK Driver/Package Event

        /// <summary>
        /// Called on each socket connection. It registers the hotkey, profile and window-control
        /// message ids and hands the control id to its static consumers. It also subscribes
        /// RegistryChangeEvent, asks for power-source notices on this window, and snapshots the
        /// real turbo gear mode so RegistryChangeEvent reacts only to later changes.
        /// </summary>
        private void RegisterForNotifications()
        {
            MSG_ATK_HOTKEY_NOTIFICATION_FROM_BIOS = BriveriaAPIClass.RegistrySpecialWindowMessage(g_windowHandle, "ACPI Notification through ATKHotkey from BIOS");
            MSG_AURA_CORE_PROFILE_CHANGE_EVENT = BriveriaAPIClass.RegistrySpecialWindowMessage(g_windowHandle, "BRIVERIA ROG Aura Core Profile Modify Message");
            MSG_MARCOKEY_PROFILE_CHANGE_EVENT = BriveriaAPIClass.RegistrySpecialWindowMessage(g_windowHandle, "BRIVERIA ROG Macro Key Profile Modify Message");
            MSG_AURA_PROFILE_CHANGE_EVENT = BriveriaAPIClass.RegistrySpecialWindowMessage(g_windowHandle, "BRIVERIA ROG Aura Profile Modify Message");
            MSG_BRIVERIA_ROG_WINDOW_CONTROL = BriveriaAPIClass.RegistrySpecialWindowMessage(g_windowHandle, "BRIVERIA ROG Gaming Center Window Control MESSAGE");
            MSG_BRIVERIA_ROG_WINDOW_TOAST = BriveriaAPIClass.RegistrySpecialWindowMessage(g_windowHandle, "BRIVERIA ROG Gaming Center Window Toast MESSAGE");

            // All three consumers share the one window-control id registered just above.
            RelayCommandHelper.ControlMessage = MSG_BRIVERIA_ROG_WINDOW_CONTROL;
            ROGGamingCenterNetworkHelper.MSG_BRIVERIA_ROG_WINDOW_CONTROL = MSG_BRIVERIA_ROG_WINDOW_CONTROL;
            DisableWinKeyControl.DisableWinKeyControlMessage = MSG_BRIVERIA_ROG_WINDOW_CONTROL;

            RelayCommandNotifyHelper.RegistryChangeAction -= RegistryChangeEvent; // registered on every connection: once
            RelayCommandNotifyHelper.RegistryChangeAction += RegistryChangeEvent;

            // Power-source changes then arrive as WM_POWERBROADCAST with PBT_POWERSETTINGCHANGE
            // and are read in OnPowerBroadcast.
            IntPtr handle = User32.RegisterPowerSettingNotification(g_windowHandle, ref User32.GUID_ACDC_POWER_SOURCE, User32.DEVICE_NOTIFY_WINDOW_HANDLE);

            g_RealTurboGearMode = ROGRegistry.ROGRegSetting.GetRealTurboGearMode();
        }

        /// <summary>
        /// Acts only on power-setting changes for GUID_ACDC_POWER_SOURCE. Data 0 sets the AC flag
        /// 0x02000000 and any other value sets the battery flag 0x01000000; the status timer is
        /// then restarted so the new value goes out with the next SyncStatus.
        /// </summary>
        private void OnPowerBroadcast(IntPtr wParam, IntPtr lParam)
        {
            Logger.log_info("Begin - wParam " + wParam.ToString(), this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name);
            if (wParam.ToInt64() == 0x8013/*PBT_POWERSETTINGCHANGE*/)
            {
                // lParam points to a POWERBROADCAST_SETTING, which is copied out to read
                // PowerSetting and Data.
                POWERBROADCAST_SETTING ps = (POWERBROADCAST_SETTING)Marshal.PtrToStructure(lParam, typeof(POWERBROADCAST_SETTING));

                if (ps.PowerSetting == User32.GUID_ACDC_POWER_SOURCE)
                {
                    CollectionNotifyEventTimer.Stop();
                    if (ps.Data == 0) //AC
                        g_IsACModel = 0x02000000;
                    else                //Battery
                        g_IsACModel = 0x01000000;
                    CollectionNotifyEventTimer.Start();

                    Logger.log_info("Is AC Model - " + g_IsACModel.ToString(), this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name);
                }
            }
            Logger.log_info("End - ", this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name);
        }

        /// <summary>
        /// The argument is ignored. Any profile, docking or ADOD notice only restarts the status
        /// timer, and the logged docking status is the one read by the last SyncStatus.
        /// </summary>
        public void ATKNotifyEvent(object obj)
        {
            Logger.log_info("Begin - ", this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name);

            CollectionNotifyEventTimer.Stop();

            CollectionNotifyEventTimer.Start();

            Logger.log_info("End - " + g_DockingStatus.ToString(), this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name);
        }

        /// <summary>
        /// Raised through RelayCommandNotifyHelper after registry changes. A turbo gear change is
        /// stored and sent later through the status timer. A GPU limiter change is sent at once as
        /// PERF_LIMITER when connected, and is remembered even when not connected.
        /// </summary>
        public void RegistryChangeEvent()
        {

            Int32 curRealTurboGearMode = RelayCommandHelper.RealTurboGearMode;
            if (curRealTurboGearMode != g_RealTurboGearMode)
            {
                CollectionNotifyEventTimer.Stop();
                g_RealTurboGearMode = ValraRenCommonLibrary.RelayCommandHelper.RealTurboGearMode;
                CollectionNotifyEventTimer.Start();
            }

            Int32 curGPUPerLimiterID = RelayCommandHelper.GPUPerLimiterID;

            if (curGPUPerLimiterID != g_CurrentNVPrefLimiter)
            {
                g_CurrentNVPrefLimiter = curGPUPerLimiterID;
                if (g_ROGGamingCenterHelper != null)
                    g_ROGGamingCenterHelper.SendRequestCommand(new ROGNetworkCommand(
                        ROG_GAMING_CENTER_COMMAND.PERF_LIMITER, DATATYPE.I4_DATA, curGPUPerLimiterID));
            }
        }

        /// <summary>
        /// Builds and sends the status word, then an ECO-mode word, each only when its application
        /// bit is set in SUPPORT_APPLICATION_LIST. It dereferences g_ROGGamingCenterHelper without
        /// a check, so its callers make sure it is non-null. Status bits: 0x02000000 for AC or
        /// 0x01000000 for battery, 0x00020000 docked, 0x00010000 undocked, 0x200 and 0x100 for the
        /// double-power state, and the real turbo gear mode in the low bits.
        /// </summary>
        private void SyncStatus()
        {
            int ret = 0;
            if ((AppList.SUPPORT_APPLICATION_LIST & AppList.TurboGear) == AppList.TurboGear)
            {
                // Special case: turbo gear mode 4 with the real mode at TURBO_GEAR_ROG_CHARGER
                // sends 0x01000000 plus the real mode, with no docking or power bits.
                if (ROGRegistry.ROGRegSetting.GetTurboGearMode() == 4
                    && g_RealTurboGearMode == (int)TURBO_GEAR_STATUS.TURBO_GEAR_ROG_CHARGER)
                {
                    ret = 0x01000000 | g_RealTurboGearMode;
                }
                else
                {
                    // Example: on AC (0x02000000), docked (0x00020000), POWERSTATUS_ACDC (0x100)
                    // and real mode 2, ret becomes 0x02020102.
                    ret = g_IsACModel;
                    if (ATKHelper.GetDockingStatus(out g_DockingStatus))
                    {
                        // When Docking off , docking on/off event will be trigger simultaneously
                        // So bussiness logic should be depends on Docking Status , not Notify Event
                        if (g_DockingStatus == DOCKING_STATUS.DOCKING_STATUS_CONNECT)
                            ret |= 0x00020000;
                        else if (g_DockingStatus == DOCKING_STATUS.DOCKING_STATUS_DISCONNECT)
                            ret |= 0x00010000;
                    }

                    // ALLPOWER sets both 0x200 and 0x100, BATTERY sets only 0x200 and ACDC sets
                    // only 0x100. Other states, or a failed read, add nothing.
                    if (ATKHelper.GetPowerStatus(out g_DoublePowerStatus))
                    {
                        if (g_DoublePowerStatus == DOUBLE_POWER_STATUS.POWERSTATUS_ALLPOWER)
                            ret |= (0x1 << 9) | (0x1 << 8);
                        else if (g_DoublePowerStatus == DOUBLE_POWER_STATUS.POWERSTATUS_BATTERY)
                            ret |= (0x1 << 9);
                        else if (g_DoublePowerStatus == DOUBLE_POWER_STATUS.POWERSTATUS_ACDC)
                            ret |= (0x1 << 8);
                    }
                    ret |= g_RealTurboGearMode;
                }
                g_ROGGamingCenterHelper.SendRequestCommand(new ROGNetworkCommand(
                ROG_GAMING_CENTER_COMMAND.STEAMVR_DEVICE_SYNC_FUNCTION, DATATYPE.I4_DATA, ret));

            }
            if ((AppList.SUPPORT_APPLICATION_LIST & AppList.ECOMode) == AppList.ECOMode)
            {
                // ECO word: 0x100 when on AC and ECO mode is enabled in the ATK layer, plus 1 when
                // the registry ECO status is set. On battery, or before any power broadcast, only
                // bit 0 can be set.
                ret = 0;
                if (g_IsACModel == 0x02000000)
                {
                    if (ATKHelper.IsEnableECOMode())
                        ret = (1 << 8);
                }
                if (ROGRegistry.ROGRegSetting.GetECOModeStatus())
                    ret |= 1;

                g_ROGGamingCenterHelper.SendRequestCommand(new ROGNetworkCommand(
                 ROG_GAMING_CENTER_COMMAND.ECO_MODE, DATATYPE.I4_DATA, ret));
            }

            // Logs the last word built: the ECO word when ECO mode is supported, otherwise the
            // status word or 0.
            Logger.log_info("End - Status : " + ret.ToString(), this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name);
        }

        /// <summary>
        /// Returns the executable's folder with subDirectory appended as is, so subDirectory needs
        /// its own leading separator, such as "\logs". The folder is created if it does not exist,
        /// and any failure returns null.
        /// </summary>
        protected string GetRunningExePath(string subDirectory)
        {
            string sPath = null;

            try
            {
                string sTmpPath = Path.GetDirectoryName(Process.GetCurrentProcess().Modules[0].FileName) + subDirectory;
                if (!Directory.Exists(sTmpPath)) Directory.CreateDirectory(sTmpPath);
                sPath = sTmpPath;
            }
            catch (System.Exception)
            {
            }

            return sPath;
        }
        #endregion
    }
}
