// Stand-in for the ICEpower ICEsound API DLL of Audio Wizard, which cannot be had here. It has one output path (the
// speaker). Like the one audio driver of the machine, it keeps the mode set where every program sees it: in the driver's
// registry key HKLM SOFTWARE\ICEpower\ICEsound\Parameters (64-bit view, value "ROGMode"), which ICEPowerDLLHelper
// watches in each program; it reads it back and reports a set to the registered callback.
using System;
using Microsoft.Win32;

namespace ValraRenLibrary
{
    internal static class ICEsoundAPIDLL
    {
        private const string g_strPath = @"SOFTWARE\ICEpower\ICEsound\Parameters";
        private static ICEsoundOutputNormalMode g_NormalMode = ICEsoundOutputNormalMode.AW_MODE_OFF;
        private static ICEsoundChangeEventHandle g_Callback;

        public static IntPtr Initialize()
        {
            // the key the helpers watch exists from the start
            SetValue(null);
            return new IntPtr(1);
        }

        private static bool SetValue(object Mode)
        {
            try
            {
                using (RegistryKey regBase = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64))
                using (RegistryKey regSubKey = regBase.CreateSubKey(g_strPath))
                {
                    if (Mode != null)
                        regSubKey.SetValue("ROGMode", Mode, RegistryValueKind.DWord);
                }
                return true;
            }
            catch (Exception)
            {
            }
            return false;
        }

        public static void UnInitialize()
        {
        }

        public static int GetOutputPath()
        {
            return (int)ICEsoundOutputPath.ICESOUND_OUTPUT_SPEAKER;
        }

        public static ICEsoundOutputROGMode GetOutputModeForPath(ICEsoundOutputPath OutputPath)
        {
            try
            {
                using (RegistryKey regBase = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64))
                using (RegistryKey regSubKey = regBase.OpenSubKey(g_strPath))
                {
                    if (regSubKey != null)
                        return (ICEsoundOutputROGMode)Convert.ToInt32(regSubKey.GetValue("ROGMode", (int)ICEsoundOutputROGMode.eICEsoundOutputROGMode_Off));
                }
            }
            catch (Exception)
            {
            }
            return ICEsoundOutputROGMode.eICEsoundOutputROGMode_Off;
        }

        public static bool SetOutputMode(ICEsoundOutputROGMode Mode)
        {
            if (!SetValue((int)Mode))
                return false;
            if (g_Callback != null)
                g_Callback(0);
            return true;
        }

        public static bool SetOutputMode(ICEsoundOutputNormalMode Mode)
        {
            g_NormalMode = Mode;
            if (g_Callback != null)
                g_Callback(0);
            return true;
        }

        public static bool TriggerAPOReload()
        {
            return true;
        }

        public static bool SetAutoTriggerAPO(bool IsAutoTriggerAPO)
        {
            return true;
        }

        public static bool SetupCallback(ICEsoundChangeEventHandle Callback)
        {
            g_Callback = Callback;
            return true;
        }

        public static void EndCallback()
        {
            g_Callback = null;
        }
    }
}
