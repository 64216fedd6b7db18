namespace BravaRex.HardwareAccess
{
    /// <summary>
    /// Processor generations, oldest first: rules compare them (Skylake is 6, every older one is below).
    /// A family this layer does not know is taken as newer than Skylake.
    /// </summary>
    public enum ProcessorFamily
    {
        Nehalem = 0,
        SandyBridge = 1,
        SandyBridgeE = 2,
        IvyBridge = 3,
        Haswell = 4,
        Broadwell = 5,
        Skylake = 6,
        Unknown = 7
    }

    public enum ProcessorModel
    {
        Unknown,
        SandyBridge,
        SandyBridgeE,
        IvyBridge,
        ValleyView
    }

    /// <summary>
    /// Domains of the OC mailbox; the value is the domain number the mailbox commands take.
    /// </summary>
    public enum MailboxDomain
    {
        Cpu = 0,
        Gpu = 1,
        Uncore = 2,
        Io = 3
    }

    /// <summary>
    /// Values read through the OC mailbox (see OcMailboxAccess for the commands).
    /// IccMaxN is the current limit of mailbox domain N - 1.
    /// </summary>
    public enum MailboxFieldId
    {
        IccMax1,
        IccMax2,
        IccMax3,
        IccMax5,
        IccMax6
    }

    /// <summary>
    /// Fields of model-specific registers (see MsrAccess for their addresses and bits).
    /// </summary>
    public enum MsrFieldId
    {
        CoreIaTdpLock,
        CoreGfxTdpLock,
        PkgPowerLimit,
        PkgPowerLimit2,
        PkgPowerSkuUnit,
        PkgPowerSkuMinimum,
        PkgPowerSkuMaximum,
        TurboPowerCurrentLimitEnable,
        MaxNonTurboRatio,
        MaxEfficiencyRatio,
        ProgrammableRatioLimit,
        EistEnable,
        TurboDisable,
        MicrocodeRevision,
        CoreCount,
        OcBins,
        HwpEnable,
        CoreRatio,
        RingRatio,
        TurboRatioLimit1
    }

    /// <summary>
    /// Tuning control ids: the ids of the BIOS tables (ACPI available controls, SMI settings) and of the
    /// runtime devices. RatioOne .. RatioEight are the turbo ratio limits for 1 .. 8 active cores.
    /// </summary>
    public enum TuningControlId : uint
    {
        RefClockCkOverride = 1,
        TscFrequencyRatio = 3,
        MemoryClockRatio = 4,
        MemoryMultiplier = 5,
        UncoreMultiplier = 6,
        RatioOne = 7,
        RatioTwo = 8,
        RatioThree = 9,
        RatioFour = 10,
        RatioFive = 11,
        RatioSix = 12,
        RatioSeven = 13,
        RatioEight = 14,
        PackageTdpLimit = 15,
        CurrentLimit = 16,
        NhmTurboPowerCurrentLimitEnable = 17,
        TurboVoltageLimit = 18,
        TurboVoltageOverride = 19,
        DieVoltageMode = 20,
        DieVoltageTarget = 21,
        DdrVoltageOverride = 22,
        DdrVoltageMode = 23,
        DdrVoltageTarget = 24,
        SaPllVoltageOverride = 25,
        SaPllVoltageMode = 27,
        SaPllVoltageTarget = 28,
        GraphicsTurboRatio = 29,
        VccInVoltageOverride = 30,
        VccInAuxVoltageMode = 31,
        VccInAuxVoltageTarget = 32,
        CoreTdpLimitLock = 33,
        CoreTdpLimitEnable = 34,
        CoreTdpLimit = 35,
        GfxTdpLimitLock = 36,
        GfxTdpLimitEnable = 37,
        GfxTdpLimit = 38,
        ShortDurationPowerLimitEnable = 39,
        ShortDurationPowerLimit = 40,
        ExtendedDurationPowerLimit = 41,
        BeginTime = 42,
        EistEnable = 43,
        RuntimeEOcControlEnable = 44,
        TurboRatioOverrideEnable = 45,
        TurboModeEnable = 46,
        IaIccMax = 47,
        GfxIccMax = 48,
        RingIccMax = 49,
        VSaIccMax = 50,
        VccEOPIccMax = 51,
        MailboxRatioOverrideEnable = 52,
        MailboxRatioOverrideOffset = 53,
        ProcessorMaximumRatio = 57,
        MailboxAvxOffset = 61,
        MailboxAvxVoltageOverride = 62,
        MailboxConfigTdpOverride = 64,
        HaswellSvidControlValue = 65,
        HaswellVoltageOffsetPsys = 66,
        GraphicsAdaptiveTurboRatioEnable = 67,
        GraphicsTurboRatioLimit0 = 68,
        GraphicsTurboRatioOverride = 76
    }

    /// <summary>
    /// CPUID functions.
    /// </summary>
    public enum CpuInfoFunctionId : uint
    {
        ProcessorBrandString1 = 0x80000002,
        ProcessorBrandString2 = 0x80000003,
        ProcessorBrandString3 = 0x80000004
    }
}
