using System;
using System.Threading;
using BriveriaWin32API;
using ValraRenLibrary.ROGRegistry;

namespace ValraRen.ROGHelper.MonitorInformation
{
    /// <summary>
    /// Watches the Gaming Center registry key and reports the real TurboGear mode when it changes
    /// </summary>
    public class TurboGearMonitorHelper
    {
        private const int REG_NOTIFY_CHANGE_LAST_SET = 0x4;
        private readonly Action<int> g_ModeChangedEvent;
        private readonly AutoResetEvent g_Notify = new AutoResetEvent(false);
        private volatile bool g_IsWatching = true;
        private IntPtr g_RegistryKey = IntPtr.Zero;

        public TurboGearMonitorHelper(Action<int> ModeChangedEvent)
        {
            g_ModeChangedEvent = ModeChangedEvent;
            Thread watchThread = new Thread(WatchThread);
            watchThread.IsBackground = true;
            watchThread.Start();
        }

        private void WatchThread()
        {
            try
            {
                if (Advapi32.RegOpenKeyEx(Advapi32.HKEY_LOCAL_MACHINE, @"SOFTWARE\BRIVERIA\ROG Gaming Center", 0, Advapi32.KEY_NOTIFY | Advapi32.KEY_QUERY_VALUE | 0x0200u, out g_RegistryKey) != 0)
                    return;
                int lastMode = ROGRegSetting.GetRealTurboGearMode();
                while (g_IsWatching && Advapi32.RegNotifyChangeKeyValue(g_RegistryKey, false, REG_NOTIFY_CHANGE_LAST_SET, g_Notify.SafeWaitHandle, true) == 0)
                {
                    g_Notify.WaitOne();
                    int mode = ROGRegSetting.GetRealTurboGearMode();
                    if (g_IsWatching && mode != lastMode && g_ModeChangedEvent != null)
                        g_ModeChangedEvent(mode);
                    lastMode = mode;
                }
            }
            catch (Exception)
            {
            }
            finally
            {
                if (g_RegistryKey != IntPtr.Zero)
                    Win32Api.RegCloseKey(g_RegistryKey);
            }
        }

        public void Close()
        {
            g_IsWatching = false;
            g_Notify.Set();
        }
    }
}
