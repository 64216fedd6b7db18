namespace BravaRex.HardwareAccess
{
    using System.Collections.Generic;
    using System.Linq;
    using BravaRex.Common;
    using BravaRex.HardwareAccessInterfaces;
    using BravaRex.HardwareServices;

    /// <summary>
    /// The BIOS controls flagged real-time, read and written at runtime through ACPI (CDRD / CDWR).
    /// </summary>
    public class AcpiRealTimeDevice : IHardwareAccessDevice
    {
        private readonly IAcpiHwInit acpiHwInit;
        private readonly IAcpiHardwareService acpiService;
        private readonly List<TuningControlData> controls = new List<TuningControlData>();

        public AcpiRealTimeDevice(IAcpiHwInit acpiHwInit, IAcpiHardwareService acpiService)
        {
            Contract.Assert(acpiHwInit != null, "acpiHwInit must not be null");
            Contract.Assert(acpiService != null, "acpiService must not be null");

            this.acpiHwInit = acpiHwInit;
            this.acpiService = acpiService;

            foreach (AcpiHardwareControlData control in acpiHwInit.AvailableControls.Where(c => c.IsRealTime))
            {
                uint errorCode;
                AcpiBiosRead read = AcpiHardwareSerialization.FromReadBiosSetting(acpiService.Read(control.ControlId, out errorCode));
                if (errorCode != 0 || read.ErrorCode != 0)
                {
                    Log.LogWarning("Real-time control {0} cannot be read (error {1})", ControlIdHelper.ControlIdToString(control.ControlId), errorCode);
                    continue;
                }

                this.controls.Add(new TuningControlData
                {
                    ControlId = control.ControlId,
                    Settable = true,
                    Active = control.ToDisplay(read.Value),
                    Default = control.Default,
                    SupportedValues = control.SupportedValues.ToList()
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
            get { return false; }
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

            TuningControlData controlData = this.controls.FirstOrDefault(c => c.ControlId == controlId);
            AcpiHardwareControlData control = this.acpiHwInit.AvailableControls.FirstOrDefault(c => c.ControlId == controlId);
            uint data;
            uint errorCode;
            if (controlData == null || !control.TryGetData(value, out data) || this.acpiService.Write(controlId, data, out errorCode) != 0 || errorCode != 0)
            {
                Log.LogError("Real-time write of {1} to control {0} failed", ControlIdHelper.ControlIdToString(controlId), value);
                return WriteResult.Failed;
            }

            controlData.Active = value;
            return WriteResult.Success;
        }
    }
}
