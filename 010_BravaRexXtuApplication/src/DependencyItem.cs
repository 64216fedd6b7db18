/*
 * Plain settable data holder pairing a control id with a decimal value and an enabled flag.
 */
namespace BravaRex.XtuApplication
{
    public class DependencyItem
    {
        public uint ControlId { get; set; }

        public decimal Value { get; set; }

        public bool Enabled { get; set; }
    }
}
