namespace BravaRex.HardwareAccess
{
    using System.Collections.Generic;

    /// <summary>
    /// What the processor is and what it allows, decoded from CPUID, MSRs and the OC mailbox.
    /// </summary>
    public interface IPlatformInformation
    {
        ProcessorFamily ProcessorFamily { get; }

        ProcessorModel ProcessorModel { get; }

        /// <summary>
        /// Gets the turbo bins a partly unlocked part may add to its turbo ratios; -1 when unlimited.
        /// </summary>
        int NumAllowedOCTurboBins { get; }

        int NumPhysicalCpuCores { get; }

        int NumLogicalCpuCores { get; }

        uint MicrocodeUpdate { get; }

        bool IsTurboCapable { get; }

        bool TurboIsEnabled { get; }

        bool OverclockingIsEnabled { get; }

        bool EistIsEnabled { get; }

        bool IsUnlockedPart { get; }

        bool IsEngineeringSample { get; }

        bool FavoredCoreSupported { get; }

        bool HwpEnabled { get; }
    }

    public interface IMsrAccess
    {
        /// <summary>
        /// Reads a field of an MSR, shifted down to bit 0.
        /// </summary>
        ulong ReadMsr(MsrFieldId field);

        /// <summary>
        /// Writes a field of an MSR, keeping the register's other bits.
        /// </summary>
        bool WriteMsr(MsrFieldId field, ulong value);

        /// <summary>
        /// Reads a CPUID function: EAX, EBX, ECX, EDX.
        /// </summary>
        List<uint> ReadCpuInfo(uint function);
    }

    public interface IOcMailboxAccess
    {
        /// <summary>
        /// Gets whether the domain's ratio may be overclocked (OC capabilities of the domain).
        /// </summary>
        bool RatioSupported(MailboxDomain domain);

        uint ReadMailboxValue(MailboxFieldId field);
    }

    public interface IWatchdogAccess
    {
        bool WatchdogPresent { get; }

        /// <summary>
        /// Gets whether the watchdog ran out: the last tuning change hung the system.
        /// </summary>
        bool Failed { get; }

        bool Running { get; }

        /// <summary>
        /// Arms the watchdog for runtime tuning changes; it is kept alive for as long as this process runs.
        /// </summary>
        void StartWatchdogTimer();
    }

    public interface IXmpDataAccess
    {
        /// <summary>
        /// Gets the memory profile 1 values; null when the BIOS has no XMP profile 1.
        /// </summary>
        IEnumerable<XmpControlData> Profile1Values { get; }

        IEnumerable<XmpControlData> Profile2Values { get; }
    }

    public class XmpControlData
    {
        public uint ControlId { get; set; }

        public decimal FormattedValue { get; set; }
    }

    /// <summary>
    /// The tuning controls the BIOS offers through its ACPI tables.
    /// </summary>
    public interface IAcpiHwInit
    {
        bool BiosSupported { get; }

        IEnumerable<AcpiHardwareControlData> AvailableControls { get; }
    }

    public interface IEvritraControlAccess
    {
        bool GetUtilitySupportFlag();

        uint GetMaximumProfile();

        uint GetActiveLedColor();

        void SetActiveLedColor(uint color);
    }
}
