/*
 * Pairs a field name with a value kept both as text and as a 64-bit number parsed by
 * HexConverter.ToULong.
 */
namespace BravaRex.HardwareServices.SystemSimulator
{
    public class MsrOverload
    {
        private string valueStr = string.Empty;

        public string Field { get; set; }

        public string Value
        {
            get
            {
                return valueStr;
            }

            set
            {
                // The text is stored before parsing, so bad input throws from the setter with
                // Value changed and ActualValue unchanged.
                valueStr = value;

                ActualValue = HexConverter.ToULong(value);
            }
        }

        public ulong ActualValue { get; private set; }
    }
}
