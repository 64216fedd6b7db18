// Stand-in for the ATK ACPI driver and its libraries (ATKHelper, ATKLib), which cannot be had here. It reports a machine
// whose ATK driver supports every function but docking. Like the one driver of the machine, it keeps what is set (light
// bar, HID light bar, ESS, hot zone, thermal policy, ECO mode, fan and docking levels, ATK method values) where every
// program sees it: in the registry, HKLM SOFTWARE\BRIVERIA\ROG Stand-ins\ATK (64-bit view), read on each get and written
// on each set; a value that is absent or cannot be read takes its default, a write that fails fails the set. When it is
// asked what it supports, it gives the ATK service's value FanOverBoostFullStatus (HKLM SOFTWARE\BRIVERIA\ROG ATKStatus)
// its first state, 3 modes and Auto, if the value does not exist yet.
using System;
using Microsoft.Win32;

namespace BriveriaWin32API
{
    public static class ATKHelper
    {
        private const string g_strPath = @"SOFTWARE\BRIVERIA\ROG Stand-ins\ATK";
        private const string g_strATKStatusPath = @"SOFTWARE\BRIVERIA\ROG ATKStatus";

        internal static int Get(string Name, int DefaultValue)
        {
            try
            {
                using (RegistryKey regBase = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64))
                using (RegistryKey regSubKey = regBase.OpenSubKey(g_strPath))
                {
                    if (regSubKey != null)
                        return Convert.ToInt32(regSubKey.GetValue(Name, DefaultValue));
                }
            }
            catch (Exception)
            {
            }
            return DefaultValue;
        }

        private static bool Set(string Name, int Value)
        {
            try
            {
                using (RegistryKey regBase = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64))
                using (RegistryKey regSubKey = regBase.CreateSubKey(g_strPath))
                {
                    regSubKey.SetValue(Name, Value, RegistryValueKind.DWord);
                }
                return true;
            }
            catch (Exception)
            {
            }
            return false;
        }

        public static bool CheckATKIsSupport(ref SupportATKFunc SupportFunctions)
        {
            // the ATK service's fan overboost state, until a mode is set: 3 modes (Auto, Overboost, Silent), Auto
            try
            {
                using (RegistryKey regBase = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64))
                using (RegistryKey regSubKey = regBase.CreateSubKey(g_strATKStatusPath))
                {
                    if (regSubKey.GetValue("FanOverBoostFullStatus") == null)
                        regSubKey.SetValue("FanOverBoostFullStatus", 3, RegistryValueKind.DWord);
                }
            }
            catch (Exception)
            {
            }
            SupportFunctions.FanOverboost = true;
            SupportFunctions.SystemFan = true;
            SupportFunctions.DockingFan = false;
            SupportFunctions.ECOMode = true;
            SupportFunctions.LightBar = true;
            SupportFunctions.HotZone = true;
            SupportFunctions.ESS = true;
            SupportFunctions.ThermalPolicy = true;
            return true;
        }

        public static bool IsSupportDocking()
        {
            return false;
        }

        public static bool GetDockingStatus(out DOCKING_STATUS DockingStatus)
        {
            DockingStatus = DOCKING_STATUS.DOCKING_STATUS_NO_SUPPORT;
            return false;
        }

        public static bool SetDockingStatus(int FanLevel)
        {
            return Set("DockingFan", FanLevel);
        }

        public static bool GetPowerStatus(out DOUBLE_POWER_STATUS PowerStatus)
        {
            PowerStatus = DOUBLE_POWER_STATUS.POWERSTATUS_NO_SUPPORT;
            return false;
        }

        public static bool GetLightBarStatus()
        {
            return Get("LightBar", 1) == 1;
        }

        public static bool SetLightBarStatus(bool IsEnable)
        {
            return Set("LightBar", IsEnable ? 1 : 0);
        }

        /// <summary>
        /// 1 on, 0 off, 2 = no HID light bar
        /// </summary>
        public static uint GetHIDLightBarWithEvent()
        {
            return (uint)Get("HIDLightBar", 2);
        }

        public static bool SetHIDLightBarWithEvent(bool IsEnable)
        {
            return Set("HIDLightBar", IsEnable ? 1 : 0);
        }

        public static bool SetESSStatus(bool IsEnable)
        {
            return Set("ESS", IsEnable ? 1 : 0);
        }

        public static bool SetHotZoneStatus(bool IsEnable)
        {
            return Set("HotZone", IsEnable ? 1 : 0);
        }

        public static bool SetThermalPolicyStatus(bool IsEnable)
        {
            return Set("ThermalPolicy", IsEnable ? 1 : 0);
        }

        public static bool SetSystemFanStatus(int FanLevel)
        {
            return Set("SystemFan", FanLevel);
        }

        public static bool SetECOMode(bool IsEnable)
        {
            return Set("ECOMode", IsEnable ? 1 : 0);
        }

        public static bool IsEnableECOMode()
        {
            return Get("ECOMode", 0) == 1;
        }

        /// <summary>
        /// 0 discrete graphics, 1 Optimus
        /// </summary>
        public static int GetGPUMode()
        {
            return Get("GPUMode", 0);
        }
    }

    public class ATKLib
    {
        public const uint STSD = 0x53545344;
        private bool g_IsInitialized = false;

        public bool InitializeATKACPIdevice()
        {
            g_IsInitialized = true;
            return true;
        }

        public void UninitializeATKACPIDevice()
        {
            g_IsInitialized = false;
        }

        /// <summary>
        /// ATK WMI method with one integer: the value kept for (MethodID, DeviceID) as "WMIMethod MMMMMMMM DDDDDDDD" (hex), 0 when absent
        /// </summary>
        public bool One_WMIMethod_INT(uint MethodID, uint DeviceID, ref uint Value)
        {
            if (!g_IsInitialized)
                return false;
            Value = (uint)ATKHelper.Get("WMIMethod " + MethodID.ToString("X8") + " " + DeviceID.ToString("X8"), 0);
            return true;
        }
    }
}
