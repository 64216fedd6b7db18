using System;
using System.Runtime.InteropServices;
using System.Text;
using Microsoft.Win32;
using Microsoft.Win32.SafeHandles;

namespace BriveriaWin32API
{
    public static class User32
    {
        public const int DEVICE_NOTIFY_WINDOW_HANDLE = 0;
        public static Guid GUID_ACDC_POWER_SOURCE = new Guid("5D3E9A59-E9D5-4B00-A6BD-FF34FF516548");

        [DllImport("user32.dll", EntryPoint = "FindWindowW", CharSet = CharSet.Unicode, SetLastError = true)]
        public static extern IntPtr FindWindow(string lpClassName, string lpWindowName);

        [DllImport("user32.dll", EntryPoint = "FindWindowW", CharSet = CharSet.Unicode, SetLastError = true)]
        public static extern IntPtr FindWindow(IntPtr lpClassName, string lpWindowName);

        [DllImport("user32.dll", EntryPoint = "PostMessageW", SetLastError = true)]
        private static extern bool PostMessage(IntPtr hWnd, uint Msg, IntPtr wParam, IntPtr lParam);

        public static bool PostMessage(IntPtr hWnd, uint Msg, int wParam, int lParam)
        {
            return PostMessage(hWnd, Msg, new IntPtr(wParam), new IntPtr(lParam));
        }

        [DllImport("user32.dll", SetLastError = true)]
        public static extern uint GetWindowThreadProcessId(IntPtr hWnd, out int lpdwProcessId);

        [DllImport("user32.dll", SetLastError = true)]
        public static extern IntPtr RegisterPowerSettingNotification(IntPtr hRecipient, ref Guid PowerSettingGuid, int Flags);

        [DllImport("user32.dll", EntryPoint = "RegisterWindowMessageW", CharSet = CharSet.Unicode, SetLastError = true)]
        public static extern uint RegisterWindowMessage(string lpString);

        [DllImport("user32.dll", SetLastError = true)]
        public static extern bool ChangeWindowMessageFilterEx(IntPtr hWnd, uint message, uint action, IntPtr pChangeFilterStruct);
    }

    public static class Kernel32
    {
        [DllImport("kernel32.dll", EntryPoint = "SetDllDirectoryW", CharSet = CharSet.Unicode, SetLastError = true)]
        public static extern bool SetDllDirectory(string lpPathName);

        [DllImport("kernel32.dll", EntryPoint = "GetPrivateProfileStringW", CharSet = CharSet.Unicode, SetLastError = true)]
        public static extern uint GetPrivateProfileString(string lpAppName, string lpKeyName, string lpDefault, StringBuilder lpReturnedString, int nSize, string lpFileName);

        [DllImport("kernel32.dll", SetLastError = true)]
        public static extern bool GlobalMemoryStatusEx(ref MEMORYSTATUSEX lpBuffer);
    }

    public static class Shlwapi
    {
        [DllImport("shlwapi.dll", EntryPoint = "PathFileExistsW", CharSet = CharSet.Unicode)]
        public static extern bool PathFileExists(string pszPath);
    }

    public static class Wtsapi32
    {
        public const int NOTIFY_FOR_THIS_SESSION = 0;

        [DllImport("wtsapi32.dll", SetLastError = true)]
        public static extern bool WTSRegisterSessionNotification(IntPtr hWnd, int dwFlags);
    }

    public static class Advapi32
    {
        public static readonly IntPtr HKEY_LOCAL_MACHINE = new IntPtr(unchecked((int)0x80000002));
        public const uint KEY_QUERY_VALUE = 0x0001;
        public const uint KEY_NOTIFY = 0x0010;
        public const uint KEY_WRITE = 0x20006;

        [DllImport("advapi32.dll", EntryPoint = "RegOpenKeyExW", CharSet = CharSet.Unicode)]
        public static extern int RegOpenKeyEx(IntPtr hKey, string lpSubKey, int ulOptions, uint samDesired, out IntPtr phkResult);

        [DllImport("advapi32.dll")]
        public static extern int RegNotifyChangeKeyValue(IntPtr hKey, bool bWatchSubtree, int dwNotifyFilter, SafeWaitHandle hEvent, bool fAsynchronous);
    }

    public static class Win32Api
    {
        public enum RegOption
        {
            REG_OPTION_NON_VOLATILE = 0,
            REG_OPTION_VOLATILE = 1,
        }

        public static readonly IntPtr HKEY_LOCAL_MACHINE = Advapi32.HKEY_LOCAL_MACHINE;

        [DllImport("advapi32.dll", EntryPoint = "RegCreateKeyExW", CharSet = CharSet.Unicode)]
        private static extern int RegCreateKeyEx(IntPtr hKey, string lpSubKey, int Reserved, string lpClass, int dwOptions, int samDesired, IntPtr lpSecurityAttributes, ref IntPtr phkResult, ref uint lpdwDisposition);

        public static int RegCreateKeyEx(IntPtr hKey, string lpSubKey, int Reserved, string lpClass, int dwOptions, int samDesired, int lpSecurityAttributes, ref IntPtr phkResult, ref uint lpdwDisposition)
        {
            return RegCreateKeyEx(hKey, lpSubKey, Reserved, lpClass, dwOptions, samDesired, new IntPtr(lpSecurityAttributes), ref phkResult, ref lpdwDisposition);
        }

        [DllImport("advapi32.dll", EntryPoint = "RegSetValueExW", CharSet = CharSet.Unicode)]
        public static extern int RegSetValueEx(IntPtr hKey, string lpValueName, int Reserved, RegistryValueKind dwType, IntPtr lpData, int cbData);

        [DllImport("advapi32.dll")]
        public static extern int RegCloseKey(IntPtr hKey);

        [DllImport("secur32.dll", EntryPoint = "GetUserNameExW", CharSet = CharSet.Unicode, SetLastError = true)]
        public static extern bool GetUserNameEx(int NameFormat, StringBuilder lpNameBuffer, ref uint nSize);
    }

    public static class DLLWrapper
    {
        [DllImport("kernel32.dll", EntryPoint = "LoadLibraryW", CharSet = CharSet.Unicode, SetLastError = true)]
        public static extern IntPtr LoadLibrary(string lpFileName);

        [DllImport("kernel32.dll", SetLastError = true)]
        public static extern bool FreeLibrary(IntPtr hModule);

        [DllImport("kernel32.dll", CharSet = CharSet.Ansi, SetLastError = true)]
        private static extern IntPtr GetProcAddress(IntPtr hModule, string lpProcName);

        public static Delegate GetFunctionAddress(IntPtr hModule, string FunctionName, Type DelegateType)
        {
            IntPtr address = GetProcAddress(hModule, FunctionName);
            return (address == IntPtr.Zero) ? null : Marshal.GetDelegateForFunctionPointer(address, DelegateType);
        }
    }

    public static class BriveriaAPIClass
    {
        public const int WM_POWERBROADCAST = 0x0218;
        private const uint MSGFLT_ALLOW = 1;

        /// <summary>
        /// Register a message shared by the suite's windows and let it pass the window's message filter
        /// </summary>
        public static uint RegistrySpecialWindowMessage(IntPtr WindowHandle, string MessageName)
        {
            uint message = User32.RegisterWindowMessage(MessageName);
            if (message != 0 && WindowHandle != IntPtr.Zero)
            {
                User32.ChangeWindowMessageFilterEx(WindowHandle, message, MSGFLT_ALLOW, IntPtr.Zero);
            }
            return message;
        }
    }

    [StructLayout(LayoutKind.Sequential, Pack = 4)]
    public struct POWERBROADCAST_SETTING
    {
        public Guid PowerSetting;
        public uint DataLength;
        public byte Data;
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct MEMORYSTATUSEX
    {
        public uint dwLength;
        public uint dwMemoryLoad;
        public ulong ullTotalPhys;
        public ulong ullAvailPhys;
        public ulong ullTotalPageFile;
        public ulong ullAvailPageFile;
        public ulong ullTotalVirtual;
        public ulong ullAvailVirtual;
        public ulong ullAvailExtendedVirtual;
    }
}
