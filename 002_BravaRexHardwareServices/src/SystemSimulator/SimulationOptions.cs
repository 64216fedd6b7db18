/*
 * A set of independent on/off switches, one per hardware area such as ACPI tables, MSR, watchdog,
 * PCI or ICC. Each defaults to false, so an options object built without assignments enables none
 * of them.
 */
namespace BravaRex.HardwareServices.SystemSimulator
{
    /// <summary>
    /// Simulator input options 
    /// </summary>
    public class SimulationOptions
    {
        public bool SimulateAcpiTables { get; set; }

        public bool SimulateRealtimeAcpi { get; set; }

        public bool SimulateSmi { get; set; }

        public bool SimulateMsr { get; set; }

        public bool SimulateWatchdog { get; set; }

        public bool SimulateAcpiMonitoring { get; set; }

        public bool SimulateMchBarOffsetData { get; set; }

        public bool SimulatePciData { get; set; }

        public bool SimulatePlatformDetect { get; set; }

        public bool SimulateIcc { get; set; }

        public bool SimulateRestart { get; set; }

        public bool SimulateOcMailbox { get; set; }
    }
}
