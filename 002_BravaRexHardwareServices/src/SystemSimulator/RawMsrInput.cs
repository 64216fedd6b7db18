/*
 * Keeps an address and a value both as text and as 64-bit numbers, parsing each through
 * HexConverter.ToULong as soon as it is set.
 */
namespace BravaRex.HardwareServices.SystemSimulator
{
    public class RawMsrInput
    {
        private string addressStr;
        private string valueStr;

        public string Address
        {
            get
            {
                return addressStr;
            }

            set
            {
                // The text is stored before parsing, so bad input throws from the setter with
                // Address changed and ActualAddress unchanged. Value behaves the same way.
                addressStr = value;

                ActualAddress = HexConverter.ToULong(value);
            }
        }

        public string Value
        {
            get
            {
                return valueStr;
            }

            set
            {
                valueStr = value;

                ActualValue = HexConverter.ToULong(value);
            }
        }

        public ulong ActualAddress { get; private set; }

        public ulong ActualValue { get; private set; }
    }
}
