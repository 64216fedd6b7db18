namespace BravaRex.HardwareServices
{
    /// <summary>
    /// Register offsets in the HPET block.
    /// </summary>
    public enum HpetOffset : uint
    {
    }

    /// <summary>
    /// Register offsets in the MCHBAR block.
    /// </summary>
    public enum MchBarOffset : uint
    {
        MchbarGenericSvidOffset = 0x5F3C
    }

    /// <summary>
    /// PCI configuration addresses (bus, device, function, register).
    /// </summary>
    public enum PciAddress : uint
    {
    }

    /// <summary>
    /// Clock usages of the ICC library (same values as _ICC_CLOCK_USAGE).
    /// </summary>
    public enum IccClockUsage
    {
        Bclk = 0,
        Dmi = 1,
        Peg = 2
    }

    public enum SmiBiosError
    {
        Success,
        BadSignature,
        TooSmall,
        UnknownError
    }

    public enum AcpiMethodCallType
    {
        GetAvailableControls,
        GetSupportedDiscreteValues,
        GetXmpData,
        GetSmiCommandValue,
        GetSmiPhysicalAddress,
        Read,
        Write,
        GetInterfaceVersion
    }

    public enum SmiMethodCallType
    {
        Read,
        Write
    }

    /// <summary>
    /// OC mailbox commands (MSR 0x150, bits 32..39).
    /// </summary>
    public enum OcMailBoxCommand : byte
    {
        SetIaGfxRatios = 0x11,
        WriteAvxControl = 0x1B
    }

    /// <summary>
    /// IOC BIOS driver functions.
    /// </summary>
    public enum IoctlFunctionCode : uint
    {
        MchBarIoctlReadValue = 0x914,
        MchBarIoctlWriteValue = 0x915
    }
}
