// Stand-in for the vendor GPU SDKs behind the GPU control helper, which cannot be had here: GPUCPlusClass (the C++ wrapper
// DLL over the SDKs of display vendors 1 and 2) and GPUCSharpClass (the managed SDK of vendor 3). Both see one display
// adapter of vendor DisplayVendor (0 = none: the SDK does not initialize), with the values below; each back end serves
// only its own vendors. Tuning offsets set within the adapter's range are kept in memory and read back.
using System;
using System.Text;
using ValraRenCommonLibrary.ROGGPUInformation;

namespace ROGGPUControlLibrary
{
    internal abstract class GPUSDK : IROGGPUControlHelper
    {
        public const int OK = 0;
        public const int API_NOT_INITIALIZED = -4;
        public const int INVALID_ARGUMENT = -5;
        public const int DEVICE_NOT_FOUND = -6;

        internal static int DisplayVendor = 1;
        private const string GPUName = "GeForce GTX 1070";
        private static ASUSGPUInformation g_Information = new ASUSGPUInformation() { MaximumGPUFrequency = 1645, MaximumMemoryFrequency = 4004,
            CurrentGPUFrequency = 1442, CurrentMemoryFrequency = 4004, GPUVoltage = 800, MaximumGPUVoltage = 1093, GPUUsage = 5, GPUTemp = 45 };
        private static ASUSGPUTuningRange g_TuningRange = new ASUSGPUTuningRange() { ProcessorClockMinimum = -200000, ProcessorClockMaximum = 200000,
            MemoryClockMinimum = -200000, MemoryClockMaximum = 400000, VoltageMinimum = 0, VoltageMaximum = 100000 };
        private static ASUSGPUCurrentTuning g_CurrentTuning;
        private static int g_PerfLimiterID = 0;

        private readonly int[] g_Vendors;
        private bool g_IsReady = false;
        private int g_LastError = API_NOT_INITIALIZED;

        protected GPUSDK(params int[] Vendors)
        {
            g_Vendors = Vendors;
        }

        private bool Result(int Status)
        {
            g_LastError = Status;
            return Status == OK;
        }

        private bool IsReady
        {
            get { return Result(g_IsReady ? OK : API_NOT_INITIALIZED); }
        }

        public bool Initialization()
        {
            return Result(DisplayVendor != 0 ? OK : DEVICE_NOT_FOUND);
        }

        public void Free()
        {
            g_IsReady = false;
        }

        public bool InitalFunction(uint GamngCenterVersion, int VendorID)
        {
            g_IsReady = (VendorID == DisplayVendor) && Array.IndexOf(g_Vendors, VendorID) >= 0;
            return Result(g_IsReady ? OK : DEVICE_NOT_FOUND);
        }

        public string GPUHardwareInformation()
        {
            return IsReady ? GPUName : string.Empty;
        }

        public bool GPUHardwareInofrmation(ref ASUSGPUDisplayInformation GPUDisplayInformation)
        {
            if (!IsReady)
                return false;
            GPUDisplayInformation.GPUFullName = Encoding.ASCII.GetBytes(GPUName + "\0");
            GPUDisplayInformation.RamType = 8;
            GPUDisplayInformation.RamSize = 8 * 1024 * 1024;
            GPUDisplayInformation.BusWidth = 256;
            return true;
        }

        public bool GetGPUInformation(ref ASUSGPUInformationList asusGPUInformation, bool IsFullInformation)
        {
            if (!IsReady)
                return false;
            asusGPUInformation.Count = 1;
            asusGPUInformation.GPUInformation = new ASUSGPUInformation[] { g_Information };
            return true;
        }

        public int GetTuningRange(ref ASUSGPUTuningRange asusGPUTuningRang)
        {
            if (IsReady)
                asusGPUTuningRang = g_TuningRange;
            return g_LastError;
        }

        public string GetPerfLimiter()
        {
            return IsReady ? g_PerfLimiterID.ToString() : string.Empty;
        }

        public bool GetPerfLimiter(ref int ProlicyID)
        {
            if (IsReady)
                ProlicyID = g_PerfLimiterID;
            return g_LastError == OK;
        }

        public int CurrentTuningValues(ref ASUSGPUCurrentTuning asusGPUCurrentTuning)
        {
            if (IsReady)
                asusGPUCurrentTuning = g_CurrentTuning;
            return g_LastError;
        }

        public int ConfigureTuningValue(int ProcessorClockOffset, int MemoryClockOffset, int VoltageOffset)
        {
            if (!IsReady)
                return g_LastError;
            if (ProcessorClockOffset < g_TuningRange.ProcessorClockMinimum || ProcessorClockOffset > g_TuningRange.ProcessorClockMaximum
                || MemoryClockOffset < g_TuningRange.MemoryClockMinimum || MemoryClockOffset > g_TuningRange.MemoryClockMaximum
                || VoltageOffset < g_TuningRange.VoltageMinimum || VoltageOffset > g_TuningRange.VoltageMaximum)
            {
                Result(INVALID_ARGUMENT);
                return g_LastError;
            }
            g_CurrentTuning = new ASUSGPUCurrentTuning() { ProcessorClockOffset = ProcessorClockOffset, MemoryClockOffset = MemoryClockOffset, VoltageOffset = VoltageOffset };
            return OK;
        }

        public int LastErrorStatus()
        {
            return g_LastError;
        }
    }

    internal class GPUCPlusClass : GPUSDK
    {
        public GPUCPlusClass() : base(1, 2)
        {
        }

        public int GetDisplayVendor()
        {
            return DisplayVendor;
        }
    }

    internal class GPUCSharpClass : GPUSDK
    {
        public GPUCSharpClass() : base(3)
        {
        }
    }
}
