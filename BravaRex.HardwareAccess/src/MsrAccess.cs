namespace BravaRex.HardwareAccess
{
    using System.Collections.Generic;
    using BravaRex.Common;
    using BravaRex.HardwareServices;

    /// <summary>
    /// Reads and writes MSR fields through the MSR service, by the field table below.
    /// </summary>
    public class MsrAccess : IMsrAccess
    {
        /// <summary>
        /// Address, lowest bit and width of each field.
        /// </summary>
        private static readonly Dictionary<MsrFieldId, MsrField> Fields = new Dictionary<MsrFieldId, MsrField>
        {
            { MsrFieldId.MicrocodeRevision, new MsrField(0x8B, 32, 32) },             // IA32_BIOS_SIGN_ID
            { MsrFieldId.MaxNonTurboRatio, new MsrField(0xCE, 8, 8) },                // PLATFORM_INFO
            { MsrFieldId.ProgrammableRatioLimit, new MsrField(0xCE, 28, 1) },
            { MsrFieldId.MaxEfficiencyRatio, new MsrField(0xCE, 40, 8) },
            { MsrFieldId.CoreCount, new MsrField(0x35, 16, 16) },                     // CORE_THREAD_COUNT
            { MsrFieldId.OcBins, new MsrField(0x194, 17, 3) },                        // FLEX_RATIO
            { MsrFieldId.CoreRatio, new MsrField(0x198, 8, 8) },                      // IA32_PERF_STATUS
            { MsrFieldId.EistEnable, new MsrField(0x1A0, 16, 1) },                    // IA32_MISC_ENABLE
            { MsrFieldId.TurboDisable, new MsrField(0x1A0, 38, 1) },
            { MsrFieldId.TurboPowerCurrentLimitEnable, new MsrField(0x1AC, 31, 1) },  // TURBO_POWER_CURRENT_LIMIT
            { MsrFieldId.TurboRatioLimit1, new MsrField(0x1AD, 0, 8) },               // TURBO_RATIO_LIMIT
            { MsrFieldId.PkgPowerSkuUnit, new MsrField(0x606, 0, 4) },                // RAPL_POWER_UNIT: 1/2^n W
            { MsrFieldId.PkgPowerLimit, new MsrField(0x610, 0, 15) },                 // PKG_POWER_LIMIT: PL1
            { MsrFieldId.PkgPowerLimit2, new MsrField(0x610, 32, 15) },               // PL2
            { MsrFieldId.PkgPowerSkuMinimum, new MsrField(0x614, 16, 15) },           // PKG_POWER_SKU
            { MsrFieldId.PkgPowerSkuMaximum, new MsrField(0x614, 32, 15) },
            { MsrFieldId.RingRatio, new MsrField(0x621, 0, 7) },                      // UNCORE_PERF_STATUS
            { MsrFieldId.CoreIaTdpLock, new MsrField(0x638, 31, 1) },                 // PP0_POWER_LIMIT
            { MsrFieldId.CoreGfxTdpLock, new MsrField(0x640, 31, 1) },                // PP1_POWER_LIMIT
            { MsrFieldId.HwpEnable, new MsrField(0x770, 0, 1) }                       // IA32_PM_ENABLE
        };

        private readonly IMsrService msrService;

        public MsrAccess(IMsrService msrService)
        {
            Contract.Assert(msrService != null, "msrService must not be null");
            this.msrService = msrService;
        }

        public ulong ReadMsr(MsrFieldId field)
        {
            MsrField definition = Fields[field];
            return (this.msrService.ReadRawMsr(definition.Address) >> definition.LowBit) & definition.Mask;
        }

        public bool WriteMsr(MsrFieldId field, ulong value)
        {
            MsrField definition = Fields[field];
            ulong register = this.msrService.ReadRawMsr(definition.Address) & ~(definition.Mask << definition.LowBit);
            return this.msrService.WriteRawMsr(definition.Address, register | ((value & definition.Mask) << definition.LowBit)) == 0;
        }

        public List<uint> ReadCpuInfo(uint function)
        {
            var registers = new List<uint>(this.msrService.ReadCpuInfo(function));
            while (registers.Count < 4)
            {
                registers.Add(0);
            }

            return registers;
        }

        private sealed class MsrField
        {
            public MsrField(ulong address, int lowBit, int width)
            {
                this.Address = address;
                this.LowBit = lowBit;
                this.Mask = width == 64 ? ulong.MaxValue : (1UL << width) - 1;
            }

            public ulong Address { get; private set; }

            public int LowBit { get; private set; }

            public ulong Mask { get; private set; }
        }
    }
}
