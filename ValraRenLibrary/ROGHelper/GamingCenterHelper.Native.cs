using System;
using System.Runtime.InteropServices;

namespace ValraRenLibrary.ELVAVELFreeUpMemory
{
    public static partial class GamingCenterHelper
    {
        #region Wraped API of BRIVERIA HID

        [DllImport("NativeGamingCenterHelper.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        public static extern bool TouchPadInitialDLL();

        [DllImport("NativeGamingCenterHelper.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        public static extern bool TouchPadReleaseDLL();

        [DllImport("NativeGamingCenterHelper.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        public static extern TOUCH_PAD_CONTROL TouchPadControl(TOUCH_PAD_CONTROL Command);
        #endregion Wraped API of BRIVERIA HID

        #region Wraped API for close Metro Application
        [DllImport("NativeGamingCenterHelper.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        public static extern void CloseMetroApplications(IntPtr m_pMetroProcessist, int m_NumberOfProcess);

        [DllImport("NativeGamingCenterHelper.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        public static extern int FindProcessOfMetroApp(ref IntPtr ppptMetroProcessInformationList);

        [DllImport("NativeGamingCenterHelper.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        public static extern void FreeProcessListOfMetroApp(IntPtr ppptMetroProcessInformationList, int ListCount);
        #endregion Wraped API for close Metro Application

        #region Wraped API of Get large icon for executable file(*.exe/*.dll)
        [DllImport("NativeGamingCenterHelper.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        static extern UInt32 GetLargeIconFromExe(string FileFullPath, ref IntPtr IconHandle);

        [DllImport("NativeGamingCenterHelper.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        static extern UInt32 DestoryLargeIcon(IntPtr IconHandle);
        #endregion Wraped API of Get large icon for executable file(*.exe/*.dll)


        [DllImport("NativeGamingCenterHelper.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        public static extern int FindProcessOfDesktopApp(ref IntPtr pppDesktopProcessInformationList);

        [DllImport("NativeGamingCenterHelper.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        public static extern int FindProcessOfTrayApp(ref IntPtr pppDesktopProcessInformationList);

        [DllImport("NativeGamingCenterHelper.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        public static extern int FindProcessOfTaskBarApp(ref IntPtr pppDesktopProcessInformationList);

        [DllImport("NativeGamingCenterHelper.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        public static extern int FreeProcessListOfDesktopApp(IntPtr pppDesktopProcessInformationList, int ListCount);
        
        [DllImport("NativeGamingCenterHelper.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        public static extern void CleanWorkingSet(UInt32 m_WithoutProcessID = 0);

        [DllImport("NativeGamingCenterHelper.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        public static extern void GetUsedMemorySize([In, Out] ref UInt32 m_UsedMemorySize);
        
        [DllImport("NativeGamingCenterHelper.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        public static extern IntPtr GetIconFromExeByAPI(string FileName);

        [DllImport("NativeGamingCenterHelper.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        public static extern IntPtr TestFunction(string FileName);

        [DllImport("NativeGamingCenterHelper.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        public static extern IntPtr TestFunction2(IntPtr m_pVoid);    

        [DllImport("NativeGamingCenterHelper.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        static extern void CloseTrayIconWindow(IntPtr m_pTrayIconList, int m_NumberOfProcess);




        [DllImport("NativeGamingCenterHelper.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        public static extern IntPtr InstallHook(IntPtr WindowHandle);

        [DllImport("NativeGamingCenterHelper.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        public static extern bool RemoveHook(IntPtr m_hhok);

        [DllImport("NativeGamingCenterHelper.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        public static extern bool IsEnableWinKey();

        [DllImport("NativeGamingCenterHelper.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        public static extern void SetWinKeyStatus(bool m_IsEnableWinKey);


        [DllImport("NativeGamingCenterHelper.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        public static extern bool StandardRunProcessByShellWindow(string m_RunProcessFullPath, string m_RunProcessCommandLine);

        [DllImport("NativeGamingCenterHelper.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        public static extern void ReStartShellWindow();


        [DllImport("NativeGamingCenterHelper.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        public static extern bool IsEnableScreenPrinter();

        [DllImport("NativeGamingCenterHelper.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        public static extern void SetScreenPrinterStatus(bool m_IsEnableScreenPrinter);    

    }
}
