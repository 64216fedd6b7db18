// Stand-in for the ICEpower ICEsound API DLL of Audio Wizard, which cannot be had here. It has one output path (the
// speaker); the mode set is kept in memory, read back and reported to the registered callback.
using System;

namespace ValraRenLibrary
{
    internal static class ICEsoundAPIDLL
    {
        private static ICEsoundOutputROGMode g_ROGMode = ICEsoundOutputROGMode.eICEsoundOutputROGMode_Off;
        private static ICEsoundOutputNormalMode g_NormalMode = ICEsoundOutputNormalMode.AW_MODE_OFF;
        private static ICEsoundChangeEventHandle g_Callback;

        public static IntPtr Initialize()
        {
            return new IntPtr(1);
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
            return g_ROGMode;
        }

        public static bool SetOutputMode(ICEsoundOutputROGMode Mode)
        {
            g_ROGMode = Mode;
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
