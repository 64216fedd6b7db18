namespace BravaRex.HardwareAccess
{
    using BravaRex.Common;
    using BravaRex.HardwareServices;

    /// <summary>
    /// The Evritra OC utility's BIOS functions, over the Evritra SMI service on the BIOS's SMI command port.
    /// </summary>
    public class EvritraControlAccess : IEvritraControlAccess
    {
        private const uint DefaultSmiPort = 0xB2;

        private readonly IEvritraSmiService smiService;
        private readonly ushort port;

        public EvritraControlAccess(IEvritraSmiService smiService, IAcpiHardwareService acpiService)
        {
            Contract.Assert(smiService != null, "smiService must not be null");
            Contract.Assert(acpiService != null, "acpiService must not be null");

            uint smiPort = acpiService.GetSmiCommandValue();
            this.smiService = smiService;
            this.port = (ushort)(smiPort > 0xFF ? DefaultSmiPort : smiPort);
        }

        public bool GetUtilitySupportFlag()
        {
            return this.smiService.GetSystemIdentity(this.port) != 0;
        }

        public uint GetMaximumProfile()
        {
            return this.smiService.GetMaximumProfile(this.port);
        }

        public uint GetActiveLedColor()
        {
            return this.smiService.GetActiveLedColor(this.port);
        }

        public void SetActiveLedColor(uint color)
        {
            this.smiService.SetActiveLedColor(this.port, color);
        }
    }
}
