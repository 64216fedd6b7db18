namespace BravaRex.HardwareAccess
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using BravaRex.Common;
    using BravaRex.HardwareAccessInterfaces;

    /// <summary>
    /// Controls written straight to MSRs at runtime: the package power limits (PKG_POWER_LIMIT), in watts,
    /// from the package's minimum to its maximum power (PKG_POWER_SKU) in steps of 1 W.
    /// </summary>
    public class RuntimeMsrDevice : IHardwareAccessDevice
    {
        private static readonly Dictionary<uint, MsrFieldId> ControlFields = new Dictionary<uint, MsrFieldId>
        {
            { (uint)TuningControlId.ShortDurationPowerLimit, MsrFieldId.PkgPowerLimit2 },
            { (uint)TuningControlId.ExtendedDurationPowerLimit, MsrFieldId.PkgPowerLimit }
        };

        private readonly IMsrAccess msrAccess;
        private readonly decimal unitsPerWatt;
        private readonly List<TuningControlData> controls = new List<TuningControlData>();

        public RuntimeMsrDevice(IMsrAccess msrAccess)
        {
            Contract.Assert(msrAccess != null, "msrAccess must not be null");

            this.msrAccess = msrAccess;
            this.unitsPerWatt = 1UL << (int)msrAccess.ReadMsr(MsrFieldId.PkgPowerSkuUnit);
            decimal minimum = Math.Max(1, Math.Ceiling(msrAccess.ReadMsr(MsrFieldId.PkgPowerSkuMinimum) / this.unitsPerWatt));
            decimal maximum = Math.Floor(msrAccess.ReadMsr(MsrFieldId.PkgPowerSkuMaximum) / this.unitsPerWatt);
            if (maximum < minimum)
            {
                Log.LogWarning("The package reports no power range: no runtime power limit controls");
                return;
            }

            List<decimal> watts = Enumerable.Range(0, (int)(maximum - minimum) + 1).Select(w => minimum + w).ToList();
            foreach (KeyValuePair<uint, MsrFieldId> control in ControlFields)
            {
                decimal active = msrAccess.ReadMsr(control.Value) / this.unitsPerWatt;
                this.controls.Add(new TuningControlData
                {
                    ControlId = control.Key,
                    Settable = true,
                    Active = active,
                    Default = active,
                    SupportedValues = watts
                });
            }
        }

        public IEnumerable<TuningControlData> TuningControls
        {
            get { return this.controls; }
        }

        public bool IsRealTimeDevice
        {
            get { return true; }
        }

        public bool SuppliesDefaultValue
        {
            get { return true; }
        }

        public bool PromiscuousListener
        {
            get { return false; }
        }

        public WriteResult Write(uint controlId, decimal value)
        {
            if (ControlIdHelper.IsBroadcastControl(controlId))
            {
                return WriteResult.Success;
            }

            TuningControlData control = this.controls.FirstOrDefault(c => c.ControlId == controlId);
            if (control == null || !this.msrAccess.WriteMsr(ControlFields[controlId], (ulong)(value * this.unitsPerWatt)))
            {
                Log.LogError("MSR write of {1} to control {0} failed", ControlIdHelper.ControlIdToString(controlId), value);
                return WriteResult.Failed;
            }

            control.Active = value;
            return WriteResult.Success;
        }
    }
}
