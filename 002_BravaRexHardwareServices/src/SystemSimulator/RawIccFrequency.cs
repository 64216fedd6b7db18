/*
 * Holds a single 64-bit frequency value.
 */
namespace BravaRex.HardwareServices.SystemSimulator
{
    public class RawIccFrequency
    {
        public ulong Frequency { get; set; }
    }
}
