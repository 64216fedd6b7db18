namespace BravaRex.HardwareServices
{
    using System.Runtime.InteropServices;

    /// <summary>
    /// CPUID request (function and sub-function) and its answer (EAX..EDX) in one buffer.
    /// </summary>
    [StructLayout(LayoutKind.Explicit, Pack = 1)]
    public struct CpuIdReadRetrieve
    {
        [FieldOffset(0)]
        public uint FunctionInfoType;

        [FieldOffset(4)]
        public uint SubfunctionInfoType;

        [FieldOffset(0)]
        public uint CpuInfo0;

        [FieldOffset(4)]
        public uint CpuInfo1;

        [FieldOffset(8)]
        public uint CpuInfo2;

        [FieldOffset(12)]
        public uint CpuInfo3;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct CpuPerCoreIdRead
    {
        public ulong Affinity;
        public int InfoType;
        public int InfoParam;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct CpuPerCoreInfo
    {
        public int CpuInfo0;
        public int CpuInfo1;
        public int CpuInfo2;
        public int CpuInfo3;
    }

    /// <summary>
    /// CPUID of each logical processor of an affinity mask (64 entries).
    /// </summary>
    public struct CpuPerCoreIdResults
    {
        public ulong Affinity;
        public CpuPerCoreInfo[] CpuInfo;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct MsrRead
    {
        public uint RegisterId;
        public ulong MsrByteRead;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct MsrReadOutput
    {
        public ulong MsrByteResult;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct MsrWrite
    {
        public uint RegisterId;
        public ulong MsrByteWrite;
    }

    /// <summary>
    /// Writes (MSR &amp; AndMask) | OrMask on each logical processor of the affinity mask.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct MsrMultiCoreWrite
    {
        public uint Address;
        public ulong Affinity;
        public ulong AndMask;
        public ulong OrMask;
    }

    /// <summary>
    /// MSR values of up to 4 cores (MsrData[core][n] for the n-th requested MSR, 64 per core).
    /// </summary>
    public struct MsrMultiCoreReadOutput
    {
        public ulong TickCount;
        public ulong TimeStamp;
        public ulong Affinity;
        public ulong[][] MsrData;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct HpetOffsetRead
    {
        public HpetOffset Offset;
        public uint ReadLength;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct HpetOffsetWrite
    {
        public HpetOffset Offset;
        public uint WriteLength;
        public ulong WriteData;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct MchbarOffsetRead
    {
        public MchBarOffset Offset;
        public uint ReadLength;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct MchbarOffsetWrite
    {
        public MchBarOffset Offset;
        public uint WriteLength;
        public uint WriteData;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct PciWrite
    {
        public PciAddress Address;
        public ulong WriteValue;
    }

    /// <summary>
    /// SMI request header; from byte 6 on it overlays the header of the settings document (SmiSettingsHeader).
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct SmiReadWriteRequest
    {
        public uint Length;
        public byte WritePortAddress;
        public byte WritePortValue;
        public byte Signature0;
        public byte Signature1;
        public byte Signature2;
        public byte Signature3;
        public ushort MajorRevision;
        public ushort MinorRevision;
        public uint RequestLength;
    }

    /// <summary>
    /// Header of the SMI settings document ("$BD2"), followed by BiosSettingCount SmiSettingEntry.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct SmiSettingsHeader
    {
        public uint Signature;
        public ushort MajorRevision;
        public ushort MinorRevision;
        public uint Length;
        public uint BiosSettingCount;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct SmiSettingEntry
    {
        public uint ControlId;
        public uint SettingValue;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct BiosErrorInfo
    {
        public uint EbxValue;
    }

    /// <summary>
    /// One control of the ACPI available-controls table (28 bytes).
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct AcpiControlInfo
    {
        public uint Id;
        public ushort NumItems;
        public byte Precision;
        public byte Flags;
        public uint Default;
        public uint MinData;
        public uint MaxData;
        public int MinDisplay;
        public int MaxDisplay;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct AcpiDiscreteValue
    {
        public uint Data;
        public int Display;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct XmpDisplayValue
    {
        public ushort Id;
        public byte Reserved;
        public byte Precision;
        public uint DisplayValue;
    }

    /// <summary>
    /// Answer of a real-time control read: error code, then the control's value.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct AcpiBiosRead
    {
        public uint ErrorCode;
        public uint Value;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct AcpiMonitorInfo
    {
        public uint UsageId;
        public uint UniqueId;
        public uint CurrentValue;
        public uint Reserved;
    }
}
