namespace BravaRex.Common
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;

    /// <summary>
    /// Facts about tuning control ids.
    /// </summary>
    public static class ControlIdHelper
    {
        /// <summary>
        /// The first of the eight turbo ratio controls (RatioOne .. RatioEight are 7 .. 14).
        /// </summary>
        public const uint RatioOne = 7;

        /// <summary>
        /// The reference (base) clock control.
        /// </summary>
        public const uint ReferenceClock = 1;

        public static string ControlIdToString(uint controlId)
        {
            return string.Format(CultureInfo.InvariantCulture, "{0} (0x{0:X})", controlId);
        }

        /// <summary>
        /// True for the markers 0xE0000002 .. 0xE0000004 that activation sends to every device.
        /// </summary>
        public static bool IsBroadcastControl(uint controlId)
        {
            return controlId >= 0xE0000002 && controlId <= 0xE0000004;
        }

        public static bool IsTurboRatioControl(uint controlId)
        {
            return controlId >= RatioOne && controlId < RatioOne + 8;
        }

        /// <summary>
        /// True for the controls that set the core frequency: the reference clock and the turbo ratios.
        /// </summary>
        public static bool IsPerformanceControl(this uint controlId)
        {
            return controlId == ReferenceClock || IsTurboRatioControl(controlId);
        }
    }

    public static class MonitorIdHelper
    {
        public static string MonitorIdToString(uint monitorId)
        {
            return string.Format(CultureInfo.InvariantCulture, "{0} (0x{0:X})", monitorId);
        }
    }

    public static class EnumerableExtensions
    {
        public static bool Contains<T>(this IEnumerable<T> source, Func<T, bool> predicate)
        {
            return source.Any(predicate);
        }
    }

    public static class XtuHardwareConstants
    {
        /// <summary>
        /// Pause in milliseconds between the control writes of one activation.
        /// </summary>
        public const int XtuTuningDelay = 50;

        /// <summary>
        /// Value of control 109 that turns RSR off.
        /// </summary>
        public const int RsrDisable = 1;

        /// <summary>
        /// Value of control 110 that turns energy efficiency off.
        /// </summary>
        public const int EnergyEfficiencyDiable = 1;
    }

    public static class VersionInformation
    {
        public static string Version
        {
            get { return typeof(VersionInformation).Assembly.GetName().Version.ToString(); }
        }
    }
}
