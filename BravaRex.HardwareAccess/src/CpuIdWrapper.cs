namespace BravaRex.HardwareAccess
{
    using System;
    using System.Collections.Generic;
    using BravaRex.Common;

    /// <summary>
    /// Decodes the feature flags of CPUID function 1 (its EAX, EBX, ECX, EDX).
    /// </summary>
    public static class CpuIdWrapper
    {
        [Flags]
        public enum ProcessorInstructionSets : uint
        {
            MMX = 0x1,
            SSE = 0x2,
            SSE2 = 0x4,
            SSE3 = 0x8,
            SSSE3 = 0x10,
            ExtendedAvxManagementInstructions = 0x20,
            ExtendedInstructionSet1 = 0x40,
            AES = 0x80,
            AVX = 0x100,
            FMA3 = 0x200
        }

        [Flags]
        public enum EcxProcessorFeatureFlags : uint
        {
            SSE3 = 1u << 0,
            PCLMULQDQ = 1u << 1,
            DTES64 = 1u << 2,
            MONITOR = 1u << 3,
            DSCPL = 1u << 4,
            VMX = 1u << 5,
            SMX = 1u << 6,
            EIST = 1u << 7,
            TM2 = 1u << 8,
            SSSE3 = 1u << 9,
            CNXTID = 1u << 10,
            SDBG = 1u << 11,
            FMA = 1u << 12,
            CX16 = 1u << 13,
            XTPR = 1u << 14,
            PDCM = 1u << 15,
            PCID = 1u << 17,
            DCA = 1u << 18,
            SSE41 = 1u << 19,
            SSE42 = 1u << 20,
            X2APIC = 1u << 21,
            MOVBE = 1u << 22,
            POPCNT = 1u << 23,
            TSCDEADLINE = 1u << 24,
            AES = 1u << 25,
            XSAVE = 1u << 26,
            OSXSAVE = 1u << 27,
            AVX = 1u << 28,
            F16C = 1u << 29,
            RDRAND = 1u << 30
        }

        [Flags]
        public enum EdxProcessorFeatureFlags : uint
        {
            FPU = 1u << 0,
            VME = 1u << 1,
            DE = 1u << 2,
            PSE = 1u << 3,
            TSC = 1u << 4,
            MSR = 1u << 5,
            PAE = 1u << 6,
            MCE = 1u << 7,
            CX8 = 1u << 8,
            APIC = 1u << 9,
            SEP = 1u << 11,
            MTRR = 1u << 12,
            PGE = 1u << 13,
            MCA = 1u << 14,
            CMOV = 1u << 15,
            PAT = 1u << 16,
            PageSize36 = 1u << 17,
            PSN = 1u << 18,
            CLFSH = 1u << 19,
            DS = 1u << 21,
            ACPI = 1u << 22,
            MMX = 1u << 23,
            FXSR = 1u << 24,
            SSE = 1u << 25,
            SSE2 = 1u << 26,
            SS = 1u << 27,
            HTT = 1u << 28,
            TM = 1u << 29,
            PBE = 1u << 31
        }

        /// <summary>
        /// Splits CPUID function 1 into its ECX and EDX feature flags, the instruction sets they announce
        /// and the processor type (EAX bits 12..13).
        /// </summary>
        public static void SetProcessorFeatureFlags(
            List<uint> cpuIdFunction1,
            out ProcessorInstructionSets instructionSets,
            out EcxProcessorFeatureFlags ecxFlags,
            out EdxProcessorFeatureFlags edxFlags,
            out byte processorType)
        {
            Contract.Assert(cpuIdFunction1 != null && cpuIdFunction1.Count >= 4, "CPUID function 1 must hold EAX, EBX, ECX and EDX");

            processorType = (byte)((cpuIdFunction1[0] >> 12) & 0x3);
            ecxFlags = (EcxProcessorFeatureFlags)cpuIdFunction1[2] & (EcxProcessorFeatureFlags)0x7FFEFFFF;
            edxFlags = (EdxProcessorFeatureFlags)cpuIdFunction1[3] & (EdxProcessorFeatureFlags)0xBFEFFBFF;

            instructionSets = 0;
            var announced = new Dictionary<ProcessorInstructionSets, bool>
            {
                { ProcessorInstructionSets.MMX, edxFlags.HasFlag(EdxProcessorFeatureFlags.MMX) },
                { ProcessorInstructionSets.SSE, edxFlags.HasFlag(EdxProcessorFeatureFlags.SSE) },
                { ProcessorInstructionSets.SSE2, edxFlags.HasFlag(EdxProcessorFeatureFlags.SSE2) },
                { ProcessorInstructionSets.SSE3, ecxFlags.HasFlag(EcxProcessorFeatureFlags.SSE3) },
                { ProcessorInstructionSets.SSSE3, ecxFlags.HasFlag(EcxProcessorFeatureFlags.SSSE3) },
                { ProcessorInstructionSets.ExtendedAvxManagementInstructions, ecxFlags.HasFlag(EcxProcessorFeatureFlags.SSE41) },
                { ProcessorInstructionSets.ExtendedInstructionSet1, ecxFlags.HasFlag(EcxProcessorFeatureFlags.SSE42) },
                { ProcessorInstructionSets.AES, ecxFlags.HasFlag(EcxProcessorFeatureFlags.AES) },
                { ProcessorInstructionSets.AVX, ecxFlags.HasFlag(EcxProcessorFeatureFlags.AVX) },
                { ProcessorInstructionSets.FMA3, ecxFlags.HasFlag(EcxProcessorFeatureFlags.FMA) }
            };
            foreach (KeyValuePair<ProcessorInstructionSets, bool> set in announced)
            {
                if (set.Value)
                {
                    instructionSets |= set.Key;
                }
            }
        }
    }
}
