// Stand-in for the ICC proxy COM component (Interop.IccProxy, the vendor's clock-control service for
// the chipset's integrated clock controller). It cannot be had here: every clock operation answers
// ICC_OPERATION_NOT_SUPPORTED_ON_CLK, so no clock is reported. Its constructor does not throw, so
// IccProxyService keeps it and never falls back to the native ICCLib.dll.
namespace Interop.IccProxy
{
    public enum _ICC_LIB_STATUS
    {
        ICC_SUCCESS = 0,
        ICC_OPERATION_NOT_SUPPORTED_ON_CLK,
        ICC_WRONG_CLOCK_UPDATE_API_CALL
    }

    public enum _ICC_CLOCK_USAGE
    {
        ICC_CLOCK_USAGE_BCLK = 0,
        ICC_CLOCK_USAGE_DMI = 1,
        ICC_CLOCK_USAGE_PEG = 2
    }

    public struct _ICC_CLOCK_RANGES
    {
        public uint FrequencyMin;
        public uint FrequencyMax;
        public byte SscChangeAllowed;
    }

    public struct _ICC_CLOCK_SETTINGS
    {
        public uint Frequency;
        public byte SscMode;
        public byte SscPercent;
        public byte DmiPegRatio;
    }

    public struct _ICC_CLOCK_SETTINGSEx
    {
        public uint Frequency;
        public uint UserFrequency;
        public uint CurrentFlags;
        public byte SscMode;
        public byte SscPercent;
    }

    public interface IIccProxyClockManipulations
    {
        _ICC_LIB_STATUS IccLibGetClockId(_ICC_CLOCK_USAGE clockUsage, out uint clockMask);

        _ICC_LIB_STATUS IccLibGetClockRanges(byte clockId, out _ICC_CLOCK_RANGES range);

        _ICC_LIB_STATUS IccLibGetNextFrequency(byte clockId, uint frequency, out uint nextFrequency);

        _ICC_LIB_STATUS IccLibGetCurrentClockSettings(byte clockId, out _ICC_CLOCK_SETTINGS clockSettings);

        _ICC_LIB_STATUS IccLibSetCurrentClockSettings(byte clockId, _ICC_CLOCK_SETTINGS clockSettings);

        _ICC_LIB_STATUS IccLibGetCurrentClockSettingsEx(byte clockId, out _ICC_CLOCK_SETTINGSEx clockSettings);

        _ICC_LIB_STATUS IccLibSetCurrentClockSettingsEx(byte clockId, _ICC_CLOCK_SETTINGSEx clockSettings);
    }

    public class IccProxyClockManipulationsClass : IIccProxyClockManipulations
    {
        public _ICC_LIB_STATUS IccLibGetClockId(_ICC_CLOCK_USAGE clockUsage, out uint clockMask)
        {
            clockMask = 0;
            return _ICC_LIB_STATUS.ICC_OPERATION_NOT_SUPPORTED_ON_CLK;
        }

        public _ICC_LIB_STATUS IccLibGetClockRanges(byte clockId, out _ICC_CLOCK_RANGES range)
        {
            range = default(_ICC_CLOCK_RANGES);
            return _ICC_LIB_STATUS.ICC_OPERATION_NOT_SUPPORTED_ON_CLK;
        }

        public _ICC_LIB_STATUS IccLibGetNextFrequency(byte clockId, uint frequency, out uint nextFrequency)
        {
            nextFrequency = frequency;
            return _ICC_LIB_STATUS.ICC_OPERATION_NOT_SUPPORTED_ON_CLK;
        }

        public _ICC_LIB_STATUS IccLibGetCurrentClockSettings(byte clockId, out _ICC_CLOCK_SETTINGS clockSettings)
        {
            clockSettings = default(_ICC_CLOCK_SETTINGS);
            return _ICC_LIB_STATUS.ICC_OPERATION_NOT_SUPPORTED_ON_CLK;
        }

        public _ICC_LIB_STATUS IccLibSetCurrentClockSettings(byte clockId, _ICC_CLOCK_SETTINGS clockSettings)
        {
            return _ICC_LIB_STATUS.ICC_OPERATION_NOT_SUPPORTED_ON_CLK;
        }

        public _ICC_LIB_STATUS IccLibGetCurrentClockSettingsEx(byte clockId, out _ICC_CLOCK_SETTINGSEx clockSettings)
        {
            clockSettings = default(_ICC_CLOCK_SETTINGSEx);
            return _ICC_LIB_STATUS.ICC_OPERATION_NOT_SUPPORTED_ON_CLK;
        }

        public _ICC_LIB_STATUS IccLibSetCurrentClockSettingsEx(byte clockId, _ICC_CLOCK_SETTINGSEx clockSettings)
        {
            return _ICC_LIB_STATUS.ICC_OPERATION_NOT_SUPPORTED_ON_CLK;
        }
    }
}
