/*
 * Holds watchdog state flags and the countdown time, together with the minimum, maximum and
 * resolution of the timeout.
 */
namespace BravaRex.HardwareServices.SystemSimulator
{
    public class RawWatchdog
    {
        public bool Enabled { get; set; }

        public bool Running { get; set; }

        public bool PostEnabled { get; set; }

        public bool Failed { get; set; }

        public int CountdownTime { get; set; }

        public int MaximumTimeout { get; set; }

        public int TimeoutResolution { get; set; }

        public int MinimumTimeout { get; set; }
    }
}
