namespace BravaRex.HardwareAccess
{
    using System.Collections.Generic;
    using System.Linq;
    using BravaRex.Common;
    using BravaRex.HardwareServices;

    /// <summary>
    /// Reads the BIOS's tuning controls from the ACPI available-controls and discrete-values tables.
    /// </summary>
    public class AcpiHwInit : IAcpiHwInit
    {
        public AcpiHwInit(IAcpiHardwareService acpiService)
        {
            Contract.Assert(acpiService != null, "acpiService must not be null");

            uint errorCode;
            byte[] buffer;
            acpiService.GetAvailableControls(out errorCode, out buffer);
            var controls = new List<AcpiHardwareControlData>();
            if (errorCode == 0 && buffer != null)
            {
                foreach (AcpiControlInfo control in AcpiHardwareSerialization.FromGetAvailableControls(buffer))
                {
                    byte[] discreteBuffer;
                    acpiService.GetSupportedDiscreteValues(control.Id, out errorCode, out discreteBuffer);
                    controls.Add(new AcpiHardwareControlData(control, errorCode == 0 ? AcpiHardwareSerialization.FromGetSupportedDiscreteValues(discreteBuffer) : null));
                }
            }
            else
            {
                Log.LogWarning("The BIOS reports no ACPI tuning controls (error {0})", errorCode);
            }

            this.AvailableControls = controls;
            this.BiosSupported = controls.Count > 0;
        }

        public bool BiosSupported { get; private set; }

        public IEnumerable<AcpiHardwareControlData> AvailableControls { get; private set; }
    }

    /// <summary>
    /// One BIOS tuning control: its BIOS data values and the display values they stand for (display / 10^precision).
    /// A control without a discrete-values table has NumItems values spread evenly from minimum to maximum.
    /// </summary>
    public class AcpiHardwareControlData
    {
        private const byte RealTimeFlag = 0x1;

        private readonly List<KeyValuePair<uint, decimal>> values;

        public AcpiHardwareControlData(AcpiControlInfo control, IEnumerable<AcpiDiscreteValue> discreteValues)
        {
            decimal scale = Scale(1, control.Precision);
            int steps = control.NumItems - 1;
            this.values = discreteValues != null
                ? discreteValues.Select(v => new KeyValuePair<uint, decimal>(v.Data, v.Display * scale)).ToList()
                : Enumerable.Range(0, System.Math.Max(1, (int)control.NumItems)).Select(i => new KeyValuePair<uint, decimal>(
                    steps <= 0 ? control.MinData : (uint)(control.MinData + ((long)control.MaxData - control.MinData) * i / steps),
                    (steps <= 0 ? control.MinDisplay : control.MinDisplay + ((long)control.MaxDisplay - control.MinDisplay) * i / steps) * scale)).ToList();

            this.ControlId = control.Id;
            this.IsRealTime = (control.Flags & RealTimeFlag) != 0;
            this.Default = this.ToDisplay(control.Default);
        }

        public uint ControlId { get; private set; }

        /// <summary>
        /// Gets a value indicating whether the control is also read and written at runtime (ACPI CDRD/CDWR).
        /// </summary>
        public bool IsRealTime { get; private set; }

        public decimal Default { get; private set; }

        public IEnumerable<decimal> SupportedValues
        {
            get { return this.values.Select(v => v.Value); }
        }

        /// <summary>
        /// Divides by 10 to the precision.
        /// </summary>
        public static decimal Scale(long value, int precision)
        {
            decimal result = value;
            for (int i = 0; i < precision; i++)
            {
                result /= 10;
            }

            return result;
        }

        /// <summary>
        /// The display value of a BIOS data value (of the nearest one the control has).
        /// </summary>
        public decimal ToDisplay(uint data)
        {
            return this.values.OrderBy(v => System.Math.Abs((long)v.Key - data)).First().Value;
        }

        /// <summary>
        /// The BIOS data value of a display value; false when the control has no such value.
        /// </summary>
        public bool TryGetData(decimal display, out uint data)
        {
            KeyValuePair<uint, decimal> match = this.values.FirstOrDefault(v => v.Value == display);
            data = match.Key;
            return this.values.Any(v => v.Value == display);
        }
    }
}
