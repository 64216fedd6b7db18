// Stand-in for the vendor's NativeGamingCenterHelper.dll (touchpad HID switch, process and tray lists, closing Metro and
// tray applications, large icons, memory clean-up), which is not in this repository; its P/Invoke declarations
// (ValraRenLibrary/ROGHelper/GamingCenterHelper.Native.cs) are built instead with -p:VendorNativeHelper=true. Like the one
// touchpad of the machine, it keeps the touchpad state where both programs see it: in the registry, HKLM SOFTWARE\BRIVERIA\
// ROG Stand-ins\TouchPad (64-bit view), read on each status and written on each set (enabled when absent). The desktop list
// holds the running processes that have a main window, in the DLL's list layout; it sees no tray icon, no Metro application
// and no large icon (callers fall back to the associated icon). The clean-up empties the working set of every process it
// may open; the used memory is the machine's physical memory in use.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.InteropServices;
using BriveriaWin32API;
using Microsoft.Win32;

namespace ValraRenLibrary.ELVAVELFreeUpMemory
{
    public static partial class GamingCenterHelper
    {
        private const string g_strTouchPadPath = @"SOFTWARE\BRIVERIA\ROG Stand-ins\TouchPad";
        private const uint PROCESS_SET_QUOTA = 0x0100;
        private const uint PROCESS_QUERY_LIMITED_INFORMATION = 0x1000;

        [DllImport("kernel32.dll", SetLastError = true)]
        private static extern IntPtr OpenProcess(uint dwDesiredAccess, bool bInheritHandle, int dwProcessId);

        [DllImport("kernel32.dll", SetLastError = true)]
        private static extern bool CloseHandle(IntPtr hObject);

        [DllImport("psapi.dll", SetLastError = true)]
        private static extern bool EmptyWorkingSet(IntPtr hProcess);

        public static bool TouchPadInitialDLL()
        {
            return true;
        }

        public static bool TouchPadReleaseDLL()
        {
            return true;
        }

        public static TOUCH_PAD_CONTROL TouchPadControl(TOUCH_PAD_CONTROL Command)
        {
            TOUCH_PAD_CONTROL status = TOUCH_PAD_CONTROL.ENABLE;
            try
            {
                using (RegistryKey regBase = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64))
                {
                    using (RegistryKey regSubKey = regBase.OpenSubKey(g_strTouchPadPath))
                    {
                        if (regSubKey != null && Convert.ToInt32(regSubKey.GetValue("Status", 1)) == 0)
                            status = TOUCH_PAD_CONTROL.DISABLE;
                    }
                    if (Command == TOUCH_PAD_CONTROL.STATUS)
                        return status;
                    TOUCH_PAD_CONTROL newStatus = (Command == TOUCH_PAD_CONTROL.DOTCHANG)
                        ? ((status == TOUCH_PAD_CONTROL.ENABLE) ? TOUCH_PAD_CONTROL.DISABLE : TOUCH_PAD_CONTROL.ENABLE)
                        : Command;
                    using (RegistryKey regSubKey = regBase.CreateSubKey(g_strTouchPadPath))
                    {
                        regSubKey.SetValue("Status", (int)newStatus, RegistryValueKind.DWord);
                    }
                    status = newStatus;
                }
            }
            catch (Exception)
            {
            }
            return status;
        }

        public static int FindProcessOfDesktopApp(ref IntPtr pppDesktopProcessInformationList)
        {
            List<DesktopProcessInformation> list = new List<DesktopProcessInformation>();
            foreach (Process process in Process.GetProcesses())
            {
                try
                {
                    if (process.MainWindowHandle == IntPtr.Zero)
                        continue;
                    DesktopProcessInformation information = new DesktopProcessInformation();
                    information.BaseInformation.ProcessID = (uint)process.Id;
                    information.BaseInformation.WindowTitle = process.MainWindowTitle;
                    information.BaseInformation.FileFullPath = process.MainModule.FileName;
                    information.BaseInformation.Description = process.MainModule.FileVersionInfo.FileDescription;
                    list.Add(information);
                }
                catch (Exception)
                {
                }
            }
            return ToNativeList(list, ref pppDesktopProcessInformationList);
        }

        public static int FindProcessOfTrayApp(ref IntPtr pppDesktopProcessInformationList)
        {
            return ToNativeList(new List<DesktopProcessInformation>(), ref pppDesktopProcessInformationList);
        }

        public static int FindProcessOfMetroApp(ref IntPtr ppptMetroProcessInformationList)
        {
            return ToNativeList(new List<MetroProcessInformation>(), ref ppptMetroProcessInformationList);
        }

        public static int FreeProcessListOfDesktopApp(IntPtr pppDesktopProcessInformationList, int ListCount)
        {
            FreeNativeList<DesktopProcessInformation>(pppDesktopProcessInformationList, ListCount);
            return 0;
        }

        public static void FreeProcessListOfMetroApp(IntPtr ppptMetroProcessInformationList, int ListCount)
        {
            FreeNativeList<MetroProcessInformation>(ppptMetroProcessInformationList, ListCount);
        }

        public static void CloseMetroApplications(IntPtr m_pMetroProcessist, int m_NumberOfProcess)
        {
        }

        static void CloseTrayIconWindow(IntPtr m_pTrayIconList, int m_NumberOfProcess)
        {
        }

        static UInt32 GetLargeIconFromExe(string FileFullPath, ref IntPtr IconHandle)
        {
            IconHandle = IntPtr.Zero;
            return 0;
        }

        static UInt32 DestoryLargeIcon(IntPtr IconHandle)
        {
            return 0;
        }

        public static void CleanWorkingSet(UInt32 m_WithoutProcessID = 0)
        {
            foreach (Process process in Process.GetProcesses())
            {
                if (process.Id == m_WithoutProcessID)
                    continue;
                IntPtr handle = OpenProcess(PROCESS_QUERY_LIMITED_INFORMATION | PROCESS_SET_QUOTA, false, process.Id);
                if (handle == IntPtr.Zero)
                    continue;
                EmptyWorkingSet(handle);
                CloseHandle(handle);
            }
        }

        /// <summary>
        /// Used physical memory, in MB
        /// </summary>
        public static void GetUsedMemorySize(ref UInt32 m_UsedMemorySize)
        {
            MEMORYSTATUSEX memory = new MEMORYSTATUSEX();
            memory.dwLength = (uint)Marshal.SizeOf(typeof(MEMORYSTATUSEX));
            if (Kernel32.GlobalMemoryStatusEx(ref memory))
                m_UsedMemorySize = (UInt32)((memory.ullTotalPhys - memory.ullAvailPhys) / (1024 * 1024));
        }

        private static int ToNativeList<T>(List<T> list, ref IntPtr nativeList)
        {
            nativeList = (list.Count == 0) ? IntPtr.Zero : Marshal.AllocHGlobal(IntPtr.Size * list.Count);
            for (int i = 0; i < list.Count; i++)
            {
                IntPtr item = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(T)));
                Marshal.StructureToPtr(list[i], item, false);
                Marshal.WriteIntPtr(nativeList, IntPtr.Size * i, item);
            }
            return list.Count;
        }

        private static void FreeNativeList<T>(IntPtr nativeList, int count)
        {
            if (nativeList == IntPtr.Zero)
                return;
            for (int i = 0; i < count; i++)
            {
                IntPtr item = Marshal.ReadIntPtr(nativeList, IntPtr.Size * i);
                Marshal.DestroyStructure(item, typeof(T));
                Marshal.FreeHGlobal(item);
            }
            Marshal.FreeHGlobal(nativeList);
        }
    }
}
