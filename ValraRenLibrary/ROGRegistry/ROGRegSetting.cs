/*
 * Reads and writes the settings this library keeps under several HKEY_LOCAL_MACHINE keys, with one
 * static method or property per value. Values under g_strROGPath go through the 32-bit registry
 * view; values under g_strROGATKPath, g_strOverClockPath, g_strDIMMPath and g_strLockedModeFlag
 * are read through the 64-bit view, so other code that touches the same value has to use the same
 * view. Most methods open the base key, open or create the subkey, read or write one value and
 * close both. Four writers instead call a native RegCreateKeyEx wrapper with REG_OPTION_VOLATILE
 * and pass the data in unmanaged memory. The only shared state is the IsROGExist cache, and
 * missing values fall back to per-method defaults, some taken from the Global enums.
 */
using System;
using Microsoft.Win32;
using System.Windows;
using System.Runtime.InteropServices;

namespace ValraRenLibrary.ROGRegistry
{
    public static class ROGRegSetting
    {
        /// <summary>
        /// Key of most values in this class. Every access to it uses RegistryView.Registry32, which
        /// on 64-bit Windows maps under WOW6432Node.
        /// </summary>
        private static string g_strROGPath = @"SOFTWARE\BRIVERIA\ROG Gaming Center";
        private static string g_strOverClockPath = @"SOFTWARE\BRIVERIA\ROGOverClockTools";
        /// <summary>
        /// Its path is a child of g_strROGPath's path, but GetLockedModeFlag reads it through the
        /// 64-bit view. On 64-bit Windows that is not the key the 32-bit readers of g_strROGPath
        /// see.
        /// </summary>
        private static string g_strLockedModeFlag = @"SOFTWARE\BRIVERIA\ROG Gaming Center\LockedMode";
        /// <summary>
        /// Every accessor of this key uses RegistryView.Registry64.
        /// </summary>
        private static string g_strROGATKPath = @"SOFTWARE\BRIVERIA\ROG ATKStatus";
        /// <summary>
        /// The key's unnamed default value holds the XMP support flag.
        /// </summary>
        private static string g_strDIMMPath = @"SOFTWARE\BRIVERIA\ROG Gaming Center\SupportXMPProfile";
        /// <summary>
        /// Cache for ROGKeyIsExist. Once it is true, the registry is no longer read for the life of
        /// the process; false results are not cached.
        /// </summary>
        private static bool IsROGExist = false;

        /// <summary>
        /// Reports through IsSupport whether the default value is 1, and returns whether the key
        /// could be opened. OpenSubKey does not create the key, so a missing key gives false for
        /// both. There is no try block, so a default value that is not a DWORD throws
        /// InvalidCastException to the caller.
        /// </summary>
        public static bool IsSupportXMPProfile(out bool IsSupport)
        {
            bool IsSuccess = false;
            IsSupport = false;

            RegistryKey regBase = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64);
            if (regBase != null)
            {
                RegistryKey regSubKey = regBase.OpenSubKey(g_strDIMMPath);
                if (regSubKey != null)
                {
                    // GetValue with the name string.Empty reads the key's unnamed default value. A
                    // missing value gives 0, so IsSupport is false.
                    int DwValue = (int)regSubKey.GetValue(string.Empty, 0);
                    IsSupport = (DwValue == 1 ? true : false);
                    IsSuccess = true;

                    regSubKey.Close();
                }

                regBase.Close();
            }

            return IsSuccess;
        }

        /// <summary>
        /// Writes 1 or 0 into the unnamed default value that IsSupportXMPProfile reads. The key is
        /// opened or created through the native wrapper with REG_OPTION_VOLATILE. Only a zero
        /// result with a non-null handle leads to a write, and exceptions are swallowed.
        /// </summary>
        public static bool SetSupportXMPProfile(bool IsSupport)
        {
            bool IsSuccess = false;

            try
            {
                IntPtr key = IntPtr.Zero;
                UInt32 lpdwDisposition = 0;

                int defRet = BriveriaWin32API.Win32Api.RegCreateKeyEx(BriveriaWin32API.Win32Api.HKEY_LOCAL_MACHINE, g_strDIMMPath,
                    0, string.Empty, (int)BriveriaWin32API.Win32Api.RegOption.REG_OPTION_VOLATILE,
                    0x20107,
                    0, ref key, ref lpdwDisposition);
                if (defRet == 0 && key != IntPtr.Zero)
                {
                    // Four bytes of unmanaged memory carry the DWORD to RegSetValueEx. They are
                    // freed right after the call, before the handle is closed.
                    IntPtr pData = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(int)));
                    if (IsSupport)
                        Marshal.WriteInt32(pData, 1);
                    else
                        Marshal.WriteInt32(pData, 0);

                    // An empty value name makes RegSetValueEx write the key's default value, the
                    // same one IsSupportXMPProfile reads with string.Empty.
                    BriveriaWin32API.Win32Api.RegSetValueEx(key, string.Empty, 0, RegistryValueKind.DWord, pData, sizeof(int));
                    Marshal.FreeHGlobal(pData);
                    BriveriaWin32API.Win32Api.RegCloseKey(key);
                }
            }
            catch (Exception regE)
            {
            	
            }
            return IsSuccess;
        }

        /// <summary>
        /// Reads NumberOfXMPProfile and accepts 0 to 4; a stored 7 or -1 comes back as 0, as does a
        /// missing value. CreateSubKey creates the key when it is absent and needs write access; a
        /// failure there is caught and also yields 0.
        /// </summary>
        public static int GetNumberOfXMPProfile()
        {
            int IsSupport = 0;

            try
            {
                RegistryKey regBase = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32);
                if (regBase != null)
                {
                    RegistryKey regSubKey = regBase.CreateSubKey(g_strROGPath);
                    if (regSubKey != null)
                    {
                        // GetValue returns an int for a REG_DWORD, so the cast works only for
                        // DWORDs. A string or QWORD stored here throws, and the catch leaves the
                        // result at 0.
                        IsSupport = (int)regSubKey.GetValue(@"NumberOfXMPProfile", 0);
                        if (IsSupport < 0 || IsSupport > 4)
                        {
                            IsSupport = 0;
                        }

                        regSubKey.Close();
                    }

                    regBase.Close();
                }
            }
            catch (Exception regE)
            {
            }
            return IsSupport;
        }

        /// <summary>
        /// Stores the count without range checks, so a value outside 0..4 is written as is and
        /// GetNumberOfXMPProfile later reads it as 0. There is no try block, so registry errors
        /// reach the caller.
        /// </summary>
        public static void SaveNumberOfXMPProfile(int NumberOfXMPProfile)
        {
            RegistryKey regBase = null;
            regBase = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32);
            if (regBase != null)
            {
                RegistryKey regSubKey = regBase.CreateSubKey(g_strROGPath);
                if (regSubKey != null)
                {
                    regSubKey.SetValue("NumberOfXMPProfile", NumberOfXMPProfile, RegistryValueKind.DWord);
                    regSubKey.Close();
                }

                regBase.Close();
            }
        }

        /// <summary>
        /// Same pattern as GetNumberOfXMPProfile, applied to TurboGearMode: the result is 0 when
        /// the value is absent, outside 0..4 or unreadable. APP (5) from Global.WellbeingModes
        /// falls outside that range, so a stored 5 reads as 0.
        /// </summary>
        public static int GetTurboGearMode()
        {
            int DefMode = 0;

            try
            {
                RegistryKey regBase = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32);
                if (regBase != null)
                {
                    RegistryKey regSubKey = regBase.CreateSubKey(g_strROGPath);
                    if (regSubKey != null)
                    {
                        DefMode = (int)regSubKey.GetValue(@"TurboGearMode", 0);
                        if (DefMode < 0 || DefMode > 4)
                        {
                            DefMode = 0;
                        }

                        regSubKey.Close();
                    }
                    regBase.Close();
                }
            }
            catch (Exception regE)
            {
            }
            return DefMode;
        }

        /// <summary>
        /// True only when IsEnableLog holds exactly 1. OpenSubKey does not create a missing key,
        /// which reads as false; any exception also gives false.
        /// </summary>
        public static bool IsEnableLog()
        {
            int IsEnable = 0;

            try
            {
                RegistryKey regBase = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32);
                if (regBase != null)
                {
                    RegistryKey regSubKey = regBase.OpenSubKey(g_strROGPath);
                    if (regSubKey != null)
                    {
                        IsEnable = (int)regSubKey.GetValue("IsEnableLog", IsEnable);

                        regSubKey.Close();
                    }
                    regBase.Close();
                }
            }
            catch (Exception regE)
            {
            }
            return (IsEnable == 1);
        }

        //支持外部传入默认值
        public static int GetTurboGearMode(int DefaultValue)
        {
            int DefMode = 0;
            // APP (5) is never a valid stored mode, so as a fallback it is swapped for PERFORMANCE
            // (3) before use. Worked cases: DefaultValue 5 with a stored 9 gives 3; DefaultValue 2
            // with no stored value gives 2; a stored 4 wins over any default. If the registry
            // access throws, the result is 0 rather than DefaultValue, because DefMode starts at
            // 0.
            if (DefaultValue == (int)Global.WellbeingModes.APP)
                DefaultValue = (int)Global.WellbeingModes.PERFORMANCE;
            try
            {
                RegistryKey regBase = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32);
                if (regBase != null)
                {
                    RegistryKey regSubKey = regBase.CreateSubKey(g_strROGPath);
                    if (regSubKey != null)
                    {
                        DefMode = (int)regSubKey.GetValue(@"TurboGearMode", DefaultValue);
                        if (DefMode < 0 || DefMode > 4)
                        {
                            DefMode = DefaultValue;
                        }

                        regSubKey.Close();
                    }
                    regBase.Close();
                }
            }
            catch (Exception regE)
            {
            }
            return DefMode;
        }

        /// <summary>
        /// Writes the mode without checks. GetTurboGearMode() reads anything outside 0..4 as 0, and
        /// the overload reads it as its default. There is no try block.
        /// </summary>
        public static void SetTurboGearMode(int TurboGearMode)
        {
            RegistryKey regBase = null;
            regBase = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32);
            if (regBase != null)
            {
                RegistryKey regSubKey = regBase.CreateSubKey(g_strROGPath);
                if (regSubKey != null)
                {
                    regSubKey.SetValue("TurboGearMode", TurboGearMode, RegistryValueKind.DWord);
                    regSubKey.Close();
                }

                regBase.Close();
            }
        }

        /// <summary>
        /// Reads RealTurboGearMode, a value separate from TurboGearMode, and accepts only 1 to 4. A
        /// stored 0, a negative number, anything above 4, a missing value and a read error all give
        /// 0.
        /// </summary>
        public static int GetRealTurboGearMode()
        {
            int DefMode = 0;

            try
            {
                RegistryKey regBase = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32);
                if (regBase != null)
                {
                    RegistryKey regSubKey = regBase.CreateSubKey(g_strROGPath);
                    if (regSubKey != null)
                    {
                        DefMode = (int)regSubKey.GetValue(@"RealTurboGearMode", 0);
                        if (DefMode <= 0 || DefMode > 4)
                        {
                            DefMode = 0;
                        }

                        regSubKey.Close();
                    }
                    regBase.Close();
                }
            }
            catch (Exception regE)
            {
            }
            return DefMode;
        }

        /// <summary>
        /// Writes RealTurboGearMode without range checks and lets registry errors propagate.
        /// </summary>
        public static void SetRealTurboGearMode(int TurboGearMode)
        {
            RegistryKey regBase = null;
            regBase = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32);
            if (regBase != null)
            {
                RegistryKey regSubKey = regBase.CreateSubKey(g_strROGPath);
                if (regSubKey != null)
                {
                    regSubKey.SetValue("RealTurboGearMode", TurboGearMode, RegistryValueKind.DWord);
                    regSubKey.Close();
                }

                regBase.Close();
            }
        }

        /// <summary>
        /// True only for a stored 1. There is no try block, and CreateSubKey creates the key on
        /// first read, so a process without write access to it gets an exception here rather than
        /// false.
        /// </summary>
        public static bool GetHotZoneStatus()
        {
            bool IsEnable = false;
            RegistryKey regBase = null;
            regBase = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32);
            if (regBase != null)
            {
                RegistryKey regSubKey = regBase.CreateSubKey(g_strROGPath);
                if (regSubKey != null)
                {
                    int DwValue = (int)regSubKey.GetValue(@"HotZoneStatus", 0);
                    IsEnable = (DwValue == 1 ? true : false);
                    regSubKey.Close();
                }
                regBase.Close();
            }
            return IsEnable;
        }

        public static void SetHotZoneStatus(bool IsEnable)
        {
            RegistryKey regBase = null;
            regBase = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32);
            if (regBase != null)
            {
                RegistryKey regSubKey = regBase.CreateSubKey(g_strROGPath);
                if (regSubKey != null)
                {
                    // SetValue widens the byte to a 32-bit DWORD, so the stored value is 0 or 1,
                    // as GetHotZoneStatus expects.
                    byte DwValue = (byte)0;
                    if (IsEnable)
                    {
                        DwValue = 1;
                    }
                    regSubKey.SetValue(@"HotZoneStatus", DwValue, RegistryValueKind.DWord);
                    regSubKey.Close();
                }

                regBase.Close();
            }
        }

        /// <summary>
        /// Returns true when DisableROGKey is 1, so true means the key is disabled. It mirrors the
        /// IsDisable argument of SetROGKeyStatus, not an enabled state.
        /// </summary>
        public static bool GetROGKeyStatus()
        {
            bool IsEnable = false;
            RegistryKey regBase = null;
            regBase = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32);
            if (regBase != null)
            {
                RegistryKey regSubKey = regBase.CreateSubKey(g_strROGPath);
                if (regSubKey != null)
                {
                    int DwValue = (int)regSubKey.GetValue(@"DisableROGKey", 0);
                    IsEnable = (DwValue == 1 ? true : false);
                    regSubKey.Close();
                }
                regBase.Close();
            }
            return IsEnable;
        }

        /// <summary>
        /// Writes 1 to DisableROGKey when IsDisable is true and 0 otherwise; GetROGKeyStatus reads
        /// it back with the same sense.
        /// </summary>
        public static bool SetROGKeyStatus(bool IsDisable)
        {
            bool IsSuccess = false;
            RegistryKey regBase = null;
            regBase = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32);
            if (regBase != null)
            {
                RegistryKey regSubKey = regBase.CreateSubKey(g_strROGPath);
                if (regSubKey != null)
                {
                    if (IsDisable)
                    {
                        regSubKey.SetValue("DisableROGKey", 1, RegistryValueKind.DWord);
                    }
                    else
                    {
                        regSubKey.SetValue("DisableROGKey", 0, RegistryValueKind.DWord);
                    }
                    regSubKey.Close();
                }
                regBase.Close();
            }
            return IsSuccess;
        }

        /// <summary>
        /// True only when WinKeyStatus is 1; SetWindKey writes that value as 1 or 0.
        /// </summary>
        public static bool GetWinKey()
        {
            bool IsEnable = false;
            RegistryKey regBase = null;
            regBase = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32);
            if (regBase != null)
            {
                RegistryKey regSubKey = regBase.CreateSubKey(g_strROGPath);
                if (regSubKey != null)
                {
                    int DwValue = (int)regSubKey.GetValue(@"WinKeyStatus", 0);
                    IsEnable = (DwValue == 1 ? true : false);
                    regSubKey.Close();
                }
                regBase.Close();
            }
            return IsEnable;
        }

        public static bool SetWindKey(bool IsEnable)
        {
            bool IsSuccess = false;
            RegistryKey regBase = null;
            regBase = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32);
            if (regBase != null)
            {
                RegistryKey regSubKey = regBase.CreateSubKey(g_strROGPath);
                if (regSubKey != null)
                {
                    if (IsEnable)
                    {
                        regSubKey.SetValue("WinKeyStatus", 1, RegistryValueKind.DWord);
                    }
                    else
                    {
                        regSubKey.SetValue("WinKeyStatus", 0, RegistryValueKind.DWord);
                    }
                    regSubKey.Close();
                }
                regBase.Close();
            }
            return IsSuccess;
        }

        /// <summary>
        /// Reads the value only while the IsROGExist cache is false. A stored 1 sets the cache,
        /// after which every call returns true without touching the registry, even if the value is
        /// later set to 0. A missing value, any other number or a caught exception returns false
        /// and leaves the next call to read again.
        /// </summary>
        public static bool ROGKeyIsExist()
        {
            bool IsSuccess = IsROGExist;
            try
            {
                if (!IsROGExist)
                {
                    RegistryKey regBase = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32);
                    if (regBase != null)
                    {
                        RegistryKey regSubKey = regBase.CreateSubKey(g_strROGPath);
                        if (regSubKey != null)
                        {
                            int DwValue = (int)regSubKey.GetValue(@"ROGKeyIsExist", 0);
                            IsROGExist = IsSuccess = (DwValue == 1 ? true : false);
                            regSubKey.Close();
                        }
                        regBase.Close();
                    }
                }
            }
            catch (Exception regE)
            {
            }

            return IsSuccess;
        }

        /// <summary>
        /// Only sets the value to 1 and does not touch IsROGExist, so the next ROGKeyIsExist call
        /// picks it up from the registry.
        /// </summary>
        public static void SetROGKeyIsExist()
        {
            RegistryKey regBase = null;
            regBase = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32);
            if (regBase != null)
            {
                RegistryKey regSubKey = regBase.CreateSubKey(g_strROGPath);
                if (regSubKey != null)
                {
                    regSubKey.SetValue(@"ROGKeyIsExist", 1, RegistryValueKind.DWord);
                    regSubKey.Close();
                }
                regBase.Close();
            }
        }

        /// <summary>
        /// Reads EssStatus with the same rule as GetHotZoneStatus: only a stored 1 is true.
        /// </summary>
        public static bool GetEssStatus()
        {
            bool IsEnable = false;
            RegistryKey regBase = null;
            regBase = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32);
            if (regBase != null)
            {
                RegistryKey regSubKey = regBase.CreateSubKey(g_strROGPath);
                if (regSubKey != null)
                {
                    int DwValue = (int)regSubKey.GetValue(@"EssStatus", 0);
                    IsEnable = (DwValue == 1 ? true : false);
                    regSubKey.Close();
                }
                regBase.Close();
            }
            return IsEnable;
        }

        /// <summary>
        /// Writes EssStatus as a 0 or 1 DWORD, the same way SetHotZoneStatus writes its flag.
        /// </summary>
        public static void SetEssStatus(bool IsEnable)
        {
            RegistryKey regBase = null;
            regBase = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32);
            if (regBase != null)
            {
                RegistryKey regSubKey = regBase.CreateSubKey(g_strROGPath);
                if (regSubKey != null)
                {
                    byte DwValue = (byte)0;
                    if (IsEnable)
                    {
                        DwValue = 1;
                    }
                    regSubKey.SetValue(@"EssStatus", DwValue, RegistryValueKind.DWord);
                    regSubKey.Close();
                }
                regBase.Close();
            }
        }

        /// <summary>
        /// Returns true whenever the key could be opened or created, even when SystemFanOffset is
        /// missing and Offset is set to 0. Offset keeps the caller's value only when the subkey
        /// comes back null. Unlike GetSystemFanOffsetValue, it cannot tell a missing value from a
        /// stored 0.
        /// </summary>
        public static bool GetSystemFanOffset(ref int Offset)
        {
            bool IsEnable = false;
            RegistryKey regBase = null;
            regBase = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64);
            if (regBase != null)
            {
                RegistryKey regSubKey = regBase.CreateSubKey(g_strROGATKPath);
                if (regSubKey != null)
                {
                    Offset = (int)regSubKey.GetValue(@"SystemFanOffset", 0);
                    IsEnable = true;
                    regSubKey.Close();
                }
                regBase.Close();
            }
            return IsEnable;
        }

        public static void SetSystemFanOffset(int Offset)
        {
            RegistryKey regBase = null;
            regBase = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64);
            if (regBase != null)
            {
                RegistryKey regSubKey = regBase.CreateSubKey(g_strROGATKPath);
                if (regSubKey != null)
                {
                    regSubKey.SetValue(@"SystemFanOffset", Offset, RegistryValueKind.DWord);
                    regSubKey.Close();
                }
                regBase.Close();
            }
        }

        /// <summary>
        /// Reads DockingFanOffset with the same return rule as GetSystemFanOffset.
        /// </summary>
        public static bool GetDockingFanOffset(ref int Offset)
        {
            bool IsEnable = false;
            RegistryKey regBase = null;
            regBase = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64);
            if (regBase != null)
            {
                RegistryKey regSubKey = regBase.CreateSubKey(g_strROGATKPath);
                if (regSubKey != null)
                {
                    Offset = (int)regSubKey.GetValue(@"DockingFanOffset", 0);
                    IsEnable = true;
                    regSubKey.Close();
                }
                regBase.Close();
            }
            return IsEnable;
        }

        public static void SetDockingFanOffset(int Offset)
        {
            RegistryKey regBase = null;
            regBase = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64);
            if (regBase != null)
            {
                RegistryKey regSubKey = regBase.CreateSubKey(g_strROGATKPath);
                if (regSubKey != null)
                {
                    regSubKey.SetValue(@"DockingFanOffset", Offset, RegistryValueKind.DWord);
                    regSubKey.Close();
                }
                regBase.Close();
            }
        }

        /// <summary>
        /// -1 marks an absent value: Offset then becomes 0 and the result is false. A stored -1 is
        /// treated the same way, so -1 cannot be kept as a real value. Any other stored number,
        /// including 0, returns true with that number.
        /// </summary>
        public static bool GetSystemFanOffsetValue(ref int Offset)
        {
            bool ret = false;
            RegistryKey regBase = null;
            regBase = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64);
            if (regBase != null)
            {
                RegistryKey regSubKey = regBase.CreateSubKey(g_strROGATKPath);
                if (regSubKey != null)
                {
                    Offset = (int)regSubKey.GetValue(@"SystemFanOffsetValue", -1);
                    if (Offset == -1)
                        Offset = 0;
                    else
                        ret = true;
                    regSubKey.Close();
                }
                regBase.Close();
            }
            return ret;
        }

        /// <summary>
        /// Sets Offset to SystemFanLimit, or 50 when the value is absent. With no return value, a
        /// caller cannot tell a stored 50 from the default, and Offset is untouched if the subkey
        /// is null.
        /// </summary>
        public static void GetSystemFanLimit(ref int Offset)
        {
            RegistryKey regBase = null;
            regBase = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64);
            if (regBase != null)
            {
                RegistryKey regSubKey = regBase.CreateSubKey(g_strROGATKPath);
                if (regSubKey != null)
                {
                    Offset = (int)regSubKey.GetValue(@"SystemFanLimit", 50);
                    regSubKey.Close();
                }
                regBase.Close();
            }
        }

        /// <summary>
        /// Reads DockingFanLimit the same way as GetSystemFanLimit, also defaulting to 50.
        /// </summary>
        public static void GetDockingFanLimit(ref int Offset)
        {
            RegistryKey regBase = null;
            regBase = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64);
            if (regBase != null)
            {
                RegistryKey regSubKey = regBase.CreateSubKey(g_strROGATKPath);
                if (regSubKey != null)
                {
                    Offset = (int)regSubKey.GetValue(@"DockingFanLimit", 50);
                    regSubKey.Close();
                }
                regBase.Close();
            }
        }

        /// <summary>
        /// Writes SystemFanOffsetValue, then SystemFanOffset, through one open key, for
        /// GetSystemFanOffsetValue and GetSystemFanOffset. The two writes are separate, so the
        /// first stands if the second throws.
        /// </summary>
        public static void SetSystemFanOffsetValue(int OffsetValue, int Offset)
        {
            RegistryKey regBase = null;
            regBase = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64);
            if (regBase != null)
            {
                RegistryKey regSubKey = regBase.CreateSubKey(g_strROGATKPath);
                if (regSubKey != null)
                {
                    regSubKey.SetValue(@"SystemFanOffsetValue", OffsetValue, RegistryValueKind.DWord);
                    regSubKey.SetValue(@"SystemFanOffset", Offset, RegistryValueKind.DWord);
                    regSubKey.Close();
                }
                regBase.Close();
            }
        }

        /// <summary>
        /// Reads DockingFanOffsetValue with the same -1 marker for an absent value as
        /// GetSystemFanOffsetValue.
        /// </summary>
        public static bool GetDockingFanOffsetValue(ref int Offset)
        {
            bool ret = false;
            RegistryKey regBase = null;
            regBase = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64);
            if (regBase != null)
            {
                RegistryKey regSubKey = regBase.CreateSubKey(g_strROGATKPath);
                if (regSubKey != null)
                {
                    Offset = (int)regSubKey.GetValue(@"DockingFanOffsetValue", -1);
                    if (Offset == -1)
                        Offset = 0;
                    else
                        ret = true;
                    regSubKey.Close();
                }
                regBase.Close();
            }
            return ret;
        }

        /// <summary>
        /// Writes DockingFanOffsetValue first, then DockingFanOffset, through one open key.
        /// </summary>
        public static void SetDockingFanOffseValue(int OffsetValue, int Offset)
        {
            RegistryKey regBase = null;
            regBase = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64);
            if (regBase != null)
            {
                RegistryKey regSubKey = regBase.CreateSubKey(g_strROGATKPath);
                if (regSubKey != null)
                {
                    regSubKey.SetValue(@"DockingFanOffsetValue", OffsetValue, RegistryValueKind.DWord);
                    regSubKey.SetValue(@"DockingFanOffset", Offset, RegistryValueKind.DWord);
                    regSubKey.Close();
                }
                regBase.Close();
            }
        }

        /// <summary>
        /// Returns SwitchStatus from the 64-bit view, or Reset (0) when the key or value is missing
        /// or reading fails. The number is passed through unchecked, so values other than the
        /// Global.AgingModeSwitchStatus members can come back.
        /// </summary>
        public static int GetAgingToolsSwitchStatus()
        {
            int SwitchStatus = (int)Global.AgingModeSwitchStatus.Reset;

            try
            {
                RegistryKey regBase = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64);
                if (regBase != null)
                {
                    RegistryKey regSubKey = regBase.OpenSubKey(g_strOverClockPath);
                    if (regSubKey != null)
                    {
                        SwitchStatus = (int)regSubKey.GetValue("SwitchStatus", SwitchStatus);
                        regSubKey.Close();
                    }
                    regBase.Close();
                }
            }
            catch (Exception regE)
            {
            }

            return SwitchStatus;
        }

        /// <summary>
        /// Writes SwitchMode as the SwitchStatus DWORD through the same native volatile-key path as
        /// SetSupportXMPProfile. Any int is stored without checks, and exceptions are swallowed.
        /// </summary>
        public static bool SetAgingToolsSwitchStatus(int SwitchMode)
        {
            bool IsSuccess = false;

            try
            {
                IntPtr key = IntPtr.Zero;
                UInt32 lpdwDisposition = 0;

                int defRet = BriveriaWin32API.Win32Api.RegCreateKeyEx(BriveriaWin32API.Win32Api.HKEY_LOCAL_MACHINE, g_strOverClockPath,
                    0, string.Empty, (int)BriveriaWin32API.Win32Api.RegOption.REG_OPTION_VOLATILE,
                    0x20107,
                    0, ref key, ref lpdwDisposition);
                if (defRet == 0 && key != IntPtr.Zero)
                {
                    IntPtr pData = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(int)));
                    Marshal.WriteInt32(pData, SwitchMode);
                    BriveriaWin32API.Win32Api.RegSetValueEx(key, "SwitchStatus", 0, RegistryValueKind.DWord, pData, sizeof(int));
                    Marshal.FreeHGlobal(pData);
                    BriveriaWin32API.Win32Api.RegCloseKey(key);
                }
            }
            catch (Exception regE)
            {
            }
            return IsSuccess;
        }

        /// <summary>
        /// The fallback is DefaultLogPath, or an empty string when that is null or empty; LogPath
        /// replaces it only when both the key and the value exist. A LogPath value that is not a
        /// string makes the cast throw before the assignment, so the caught exception leaves the
        /// fallback in place.
        /// </summary>
        public static string GetAgingToolsLogDirectory(string DefaultLogPath)
        {
            string LogPath = string.Empty;

            if (!string.IsNullOrEmpty(DefaultLogPath))
                LogPath = DefaultLogPath;

            try
            {
                RegistryKey regBase = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64);
                if (regBase != null)
                {
                    RegistryKey regSubKey = regBase.OpenSubKey(g_strOverClockPath);
                    if (regSubKey != null)
                    {
                        LogPath = (string)regSubKey.GetValue("LogPath", LogPath);
                        regSubKey.Close();
                    }
                    regBase.Close();
                }
            }
            catch (Exception regE)
            {
            }

            return LogPath;
        }

        public static void SetAgingToolsLogDirectory(string LogPath)
        {
            try
            {
                // A null or empty path is ignored and leaves any stored LogPath unchanged.
                if (string.IsNullOrEmpty(LogPath))
                    return;

                IntPtr key = IntPtr.Zero;
                UInt32 lpdwDisposition = 0;

                int defRet = BriveriaWin32API.Win32Api.RegCreateKeyEx(BriveriaWin32API.Win32Api.HKEY_LOCAL_MACHINE, g_strOverClockPath,
                    0, string.Empty, (int)BriveriaWin32API.Win32Api.RegOption.REG_OPTION_VOLATILE,
                    0x20107,
                    0, ref key, ref lpdwDisposition);
                if (defRet == 0 && key != IntPtr.Zero)
                {
                    // The byte count is two per UTF-16 char of LogPath; for example, 7 chars give
                    // 14. The Unicode buffer from StringToHGlobalUni is freed right after the
                    // write.
                    int cbData = LogPath.Length * 2;
                    IntPtr pData = Marshal.StringToHGlobalUni(LogPath);
                    BriveriaWin32API.Win32Api.RegSetValueEx(key, "LogPath", 0, RegistryValueKind.String, pData, cbData);
                    Marshal.FreeHGlobal(pData);
                    BriveriaWin32API.Win32Api.RegCloseKey(key);
                }
            }
            catch (Exception regE)
            {
            }
        }

        /// <summary>
        /// Any nonzero IsLockedMode counts as locked, and a missing key or value reads as unlocked.
        /// Unlike the other readers, this one shows an exception to the user in a message box and
        /// then returns false.
        /// </summary>
        public static bool GetLockedModeFlag()
        {
            int DefMode = 0;

            try
            {
                RegistryKey regBase = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64);
                if (regBase != null)
                {
                    RegistryKey regSubKey = regBase.OpenSubKey(g_strLockedModeFlag);
                    if (regSubKey != null)
                    {
                        DefMode = (int)regSubKey.GetValue(@"IsLockedMode", 0);
                        regSubKey.Close();
                    }
                    regBase.Close();
                }
            }
            catch (Exception e)
            {
                MessageBox.Show(e.ToString());
            }
            return (DefMode == 0 ? false : true);
        }

        /// <summary>
        /// Only sets IsLockedMode to 1; no method in this class sets it back to 0.
        /// </summary>
        public static void SetLockedModeFlag()
        {
            try
            {
                IntPtr key = IntPtr.Zero;
                UInt32 lpdwDisposition = 0;

                int defRet = BriveriaWin32API.Win32Api.RegCreateKeyEx(BriveriaWin32API.Win32Api.HKEY_LOCAL_MACHINE, g_strLockedModeFlag,
                    0, string.Empty, (int)BriveriaWin32API.Win32Api.RegOption.REG_OPTION_VOLATILE,
                    0x20107,
                    0, ref key, ref lpdwDisposition);
                if (defRet == 0 && key != IntPtr.Zero)
                {
                    IntPtr pData = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(int)));
                    Marshal.WriteInt32(pData, 1);
                    BriveriaWin32API.Win32Api.RegSetValueEx(key, "IsLockedMode", 0, RegistryValueKind.DWord, pData, sizeof(int));
                    Marshal.FreeHGlobal(pData);
                    BriveriaWin32API.Win32Api.RegCloseKey(key);
                }
            }
            catch (Exception regE)
            {
            }
        }

        #region Values of the Gaming Center key shared by the desktop app and the Android service

        /// <summary>
        /// Shared reader for the members below. It opens g_strROGPath read-only without creating
        /// it, and it converts with Convert.ToInt32, so a numeric string such as "3" reads as 3
        /// instead of throwing. A missing key or value, or any exception such as a non-numeric
        /// string, returns DefaultValue.
        /// </summary>
        private static int GetROGValue(string ValueName, int DefaultValue)
        {
            int Value = DefaultValue;
            try
            {
                RegistryKey regBase = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32);
                // regBase is not null-checked here. OpenBaseKey either returns a key or throws,
                // and a throw is caught below.
                RegistryKey regSubKey = regBase.OpenSubKey(g_strROGPath);
                if (regSubKey != null)
                {
                    Value = Convert.ToInt32(regSubKey.GetValue(ValueName, DefaultValue));
                    regSubKey.Close();
                }
                regBase.Close();
            }
            catch (Exception regE)
            {
            }
            return Value;
        }

        /// <summary>
        /// Shared writer that creates g_strROGPath if needed and writes one value of the given
        /// kind. Every failure is swallowed, so callers get no sign that a write did not happen.
        /// </summary>
        private static void SetROGValue(string ValueName, object Value, RegistryValueKind Kind)
        {
            try
            {
                RegistryKey regBase = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32);
                RegistryKey regSubKey = regBase.CreateSubKey(g_strROGPath);
                if (regSubKey != null)
                {
                    regSubKey.SetValue(ValueName, Value, Kind);
                    regSubKey.Close();
                }
                regBase.Close();
            }
            catch (Exception regE)
            {
            }
        }

        /// <summary>
        /// Returns an empty string when the key or value is missing or reading fails. It returns
        /// null when the value exists but is not a string, because of the as cast.
        /// </summary>
        private static string GetROGString(string ValueName)
        {
            string Value = string.Empty;
            try
            {
                RegistryKey regBase = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32);
                RegistryKey regSubKey = regBase.OpenSubKey(g_strROGPath);
                if (regSubKey != null)
                {
                    Value = regSubKey.GetValue(ValueName, string.Empty) as string;
                    regSubKey.Close();
                }
                regBase.Close();
            }
            catch (Exception regE)
            {
            }
            return Value;
        }

        /// <summary>
        /// Works like GetROGValue, but reads g_strROGATKPath in the 64-bit view;
        /// FanOverBoostFullStatus and ATKIsUWP use it.
        /// </summary>
        private static int GetATKValue(string ValueName, int DefaultValue)
        {
            int Value = DefaultValue;
            try
            {
                RegistryKey regBase = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64);
                RegistryKey regSubKey = regBase.OpenSubKey(g_strROGATKPath);
                if (regSubKey != null)
                {
                    Value = Convert.ToInt32(regSubKey.GetValue(ValueName, DefaultValue));
                    regSubKey.Close();
                }
                regBase.Close();
            }
            catch (Exception regE)
            {
            }
            return Value;
        }

        /// <summary>
        /// Policy of the GPU performance limiter (-1 unknown), written by the desktop app's limiter tile and read by the Android service
        /// </summary>
        public static int GPUPerLimiterID
        {
            get { return GetROGValue("GPUPerLimiterID", -1); }
            set { SetROGValue("GPUPerLimiterID", value, RegistryValueKind.DWord); }
        }

        /// <summary>
        /// Phone link state written by the Android service (ConnectStatus codes) and read by the desktop app
        /// </summary>
        public static uint ConnectStatus
        {
            // Stored as a signed DWORD: the setter reinterprets the bits with unchecked and the
            // getter casts them back. For example, 3000000000 is written as -1294967296 and read
            // again as 3000000000.
            get { return (uint)GetROGValue("ConnectStatus", 0); }
            set { SetROGValue("ConnectStatus", unchecked((int)value), RegistryValueKind.DWord); }
        }

        public static string DeviceName
        {
            get { return GetROGString("DeviceName"); }
            // Null becomes an empty string because RegistryKey.SetValue rejects a null value.
            // Without this, the write would throw inside SetROGValue and be swallowed.
            set { SetROGValue("DeviceName", value ?? string.Empty, RegistryValueKind.String); }
        }

        public static string MacAddress
        {
            get { return GetROGString("MacAddress"); }
            set { SetROGValue("MacAddress", value ?? string.Empty, RegistryValueKind.String); }
        }

        /// <summary>
        /// Phone link transport: 0 Wi-Fi Direct, 1 Bluetooth, 2 iOS
        /// </summary>
        public static int UseConnectMode
        {
            get { return GetROGValue("UseConnectMode", 0); }
            set { SetROGValue("UseConnectMode", value, RegistryValueKind.DWord); }
        }

        /// <summary>
        /// UseConnectMode as the companion program's phone link type (SelriNia NETWORKTYPE): iOS (2) is served by the hotspot (3)
        /// </summary>
        public static int UseWiFiMode
        {
            // Maps UseConnectMode 2 to 3 and passes every other value through; for example, 1
            // stays 1. Each call reads the registry once when the value is 2 and twice otherwise.
            get { return (UseConnectMode == 2) ? 3 : UseConnectMode; }
        }

        public static int SelectedGamingProfile
        {
            // Reads 0 when unset or unreadable; the setter writes the value without checks.
            get { return GetROGValue("SelectedGamingProfile", 0); }
            set { SetROGValue("SelectedGamingProfile", value, RegistryValueKind.DWord); }
        }

        public static bool DisplayTouchPadMessage
        {
            // Defaults to true when the value is absent; a stored 1 also gives true. This class
            // has no setter for it.
            get { return GetROGValue("DisplayTouchPadMessage", 1) == 1; }
        }

        public static bool IsEnablePrivacyPublicy
        {
            // Only a stored 1 counts as enabled; the setter writes 1 or 0.
            get { return GetROGValue("IsEnablePrivacyPublicy", 0) == 1; }
            set { SetROGValue("IsEnablePrivacyPublicy", value ? 1 : 0, RegistryValueKind.DWord); }
        }

        /// <summary>
        /// Fan overboost state of the ATK service: low 4 bits = number of modes, the rest the full-speed flags
        /// </summary>
        public static int FanOverBoostFullStatus
        {
            // Returned raw from the 64-bit key, 0 when absent or unreadable; no bits are split
            // here.
            get { return GetATKValue("FanOverBoostFullStatus", 0); }
        }

        public static bool ATKIsUWP()
        {
            // True only for a stored 1 in the 64-bit g_strROGATKPath key.
            return GetATKValue("ATKIsUWP", 0) == 1;
        }

        public static bool GetECOModeStatus()
        {
            // 1 means on; an absent or unreadable value means off. SetECOModeStatus writes 1 or 0.
            return GetROGValue("ECOModeStatus", 0) == 1;
        }

        public static void SetECOModeStatus(bool IsEnable)
        {
            SetROGValue("ECOModeStatus", IsEnable ? 1 : 0, RegistryValueKind.DWord);
        }

        public static bool GetThermalPolicyStatus()
        {
            // Same rule as GetECOModeStatus, applied to ThermalPolicyStatus.
            return GetROGValue("ThermalPolicyStatus", 0) == 1;
        }

        public static void SetThermalPolicyStatus(bool IsEnable)
        {
            SetROGValue("ThermalPolicyStatus", IsEnable ? 1 : 0, RegistryValueKind.DWord);
        }

        /// <summary>
        /// The user asked not to be told again that the thermal policy needs a restart
        /// </summary>
        public static void SetThermalPolicyCloseMessage()
        {
            // Only ever written as 1; this class has no reader for it.
            SetROGValue("ThermalPolicyCloseMessage", 1, RegistryValueKind.DWord);
        }

        /// <summary>
        /// Set once an overclocking setting has been applied (the reboot dialog asks only the first time)
        /// </summary>
        public static bool GetOverClockFlag()
        {
            return GetROGValue("OverClockFlag", 0) == 1;
        }

        public static void SetOverClockFlag()
        {
            // Sets the flag to 1. This class never clears it, so GetOverClockFlag stays true once
            // it is set.
            SetROGValue("OverClockFlag", 1, RegistryValueKind.DWord);
        }

        public static bool IsEnableNormalLog()
        {
            // Same value, default and key as IsEnableLog.
            return IsEnableLog();
        }

        public static bool ELVAVELKeyIsExist()
        {
            // Shares the IsROGExist cache with ROGKeyIsExist, so a true result from either method
            // is seen by both.
            return ROGKeyIsExist();
        }

        public static bool GetELVAVELKeyStatus()
        {
            // Returns true when the key is disabled, as GetROGKeyStatus does.
            return GetROGKeyStatus();
        }

        public static bool SetELVAVELKeyStatus(bool IsDisable)
        {
            return SetROGKeyStatus(IsDisable);
        }

        #endregion
    }

    /// <summary>
    /// Modes the registry settings fall back to
    /// </summary>
    public static class Global
    {
        /// <summary>
        /// TurboGear modes: 1 Standard, 2 Optimized, 3 Extreme (performance), 4 Manual; APP = chosen by the running application
        /// </summary>
        public enum WellbeingModes
        {
            STANDARD = 1,
            OPTIMIZED = 2,
            PERFORMANCE = 3,
            MANUAL = 4,
            /// <summary>
            /// Stored TurboGearMode values are range-checked to 0..4, so APP is never returned from
            /// the registry. GetTurboGearMode(int) swaps APP for PERFORMANCE when it is given as
            /// the default.
            /// </summary>
            APP = 5,
        }

        /// <summary>
        /// Switch of the overclocking aging tool
        /// </summary>
        public enum AgingModeSwitchStatus
        {
            /// <summary>
            /// GetAgingToolsSwitchStatus returns Reset when nothing is stored or reading fails.
            /// </summary>
            Reset = 0,
            Start = 1,
        }
    }
}
