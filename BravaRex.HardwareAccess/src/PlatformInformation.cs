namespace BravaRex.HardwareAccess
{
    using System.Collections.Generic;
    using System.Linq;
    using BravaRex.Common;

    /// <summary>
    /// Decodes the processor from CPUID (signature, thermal and power leaf, brand string support), its
    /// MSRs (platform info, misc enable, flex ratio, core count) and the OC mailbox, once, at start.
    /// </summary>
    public class PlatformInformation : IPlatformInformation
    {
        private const uint UnlimitedOcBins = 7;

        private static readonly Dictionary<ProcessorFamily, uint[]> FamilyModels = new Dictionary<ProcessorFamily, uint[]>
        {
            { ProcessorFamily.Nehalem, new uint[] { 0x1A, 0x1E, 0x1F, 0x25, 0x2C, 0x2E, 0x2F } },
            { ProcessorFamily.SandyBridge, new uint[] { 0x2A } },
            { ProcessorFamily.SandyBridgeE, new uint[] { 0x2D } },
            { ProcessorFamily.IvyBridge, new uint[] { 0x3A, 0x3E } },
            { ProcessorFamily.Haswell, new uint[] { 0x3C, 0x3F, 0x45, 0x46 } },
            { ProcessorFamily.Broadwell, new uint[] { 0x3D, 0x47, 0x4F, 0x56 } },
            { ProcessorFamily.Skylake, new uint[] { 0x4E, 0x55, 0x5E, 0x8E, 0x9E } }
        };

        private static readonly Dictionary<uint, ProcessorModel> Models = new Dictionary<uint, ProcessorModel>
        {
            { 0x2A, ProcessorModel.SandyBridge },
            { 0x2D, ProcessorModel.SandyBridgeE },
            { 0x3A, ProcessorModel.IvyBridge },
            { 0x3E, ProcessorModel.IvyBridge },
            { 0x37, ProcessorModel.ValleyView }
        };

        public PlatformInformation(IMsrAccess msrAccess, IOcMailboxAccess mailboxAccess)
        {
            Contract.Assert(msrAccess != null, "msrAccess must not be null");
            Contract.Assert(mailboxAccess != null, "mailboxAccess must not be null");

            List<uint> signature = msrAccess.ReadCpuInfo(1);
            uint family = (signature[0] >> 8) & 0xF;
            uint model = ((signature[0] >> 4) & 0xF) | (((signature[0] >> 16) & 0xF) << 4);
            this.ProcessorFamily = family == 6 ? FamilyModels.Where(f => f.Value.Contains(model)).Select(f => f.Key).DefaultIfEmpty(ProcessorFamily.Unknown).First() : ProcessorFamily.Unknown;
            this.ProcessorModel = family == 6 && Models.ContainsKey(model) ? Models[model] : ProcessorModel.Unknown;
            this.NumLogicalCpuCores = (int)((signature[1] >> 16) & 0xFF);
            this.NumPhysicalCpuCores = (int)msrAccess.ReadMsr(MsrFieldId.CoreCount);

            uint powerFeatures = msrAccess.ReadCpuInfo(6)[0];
            this.IsTurboCapable = (powerFeatures & 0x2) != 0;
            this.FavoredCoreSupported = (powerFeatures & 0x4000) != 0;
            this.HwpEnabled = (powerFeatures & 0x80) != 0 && msrAccess.ReadMsr(MsrFieldId.HwpEnable) == 1;
            this.TurboIsEnabled = this.IsTurboCapable && msrAccess.ReadMsr(MsrFieldId.TurboDisable) == 0;
            this.EistIsEnabled = msrAccess.ReadMsr(MsrFieldId.EistEnable) == 1;
            this.IsUnlockedPart = msrAccess.ReadMsr(MsrFieldId.ProgrammableRatioLimit) == 1;
            this.MicrocodeUpdate = (uint)msrAccess.ReadMsr(MsrFieldId.MicrocodeRevision);
            ulong ocBins = msrAccess.ReadMsr(MsrFieldId.OcBins);
            this.NumAllowedOCTurboBins = ocBins == UnlimitedOcBins ? -1 : (int)ocBins;
            this.OverclockingIsEnabled = mailboxAccess.RatioSupported(MailboxDomain.Cpu);

            // pre-production parts carry no brand string
            this.IsEngineeringSample = msrAccess.ReadCpuInfo(0x80000000)[0] < (uint)CpuInfoFunctionId.ProcessorBrandString3;
        }

        public ProcessorFamily ProcessorFamily { get; private set; }

        public ProcessorModel ProcessorModel { get; private set; }

        public int NumAllowedOCTurboBins { get; private set; }

        public int NumPhysicalCpuCores { get; private set; }

        public int NumLogicalCpuCores { get; private set; }

        public uint MicrocodeUpdate { get; private set; }

        public bool IsTurboCapable { get; private set; }

        public bool TurboIsEnabled { get; private set; }

        public bool OverclockingIsEnabled { get; private set; }

        public bool EistIsEnabled { get; private set; }

        public bool IsUnlockedPart { get; private set; }

        public bool IsEngineeringSample { get; private set; }

        public bool FavoredCoreSupported { get; private set; }

        public bool HwpEnabled { get; private set; }
    }
}
