// Stand-in for the vendor's ACPI simulation call (the ATK function requests sent through the ATK service window, e.g.
// 153 = fan overboost with 128 + mode), which cannot be had here. Like the one firmware of the machine, it keeps the last
// parameter of each function where every program sees it: in the registry, one DWORD named by the function number under
// HKLM SOFTWARE\BRIVERIA\ROG Stand-ins\ACPISimulation (64-bit view). It also plays the firmware's part for function 153:
// the mode sent shows in bits 4-7 of the ATK value FanOverBoostFullStatus (HKLM SOFTWARE\BRIVERIA\ROG ATKStatus, 64-bit
// view), whose bits 0-3 (number of modes) are kept, 3 (Auto, Overboost, Silent) when the value does not exist yet.
// A registry access that fails fails the call.
using System;
using Microsoft.Win32;

namespace ValraRenLibrary
{
    public static class ACPISimulationAPIHelper
    {
        public static IntPtr WindowsHandle = IntPtr.Zero;
        private const string g_strPath = @"SOFTWARE\BRIVERIA\ROG Stand-ins\ACPISimulation";
        private const string g_strATKPath = @"SOFTWARE\BRIVERIA\ROG ATKStatus";

        public static bool SendParameter(int Function, int Parameter)
        {
            try
            {
                using (RegistryKey regBase = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64))
                {
                    using (RegistryKey regSubKey = regBase.CreateSubKey(g_strPath))
                    {
                        regSubKey.SetValue(Function.ToString(), Parameter, RegistryValueKind.DWord);
                    }
                    if (Function == 153)
                    {
                        using (RegistryKey regSubKey = regBase.CreateSubKey(g_strATKPath))
                        {
                            int Status = Convert.ToInt32(regSubKey.GetValue("FanOverBoostFullStatus", 3));
                            regSubKey.SetValue("FanOverBoostFullStatus", (Status & ~0xF0) | (((Parameter - 128) << 4) & 0xF0), RegistryValueKind.DWord);
                        }
                    }
                }
                return true;
            }
            catch (Exception)
            {
            }
            return false;
        }
    }
}
