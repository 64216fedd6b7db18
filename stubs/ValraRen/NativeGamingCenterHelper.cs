// Stand-in for the vendor's NativeGamingCenterHelper.dll (touchpad HID switch, process and tray lists, closing Metro and
// tray applications, large icons, memory clean-up), which cannot be had here; its P/Invoke declarations are in
// ValraRenLibrary/ROGHelper/GamingCenterHelper.Native.cs, left out of the build. The touchpad state is kept in memory;
// the desktop list holds the running processes that have a main window; this stand-in sees no tray icon and no Metro
// application, and no large icon (callers fall back to the associated icon); the used memory is the machine's memory load.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.InteropServices;

namespace ValraRenLibrary.ELVAVELFreeUpMemory
{
    public static partial class GamingCenterHelper
    {
        private static TOUCH_PAD_CONTROL g_TouchPadStatus = TOUCH_PAD_CONTROL.ENABLE;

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
            if (Command == TOUCH_PAD_CONTROL.ENABLE || Command == TOUCH_PAD_CONTROL.DISABLE)
                g_TouchPadStatus = Command;
            else if (Command == TOUCH_PAD_CONTROL.DOTCHANG)
                g_TouchPadStatus = (g_TouchPadStatus == TOUCH_PAD_CONTROL.ENABLE) ? TOUCH_PAD_CONTROL.DISABLE : TOUCH_PAD_CONTROL.ENABLE;
            return g_TouchPadStatus;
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
            GC.Collect();
            GC.WaitForPendingFinalizers();
        }

        /// <summary>
        /// Used physical memory, in MB
        /// </summary>
        public static void GetUsedMemorySize(ref UInt32 m_UsedMemorySize)
        {
            m_UsedMemorySize = (UInt32)(GC.GetGCMemoryInfo().MemoryLoadBytes / (1024 * 1024));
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
