/*
 * Keeps a BIOS value and a display value as text and as numbers. HexConverter parses the BIOS text
 * as unsigned and the display text as signed whenever either is set.
 */
namespace BravaRex.HardwareServices.SystemSimulator
{
    public class RawDiscreteInput
    {
        private string valueStr;
        private string displayStr;

        public string BiosValue
        {
            get
            {
                return valueStr;
            }

            set
            {
                // Parse errors propagate after the text is stored. The Actual properties have
                // public setters, so assigning them directly lets them drift away from the text.
                valueStr = value;

                ActualBiosValue = HexConverter.ToUInt32(value);
            }
        }

        public string DisplayValue
        {
            get
            {
                return displayStr;
            }

            set
            {
                displayStr = value;

                ActualDisplayValue = HexConverter.ToInt32(value);
            }
        }

        public int ActualDisplayValue { get; set; }

        public uint ActualBiosValue { get; set; }
    }
}
