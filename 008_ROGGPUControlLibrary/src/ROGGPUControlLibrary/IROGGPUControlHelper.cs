using System;

namespace ROGGPUControlLibrary
{
    using ValraRenCommonLibrary.ROGGPUInformation;

    /// <summary>
    /// Implemented by GPUCPlusClass and GPUCSharpClass, which ROGGPUControlHelper picks by display
    /// vendor. Call order is Initialization, then InitalFunction with the vendor ID (1, 2 or 3 from
    /// the shown caller), then the query and tuning calls, and Free last. Methods returning int use
    /// 0 for success. LastErrorStatus reports the status of the most recent call. Methods returning
    /// string give an empty string on failure. The ref arguments are filled in place.
    /// </summary>
    internal interface IROGGPUControlHelper
    {

        /// <summary>
        /// To Initalizate g_GPUHelper municipal variate.
        /// </summary>
        /// <returns> 
        /// If True is Success. If False is Error.
        /// </returns>
        bool Initialization();

        /// <summary>
        /// To release g_GPUHelper municipal variate.
        /// </summary>
        void Free();

        /// <summary>
        /// To InitalFunction.
        /// </summary>
        /// <param name="GamngCenterVersion">Gaming Center
        /// Version number.
        /// </param>
        /// <returns> 
        /// If True is Success. If False is Error.
        /// </returns>
        bool InitalFunction(uint GamngCenterVersion, int VendorID);

        /// <summary>
        /// To GPUHardwareInformation.
        /// </summary>
        /// <returns> 
        /// If Not Empty String is Success. If Empty String is Error.
        /// </returns>
        string GPUHardwareInformation();

        /// <summary>
        /// To Get GPU Name, Memory Type, Size and Bus Width.
        /// </summary>
        bool GPUHardwareInofrmation(ref ASUSGPUDisplayInformation GPUDisplayInformation);

        /// <summary>
        /// To Get GPU Information.
        /// </summary>
        /// <param name="asusGPUInformation"> Result GPU information list </param>
        /// <param name="IsFullInformation"> Get Full Information </param>
        /// <returns> 
        /// If True is Sucess. If False is exist.
        /// </returns>
        bool GetGPUInformation(ref ASUSGPUInformationList asusGPUInformation, bool IsFullInformation);

        /// <summary>
        /// To Get GPU Tuning Range Information
        /// </summary>
        /// <param name="asusGPUTuningRang"></param>
        /// <returns> 0 is Ok. 
        /// </returns>
        int GetTuningRange(ref ASUSGPUTuningRange asusGPUTuningRang);

        /// <summary>
        /// To Check Current GPU Performance Level.
        /// </summary>
        /// <returns> GPU Performance Level </returns>
        string GetPerfLimiter();

        /// <summary>
        /// To Check Current GPU Performance Level.
        /// </summary>
        /// <param name="ProlicyID">Policy ID</param>
        /// <returns> GPU Performance Level </returns>
        bool GetPerfLimiter(ref int ProlicyID);

        /// <summary>
        /// To Get Current Working values.
        /// </summary>
        /// <param name="asusGPUCurrentTuning">asusGPUCurrentTuning.</param>
        /// <returns>0 is Ok. 
        /// </returns>
        int CurrentTuningValues(ref ASUSGPUCurrentTuning asusGPUCurrentTuning);

        /// <summary>
        /// To Set Overclocking values.
        /// </summary>
        /// <param name="ProcessorClockOffset"></param>
        /// <param name="MemoryClockOffset"></param>
        /// <param name="VoltageOffset"></param>
        /// <returns>0 is Ok. 
        /// </returns>
        int ConfigureTuningValue(int ProcessorClockOffset, int MemoryClockOffset, int VoltageOffset);

        /// <summary>
        /// To Get the Status of the last call, 0 is Ok.
        /// </summary>
        int LastErrorStatus();

    }
}
