/*
 * Wraps calls into ICEsoundAPIDLL behind a handle obtained from Initializtion, and watches a
 * registry key for changes on a background thread. Initializtion must succeed first. Every getter
 * and setter checks the stored handle and, when it is zero, returns a fixed fallback or false
 * without calling the library. SetupCallback starts the registry monitor with the given handler
 * and then registers the same handler with the library, so the handler can be invoked from both
 * sources. Close, which the finalizer also runs, tells the monitor loop to stop, ends the library
 * callback, uninitializes the library and zeroes the handle.
 */
using System;
using System.Threading;
using Microsoft.Win32;

namespace ValraRenLibrary
{
    public class ICEPowerDLLHelper
    {
        public delegate void RegistryChangeNotifyHandle(int SoundMode);

        public ICEPowerDLLHelper()
        {
        }

        /// <summary>
        /// Runs Close on the finalizer thread when the object is collected.
        /// </summary>
        ~ICEPowerDLLHelper()
        {
            Close();
        }

        public bool Initializtion()
        {
            bool Result = true;
            g_ICEPowerDllHandle = ICEsoundAPIDLL.Initialize();
            // Any nonzero handle counts as success; every wrapper below relies on it.
            Result = (g_ICEPowerDllHandle != IntPtr.Zero);
            return Result;
        }

        public ICEsoundOutputPath GetOutputPath()
        {
            if (g_ICEPowerDllHandle != IntPtr.Zero)
            {
                return (ICEsoundOutputPath)ICEsoundAPIDLL.GetOutputPath();
            }
            return ICEsoundOutputPath.ICESOUND_OUTPUT_SPEAKER;
        }

        public ICEsoundOutputNormalMode GetOutputNormalModeForPath(ICEsoundOutputPath SepcifyOutputPath)
        {
            if (g_ICEPowerDllHandle != IntPtr.Zero)
            {
                // The library's result is cast to the normal-mode enum, so the numeric value
                // carries over unchanged.
                return (ICEsoundOutputNormalMode)ICEsoundAPIDLL.GetOutputModeForPath(SepcifyOutputPath);
            }
            return ICEsoundOutputNormalMode.AW_MODE_OFF;
        }

        public ICEsoundOutputROGMode GetOutputROGModeForPath(ICEsoundOutputPath SepcifyOutputPath)
        {
            if (g_ICEPowerDllHandle != IntPtr.Zero)
            {
                return ICEsoundAPIDLL.GetOutputModeForPath(SepcifyOutputPath);
            }
            return ICEsoundOutputROGMode.AW_ROG_MODE_OFF;
        }

        public ICEsoundOutputROGMode GetOutputROGMode()
        {
            // Queries the current output path, then that path's mode; without a handle both
            // fallbacks apply, giving AW_ROG_MODE_OFF.
            return GetOutputROGModeForPath(GetOutputPath());
        }

        public ICEsoundOutputROGMode GetOutputELVAVELMode()
        {
            return GetOutputROGMode();
        }

        public bool SetOutputMode(ICEsoundOutputROGMode SetROGMode)
        {
            if (g_ICEPowerDllHandle != IntPtr.Zero)
            {
                return ICEsoundAPIDLL.SetOutputMode(SetROGMode);
            }
            return false;
        }

        public bool SetOutputMode(ICEsoundOutputNormalMode SetNormalMode)
        {
            if (g_ICEPowerDllHandle != IntPtr.Zero)
            {
                return ICEsoundAPIDLL.SetOutputMode(SetNormalMode);
            }
            return false;
        }

        public bool TriggerAPOReload()
        {
            if (g_ICEPowerDllHandle != IntPtr.Zero)
            {
                return ICEsoundAPIDLL.TriggerAPOReload();
            }
            return false;
        }

        public bool SetAutoTriggerAPO(Boolean IsAutoTriggerAPO)
        {
            if (g_ICEPowerDllHandle != IntPtr.Zero)
            {
                return ICEsoundAPIDLL.SetAutoTriggerAPO(IsAutoTriggerAPO);
            }
            return false;
        }

        public bool SetupCallback(ICEsoundChangeEventHandle ICEsoundChangeEvent)
        {
            if (g_ICEPowerDllHandle != IntPtr.Zero)
            {
                // The monitor thread starts before the library call, so it runs even when
                // SetupCallback returns false. Each call starts another thread and replaces the
                // stored handler, which all threads share.
                RegistryChangeNotify(ICEsoundChangeEvent);
                return ICEsoundAPIDLL.SetupCallback(ICEsoundChangeEvent);
            }
            return false;
        }

        public static bool IsInstalled()
        {
            return (System.IO.File.Exists(g_InstalledPath));
        }

        public bool LaunchApplication()
        {
            bool Result = false;
            try
            {
                // Process.Start throws when the file cannot be started, and the catch turns that
                // into false; the process object is not kept.
                var process = System.Diagnostics.Process.Start(g_InstalledPath);
                Result = true;
            }
            catch (Exception)
            {

            }
            return Result;
        }

        public void RegistryChangeNotify(ICEsoundChangeEventHandle ICEsoundChangeEvent)
        {
            g_ICEsoundChangeEvent = ICEsoundChangeEvent;
            _thread = new Thread(new ThreadStart(MonitorThread));
            // A background thread does not keep the process alive at exit.
            _thread.IsBackground = true;
            _thread.Start();
        }

        void MonitorThread()
        {
            try
            {
                Int32 Result = 0;
                // Opens the key under HKEY_LOCAL_MACHINE with query, write and notify rights among
                // others. On failure the handle is reset to zero and the thread ends without
                // watching.
                Result = BriveriaWin32API.Advapi32.RegOpenKeyEx(BriveriaWin32API.Advapi32.HKEY_LOCAL_MACHINE, g_strSoundModePath, 0, 0x20000u | BriveriaWin32API.Advapi32.KEY_QUERY_VALUE | BriveriaWin32API.Advapi32.KEY_WRITE | BriveriaWin32API.Advapi32.KEY_NOTIFY | 0x100u, out g_RootRegKey);
                if (Result != 0)
                {
                    g_RootRegKey = IntPtr.Zero;
                    return;
                }

                // The one auto-reset event is both the notification target and the stop signal
                // that Close sets.
                _eventNotify = new AutoResetEvent(false);
                WaitHandle[] waitHandles = new WaitHandle[] { _eventNotify };
                IsStartWatch = true;
                while (IsStartWatch)
                {
                    // A notification fires once, so it is re-armed on every pass over the whole
                    // subtree, asynchronously. The call returns at once, and the wait below blocks
                    // until the key changes or Close sets the event.
                    Result = BriveriaWin32API.Advapi32.RegNotifyChangeKeyValue(g_RootRegKey, true, 15, _eventNotify.SafeWaitHandle, true);
                    if (Result == 0)//Success
                    {
                        int n = WaitHandle.WaitAny(waitHandles);
                        if (n == 0)
                        {
                            if (g_ICEsoundChangeEvent != null)
                            {
                                // The handler always gets 0 and is not told what changed. A
                                // wake-up from Close also reaches this call once before the loop
                                // test ends the loop.
                                g_ICEsoundChangeEvent(0);
                            }
                        }
                    }
                }
            }
            finally
            {
                // Runs on normal exit, on a failed open or on an exception, so Close afterwards
                // finds no thread to signal.
                _thread = null;
                _eventNotify = null;
            }
        }

        public void Close()
        {
            if (_thread != null)
            {
                // Only a live thread is signalled. Clearing the flag ends the loop after the
                // current wake-up, and setting the event makes that wake-up happen.
                if (_thread.IsAlive)
                {
                    IsStartWatch = false;
                    if (_eventNotify != null)
                    {
                        _eventNotify.Set();
                    }
                }
            }
            if (g_ICEPowerDllHandle != IntPtr.Zero)
            {
                // Zeroing the handle afterwards sends every wrapper to its fallback and makes a
                // second Close, such as the finalizer's, skip these calls.
                ICEsoundAPIDLL.EndCallback();
                ICEsoundAPIDLL.UnInitialize();
            }
            _thread = null;
            g_ICEPowerDllHandle = IntPtr.Zero;
        }

        /// <summary>
        /// Public and static, so it can be reassigned; IsInstalled and LaunchApplication read it at
        /// the time they are called.
        /// </summary>
        public static string g_InstalledPath = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86) + "\\ICEpower\\AudioWizard\\AudioWizard.exe";
        static string g_strSoundModePath = "SOFTWARE\\ICEpower\\ICEsound\\Parameters";
        IntPtr g_ICEPowerDllHandle = IntPtr.Zero;

        ManualResetEvent _eventTerminate = new ManualResetEvent(false);
        AutoResetEvent _eventNotify;
        Thread _thread;
        /// <summary>
        /// Set by the monitor thread before its loop and cleared by Close on the caller's thread.
        /// </summary>
        private Boolean IsStartWatch = false;
        ICEsoundChangeEventHandle g_ICEsoundChangeEvent;
        IntPtr g_RootRegKey = IntPtr.Zero;
    }
}
