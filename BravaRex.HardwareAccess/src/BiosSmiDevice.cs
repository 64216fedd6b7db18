namespace BravaRex.HardwareAccess
{
    using System.Collections.Generic;
    using System.Linq;
    using BravaRex.Common;
    using BravaRex.HardwareAccessInterfaces;
    using BravaRex.HardwareServices;

    /// <summary>
    /// The BIOS settings: every control of the ACPI tables, read and written through the SMI settings
    /// document. A write is stored by the BIOS and takes effect at the next boot.
    /// </summary>
    public class BiosSmiDevice : IHardwareAccessDevice
    {
        private readonly IAcpiHwInit acpiHwInit;
        private readonly ISmiHardwareService smiService;
        private readonly List<TuningControlData> controls;

        public BiosSmiDevice(IAcpiHwInit acpiHwInit, ISmiHardwareService smiService, IAcpiHardwareService acpiService)
        {
            Contract.Assert(acpiHwInit != null, "acpiHwInit must not be null");
            Contract.Assert(smiService != null, "smiService must not be null");
            Contract.Assert(acpiService != null, "acpiService must not be null");

            this.acpiHwInit = acpiHwInit;
            this.smiService = smiService;

            uint smiPort = acpiService.GetSmiCommandValue();
            if (smiPort <= 0xFF)
            {
                this.smiService.SetSmiAddress(smiPort);
            }

            var settings = new Dictionary<uint, uint>();
            foreach (SmiSettingEntry entry in SmiHardwareSerialization.FromReadValues(this.smiService.ReadValues()))
            {
                settings[entry.ControlId] = entry.SettingValue;
            }

            this.controls = acpiHwInit.AvailableControls.Select(c => new TuningControlData
            {
                ControlId = c.ControlId,
                Settable = settings.ContainsKey(c.ControlId),
                RebootRequired = true,
                Active = settings.ContainsKey(c.ControlId) ? c.ToDisplay(settings[c.ControlId]) : c.Default,
                Default = c.Default,
                SupportedValues = c.SupportedValues.ToList()
            }).ToList();
        }

        public IEnumerable<TuningControlData> TuningControls
        {
            get { return this.controls; }
        }

        public bool IsRealTimeDevice
        {
            get { return false; }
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

            AcpiHardwareControlData control = this.acpiHwInit.AvailableControls.FirstOrDefault(c => c.ControlId == controlId);
            uint data;
            if (control == null || !control.TryGetData(value, out data))
            {
                Log.LogError("BIOS control {0} has no value {1}", ControlIdHelper.ControlIdToString(controlId), value);
                return WriteResult.Failed;
            }

            byte[] document = SmiHardwareSerialization.ToReadValues(
                SmiHardwareSerialization.GetBiosSettingHeader(),
                new[] { new SmiSettingEntry { ControlId = controlId, SettingValue = data } });
            uint result = this.smiService.WriteValues(document);
            if (result != 0)
            {
                Log.LogError("SMI write of control {0} failed with {1}", ControlIdHelper.ControlIdToString(controlId), result);
                return WriteResult.Failed;
            }

            this.controls.Single(c => c.ControlId == controlId).Active = value;
            return WriteResult.Pending;
        }
    }
}
