/*
 * Reads and sets clock frequencies through one of two backends: an IIccProxyClockManipulations
 * resolved at construction or, when resolution fails, direct calls into ICCLib.dll. Each method
 * branches on clockManipulations, logs the returned _ICC_LIB_STATUS, and returns data or throws
 * InvalidOperationException. GetClockFrequencies also rebuilds platformfrequencyList, which
 * SetRuntimeClockSetting uses to snap a requested frequency down to a listed step. Snapping
 * therefore only works after GetClockFrequencies has run on the same instance. Reads and writes
 * switch from the plain to the Ex settings structure when the library reports
 * ICC_WRONG_CLOCK_UPDATE_API_CALL.
 */
namespace BravaRex.HardwareServices
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Runtime.InteropServices;
    using System.Diagnostics.CodeAnalysis;
    using Common;
    using Interop.IccProxy;
    public class IccProxyService : IIccHardwareService
    {
        /// <summary>
        /// The step added on each iteration when GetClockFrequencies walks frequencies without the
        /// proxy. UpdatePlatformFrequencyList also uses it as the offset of its first stepped
        /// entry.
        /// </summary>
        private const uint BclkMultiplier = 100000;
        /// <summary>
        /// The step between the stepped entries of platformfrequencyList after the first one.
        /// </summary>
        private const uint PlatformBclkMultiplier = 20833;
        /// <summary>
        /// The four native entry points are used only when no proxy was resolved. Each reports its
        /// result through the ref status argument instead of a return value.
        /// </summary>
        [DllImport("ICCLib.dll", CallingConvention = CallingConvention.Cdecl)]
        [SuppressMessage(
        "Microsoft.Design",
        "CA1060:MovePInvokesToNativeMethodsClass",
        Justification = "Trying to keep this closed up")]
        private static extern void IccLibGetCurrentClockSettingsEx([In]uint clockId, ref _ICC_CLOCK_SETTINGSEx clockSettings, ref _ICC_LIB_STATUS status);
         
        [DllImport("ICCLib.dll", CallingConvention = CallingConvention.Cdecl)]
        [SuppressMessage(
        "Microsoft.Design",
        "CA1060:MovePInvokesToNativeMethodsClass",
        Justification = "Trying to keep this closed up")]
        private static extern void IccLibGetClockId([In]uint clockUsage, ref uint clockMask, ref _ICC_LIB_STATUS status);
         
        [DllImport("ICCLib.dll", CallingConvention = CallingConvention.Cdecl)]
        [SuppressMessage(
        "Microsoft.Design",
        "CA1060:MovePInvokesToNativeMethodsClass",
        Justification = "Trying to keep this closed up")]
        private static extern void IccLibGetClockRanges([In]uint clkId, ref _ICC_CLOCK_RANGES range, ref _ICC_LIB_STATUS status);
         
        [DllImport("ICCLib.dll", CallingConvention = CallingConvention.Cdecl)]
        [SuppressMessage(
        "Microsoft.Design",
        "CA1060:MovePInvokesToNativeMethodsClass",
        Justification = "Trying to keep this closed up")]
        private static extern void IccLibSetCurrentClockSettingsEx([In]uint clockId, ref _ICC_CLOCK_SETTINGSEx clockSettings, ref _ICC_LIB_STATUS status);
         
        /// <summary>
        /// Null when IoC resolution failed; the methods branch on it to choose the proxy or the
        /// native library.
        /// </summary>
        private IIccProxyClockManipulations clockManipulations = null;
        /// <summary>
        /// Ascending list of snap targets, rebuilt on every successful GetClockFrequencies for
        /// whichever clock was asked and empty until then.
        /// </summary>
        private readonly List<ulong> platformfrequencyList = new List<ulong>();

        public IccProxyService()
        {
            try
            {
                // Any exception from resolution is caught below, which leaves clockManipulations
                // null so that the native path is used.
                clockManipulations = IoC.Resolve<IIccProxyClockManipulations>();
                Contract.Assert(clockManipulations != null, "clockManipulations must not be null");
            }
            catch (Exception)
            {
                Log.LogInformation("ICC Proxy is not installed");
            }
        }

        /// <summary>
        /// Logs the status by its enum name, for example ICC_SUCCESS, together with the caller's
        /// label.
        /// </summary>
        public void Log_icc_status(_ICC_LIB_STATUS status, string function_name)
        {
            String result = Enum.GetName(status.GetType(), status);
            Log.LogImportant("ICC Lib Return status :" + result + " from Calling function:" + function_name);
        }

        /// <summary>
        /// Returns the ids of the clocks whose bits are set in the mask the library reports for the
        /// given usage.
        /// </summary>
        public IEnumerable<uint> GetClockId(IccClockUsage usage)
        {
            _ICC_CLOCK_USAGE translatedUsage = TranslateToIccServiceClockUsage(usage);
            _ICC_LIB_STATUS status = 0;
            uint clockMask = 0;
            var availableClocks = new List<uint>();
            if (clockManipulations != null)
                status = clockManipulations.IccLibGetClockId(translatedUsage, out clockMask);
            else
            {
                IccLibGetClockId((uint)translatedUsage, ref clockMask, ref status);
                Log_icc_status(status, "GetClockId");
                Log.LogImportant("API GetClockId: IccLibGetClockId Status-> " + status);
            }

            // An unsupported usage is not an error: an empty list is returned instead of an
            // exception.
            if (status == _ICC_LIB_STATUS.ICC_OPERATION_NOT_SUPPORTED_ON_CLK)
            {
                // The given usage is unsupported on this platform, therefore, no clocks exist
                return new List<uint>();
            }

            if (status == _ICC_LIB_STATUS.ICC_SUCCESS)
            {
                // The uint mask is turned into 32 bits through its bytes, and each set bit index
                // becomes a clock id. On a little-endian machine, mask 0x5 sets bits 0 and 2, so
                // the result is {0, 2}.
                BitArray bits = new BitArray(BitConverter.GetBytes(clockMask));
                for (uint clock = 0; clock < bits.Length; ++clock)
                {
                    if (bits[(int)clock])
                    {
                        availableClocks.Add(clock);
                    }
                }

                return availableClocks;
            }

            // Any other status throws.
            throw new InvalidOperationException(string.Format("Failed during GetClockId: {0}", status));
        }

        /// <summary>
        /// Lists the frequencies a clock supports, from FrequencyMin up to FrequencyMax.
        /// </summary>
        public IEnumerable<ulong> GetClockFrequencies(uint clockId)
        {
            _ICC_CLOCK_RANGES range = new _ICC_CLOCK_RANGES();
            // Preset so that the native path reports a non-success value unless the call writes
            // one back.
            _ICC_LIB_STATUS status = _ICC_LIB_STATUS.ICC_OPERATION_NOT_SUPPORTED_ON_CLK;
            var frequencies = new List<ulong>();
            // The proxy takes the id as a byte, while the native call takes the full uint.
            if (clockManipulations != null)
                status = clockManipulations.IccLibGetClockRanges((byte)clockId, out range);
            else
            {
                IccLibGetClockRanges(clockId, ref range, ref status);
                Log_icc_status(status, "GetClockFrequencies");
                Log.LogImportant("API GetClockFrequencies: IccLibGetClockRanges Result-> " + status);
            }

            if (status == _ICC_LIB_STATUS.ICC_SUCCESS)
            {
                // A clock with a fixed frequency yields a one-element list.
                if (range.FrequencyMax == range.FrequencyMin)
                {
                    frequencies.Add(range.FrequencyMin);
                }
                else
                {
                    // The first candidate above FrequencyMin comes from the proxy's next-frequency
                    // query. Without the proxy it is FrequencyMin + 100000.
                    uint frequency = 0;
                    if (clockManipulations != null)
                    {
                        status = clockManipulations.IccLibGetNextFrequency((byte)clockId, range.FrequencyMin, out frequency);
                        Log_icc_status(status, "IccLibGetNextFrequency");
                    }
                    else
                    {
                        frequency = range.FrequencyMin + BclkMultiplier;
                    }

                    // With SSC allowed, the list starts with FrequencyMin + 500000 and
                    // FrequencyMin comes second. That raises frequencies[0], so the loop below
                    // drops every step at or below FrequencyMin + 500000.
                    if (range.SscChangeAllowed > 0)
                    {
                        // we have to insert a random frequency through the SSC range FrequencyMin + SSC amount < this frequency <FrequencyMin + 5%)
                        frequencies.Add(range.FrequencyMin + (100000 * 5));
                    }
                    Log_icc_status(status, "IccLibGetNextFrequency");
                    Log_icc_status(status, "IccLibGetNextFrequency");
                    frequencies.Add(range.FrequencyMin);
                    // Without the proxy and without SSC, min 1,000,000 and max 1,300,000 give
                    // 1,000,000, 1,100,000, 1,200,000 and 1,300,000, and the last value ends the
                    // loop through the equality break. A failing proxy step also ends the loop,
                    // and the list gathered so far is still returned because status is not checked
                    // again.
                    while (status == _ICC_LIB_STATUS.ICC_SUCCESS && frequency <= range.FrequencyMax)
                    {
                        if (frequency > frequencies[0])
                        {
                            frequencies.Add(frequency);
                        }

                        // Stops exactly at FrequencyMax. If the steps jump past it, the while
                        // condition ends the loop instead.
                        if (frequency == range.FrequencyMax)
                        {
                            break;
                        }

                        if (clockManipulations != null)
                        {
                            status = clockManipulations.IccLibGetNextFrequency((byte)clockId, frequency, out frequency);
                            Log_icc_status(status, "IccLibGetNextFrequency");
                        }
                        else
                        {
                            frequency += BclkMultiplier;
                        }
                    }
                }

                // Runs only on success and replaces the snap list that SetRuntimeClockSetting
                // relies on.
                UpdatePlatformFrequencyList(range);

                return frequencies;
            }

            throw new InvalidOperationException(string.Format("Failed IccLibGetClockRange: {0}", status));
        }

        /// <summary>
        /// Returns the clock's current frequency.
        /// </summary>
        public ulong ReadRuntimeClockSetting(uint clockId)
        {
            _ICC_CLOCK_SETTINGS clockSettings = new _ICC_CLOCK_SETTINGS();

            if (clockManipulations != null)
            {
                _ICC_LIB_STATUS status = clockManipulations.IccLibGetCurrentClockSettings((byte)clockId, out clockSettings);
                Log_icc_status(status, "IccLibGetCurrentClockSettings");

                if (status == _ICC_LIB_STATUS.ICC_SUCCESS)
                {
                    return clockSettings.Frequency;
                }

                // The library reports that this clock needs the Ex structure, so the read is
                // retried with it.
                if (status == _ICC_LIB_STATUS.ICC_WRONG_CLOCK_UPDATE_API_CALL)
                {
                    _ICC_CLOCK_SETTINGSEx clockSettingsEx = new _ICC_CLOCK_SETTINGSEx();
                    status = clockManipulations.IccLibGetCurrentClockSettingsEx((byte)clockId, out clockSettingsEx);
                    Log_icc_status(status, "IccLibGetCurrentClockSettingsEx");

                    if (status == _ICC_LIB_STATUS.ICC_SUCCESS)
                    {
                        return clockSettingsEx.Frequency;
                    }
                }

                // Any remaining failure on the proxy path throws.
                if (status != _ICC_LIB_STATUS.ICC_SUCCESS)
                {
                    throw new InvalidOperationException(string.Format("Failed IccLibGetCurrentClockSettings: {0}", status));
                }
            }
            else
            {
                // Without the proxy, only the Ex structure is read, and a failure falls through to
                // return 0 instead of throwing.
                _ICC_CLOCK_SETTINGSEx clockSettingsEx = new _ICC_CLOCK_SETTINGSEx();
                _ICC_LIB_STATUS status = _ICC_LIB_STATUS.ICC_OPERATION_NOT_SUPPORTED_ON_CLK;
                IccLibGetCurrentClockSettingsEx(clockId, ref clockSettingsEx, ref status);
                Log_icc_status(status, "IccLibGetCurrentClockSettingseEx");
                Log.LogImportant("API ReadRuntimeClockSetting: IccLibGetCurrentClockSettingsEx Result-> " + status);

                if (status == _ICC_LIB_STATUS.ICC_SUCCESS)
                {
                    return clockSettingsEx.Frequency;
                }
            }

            return 0;
        }

        /// <summary>
        /// Writes a frequency after snapping it to platformfrequencyList. The current settings are
        /// read first, so the other fields are written back as they were read.
        /// </summary>
        public void SetRuntimeClockSetting(uint clockId, ulong frequency)
        {
            _ICC_CLOCK_SETTINGS clockSettings = new _ICC_CLOCK_SETTINGS();
            // Preset so that if the first proxy call throws, as it does when clockManipulations is
            // null, control falls into the Ex branch, which can use the native library.
            _ICC_LIB_STATUS status = _ICC_LIB_STATUS.ICC_WRONG_CLOCK_UPDATE_API_CALL;
            try
            {
                status = clockManipulations.IccLibGetCurrentClockSettings((byte)clockId, out clockSettings);
                Log_icc_status(status, "IccLibGetCurrentClockSettings");
            }
            catch (Exception)
            {
                Log.LogInformation("ICC Proxy is not installed");
            }
            if (status == _ICC_LIB_STATUS.ICC_SUCCESS)
            {
                // The snapped value is cast to uint to fit the plain structure.
                clockSettings.Frequency = (uint)UpdateClosestFrequency(frequency);
                try
                {
                    status = clockManipulations.IccLibSetCurrentClockSettings((byte)clockId, clockSettings);
                    Log_icc_status(status, "IccLibGetCurrentClockSettings");
                }
                catch (Exception ex)
                {
                    Log.LogError("Exception caught on IccLibSetCurrentClockSettings({0}, (Freq={1},Mode={2},SscPct={3},DmiPegRatio={4}))", clockId, clockSettings.Frequency, clockSettings.SscMode, clockSettings.SscPercent, clockSettings.DmiPegRatio);
                    Log.LogError(ex.ToString());
                    throw;
                }
            }
            else if (status == _ICC_LIB_STATUS.ICC_WRONG_CLOCK_UPDATE_API_CALL)
            {
                // The Ex path uses the proxy when one is present and otherwise the native call,
                // which updates status through its ref argument.
                _ICC_CLOCK_SETTINGSEx clockSettingsEx = new _ICC_CLOCK_SETTINGSEx();
                if (clockManipulations != null)
                {
                    status = clockManipulations.IccLibGetCurrentClockSettingsEx((byte)clockId, out clockSettingsEx);
                    Log_icc_status(status, "IccLibGetCurrentClockSettingsEx");
                }
                else
                {
                    IccLibGetCurrentClockSettingsEx(clockId, ref clockSettingsEx, ref status);
                    Log_icc_status(status, "IccLibGetCurrentClockSettingsEx");
                    Log.LogImportant("API SetRuntimeClockSetting: IccLibGetCurrentClockSettingsEx Result-> " + status);
                }
                if (status == _ICC_LIB_STATUS.ICC_SUCCESS)
                {
                    // Sets bit 0x0010 in CurrentFlags, keeping the other flags, before
                    // UserFrequency is filled and the structure is written back.
                    clockSettingsEx.CurrentFlags |= 0x0010;

                    clockSettingsEx.UserFrequency = (uint)UpdateClosestFrequency(frequency);
                    try
                    {
                        if (clockManipulations != null)
                        {
                            status = clockManipulations.IccLibSetCurrentClockSettingsEx((byte)clockId, clockSettingsEx);
                            Log_icc_status(status, "IccLibSetCurrentClockSettingsEx");
                        }
                        else
                        {
                            IccLibSetCurrentClockSettingsEx(clockId, ref clockSettingsEx, ref status);
                            Log_icc_status(status, "IccLibSetCurrentClockSettingsEx");
                            Log.LogImportant("API SetRuntimeClockSetting: IccLibGetCurrentClockSettingsEx inside try block Result-> " + status);
                        }
                    }
                    catch (Exception ex)
                    {
                        Log.LogError("Exception caught on IccLibSetCurrentClockSettingsEx({0}, (Freq={1},Mode={2},SscPct={3}))", clockId, clockSettingsEx.Frequency, clockSettingsEx.SscMode, clockSettingsEx.SscPercent);
                        Log.LogError(ex.ToString());
                        throw;
                    }
                }
            }

            // Covers failed reads and failed writes with either structure.
            if (status != _ICC_LIB_STATUS.ICC_SUCCESS)
            {
                throw new InvalidOperationException(string.Format("Failed IccLibGetCurrentClockSettings: {0}", status));
            }
        }

        /// <summary>
        /// A plain numeric cast, so both enums must use the same values.
        /// </summary>
        private _ICC_CLOCK_USAGE TranslateToIccServiceClockUsage(IccClockUsage clockUsage)
        {
            return (_ICC_CLOCK_USAGE)clockUsage;
        }

        /// <summary>
        /// Returns the largest listed frequency that does not exceed the request. With the list
        /// 1,000,000, 1,100,000, 1,120,833, a request of 1,110,000 gives 1,100,000. A request below
        /// the first entry, or an empty list, returns the request unchanged.
        /// </summary>
        private ulong UpdateClosestFrequency(ulong frequency)
        {
            int index = platformfrequencyList.FindLastIndex(delegate(ulong item) { return item <= frequency; });
            return index < 0 ? frequency : platformfrequencyList[index];
        }

        /// <summary>
        /// Rebuilds the snap list from a range: a first entry, then FrequencyMin + 100000 and every
        /// 20833 above it up to FrequencyMax. Without SSC, min 1,000,000 and max 1,200,000 give
        /// 1,000,000, 1,100,000, 1,120,833, 1,141,666, 1,162,499 and 1,183,332; the next step,
        /// 1,204,165, exceeds the max.
        /// </summary>
        private void UpdatePlatformFrequencyList(_ICC_CLOCK_RANGES range)
        {
            platformfrequencyList.Clear();
            if (range.FrequencyMax == range.FrequencyMin)
            {
                platformfrequencyList.Add(range.FrequencyMin);
                return;
            }

            uint frequency = 0;
            // With SSC allowed, the first entry is FrequencyMin + 500000 and FrequencyMin itself
            // is left out, unlike in GetClockFrequencies.
            if (range.SscChangeAllowed > 0)
            {
                // we have to insert a random frequency through the SSC range FrequencyMin + SSC amount < this frequency <FrequencyMin + 5%)
                platformfrequencyList.Add(range.FrequencyMin + (100000 * 5));
            }
            else
            {
                platformfrequencyList.Add(range.FrequencyMin);
            }
           
            frequency = range.FrequencyMin + BclkMultiplier;
            //set the next frequency.--The frequency should be incremented by PlatformBclkMultiplier.
            for (; frequency <= range.FrequencyMax; frequency += PlatformBclkMultiplier)
            {
                // Steps at or below the first entry are dropped, which keeps the list ascending
                // for UpdateClosestFrequency.
                if (frequency > platformfrequencyList[0])
                {
                    platformfrequencyList.Add(frequency);
                }

                // Ends on an exact match with FrequencyMax; otherwise the loop condition stops
                // once a step passes it.
                if (frequency == range.FrequencyMax)
                {
                    break;
                }
            }
        }
    }
}
