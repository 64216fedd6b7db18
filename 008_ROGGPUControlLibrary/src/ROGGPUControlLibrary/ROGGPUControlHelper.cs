/*
 * Puts one GPU backend and an ATK ACPI device behind a single public object. Initialization always
 * starts with GPUCPlusClass to read the display vendor, keeps that backend for vendors 1 and 2,
 * and switches to GPUCSharpClass for vendor 3; it then opens the ATK device. GetGPUInformation,
 * GetTuningRange and CurrentTuningValues fill cached fields, and the many read-only properties
 * only read those caches, so a refresh call must come before the properties reflect current
 * hardware. UnInitialization, which the finalizer also calls, frees the backend and closes the ATK
 * device.
 */
using System;

namespace ROGGPUControlLibrary
{
    using ValraRenCommonLibrary.ROGGPUInformation;
    using BriveriaWin32API;

    public class ROGGPUControlHelper
    {
        /// <summary>
        /// Filled by GetTuningRange; the Minimum and Maximum offset properties read it.
        /// </summary>
        private ASUSGPUTuningRange asusGPUTuningRange;
        /// <summary>
        /// Filled by CurrentTuningValues; the current offset properties read it.
        /// </summary>
        private ASUSGPUCurrentTuning asusGPUCurrentTuning;
        /// <summary>
        /// Filled by GetGPUInformation; the count and per-GPU properties read it, indexed by
        /// SelectGPUIndex.
        /// </summary>
        private ASUSGPUInformationList asusGPUInformation;
        /// <summary>
        /// Active backend, either GPUCPlusClass or GPUCSharpClass; null before Initialization and
        /// after UnInitialization.
        /// </summary>
        private IROGGPUControlHelper g_GPUHelper;
        private ATKLib g_ATKLib;
        private int SelectGPUIndex ;
        /// <summary>
        /// Vendor code from GPUCPlusClass.GetDisplayVendor; 1, 2 and 3 are the values
        /// Initialization acts on.
        /// </summary>
        private int DisplayAdapterVendor;
        /// <summary>
        /// Command passed with ATKLib.STSD to the ATK WMI call that reads the GPU fan value.
        /// </summary>
        private const int ATK_GPU_FAN_CONTROL_COMMAND = 0x110014;
        /// <summary>
        /// Keeps the low 16 bits of the ATK reply, which hold the fan reading.
        /// </summary>
        private const uint ATK_FAN_SPEED_PRM_MASK = 0xffff;

        #region Public API

        public ROGGPUControlHelper()
        {
            ///Default Is 0
            SelectGPUIndex = 0;
        }

        /// <summary>
        /// Frees the backend and ATK device when the object is collected without an explicit
        /// UnInitialization.
        /// </summary>
        ~ROGGPUControlHelper()
        {
            UnInitialization();
        }

        /// <summary>
        /// To Initialization ROGGPUControlHelper and check to call ROG interface is enable.
        /// </summary>
        /// <param name="CurrentGamingCenterVersion">Gaming Center
        /// Version number.
        /// </param>
        /// <returns> 
        /// If True is Success. If False is Error.
        /// </returns>
        public bool Initialization(uint CurrentGamingCenterVersion)
        {
            Logger.log_info("Begin -  ", this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name);
            bool bIsSuccess = false;

            // GPUCPlusClass is always created first because only its GetDisplayVendor is used to
            // choose the backend.
            g_GPUHelper = new GPUCPlusClass();
            bIsSuccess = g_GPUHelper.Initialization();

            if (bIsSuccess)
            {
                // Reset so that a vendor other than 1, 2 or 3 makes Initialization return false.
                bIsSuccess = false;
                // The cast holds because g_GPUHelper was just assigned a GPUCPlusClass.
                DisplayAdapterVendor = ((GPUCPlusClass)g_GPUHelper).GetDisplayVendor();
                Logger.log_info("DisplayAdapterVendor -  " + DisplayAdapterVendor.ToString(), this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name);
                if ( (DisplayAdapterVendor == 1) || (DisplayAdapterVendor == 2))
                    bIsSuccess = g_GPUHelper.InitalFunction(CurrentGamingCenterVersion, DisplayAdapterVendor);
                else if (DisplayAdapterVendor == 3)
                {
                    // The GPUCPlusClass backend is released before the reference is replaced, so
                    // its resources are not left open.
                    g_GPUHelper.Free();
                    g_GPUHelper = new GPUCSharpClass();
                    bIsSuccess = g_GPUHelper.InitalFunction(CurrentGamingCenterVersion, DisplayAdapterVendor);
                    bIsSuccess = true;
                }
                
                // Publishes the hardware string to the shared RelayCommandHelper only when a
                // backend was set up.
                if (bIsSuccess)
                    ValraRenCommonLibrary.RelayCommandHelper.GPUHardwareInformation = g_GPUHelper.GPUHardwareInformation();

                // A repeated Initialization reuses the existing ATKLib, closing the device before
                // reopening it.
                if (g_ATKLib == null)
                    g_ATKLib = new ATKLib();
                else
                    g_ATKLib.UninitializeATKACPIDevice();
                // The ATK device is opened whenever the first backend Initialization succeeded,
                // even if the vendor check left bIsSuccess false.
                g_ATKLib.InitializeATKACPIdevice();
            }
            Logger.log_info("End -  " + bIsSuccess.ToString(), this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name);
            return bIsSuccess;
        }

        /// <summary>
        /// To UnInitialization ROGGPUControlHelper.
        /// </summary>
        public void UnInitialization()
        {
            // The null checks let this run more than once, for example explicitly and then again
            // from the finalizer.
            if (g_GPUHelper != null)
                g_GPUHelper.Free();

            if (g_ATKLib != null)
                g_ATKLib.UninitializeATKACPIDevice();

            g_ATKLib = null;
            g_GPUHelper = null;
        }

        /// <summary>
        /// To Get GPU Information.
        /// </summary>
        /// <param name="IsFullInformation"> Get Full Information </param>
        /// <returns> 
        /// If True is Sucess. If False is exist.
        /// </returns>
        public bool GetGPUInformation(bool IsFullInformation)
        {
            bool bIsSuccess = false;

            // With no backend the call short-circuits, so the cached list keeps its previous
            // contents.
            bIsSuccess = (g_GPUHelper != null) && g_GPUHelper.GetGPUInformation(ref asusGPUInformation, IsFullInformation);
            // The fan speed comes from ATK, not the backend, and the same value is written to
            // every GPU entry, whether or not the backend call succeeded.
            if (IsFullInformation)
            {
                int WorkFanSpeed = GPUFanSpeedFromATK;
                for (int i=0; i< asusGPUInformation.Count; i++)
                    asusGPUInformation.GPUInformation[i].FanSpeed = WorkFanSpeed;

            }
            return bIsSuccess;
        }

        /// <summary>
        /// To Get Perf Limiter.
        /// </summary>
        /// <returns> 
        /// If Not String Empty. If String Empty is Error.
        /// </returns>
        public string GetPerfLimiter()
        {

            // Returns an empty string before Initialization or after UnInitialization.
            if (g_GPUHelper != null)
                return g_GPUHelper.GetPerfLimiter();
            else
                return string.Empty;
        }

        /// <returns> 
        /// 0 is Success, else the error status.
        /// </returns>
        public int GetPerfLimiter(ref int ProfileID)
        {
            // Maps the backend's bool to 0 on success, otherwise returns LastErrorStatus.
            return ((g_GPUHelper != null) && g_GPUHelper.GetPerfLimiter(ref ProfileID)) ? 0 : LastErrorStatus;
        }

        public int LastErrorStatus
        {
            // Without a backend returns the fixed value 123456 instead of asking the backend.
            get { return (g_GPUHelper != null) ? g_GPUHelper.LastErrorStatus() : 123456; }
        }

        /// <summary>
        /// To Get GPU Hardware Information.
        /// </summary>
        /// <returns> 
        /// If Not String Empty. If String Empty is Error.
        /// </returns>
        public string GPUHardwareInformation()
        {
            if (g_GPUHelper != null)
                return g_GPUHelper.GPUHardwareInformation();
            else
                return string.Empty;
        }

        /// <summary>
        /// To Get GPU Name, Memory Type, Size and Bus Width.
        /// </summary>
        public bool GPUHardwareInofrmation(ref ASUSGPUDisplayInformation GPUDisplayInformation)
        {
            return (g_GPUHelper != null) && g_GPUHelper.GPUHardwareInofrmation(ref GPUDisplayInformation);
        }

        /// <summary>
        ///  Get GPU Count.
        /// </summary>
        public int GetGPUCount
        {
            // Reflects the list from the most recent GetGPUInformation call.
            get { return asusGPUInformation.Count; }
        }

        /// <summary>
        ///  To Get and Set Current GPU Index.
        /// </summary>
        public int CurrentGPUIndex
        {
            get { return SelectGPUIndex; }
            // Values not below Count are ignored and the previous index stays selected.
            set { if (value < asusGPUInformation.Count)
                      SelectGPUIndex = value;
            }
        }

        /// <summary>
        /// To Get Maximum GPU Frequency.
        /// </summary>
        public int MaximumGPUFrequency
        {
            // Returns -1 when the cached list is empty; otherwise reads the selected GPU from the
            // last GetGPUInformation snapshot, not live hardware.
            get { return (asusGPUInformation.Count > 0) ? asusGPUInformation.GPUInformation[SelectGPUIndex].MaximumGPUFrequency : -1; }
        }

        /// <summary>
        /// To Get Maximum Memory Frequency.
        /// </summary>
        public int MaximumMemoryFrequency
        {
            get { return (asusGPUInformation.Count > 0) ? asusGPUInformation.GPUInformation[SelectGPUIndex].MaximumMemoryFrequency : -1; }
        }

        /// <summary>
        /// To Get GPU Current Frequency.
        /// </summary>
        public int CurrentGPUFrequency
        {
            get { return (asusGPUInformation.Count > 0) ? asusGPUInformation.GPUInformation[SelectGPUIndex].CurrentGPUFrequency : -1; }
        }

        /// <summary>
        /// To Get Memory Current Frequency.
        /// </summary>
        public int CurrentMemoryrequency
        {
            get { return (asusGPUInformation.Count > 0) ? asusGPUInformation.GPUInformation[SelectGPUIndex].CurrentMemoryFrequency : -1; }
        }

        /// <summary>
        /// Like the properties above, this and the following per-GPU properties return -1 for an
        /// empty list and read the cached snapshot.
        /// </summary>
        public int Voltage
        {
            get { return (asusGPUInformation.Count > 0) ? asusGPUInformation.GPUInformation[SelectGPUIndex].GPUVoltage : -1; }

        }

        public int MaximumGPUVoltage
        {
            get { return (asusGPUInformation.Count > 0) ? asusGPUInformation.GPUInformation[SelectGPUIndex].MaximumGPUVoltage : -1; }

        }

        public int Usage
        {
            get { return (asusGPUInformation.Count > 0) ? asusGPUInformation.GPUInformation[SelectGPUIndex].GPUUsage : -1; }
        }

        public int FanSpeed
        {
            // Holds the ATK value written by GetGPUInformation(true), not a backend reading.
            get { return (asusGPUInformation.Count > 0) ? asusGPUInformation.GPUInformation[SelectGPUIndex].FanSpeed : -1; }
        }

        public int Temperature
        {
            get { return (asusGPUInformation.Count > 0) ? asusGPUInformation.GPUInformation[SelectGPUIndex].GPUTemp : -1; }
        }

        /// <summary>
        /// The backend reports 0 for success, which becomes true here; the range fields are updated
        /// only through this call.
        /// </summary>
        public bool GetTuningRange() {
            return (g_GPUHelper != null) && (g_GPUHelper.GetTuningRange(ref asusGPUTuningRange) == 0);
        }

        /// <summary>
        /// Refreshes the cached current offsets read by ProcessorClockOffset, MemoryClockOffset and
        /// VoltageClockOffset.
        /// </summary>
        public bool CurrentTuningValues() {
            return (g_GPUHelper != null) && (g_GPUHelper.CurrentTuningValues(ref asusGPUCurrentTuning) == 0);                
        }

        /// <summary>
        /// Returns true only when a backend exists and it reports status 0.
        /// </summary>
        public bool ConfigureTuningValue(int ProcessorClockOffset, int MemoryClockOffset, int VoltageOffset)
        { return  (g_GPUHelper != null) && (g_GPUHelper.ConfigureTuningValue(ProcessorClockOffset, MemoryClockOffset, VoltageOffset) == 0); }

        /// <summary>
        /// Sends a voltage offset of 0 and returns the backend's raw status, or -123 when there is
        /// no backend.
        /// </summary>
        public int ConfigureTuningValue(int ProcessorClockOffset, int MemoryClockOffset)
        {
            if (g_GPUHelper != null)
                return g_GPUHelper.ConfigureTuningValue(ProcessorClockOffset, MemoryClockOffset, 0);
            else
                return -123;
        }

        /// <summary>
        /// Value from the last CurrentTuningValues call; it does not change after
        /// ConfigureTuningValue until that call is made again.
        /// </summary>
        public int ProcessorClockOffset
        {
            get { return asusGPUCurrentTuning.ProcessorClockOffset; }
        }

        public int MemoryClockOffset
        {
            get { return asusGPUCurrentTuning.MemoryClockOffset; }
        }

        public int VoltageClockOffset
        {
            get { return asusGPUCurrentTuning.VoltageOffset; }
        }

        /// <summary>
        /// This and the following Minimum and Maximum properties return values from the last
        /// GetTuningRange call.
        /// </summary>
        public int MaximumProcessorClockOffset
        {
            get { return asusGPUTuningRange.ProcessorClockMaximum; }
        }

        public int MinimumProcessorClockOffset
        {
            get { return asusGPUTuningRange.ProcessorClockMinimum; }
        }

        public int MaximumMemoryClockOffset
        {
            get { return asusGPUTuningRange.MemoryClockMaximum; }
        }

        public int MinimumMemoryClockOffset
        {
            get { return asusGPUTuningRange.MemoryClockMinimum; }
        }

        public int MaximumVoltageOffset
        {
            get { return asusGPUTuningRange.VoltageMaximum; }
        }

        public int MinimumVoltageOffset
        {
            get { return asusGPUTuningRange.VoltageMinimum; }
        }

        #endregion

        #region Private API

        /// <summary>
        /// To Get GPU Fan Speed From ATK Interface.
        /// </summary>
        /// <returns> 
        /// If 0 is Error.
        /// </returns>
        protected int GPUFanSpeedFromATK
        {
            // WorkConfigureValue starts at 0, so with no ATK object the result is 0.
            get {
                ///Step 1 Get Table Information
                uint WorkConfigureValue = 0;

                // On success the low 16 bits are multiplied by 100; for a reply of 0x0000002A, 42
                // becomes 4200.
                if ((g_ATKLib != null) && g_ATKLib.One_WMIMethod_INT(ATKLib.STSD, ATK_GPU_FAN_CONTROL_COMMAND, ref WorkConfigureValue))
                    WorkConfigureValue = ((WorkConfigureValue & ATK_FAN_SPEED_PRM_MASK) * 100);

                // The unsigned value is cast to int for the FanSpeed fields.
                return (int)WorkConfigureValue;
            }
        }

        #endregion
    }
}
