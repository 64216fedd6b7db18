/*
 * Two plain setting holders: one describes a single monitor's IDs, current value and optional
 * simulation range, and the other carries a sampling period.
 */
namespace BravaRex.HardwareServices.SystemSimulator
{
    /// <summary>
    /// Thermal telemetry input 
    /// </summary>
    public class RawAcpiMonitor
    {
        public uint UsageId { get; set; }

        public uint UniqueId { get; set; }

        public uint CurrentValue { get; set; }

        public bool SimulateMonitor { get; set; }

        public uint SimulationMin { get; set; }

        public uint SimulationMax { get; set; }
    }


    public class RawAcpiMonitoringParameters
    {
        public uint SamplingPeriod { get; set; }
    }
}
