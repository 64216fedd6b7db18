/*
 * Holds the numeric codes the FSC service passes to the native layer and translates a sensor's
 * (type, usage) pair into a monitor ID. InitializeMonitoring walks the sensor types between the
 * minimum and maximum constants, reads each sensor's usage and calls TryMapMonitorId. A miss
 * causes that sensor to be skipped. The configuration mode constants are handed to
 * EndConfiguration to either commit or drop a pending duty-cycle change. The mapping table is only
 * read, by TryMapMonitorId, and is scanned linearly on every lookup.
 */
using System.Linq;

namespace BravaRex.HardwareServices
{
    public class FscConstants
    {
        /// <summary>
        /// MinimumSensorType and MaximumSensorType are the inclusive bounds of the type loop in
        /// InitializeMonitoring. With the values 0 and 2, the loop visits temperature, voltage and
        /// fan speed in that order. A new sensor type needs the maximum raised as well as rows in
        /// the mapping table below.
        /// </summary>
        public const int MinimumSensorType = 0;
        public const int TemperatureSensorType = 0;
        public const int VoltageSensorType = 1;
        public const int FanSpeedSensorType = 2;
        public const int MaximumSensorType = 2;

        /// <summary>
        /// Passed to EndConfiguration: ApplyConfigMode commits the change opened by
        /// BeginConfiguration, and DiscardConfigMode drops it after a failed step.
        /// </summary>
        public const int DiscardConfigMode = 0;
        public const int ApplyConfigMode = 1;


        /// <summary>
        /// Keyed by (Type, Usage), where Type uses the same codes as the sensor type constants
        /// above. Several keys share one MonitorId, for example type 0 usages 5 and 19 through 21.
        /// InitializeMonitoring keeps only the first sensor for each monitor ID, so only one of the
        /// sensors reporting those usages ends up registered.
        /// </summary>
        private static FscUsageMapping[] usageMappings =
        {
            new FscUsageMapping() { Type = 0, Usage = 1, MonitorId = 0xA1000001 },
            new FscUsageMapping() { Type = 0, Usage = 2, MonitorId = 0xA1000002 },
            new FscUsageMapping() { Type = 0, Usage = 3, MonitorId = 0xA1000003 },
            new FscUsageMapping() { Type = 0, Usage = 4, MonitorId = 0xA1000004 },
            new FscUsageMapping() { Type = 0, Usage = 5, MonitorId = 0xA1000005 },
            new FscUsageMapping() { Type = 0, Usage = 6, MonitorId = 0xA5000001 },
            new FscUsageMapping() { Type = 0, Usage = 7, MonitorId = 0xA1000007 },
            new FscUsageMapping() { Type = 0, Usage = 8, MonitorId = 0xA1000008 },
            new FscUsageMapping() { Type = 0, Usage = 9, MonitorId = 0xA1000009 },
            new FscUsageMapping() { Type = 0, Usage = 10, MonitorId = 0xA100000A },
            new FscUsageMapping() { Type = 0, Usage = 11, MonitorId = 0xA100000B },
            new FscUsageMapping() { Type = 0, Usage = 12, MonitorId = 0xA5000002 },
            new FscUsageMapping() { Type = 0, Usage = 13, MonitorId = 0xA100000D },
            new FscUsageMapping() { Type = 0, Usage = 14, MonitorId = 0xA100000E },
            new FscUsageMapping() { Type = 0, Usage = 15, MonitorId = 0xA100000F },
            new FscUsageMapping() { Type = 0, Usage = 16, MonitorId = 0xA1000010 },
            new FscUsageMapping() { Type = 0, Usage = 17, MonitorId = 0xA5000003 },
            new FscUsageMapping() { Type = 0, Usage = 18, MonitorId = 0xA1000014 },
            new FscUsageMapping() { Type = 0, Usage = 19, MonitorId = 0xA1000005 },
            new FscUsageMapping() { Type = 0, Usage = 20, MonitorId = 0xA1000005 },
            new FscUsageMapping() { Type = 0, Usage = 21, MonitorId = 0xA1000005 },
            new FscUsageMapping() { Type = 0, Usage = 22, MonitorId = 0xA1000006 },
            new FscUsageMapping() { Type = 0, Usage = 23, MonitorId = 0xA1000006 },
            new FscUsageMapping() { Type = 0, Usage = 24, MonitorId = 0xA1000006 },
            new FscUsageMapping() { Type = 0, Usage = 25, MonitorId = 0xA1000006 },
            new FscUsageMapping() { Type = 0, Usage = 26, MonitorId = 0xA1000006 },
            new FscUsageMapping() { Type = 0, Usage = 27, MonitorId = 0xA1000006 },
            new FscUsageMapping() { Type = 0, Usage = 28, MonitorId = 0xA1000006 },
            new FscUsageMapping() { Type = 0, Usage = 29, MonitorId = 0xA1000006 },
            new FscUsageMapping() { Type = 0, Usage = 30, MonitorId = 0xA100000F },
            new FscUsageMapping() { Type = 0, Usage = 30, MonitorId = 0xA100000F },
            new FscUsageMapping() { Type = 0, Usage = 31, MonitorId = 0xA100000F },
            new FscUsageMapping() { Type = 0, Usage = 32, MonitorId = 0xA100000F },
            new FscUsageMapping() { Type = 0, Usage = 33, MonitorId = 0xA100000F },
            new FscUsageMapping() { Type = 0, Usage = 34, MonitorId = 0xA100000F },
            new FscUsageMapping() { Type = 0, Usage = 35, MonitorId = 0xA100000F },
            new FscUsageMapping() { Type = 0, Usage = 36, MonitorId = 0xA100000F },
            new FscUsageMapping() { Type = 0, Usage = 37, MonitorId = 0xA100000F },
            new FscUsageMapping() { Type = 0, Usage = 38, MonitorId = 0xA100000F },
            new FscUsageMapping() { Type = 0, Usage = 39, MonitorId = 0xA100000F },
            new FscUsageMapping() { Type = 0, Usage = 40, MonitorId = 0xA100000F },
            new FscUsageMapping() { Type = 0, Usage = 41, MonitorId = 0xA100000F },

            new FscUsageMapping() { Type = 1, Usage = 1, MonitorId = 0xA2000001 },
            new FscUsageMapping() { Type = 1, Usage = 2, MonitorId = 0xA2000002 },
            new FscUsageMapping() { Type = 1, Usage = 3, MonitorId = 0xA2000003 },
            new FscUsageMapping() { Type = 1, Usage = 4, MonitorId = 0xA2000004 },
            new FscUsageMapping() { Type = 1, Usage = 5, MonitorId = 0xA2000005 },
            new FscUsageMapping() { Type = 1, Usage = 6, MonitorId = 0xA2000006 },
            new FscUsageMapping() { Type = 1, Usage = 7, MonitorId = 0xA2000007 },
            new FscUsageMapping() { Type = 1, Usage = 8, MonitorId = 0xA2000008 },
            new FscUsageMapping() { Type = 1, Usage = 9, MonitorId = 0xA5000004 },
            new FscUsageMapping() { Type = 1, Usage = 10, MonitorId = 0xA5000004 },
            new FscUsageMapping() { Type = 1, Usage = 11, MonitorId = 0xA5000004 },
            new FscUsageMapping() { Type = 1, Usage = 12, MonitorId = 0xA5000004 },
            new FscUsageMapping() { Type = 1, Usage = 13, MonitorId = 0xA200000D },
            new FscUsageMapping() { Type = 1, Usage = 14, MonitorId = 0xA200000E },
            new FscUsageMapping() { Type = 1, Usage = 15, MonitorId = 0xA200000F },
            new FscUsageMapping() { Type = 1, Usage = 16, MonitorId = 0xA2000015 },
            new FscUsageMapping() { Type = 1, Usage = 17, MonitorId = 0xA2000011 },
            new FscUsageMapping() { Type = 1, Usage = 18, MonitorId = 0xA2000012 },
            new FscUsageMapping() { Type = 1, Usage = 19, MonitorId = 0xA5000005 },
            new FscUsageMapping() { Type = 1, Usage = 20, MonitorId = 0xA2000014 },
            new FscUsageMapping() { Type = 1, Usage = 21, MonitorId = 0xA2000004 },
            new FscUsageMapping() { Type = 1, Usage = 22, MonitorId = 0xA5000006 },
            new FscUsageMapping() { Type = 1, Usage = 23, MonitorId = 0xA5000007 },
            new FscUsageMapping() { Type = 1, Usage = 24, MonitorId = 0xA5000008 },
            new FscUsageMapping() { Type = 1, Usage = 25, MonitorId = 0xA5000009 },
            
            new FscUsageMapping() { Type = 2, Usage = 1, MonitorId = 0xA4000001 },
            new FscUsageMapping() { Type = 2, Usage = 2, MonitorId = 0xA4000002 },
            new FscUsageMapping() { Type = 2, Usage = 3, MonitorId = 0xA4000003 },
            new FscUsageMapping() { Type = 2, Usage = 4, MonitorId = 0xA4000004 },
            new FscUsageMapping() { Type = 2, Usage = 5, MonitorId = 0xA4000005 },
            new FscUsageMapping() { Type = 2, Usage = 6, MonitorId = 0xA4000006 },
            new FscUsageMapping() { Type = 2, Usage = 7, MonitorId = 0xA4000007 },
            new FscUsageMapping() { Type = 2, Usage = 8, MonitorId = 0xA4000008 },
            new FscUsageMapping() { Type = 2, Usage = 9, MonitorId = 0xA4000009 },
            new FscUsageMapping() { Type = 2, Usage = 10, MonitorId = 0xA400000A },
            new FscUsageMapping() { Type = 2, Usage = 11, MonitorId = 0xA400000B },
            new FscUsageMapping() { Type = 2, Usage = 12, MonitorId = 0xA400000C },
            new FscUsageMapping() { Type = 2, Usage = 13, MonitorId = 0xA400000D },
            new FscUsageMapping() { Type = 2, Usage = 14, MonitorId = 0xA500000A },
            new FscUsageMapping() { Type = 2, Usage = 15, MonitorId = 0xA400000E },
            new FscUsageMapping() { Type = 2, Usage = 16, MonitorId = 0xA500000B },
         };


        /// <summary>
        /// Attempts to map the FSC type/usage to the one-up generic telemetry usage ID.
        /// </summary>
        /// <param name="type">The type from the FSC Sensor interface</param>
        /// <param name="usage">The usage from the FSC Sensor interface.</param>
        /// <param name="monitorId">Returns the XTP1.0 monitor ID</param>
        /// <returns>True if a mapping was found, otherwise false.</returns>
        public static bool TryMapMonitorId(int type, int usage, out uint monitorId)
        {
            // Linear scan in which the first row matching both fields wins, so a row earlier in
            // the table takes precedence over any later row with the same key.
            var mapping = usageMappings.FirstOrDefault(v => v.Type == type && v.Usage == usage);

            // FscUsageMapping is a class, so FirstOrDefault yields null when no row matches. For
            // example, type 1 with usage 26 has no row and makes this method return false.
            if (mapping != null)
            {
                monitorId = mapping.MonitorId;
                return true;
            }
            else
            {
                // The out parameter must be assigned on every path. The 0 returned alongside false
                // is not a usable ID.
                monitorId = default(uint);
                return false;
            }
        }


        /// <summary>
        /// Declared without an access modifier, so it is private to FscConstants and only reachable
        /// through the table and TryMapMonitorId.
        /// </summary>
        class FscUsageMapping
        {
            public int Type { get; set; }

            public int Usage { get; set; }

            public uint MonitorId { get; set; }
        }
    }
}
