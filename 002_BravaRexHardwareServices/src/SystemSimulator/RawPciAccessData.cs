/*
 * Plain holder pairing a PCI address with a 64-bit data value.
 */
namespace BravaRex.HardwareServices.SystemSimulator
{
    public class RawPciAccessData
    {
        public uint Address { get; set; }
        public ulong DataValue { get; set; }
    }
}
