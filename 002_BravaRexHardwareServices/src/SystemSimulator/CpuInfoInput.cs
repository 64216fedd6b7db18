/*
 * Holds one CPU info entry keyed by type and index, keeping its value both as entered text and as
 * the unsigned number HexConverter parses from it.
 */
namespace BravaRex.HardwareServices.SystemSimulator
{
    /// <summary>
    /// PCS/CPUInfo input parameters
    /// </summary>
    public class CpuInfoInput
    {
        private string valueStr;

        public uint CpuInfoType { get; set; }

        public string Value
        {
            get
            {
                return valueStr;
            }

            set
            {
                // Any parse exception is swallowed. The text is stored but ActualValue keeps its
                // previous number, so the two can disagree after input such as "zz".
                try
                {
                    valueStr = value;

                    ActualValue = HexConverter.ToUInt32(value);
                }
                catch
                {
                }
            }
        }

        public uint ActualValue { get; private set; }

        public uint Index { get; set; }
    }
}
