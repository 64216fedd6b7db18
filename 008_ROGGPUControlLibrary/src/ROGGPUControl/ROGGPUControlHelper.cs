/*
 * Wraps a native or managed GPU backend behind one facade and adds a fan-speed reading taken
 * through an ATK WMI method. Initialization must run first: it creates a backend, reads the
 * display adapter vendor, may swap to a second backend, and opens the ATK ACPI device.
 * GetGPUInformation, GetTuningRange and CurrentTuningValues fill cached records. The many getters
 * only read those cached records, so their values are as old as the last refresh call.
 * UnInitialization, which the finalizer also calls, frees both the backend and the ATK device.
 */
using System;
using System.Linq;
using System.Management;


namespace ROGGPUControl
{
    /// <summary>
    /// Contract shared by the two backend classes, so the facade can switch between them by vendor
    /// without changing its callers; tuning calls return an int code where zero means success.
    /// </summary>
    internal interface IROGGPUControlHelper
    {
        bool Initialization();
        void Free();
        bool InitalFunction(UInt32 GamngCenterVersion, int VendorID);
        String GPUHardwareInformation();
        bool GetGPUInformation(ref ValraRenCommonLibrary.ROGGPUInformation.ASUSGPUInformationList asusGPUInformation, bool IsFullInformation);
        String GetPerfLimiter();
        bool GetPerfLimiter(ref int ProlicyID);

        int GetTuningRange(ref ValraRenCommonLibrary.ROGGPUInformation.ASUSGPUTuningRange asusGPUTuningRang);
        int CurrentTuningValues(ref ValraRenCommonLibrary.ROGGPUInformation.ASUSGPUCurrentTuning asusGPUCurrentTuning);
        int ConfigureTuningValue(int ProcessorClockOffset, int MemoryClockOffset, int VoltageOffset);
        int LastErrorStatus();
    }

    public class ROGGPUControlHelper
    {
        /// <summary>
        /// Filled by GetTuningRange and read by the Minimum and Maximum offset getters.
        /// </summary>
        ValraRenCommonLibrary.ROGGPUInformation.ASUSGPUTuningRange asusGPUTuningRange;
        /// <summary>
        /// Filled by CurrentTuningValues and read by the current offset getters.
        /// </summary>
        ValraRenCommonLibrary.ROGGPUInformation.ASUSGPUCurrentTuning asusGPUCurrentTuning;
        /// <summary>
        /// Per-GPU snapshot filled by GetGPUInformation; every per-GPU getter indexes it with
        /// SelectGPUIndex.
        /// </summary>
        ValraRenCommonLibrary.ROGGPUInformation.ASUSGPUInformationList asusGPUInformation;
        BriveriaWin32API.ATKLib g_ATKLib;
        /// <summary>
        /// Backend chosen in Initialization; null before it runs and after UnInitialization, which
        /// the guarded wrappers below check.
        /// </summary>
        IROGGPUControlHelper g_GPUHelper = null;      
        const int ATK_GPU_FAN_CONTROL_COMMAND = 0x110014;
        /// <summary>
        /// Keeps only the low 16 bits of the WMI result, which hold the speed value.
        /// </summary>
        const UInt32 ATK_FAN_SPEED_PRM_MASK = 0xFFFF;
        int SelectGPUIndex;
        int DisplayAdapterVendor;

        /// <summary>
        /// Reads the fan speed through the ATK device, so it needs the device opened by
        /// Initialization.
        /// </summary>
        protected int GPUFanSpeedFromATK
        {
            get
            {
                UInt32 Result = 0;

                if (g_ATKLib.One_WMIMethod_INT(BriveriaWin32API.ATKLib.STSD, ATK_GPU_FAN_CONTROL_COMMAND, ref Result))
                {
                    // For example, a raw result of 0x0001002A masks to 42 and is then scaled to
                    // 4200. If the call fails, the value is returned unmasked and unscaled, which
                    // is 0 unless the call wrote to it.
                    Result &= ATK_FAN_SPEED_PRM_MASK;
                    Result = Result * 100;
                }
                return (int)Result;       
            }
        }
       
        // Functions
        #region function


        public  ROGGPUControlHelper()
        {
        }

        /// <summary>
        /// Releases the backend and the ATK device if the caller never called UnInitialization.
        /// </summary>
        ~ROGGPUControlHelper()
        {
            UnInitialization();
        }

        public bool Initialization(UInt32 CurrentGamingCenterVersion)
        {
            BriveriaWin32API.Logger.log_info("Begin -  ", this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name);
            bool result = false;


            // Always starts with GPUCPlusClass, because its GetDisplayVendor is needed to decide
            // which backend to keep.
            g_GPUHelper = new GPUCPlusClass();

            result = g_GPUHelper.Initialization();
            if (result == true)
            {
                // Reset so that a vendor value other than 1, 2 or 3 makes the method report
                // failure.
                result = false;

                DisplayAdapterVendor = ((GPUCPlusClass)g_GPUHelper).GetDisplayVendor();  
                BriveriaWin32API.Logger.log_info("DisplayAdapterVendor -  "+ DisplayAdapterVendor.ToString(), this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name);

                if ((DisplayAdapterVendor == 1) || (DisplayAdapterVendor == 2))
                {
                    result = g_GPUHelper.InitalFunction(CurrentGamingCenterVersion, DisplayAdapterVendor);
                }
                else if (DisplayAdapterVendor == 3)
                {
                    // The first backend is freed before being replaced, so that only one backend
                    // is held.
                    g_GPUHelper.Free();
                    g_GPUHelper = new GPUCSharpClass(); 
                    result = g_GPUHelper.InitalFunction(CurrentGamingCenterVersion, DisplayAdapterVendor);                    
                    // On this path success is reported whatever InitalFunction returned.
                    result = true;
                }


                // The ATK device is opened whenever the backend initialized, even for an unmatched
                // vendor; an existing device is closed first so a repeat call does not open it
                // twice.
                if (g_ATKLib == null)
                    g_ATKLib = new BriveriaWin32API.ATKLib();
                else
                    g_ATKLib.UninitializeATKACPIDevice();

                g_ATKLib.InitializeATKACPIdevice();
            }

            BriveriaWin32API.Logger.log_info("End -  "+result.ToString(), this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name);
            return result;
        }

        public void UnInitialization()
        {
            if (g_GPUHelper != null)
                g_GPUHelper.Free();

            if (g_ATKLib != null)
                g_ATKLib.UninitializeATKACPIDevice();

            // Clearing both references makes the guarded wrappers return their fallback values,
            // and lets a later Initialization build fresh objects.
            g_ATKLib = null;
            g_GPUHelper = null;
        }

        /// <summary>
        /// Refreshes the cached snapshot, with full detail or not as the flag requests. The fan
        /// reading overwrites FanSpeed only when full information is requested.
        /// </summary>
        public bool GetGPUInformation(bool IsFullInformation)
        {
            bool result = false;
            result = g_GPUHelper.GetGPUInformation(ref asusGPUInformation, IsFullInformation);

            if (IsFullInformation == true)
            {
                // Read once and copied to every GPU entry, because the ATK call gives a single
                // speed rather than one per GPU.
                int FanSpeed = GPUFanSpeedFromATK;

                for (int i = 0; i < asusGPUInformation.Count; i++)                
                {                
                    asusGPUInformation.GPUInformation[i].FanSpeed = FanSpeed;
                }

            }
            return result;
        }

        public String GetPerfLimiter()
        {
            if (g_GPUHelper != null)
                return g_GPUHelper.GetPerfLimiter();

            return String.Empty;
        }

        public bool GetPerfLimiter(ref int ProfileID)
        {
            if (g_GPUHelper != null)
                return g_GPUHelper.GetPerfLimiter(ref ProfileID);

            return false;
        }
           

        public int LastErrorStatus
        {
            get
            {
                if (g_GPUHelper != null)
                    return g_GPUHelper.LastErrorStatus();

                // Fixed value returned when there is no backend, so callers can tell it apart from
                // a backend's status.
                return 123456;
            }
        }

        public String GPUHardwareInformation()
        {
            if (g_GPUHelper != null)
                return g_GPUHelper.GPUHardwareInformation();
           
            return String.Empty;
        }
      
        public int GetGPUCount 
        {
            get
            {
                return asusGPUInformation.Count;
            }
        }


        /// <summary>
        /// Selects which snapshot entry the per-GPU getters read. A value at or beyond the current
        /// count is ignored and the previous index is kept.
        /// </summary>
        public int CurrentGPUIndex
        {
            get
            {
                return SelectGPUIndex;
            }

            set
            {
                if (value < asusGPUInformation.Count)
                    SelectGPUIndex = value;
            }
        }

        /// <summary>
        /// This and the following getters return -1 when the snapshot is empty, and otherwise read
        /// the entry at SelectGPUIndex.
        /// </summary>
        public int MaximumGPUFrequency
        {
            get
            {
                if (asusGPUInformation.Count > 0)
                    return asusGPUInformation.GPUInformation[SelectGPUIndex].MaximumGPUFrequency;

                return -1;
            }
        }

        public int MaximumMemoryFrequency
        {
            get
            {
                if (asusGPUInformation.Count > 0)
                    return asusGPUInformation.GPUInformation[SelectGPUIndex].MaximumMemoryFrequency;

                return -1;
            }
        }

        public int CurrentGPUFrequency
        {
            get
            {
                if (asusGPUInformation.Count > 0)
                    return asusGPUInformation.GPUInformation[SelectGPUIndex].CurrentGPUFrequency;

                return -1;
            }
        }

        public int CurrentMemoryrequency
        {
            get
            {
                if (asusGPUInformation.Count > 0)
                    return asusGPUInformation.GPUInformation[SelectGPUIndex].CurrentMemoryFrequency;

                return -1;
            }
        }

        public int Voltage
        {
            get
            {
                if (asusGPUInformation.Count > 0)
                    return asusGPUInformation.GPUInformation[SelectGPUIndex].GPUVoltage;

                return -1;
            }
        }       

        public int MaximumGPUVoltage
        {
            get
            {
                if (asusGPUInformation.Count > 0)
                    return asusGPUInformation.GPUInformation[SelectGPUIndex].MaximumGPUVoltage;

                return -1;
            }
        }

        public int Usage
        {
            get
            {
                if (asusGPUInformation.Count > 0)
                    return asusGPUInformation.GPUInformation[SelectGPUIndex].GPUUsage;

                return -1;
            }
        }

        public int FanSpeed
        {
            get
            {
                if (asusGPUInformation.Count > 0)
                    return asusGPUInformation.GPUInformation[SelectGPUIndex].FanSpeed;

                return -1;
            }
        }

        public int Temperature
        {
            get
            {
                if (asusGPUInformation.Count > 0)
                    return asusGPUInformation.GPUInformation[SelectGPUIndex].GPUTemp;

                return -1;
            }
        }

        /// <summary>
        /// Converts the backend's zero-means-success code into a bool, and fills the range record
        /// that the Minimum and Maximum getters read.
        /// </summary>
        public bool GetTuningRange()
        {
            if (g_GPUHelper != null)
                return (g_GPUHelper.GetTuningRange(ref asusGPUTuningRange) == 0);

            return false;
        }

        /// <summary>
        /// Refreshes the record behind ProcessorClockOffset, MemoryClockOffset and
        /// VoltageClockOffset.
        /// </summary>
        public bool CurrentTuningValues()
        {
            if (g_GPUHelper != null)
                return g_GPUHelper.CurrentTuningValues(ref asusGPUCurrentTuning) == 0;

            return false;
        }

        /// <summary>
        /// Passes the offsets straight to the backend; the range getters are not used here to bound
        /// them.
        /// </summary>
        public bool ConfigureTuningValue(int ProcessorClockOffset, int MemoryClockOffset, int VoltageOffset)
        {
            if (g_GPUHelper != null)
                return g_GPUHelper.ConfigureTuningValue(ProcessorClockOffset, MemoryClockOffset, VoltageOffset) == 0;

            return false;
        }

        /// <summary>
        /// Passes a voltage offset of 0 and returns the backend's raw code instead of a bool, or
        /// -123 when there is no backend.
        /// </summary>
        public int ConfigureTuningValue(int ProcessorClockOffset, int MemoryClockOffset)
        {
            if (g_GPUHelper != null)
                return g_GPUHelper.ConfigureTuningValue(ProcessorClockOffset, MemoryClockOffset, 0);

            return -123;
        }

        /// <summary>
        /// Reports the offset recorded by the last CurrentTuningValues call, not a value read live
        /// from the backend.
        /// </summary>
        public int ProcessorClockOffset
        {
            get
            {
                return asusGPUCurrentTuning.ProcessorClockOffset;
            }
        }

        public int MemoryClockOffset
        {
            get
            {
                return asusGPUCurrentTuning.MemoryClockOffset;
            }
        }

        public int VoltageClockOffset
        {
            get
            {
                return asusGPUCurrentTuning.VoltageOffset;
            }
        }

        /// <summary>
        /// Bounds from the last GetTuningRange call; they stay at their default until that call
        /// succeeds.
        /// </summary>
        public int MaximumProcessorClockOffset
        {
            get
            {
                return asusGPUTuningRange.ProcessorClockMaximum;
            }
        }

        public int MinimumProcessorClockOffset
        {
            get
            {
                return asusGPUTuningRange.ProcessorClockMinimum;
            }
        }

        public int MaximumMemoryClockOffset
        {
            get
            {
                return asusGPUTuningRange.MemoryClockMaximum;
            }
        }

        public int MinimumMemoryClockOffset
        {
            get
            {
                return asusGPUTuningRange.MemoryClockMinimum;
            }
        }

        public int MaximumVoltageOffset
        {
            get
            {
                return asusGPUTuningRange.VoltageMaximum;
            }
        }

        public int MinimumVoltageOffset
        {
            get
            {
                return asusGPUTuningRange.VoltageMinimum;
            }
        }
      #endregion
    }
}
