/*
 * Describes one clock by its ID and usage, together with its current, minimum and maximum
 * frequencies.
 */
namespace BravaRex.HardwareServices.SystemSimulator
{
    public class RawIccInput
    {
        public uint ClockId { get; set; }

        public IccClockUsage Usage { get; set; }

        public ulong CurrentFrequency { get; set; }

        public ulong MinimumFrequency { get; set; }

        public ulong MaximumFrequency { get; set; }
    }
}
