/*
 * Holds an ID with a precision and a display value.
 */
namespace BravaRex.HardwareServices.SystemSimulator
{
    public class RawXmpInput
    {
        public uint Id { get; set; }

        public uint Precision { get; set; }

        public uint DisplayValue { get; set; }
    }
}
