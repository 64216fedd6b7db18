// Stand-in for the ATK ACPI driver and its libraries (ATKHelper, ATKLib), which cannot be had here. It reports a machine
// whose ATK driver supports every function but docking, and keeps what is set (light bar, HID light bar, ESS, hot zone,
// thermal policy, ECO mode, fan and docking levels, ATK method values) in memory, so that a read sees the last write.
using System.Collections.Generic;

namespace BriveriaWin32API
{
    public static class ATKHelper
    {
        private static bool g_LightBarStatus = true;
        private static bool g_ECOMode = false;
        private static readonly Dictionary<string, int> g_Values = new Dictionary<string, int>();

        private static bool Set(string Name, int Value)
        {
            lock (g_Values)
            {
                g_Values[Name] = Value;
            }
            return true;
        }

        public static bool CheckATKIsSupport(ref SupportATKFunc SupportFunctions)
        {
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
            return g_LightBarStatus;
        }

        public static bool SetLightBarStatus(bool IsEnable)
        {
            g_LightBarStatus = IsEnable;
            return true;
        }

        /// <summary>
        /// 1 on, 0 off, 2 = no HID light bar
        /// </summary>
        public static uint GetHIDLightBarWithEvent()
        {
            lock (g_Values)
            {
                int value;
                return g_Values.TryGetValue("HIDLightBar", out value) ? (uint)value : 2;
            }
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
            g_ECOMode = IsEnable;
            return true;
        }

        public static bool IsEnableECOMode()
        {
            return g_ECOMode;
        }

        /// <summary>
        /// 0 discrete graphics, 1 Optimus
        /// </summary>
        public static int GetGPUMode()
        {
            lock (g_Values)
            {
                int value;
                return g_Values.TryGetValue("GPUMode", out value) ? value : 0;
            }
        }
    }

    public class ATKLib
    {
        public const uint STSD = 0x53545344;
        private static readonly Dictionary<ulong, uint> g_MethodValues = new Dictionary<ulong, uint>();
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
        /// ATK WMI method with one integer: the value last given to (MethodID, DeviceID), 0 at first
        /// </summary>
        public bool One_WMIMethod_INT(uint MethodID, uint DeviceID, ref uint Value)
        {
            if (!g_IsInitialized)
                return false;
            lock (g_MethodValues)
            {
                uint stored;
                Value = g_MethodValues.TryGetValue(((ulong)MethodID << 32) | DeviceID, out stored) ? stored : 0;
            }
            return true;
        }
    }
}
