/*
 * Runs as a hidden WPF window that bridges a desktop application, found by its window title, to a
 * device connected over Wi-Fi Direct. At startup it starts CPU and GPU helpers on a background
 * worker and, once they are done, starts listening for Wi-Fi Direct connections. Connection events
 * all go to one status handler. That handler checks the requesting device against a stored trust
 * list, creates the network helper on a socket, and restarts listening or closes the window when
 * the link stops. Registered window messages bring in power, docking, macro-key and desktop sync
 * events. Power, docking and turbo state are merged by a 500 ms debounce timer into one status
 * word sent to the device.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Shapes;
using System.Windows.Threading;
using System.Diagnostics;
using System.Runtime.InteropServices;
using BriveriaWin32API;
using BriveriaWin32API.ASUSAPI;
using System.Reflection;
using SelriNia;
using ValraRenLibrary;
using ValraRenLibrary.ROGRegistry;
using Windows.Devices.Input;
using Windows.Networking;
using Windows.Networking.Sockets;
using PriraVan.ROGCPUMonitor;
using PriraVan.ROGGPUControl;
using ValraRenXMLHelper;
using System.ComponentModel;


namespace AndroidService
{
    /// <summary>
    /// MainWindow.xaml 的互動邏輯
    /// </summary>
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Created in RegisterForNotifications with RegistryChangeEvent as its callback, so
        /// turbo-mode changes arrive through that method.
        /// </summary>
        private TurboGearMonitorHelper g_TurboGearMonitorHelper = null;
        /// <summary>
        /// Registered window message shared with ROGGamingCenterNetworkHelper and
        /// InitializationHelper; WndProc dispatches on its wParam as a ROGSYNCFUNC value.
        /// </summary>
        private static uint MSG_SYNC_FUNC_MESSAGE;
        private static uint MSG__MARCOKEY_PROFILE_CHANGE_EVENT;
        /// <summary>
        /// Power-source flag in the high bits of the status word: 0x02000000 when the power setting
        /// data is 0, 0x01000000 otherwise, and 0 until a power broadcast arrives.
        /// </summary>
        private int g_IsACModel = (int)0;
        private DOCKING_STATUS g_DockingStatus = DOCKING_STATUS.UNPLUG_FROM_DOCK;
        private DOUBLE_POWER_STATUS g_DoublePowerStatus = DOUBLE_POWER_STATUS.UNPLUG_ALL_POWER_SOURCE;
        /// <summary>
        /// Turbo gear mode ORed unchanged into the low bits of the status word sent by the timer.
        /// </summary>
        private int g_RealTurboGearMode = 0;
        private bool IsEnableLog = false;
        /// <summary>
        /// Debounce timer; every state change stops and restarts it, so changes within 500 ms
        /// produce a single status send. Its Tag counts retries while the network helper is not
        /// ready.
        /// </summary>
        private DispatcherTimer CollectionNotifyEventTimer;
        private static uint MSG_ATK_HOTKEY_NOTIFICATION_FROM_BIOS;
        private IntPtr g_windowHandle = IntPtr.Zero;
        /// <summary>
        /// Process that owns the desktop window; its Exited event ends the service until a device
        /// connects.
        /// </summary>
        private System.Diagnostics.Process ROGGamingCenterProcess = null;
        private WifiDirectSocketHelper g_WifiDirectSocketHelper = null;
        private ROGGamingCenterNetworkHelper g_ROGGamingCenterHelper = null;
        /// <summary>
        /// Status handler that the Wi-Fi Direct helper calls directly. P_Exited and
        /// Dispatcher_Function also invoke it on the UI thread.
        /// </summary>
        private ConnecteionStatusDelegate DispatcherDelegate = null;
        private ROGCPUMonitor g_ROGCPUMonitorHelper = null;
        private ROGGPUTuningControlHelper g_ROGGPUTuningControlHelper = null;
        /// <summary>
        /// Set when the desktop asks to exit, so the READER_STOP that follows closes the window
        /// instead of restarting Wi-Fi Direct listening.
        /// </summary>
        private bool IsCloseByDesktopUI = false;
        /// <summary>
        /// Name and address of the device currently requesting or holding the connection, cleared
        /// when the link is reset.
        /// </summary>
        private TrustDevice g_ConnectDevice = null;

        /// <summary>
        /// Called only after a socket connection succeeds. It registers the named window messages
        /// that WndProc compares against, and it subscribes to AC/DC power-source changes. It also
        /// seeds the turbo mode from the registry so the first status word carries it.
        /// </summary>
        private void RegisterForNotifications()
        {
            MSG__MARCOKEY_PROFILE_CHANGE_EVENT = BriveriaAPIClass.RegistrySpecialWindowMessage(g_windowHandle, "BRIVERIA ROG Macro Key Profile Modify Message");
            MSG_ATK_HOTKEY_NOTIFICATION_FROM_BIOS = BriveriaAPIClass.RegistrySpecialWindowMessage(g_windowHandle, "ACPI Notification through ATKHotkey from BIOS");

            // The message ID is stored in DisableWinKeyControl's static field, so WndProc can
            // match it and forward it to that class's event.
            DisableWinKeyControl.DisableWinKeyControlMessage = BriveriaAPIClass.RegistrySpecialWindowMessage(g_windowHandle, DisableWinKeyControl.DisableWinKeyControlMessageString);
            g_TurboGearMonitorHelper = new TurboGearMonitorHelper(RegistryChangeEvent);

            IntPtr NotificationHandle = User32.RegisterPowerSettingNotification(g_windowHandle, ref User32.GUID_ACDC_POWER_SOURCE, User32.DEVICE_NOTIFY_WINDOW_HANDLE);

            g_RealTurboGearMode = ROGRegSetting.GetRealTurboGearMode();

        }

        /// <summary>
        /// Handles WM_POWERBROADCAST. Only a wParam of 0x8013 whose setting GUID is the AC/DC power
        /// source updates state; other values only log.
        /// </summary>
        private void OnPowerBroadcast(IntPtr wParam, IntPtr lParam)
        {
            Logger.log_info("Begin - wParam " + wParam.ToString(), GetType().Name, MethodBase.GetCurrentMethod().Name);
            if (wParam.ToInt64() == 0 || wParam.ToInt64() == 4)
            {

            }
            else if (wParam.ToInt64() == 0x8013)
            {
                // lParam points to a POWERBROADCAST_SETTING block, which is copied into a managed
                // struct before its GUID and Data are read.
                POWERBROADCAST_SETTING PowerSetting = (POWERBROADCAST_SETTING)Marshal.PtrToStructure(lParam, typeof(POWERBROADCAST_SETTING));
                if (PowerSetting.PowerSetting == User32.GUID_ACDC_POWER_SOURCE)
                {
                    // Stopping before the update and starting afterwards restarts the 500 ms
                    // interval, so the send waits for the last of several quick changes.
                    CollectionNotifyEventTimer.Stop();
                    if (PowerSetting.Data == 0)
                        g_IsACModel = 0x02000000;
                    else
                        g_IsACModel = 0x01000000;
                    // The docking status is read again on power changes; if the read fails it
                    // falls back to unplugged rather than keeping the old value.
                    if (!ATKHelper.GetDockingStatus(out g_DockingStatus))
                        g_DockingStatus = DOCKING_STATUS.UNPLUG_FROM_DOCK;

                    CollectionNotifyEventTimer.Start();
                    Logger.log_info(string.Format("Is AC Model - {0}", g_IsACModel), GetType().Name, MethodBase.GetCurrentMethod().Name);
                }
            }
            Logger.log_info("End - ", GetType().Name, MethodBase.GetCurrentMethod().Name);
        }

        /// <summary>
        /// Refreshes the docking status when a BIOS hotkey notification reports a relevant code.
        /// Like the power handler, it defers the status send through the timer.
        /// </summary>
        private void GetDockingStatus()
        {
            Logger.log_info("Begin - ", GetType().Name, MethodBase.GetCurrentMethod().Name);
            CollectionNotifyEventTimer.Stop();
            if (!ATKHelper.GetDockingStatus(out g_DockingStatus))
                g_DockingStatus = DOCKING_STATUS.UNPLUG_FROM_DOCK;
            CollectionNotifyEventTimer.Start();
            Logger.log_info(string.Format("End - {0}", g_DockingStatus), GetType().Name, MethodBase.GetCurrentMethod().Name);
        }

        /// <summary>
        /// Callback from TurboGearMonitorHelper with the new turbo mode; it stores the mode and
        /// restarts the debounce timer.
        /// </summary>
        public void RegistryChangeEvent(int OverClockResult)
        {
            CollectionNotifyEventTimer.Stop();
            g_RealTurboGearMode = OverClockResult;
            CollectionNotifyEventTimer.Start();
        }

        /// <summary>
        /// Builds the status word and sends it to the connected device. The timer is stopped first,
        /// so each tick sends at most once until another change restarts it.
        /// </summary>
        private void CollectionNotifyEventTimer_Tick(object sender, EventArgs e)
        {
            Logger.log_info("Begin - ", GetType().Name, MethodBase.GetCurrentMethod().Name);
            DispatcherTimer dtimer = (DispatcherTimer)sender;
            dtimer.Stop();

            // Sends only when the network helper exists and reports it is initialised. Otherwise
            // the tick falls to the retry path below.
            if (g_ROGGamingCenterHelper != null && g_ROGGamingCenterHelper.IsInitialization)
            {
                Int32 Stutas = g_IsACModel;            //AC or BATTERY
                
                // Docking sets bit 0x20000 for the motherboard and 0x10000 for the expansion slot.
                // Example: 0x02000000 | 0x20000 | 0x100 | turbo 2 gives 0x02020102.
                if (g_DockingStatus == DOCKING_STATUS.DOCKING_TO_MOTHERBOARD)
                    Stutas |= 0x20000;
                else if(g_DockingStatus == DOCKING_STATUS.DOCKING_TO_EXPANSION_SLOT)
                    Stutas |= 0x10000;

                // The dual-power state takes bits 0x300, 0x200 or 0x100 depending on
                // configuration; any other status adds nothing.
                if(g_DoublePowerStatus == DOUBLE_POWER_STATUS.NO_DOUBLE_CONFIGURUATION)
                    Stutas |= 0x300;
                else if (g_DoublePowerStatus == DOUBLE_POWER_STATUS.BATT_BASE_ON)
                    Stutas |= 0x200;
                else if (g_DoublePowerStatus == DOUBLE_POWER_STATUS.DOCK_BAY_BASE_ON)
                    Stutas |= 0x100;
                

                Stutas |= g_RealTurboGearMode;

                g_ROGGamingCenterHelper.SendRequestCommand(new ROGNetworkCommand(ROG_GAMING_CENTER_COMMAND.REPONSE_WITHOUT_CHANGE_CALLBACK,
                                                            DATATYPE.Int32Array, Stutas));
                Logger.log_info("End - Status : " + Stutas.ToString(), GetType().Name, MethodBase.GetCurrentMethod().Name);
            }
            else
            {
                // Retry path: Tag counts restarts, from 0 up to 3. Once it reaches 3, a tick that
                // finds the helper not ready leaves the timer stopped until a state change starts
                // it again.
                if (dtimer.Tag != null)
                {
                    int StartTime = (int)dtimer.Tag;
                    if (StartTime < 3)
                    {
                        dtimer.Tag = ++StartTime;
                        dtimer.Start();
                    }
                }
            }
        }

        /// <summary>
        /// Returns the directory of the process's first module with subDirectory appended as is,
        /// with no separator added, and creates that directory if missing. Any exception yields
        /// null.
        /// </summary>
        protected string GetRunningExePath(string subDirectory)
        {
            string strRetPath = null;
            try
            {
                string Path = System.IO.Path.GetDirectoryName(Process.GetCurrentProcess().Modules[0].FileName) + subDirectory;
                if (!System.IO.Directory.Exists(Path))
                    System.IO.Directory.CreateDirectory(Path);
                strRetPath = Path;
            }
            catch (Exception e)
            {
            }
            return strRetPath;
        }

        /// <summary>
        /// Startup work waits for SourceInitialized, because the window handle needed for the
        /// message hook only exists after that event.
        /// </summary>
        public MainWindow()
        {
            InitializeComponent();
            SourceInitialized += new EventHandler(MainWindow_SourceInitialized);
        }

        /// <summary>
        /// Keeps the window hidden and continues only if the desktop window with the given title
        /// exists; otherwise it closes immediately.
        /// </summary>
        private void MainWindow_SourceInitialized(object sender, EventArgs e)
        {
            Visibility = System.Windows.Visibility.Hidden;
            ShowInTaskbar = true;

            {
                IntPtr hWnd = User32.FindWindow(IntPtr.Zero, "BRIVERIA ROG Gaming Center");
                if (hWnd == IntPtr.Zero)
                {
                    Close();
                }
                else
                {
                    int processid = 0;
                    uint threadenum = User32.GetWindowThreadProcessId(hWnd, out processid);
                    // The owning process is watched for exit, so closing the desktop application
                    // stops this service while no device is connected.
                    ROGGamingCenterProcess = Process.GetProcessById(processid);
                    ROGGamingCenterProcess.EnableRaisingEvents = true;
                    ROGGamingCenterProcess.Exited += new EventHandler(P_Exited);

                    g_windowHandle = new System.Windows.Interop.WindowInteropHelper(this).Handle;
                    // WndProc is hooked before the sync message is registered, so sync messages
                    // from the desktop reach this window.
                    System.Windows.Interop.HwndSource.FromHwnd(g_windowHandle).AddHook(new System.Windows.Interop.HwndSourceHook(WndProc));
                    MSG_SYNC_FUNC_MESSAGE = BriveriaAPIClass.RegistrySpecialWindowMessage(g_windowHandle, "Sync ROG Gaming Center Message With Other Application");
                    ROGGamingCenterNetworkHelper.MSG_SYNC_FUNC_MESSAGE = MSG_SYNC_FUNC_MESSAGE;
                    if (ROGRegSetting.IsEnableNormalLog())
                    {
                        string Path = this.GetRunningExePath("");
                        // The log file name carries the current hour, minute and second, so each
                        // start writes a separate file under the Log folder.
                        Logger.init(string.Format("ROGAndroidServiceLog_{0:00}{1:00}{2:00}", DateTime.Now.Hour, DateTime.Now.Minute, DateTime.Now.Second), Path + "\\Log");
                        Logger.enable(-1);
                        IsEnableLog = true;
                    }
                    // CPU and GPU helper setup runs off the UI thread. Wi-Fi Direct listening
                    // starts only in the completion handler, after both attempts are done.
                    BackgroundWorker worker = new BackgroundWorker();
                    worker.DoWork += new System.ComponentModel.DoWorkEventHandler(InitialLibrary_DoWork);
                    worker.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(InitialLibrary_RunWorkerCompleted);
                    worker.RunWorkerAsync();
                }
            }      
        }

        /// <summary>
        /// Raised on a thread-pool thread when the desktop process exits. It invokes the status
        /// handler on the UI thread with READER_STOP and false, which takes the close path.
        /// </summary>
        private void P_Exited(object sender, EventArgs e)
        {
            this.Dispatcher.Invoke(DispatcherDelegate, ConnectStatus.READER_STOP, false);
        }

        /// <summary>
        /// Each helper is kept only if Initialization(1) succeeds; otherwise it is left null, and
        /// the network helper later receives that null.
        /// </summary>
        private void InitialLibrary_DoWork(object sender, DoWorkEventArgs e)
        {
            if (g_ROGCPUMonitorHelper == null)
            {
                g_ROGCPUMonitorHelper = new ROGCPUMonitor();
                if (!g_ROGCPUMonitorHelper.Initialization(1))
                    g_ROGCPUMonitorHelper = null;
            }
            if (g_ROGGPUTuningControlHelper == null)
            {
                g_ROGGPUTuningControlHelper = new ROGGPUTuningControlHelper();
                if (!g_ROGGPUTuningControlHelper.Initialization(1))
                    g_ROGGPUTuningControlHelper = null;
            }

            if (g_ROGCPUMonitorHelper != null)
                Logger.log_info("Initial ROGCPUMonitorHelper - Success", GetType().Name, MethodBase.GetCurrentMethod().Name);
            else
                Logger.log_info("Initial ROGCPUMonitorHelper - Fail", GetType().Name, MethodBase.GetCurrentMethod().Name);

            if (g_ROGGPUTuningControlHelper != null)
                Logger.log_info("Initial ROGGPUTuningControlHelper - Success", GetType().Name, MethodBase.GetCurrentMethod().Name);
            else
                Logger.log_info("Initial ROGGPUTuningControlHelper - Fail", GetType().Name, MethodBase.GetCurrentMethod().Name);
        }

        /// <summary>
        /// Runs on the UI thread after the background setup. It creates the Wi-Fi Direct helper,
        /// attaches the shared status handler, and starts listening.
        /// </summary>
        private void InitialLibrary_RunWorkerCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
        {
            Logger.log_info("Begin - ", GetType().Name, MethodBase.GetCurrentMethod().Name);
            g_WifiDirectSocketHelper = new WifiDirectSocketHelper();
            DispatcherDelegate = new ConnecteionStatusDelegate(WifiDirectSocketHelper_g_ConnectionStatusEvent);
            g_WifiDirectSocketHelper.ConnectionStatusEvent += DispatcherDelegate;
            g_WifiDirectSocketHelper.Start();
            Logger.log_info("End -", GetType().Name, MethodBase.GetCurrentMethod().Name);
        }

        /// <summary>
        /// Points native DLL loading at the x64 or x86 subfolder matching the process bitness, and
        /// creates the debounce timer with its retry counter at 0.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            string Path = System.IO.Path.GetDirectoryName(Process.GetCurrentProcess().Modules[0].FileName);
            if (Environment.Is64BitProcess)
                Path += "\\x64";
            else
                Path += "\\x86";

            Kernel32.SetDllDirectory(Path);

            CollectionNotifyEventTimer = new DispatcherTimer();
            CollectionNotifyEventTimer.Tag = (int)0;
            CollectionNotifyEventTimer.Interval = new TimeSpan(0, 0, 0, 0, 500);
            CollectionNotifyEventTimer.Tick += new EventHandler(CollectionNotifyEventTimer_Tick);
            g_ConnectDevice = new TrustDevice();
        }
        /// <summary>
        /// Stops the network, CPU and turbo helpers if present and clears their references, so late
        /// callbacks see null.
        /// </summary>
        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (g_ROGGamingCenterHelper != null)
                g_ROGGamingCenterHelper.Stop();
            if (g_ROGCPUMonitorHelper != null)
                g_ROGCPUMonitorHelper.UnInitialization();
            if (g_TurboGearMonitorHelper != null)
                g_TurboGearMonitorHelper.Close();

            g_ROGCPUMonitorHelper = null;
            g_ROGGamingCenterHelper = null;
            g_TurboGearMonitorHelper = null;

            Logger.log_info("Windows Close ", GetType().Name, MethodBase.GetCurrentMethod().Name);
        }
        /// <summary>
        /// Window message hook. Every branch marks the message handled, and an exception is logged
        /// rather than thrown into the message loop.
        /// </summary>
        private IntPtr WndProc(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            try
            {
                if (msg == BriveriaAPIClass.WM_POWERBROADCAST)
                {
                    OnPowerBroadcast(wParam, lParam);
                    handled = true;
                }
                else if (msg == MSG_ATK_HOTKEY_NOTIFICATION_FROM_BIOS)
                {
                    // Only the codes 117 and 121 trigger a docking status refresh; other codes are
                    // ignored.
                    int DockingStatus = (Int32)wParam;
                    if (DockingStatus == 117 || DockingStatus == 121)
                        GetDockingStatus();
                    handled = true;
                }
                else if (msg == MSG__MARCOKEY_PROFILE_CHANGE_EVENT)
                {
                    if (g_ROGGamingCenterHelper != null)
                    {
                        // Profile changes are forwarded only for wParam 0 or 1, with lParam
                        // reinterpreted as an unsigned 32-bit value.
                        if ((Int32)wParam == 0 || (Int32)wParam == 1)
                            g_ROGGamingCenterHelper.MacroKeyProfileChangeEvent((UInt32)(Int32)lParam);
                    }
                    Logger.log_info(msg.ToString() + " : " + wParam.ToString() + " - " + lParam.ToString(), GetType().Name, MethodBase.GetCurrentMethod().Name);
                    handled = true;
                }
                else if (msg == DisableWinKeyControl.DisableWinKeyControlMessage)
                {
                    if (DisableWinKeyControl.DisableWinKeyEvent != null)
                        DisableWinKeyControl.DisableWinKeyEvent((int)wParam, (int)lParam);
                    Logger.log_info(msg.ToString() + " : " + wParam.ToString() + " - " + lParam.ToString(), GetType().Name, MethodBase.GetCurrentMethod().Name);
                    handled = true;
                }
                else if (msg == MSG_SYNC_FUNC_MESSAGE)
                {
                    // Only the low 8 bits of wParam, read as signed, select the function; for
                    // example 0x1FF becomes -1.
                    ROGSYNCFUNC SyncFunctionIndex = (ROGSYNCFUNC)((sbyte)(Int32)wParam);
                    if (SyncFunctionIndex == ROGSYNCFUNC.SYNCEXITFOUNC)
                    {
                        // On an exit request with a live connection, a DISCONNECTION command is
                        // sent and closing follows later through READER_STOP. With no connection
                        // the window closes at once.
                        IsCloseByDesktopUI = true;
                        if (g_ROGGamingCenterHelper != null)
                            g_ROGGamingCenterHelper.SendRequestCommand(new ROGNetworkCommand(ROG_GAMING_CENTER_COMMAND.DISCONNECTION,
                                DATATYPE.NONE, null));
                        else
                            Close();
                    }
                    else if(SyncFunctionIndex ==ROGSYNCFUNC.NOTIFICATIONFORACCEPT)
                    {
                        // The desktop's accept or reject answer arrives in lParam and is passed to
                        // the Wi-Fi Direct helper's pending request.
                        if (g_WifiDirectSocketHelper != null)
                            g_WifiDirectSocketHelper.SetConnectionRequest((Int32)lParam, false);
                    }
                    else if (SyncFunctionIndex == ROGSYNCFUNC.RECONNECTION)
                    {
                        if (g_ROGGamingCenterHelper != null)
                            g_ROGGamingCenterHelper.SendRequestCommand(new ROGNetworkCommand(ROG_GAMING_CENTER_COMMAND.CONTROLINFORPRIORITY,
                                DATATYPE.String, "Change"));
                    }
                    else
                    {
                        // Every other sync function is forwarded to the network helper with the
                        // raw lParam.
                        if (g_ROGGamingCenterHelper != null)
                            g_ROGGamingCenterHelper.SyncROGFunc(SyncFunctionIndex, lParam);
                    }

                    Logger.log_info(msg.ToString() + " : " + SyncFunctionIndex.ToString() + " - " + lParam.ToString(), GetType().Name, MethodBase.GetCurrentMethod().Name);
                    handled = true;
                }

            }
            catch (Exception e)
            {
                Logger.log_info(e.ToString(), GetType().Name, MethodBase.GetCurrentMethod().Name);
            }
            return IntPtr.Zero;

        }

        /// <summary>
        /// Status callback for the network helper; it marshals events onto the UI thread before
        /// running the shared status handler.
        /// </summary>
        private void Dispatcher_Function(ConnectStatus connectstatus, object connectresult)
        {
            this.Dispatcher.Invoke(DispatcherDelegate, connectstatus, connectresult);
        }

        /// <summary>
        /// Returns the text between the first '#' and the first '_', for example "X#AB12_Y" gives
        /// "AB12". Without a '#' the start becomes 0, so "ab_cd" gives "ab"; without a '_' it
        /// returns empty.
        /// </summary>
        public string CaptureMacAddress(string id)
        {
            var position_begin = id.IndexOf("#") + 1;
            var position_end = id.IndexOf("_");
            if (position_begin != -1 && position_end != -1 && position_begin < position_end)
            {
                return id.Substring(position_begin, position_end - position_begin);
            }

            return string.Empty;

        }

        /// <summary>
        /// Central state machine for connection events, all running on the UI thread. Each case
        /// writes ConnectStatus to the registry and may notify the desktop; every case appends to
        /// one log line written at the end.
        /// </summary>
        private void WifiDirectSocketHelper_g_ConnectionStatusEvent(ConnectStatus connectstatus, object connectresult)
        {
            string LogFunction = connectstatus.ToString() + " - ";
            switch (connectstatus)
            {
                case ConnectStatus.CONNECT_ADVERTISE:
                    {
                        Windows.Devices.WiFiDirect.WiFiDirectAdvertisementPublisherStatusChangedEventArgs AdvertiseStatus
                            = connectresult as Windows.Devices.WiFiDirect.WiFiDirectAdvertisementPublisherStatusChangedEventArgs;
                        LogFunction += (AdvertiseStatus.Status.ToString() + " - " + AdvertiseStatus.Error.ToString());
                        ROGRegSetting.ConnectStatus = (int)DispatcherConnectionStatus.WAITFORCONNECTION;
                    }
                    break;
                case ConnectStatus.CONNECT_REQUESTED:
                    {
                        string MacAddress;
                        var ConnectDevice = connectresult as Windows.Devices.WiFiDirect.WiFiDirectConnectionRequest;
                        // Records the requesting device and publishes its name and address to the
                        // registry before deciding whether to accept.
                        g_ConnectDevice.DeviceName = ConnectDevice.DeviceInformation.Name;

                        MacAddress = CaptureMacAddress(ConnectDevice.DeviceInformation.Id);
                        g_ConnectDevice.DeviceMacAddress = MacAddress;

                        LogFunction += "Request Device Name - " + g_ConnectDevice.DeviceName;
                        LogFunction += (" - Request Device id - " + g_ConnectDevice.DeviceMacAddress);
                        ROGRegSetting.MacAddress = g_ConnectDevice.DeviceMacAddress;
                        ROGRegSetting.DeviceName = g_ConnectDevice.DeviceName;
                        ROGRegSetting.ConnectStatus = (int)DispatcherConnectionStatus.WAITFORCONNECTION;
                        // A device already in the trust list is accepted directly with code 2.
                        // Otherwise the desktop is asked, and its answer comes back through the
                        // NOTIFICATIONFORACCEPT branch of WndProc.
                        if (FindThisDeviceIsTrustDevice(MacAddress, g_ConnectDevice.DeviceName))
                            g_WifiDirectSocketHelper.SetConnectionRequest(2, true);
                        else
                            InitializationHelper.AsyncROGGaminCenterStatus(MSG_SYNC_FUNC_MESSAGE, ROGSYNCFUNC.NOTIFICATIONFORACCEPT, 0);
                    }
                    break;
                case ConnectStatus.CONNECT_RUNNING:
                    {
                        // A non-null endpoint list is only logged. A null list means the link did
                        // not come up, so the desktop is told the service is ready to launch and
                        // the window closes.
                        var epairs = connectresult as IReadOnlyList<EndpointPair>;
                        if (epairs != null)
                        {
                            if (IsEnableLog)
                            {
                                foreach (var item in epairs)
                                {
                                    Logger.log_info("Local Host Name - " + item.LocalHostName, GetType().Name, MethodBase.GetCurrentMethod().Name);
                                    Logger.log_info("Local Service Name - " + item.LocalServiceName, GetType().Name, MethodBase.GetCurrentMethod().Name);
                                    Logger.log_info("Remote Host Name - " + item.RemoteHostName, GetType().Name, MethodBase.GetCurrentMethod().Name);
                                    Logger.log_info("Remote Service Name - " + item.RemoteServiceName, GetType().Name, MethodBase.GetCurrentMethod().Name);
                                }
                            }
                        }
                        else
                        {
                            ROGRegSetting.ConnectStatus = (int)DispatcherConnectionStatus.READYTOLAUNCH;

                            g_ConnectDevice.DeviceName = null;
                            g_ConnectDevice.DeviceMacAddress = null;
                            InitializationHelper.AsyncROGGaminCenterStatus(MSG_SYNC_FUNC_MESSAGE, ROGSYNCFUNC.SYNCEXITFOUNC, (int)DispatcherConnectionStatus.READYTOLAUNCH);
                            LogFunction += "EndpointPair is null 1";
                            Close();
                        }
                    }
                    break;
                case ConnectStatus.CONNECT_LISTENER:
                    {
                        var WifiDirectDevice = connectresult as Windows.Devices.WiFiDirect.WiFiDirectDevice;
                        if (WifiDirectDevice != null)
                            LogFunction += WifiDirectDevice.DeviceId + "-" + WifiDirectDevice.ConnectionStatus.ToString();
                        else
                            LogFunction += "Not Find Wifi Direct Device!";
                    }
                    break;
                case ConnectStatus.CONNECT_STOP:
                    {
                        // connectresult is unboxed directly, so this case expects a
                        // Windows.Foundation.AsyncStatus value.
                        var result = (Windows.Foundation.AsyncStatus)connectresult;
                        LogFunction += result.ToString();
                    }
                    break;
                case ConnectStatus.CONNECT_SUCCESS:
                    {
                        var socket = connectresult as StreamSocket;
                        if (socket != null)
                        {
                            // Once a socket exists, advertising stops and the message
                            // registrations are made. Only then can power, docking and turbo
                            // events reach the timer.
                            if (g_WifiDirectSocketHelper != null)
                                g_WifiDirectSocketHelper.StopAdvertisementPublisher();

                            RegisterForNotifications();
                            g_ROGGamingCenterHelper = new ROGGamingCenterNetworkHelper(g_ROGCPUMonitorHelper, g_ROGGPUTuningControlHelper, socket);
                            g_ROGGamingCenterHelper.SetSyncFuncMessge = MSG_SYNC_FUNC_MESSAGE;
                            g_ROGGamingCenterHelper.ConnectionStatusEvent += new ConnecteionStatusDelegate(Dispatcher_Function);
                            // The desktop process exit watch is removed, because connection loss
                            // is now reported through the network helper's READER_STOP.
                            if (ROGGamingCenterProcess != null)
                            {
                                ROGGamingCenterProcess.EnableRaisingEvents = false;
                                ROGGamingCenterProcess.Exited -= new EventHandler(P_Exited);
                            }
                        }

                        if (g_ROGGamingCenterHelper != null)
                        {
                            // A trusted link is reported as RUNNING, and a device not yet stored
                            // is added to the trust list. An untrusted link is reported as
                            // STOPSERVICE.
                            if(g_WifiDirectSocketHelper.IsTrustDevice)
                            {
                                ROGRegSetting.ConnectStatus = (int)DispatcherConnectionStatus.RUNNING;
                                InitializationHelper.AsyncROGGaminCenterStatus(MSG_SYNC_FUNC_MESSAGE, ROGSYNCFUNC.SYNCEXITFOUNC, (int)DispatcherConnectionStatus.RUNNING);
                                if (!g_WifiDirectSocketHelper.IsExistDevice)
                                    SaveTheDeviceAsTrustDevice();
                            }
                            else
                            {
                                ROGRegSetting.ConnectStatus = (int)DispatcherConnectionStatus.STOPSERVICE;
                                InitializationHelper.AsyncROGGaminCenterStatus(MSG_SYNC_FUNC_MESSAGE, ROGSYNCFUNC.SYNCEXITFOUNC, (int)DispatcherConnectionStatus.STOPSERVICE);
                            }
                            LogFunction += ("Initialization ROGGamingCenterNeworkHelper is successful. - Is TrustDeivce : " + g_WifiDirectSocketHelper.IsTrustDevice.ToString());
                        }
                        else
                        {
                            ROGRegSetting.ConnectStatus = (int)DispatcherConnectionStatus.READYTOLAUNCH;
                            InitializationHelper.AsyncROGGaminCenterStatus(MSG_SYNC_FUNC_MESSAGE, ROGSYNCFUNC.SYNCEXITFOUNC, (int)DispatcherConnectionStatus.READYTOLAUNCH);
                            Close();
                            LogFunction += "Initialization ROGGamingCenterNeworkHelper is fail.";
                        }
                    }
                        break;
                case ConnectStatus.READER_STOP:
                    {
                        // An unexpected drop (true result, not requested by the desktop) tears
                        // down the network helper and starts a fresh Wi-Fi Direct helper with the
                        // same handler. Any other stop closes the window.
                        if ((bool)connectresult && !IsCloseByDesktopUI)
                        {
                            ROGRegSetting.ConnectStatus = (int)DispatcherConnectionStatus.WAITFORCONNECTION;

                            g_ConnectDevice.DeviceName = null;
                            g_ConnectDevice.DeviceMacAddress = null;
                            g_ROGGamingCenterHelper.Stop();
                            g_ROGGamingCenterHelper = null;

                            g_WifiDirectSocketHelper = null;

                            g_WifiDirectSocketHelper = new WifiDirectSocketHelper();
                            g_WifiDirectSocketHelper.ConnectionStatusEvent += DispatcherDelegate;
                            g_WifiDirectSocketHelper.Start();

                            InitializationHelper.AsyncROGGaminCenterStatus(MSG_SYNC_FUNC_MESSAGE, ROGSYNCFUNC.SYNCEXITFOUNC, (int)DispatcherConnectionStatus.WAITFORCONNECTION);
                            LogFunction += "Reinistialization";
                        }
                        else
                        {
                            ROGRegSetting.ConnectStatus = (int)DispatcherConnectionStatus.READYTOLAUNCH;
                            InitializationHelper.AsyncROGGaminCenterStatus(MSG_SYNC_FUNC_MESSAGE, ROGSYNCFUNC.SYNCEXITFOUNC, (int)DispatcherConnectionStatus.READYTOLAUNCH);
                            Close();
                            Logger.log_info(LogFunction + " Close Andriod Service ", GetType().Name, MethodBase.GetCurrentMethod().Name);
                        }
                    }
                    break;
            }
            Logger.log_info(LogFunction, GetType().Name, MethodBase.GetCurrentMethod().Name);
        }

        /// <summary>
        /// Walks the stored trust list by setting SelectedElementIndex and compares addresses with
        /// exact string equality. On a match with a changed name, it stores the new name and saves
        /// the file encrypted.
        /// </summary>
        private bool FindThisDeviceIsTrustDevice(string MacAddress, string DeviceName)
        {
            Logger.log_info("Begin - ", GetType().Name, MethodBase.GetCurrentMethod().Name);
            bool bRetVal = false;
            TrustDeviceConfigure trustDevice = new TrustDeviceConfigure(System.IO.Path.GetDirectoryName(Process.GetCurrentProcess().MainModule.FileName), false);
            for (int i = 0; i < trustDevice.Count; ++i)
            {
                trustDevice.SelectedElementIndex = i;
                if(MacAddress == trustDevice.MacAddress)
                {
                    if(trustDevice.DeviceName != DeviceName)
                    {
                        trustDevice.DeviceName = DeviceName;
                        trustDevice.SaveConfigureFileWithEncrypt();
                    }
                    bRetVal = true;
                    break;
                }    
            }
            trustDevice = null;
            Logger.log_info("End - bRetVal " + bRetVal.ToString(), GetType().Name, MethodBase.GetCurrentMethod().Name);

            return bRetVal;
        }

        /// <summary>
        /// Adds a new trust-list entry keyed by "_" plus a new GUID and fills it with the current
        /// device's name and address. It skips saving when the address is empty or AddElement
        /// returns a negative value.
        /// </summary>
        private void SaveTheDeviceAsTrustDevice()
        {
            Logger.log_info(string.Format("Begin {0} - {1}", g_ConnectDevice.DeviceMacAddress, g_ConnectDevice.DeviceName), GetType().Name, MethodBase.GetCurrentMethod().Name);
            if(!string.IsNullOrEmpty(g_ConnectDevice.DeviceMacAddress))
            {
                TrustDeviceConfigure trustDevice = new TrustDeviceConfigure(System.IO.Path.GetDirectoryName(Process.GetCurrentProcess().MainModule.FileName), true);
                int ret = trustDevice.AddElement("_" + System.Guid.NewGuid().ToString(), true);
                if(!(ret < 0))
                {
                    trustDevice.DeviceName = g_ConnectDevice.DeviceName;
                    trustDevice.MacAddress = g_ConnectDevice.DeviceMacAddress;
                    trustDevice.SaveConfigureFileWithEncrypt();
                }
                trustDevice = null;
            }
            Logger.log_info("End - ", GetType().Name, MethodBase.GetCurrentMethod().Name);
        }
    }
}
