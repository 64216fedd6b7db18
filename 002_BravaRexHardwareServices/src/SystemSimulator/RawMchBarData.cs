/*
 * Pairs an offset ID with a 32-bit data value.
 */
namespace BravaRex.HardwareServices.SystemSimulator
{
    public class RawMchBarData
    {
        public uint OffsetId { get; set; }

        public uint DataValue { get; set; }
    }
}
