/*
 * Plain settable data holder pairing a control id with a decimal value and a reboot-required flag.
 */
namespace BravaRex.XtuApplication
{
    public class OneWayRuntimeItem
    {
        public uint ControlId { get; set; }

        public decimal Value { get; set; }

        public bool RebootRequired { get; set; }
    }
}
