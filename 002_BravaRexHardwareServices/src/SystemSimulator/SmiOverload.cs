/*
 * Holds one simulated control override given as hex text: setting Id or Value stores the string
 * and converts it with HexConverter.ToULong into ActualId or ActualValue.
 */
using BravaRex.Common;

namespace BravaRex.HardwareServices.SystemSimulator
{
    public class SmiOverload
    {
        public string Id 
        { 
            get
            {
                return controlIdValue;
            }
            set
            {
                controlIdValue = value;
                ActualId = HexConverter.ToULong(value);
            }
        }

        private string valueStr = string.Empty;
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

        private string controlIdValue = string.Empty;

        /// <summary>
        /// Both stay 0 until the matching string property is set, even though the strings start out
        /// empty.
        /// </summary>
        public ulong ActualId { get; private set; }
        public ulong ActualValue { get; private set; }
    }
}
