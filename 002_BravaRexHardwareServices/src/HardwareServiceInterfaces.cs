namespace BravaRex.HardwareServices
{
    using System;
    using System.Collections.Generic;

    public interface IMsrService
    {
        string Version { get; }

        ulong ReadRawMsr(ulong address);

        List<uint> ReadCpuInfo(uint cpuInfoType);

        List<uint> ReadCpuInfoRetrieve(uint cpuFunctionInfoType, uint cpuSubfunctionInfoType);

        CpuPerCoreIdResults ReadPerCoreCpuInfo(ulong affinity, int infoType, int infoParam);

        uint WriteRawMsr(ulong address, ulong value);

        MsrMultiCoreReadOutput ReadRawMultiCoreMsr(byte[] input);

        uint WriteRawMultiCoreMsr(uint address, ulong affinity, ulong andMask, ulong dataOrMask);
    }

    public interface IOcMailboxService
    {
        uint ReadMailbox(byte command, byte param1, byte param2);

        uint ReadMulitiCoreMailbox(byte command, byte param1, byte param2);

        uint WriteMailbox(ulong data, byte command, byte param1, byte param2);

        uint ReadMailboxForCompletionCode(byte command, byte param1, byte param2);

        uint WriteMultiCoreMailbox(ulong data, byte command, byte param1, byte param2);
    }

    public interface IWatchdogService : IDisposable
    {
        bool IsEnabled { get; }

        bool IsRunning { get; }

        bool IsPostSupportEnabled { get; }

        bool Failed { get; }

        TimeSpan CurrentCountdownTime { get; }

        TimeSpan MaximumTimeoutPeriod { get; }

        TimeSpan MinimumTimeoutPeriod { get; }

        TimeSpan TimeoutResolution { get; }

        void Clear();

        void Lock();

        void Ping();

        void Start(TimeSpan timeout);

        void StartAtBoot(TimeSpan timeout);

        void Stop();

        void Unlock();
    }

    public interface IMchBarService
    {
        uint ReadMchBarOffset(MchBarOffset offset, uint dataWidthInBytes);

        uint WriteMchBarOffset(MchBarOffset offset, uint value, uint dataWidthInBytes);
    }

    public interface IPciHardwareService
    {
        ulong ReadPciData(PciAddress address);

        uint WritePciData(PciAddress address, ulong value);
    }

    public interface IHpetService
    {
        byte[] ReadHpetOffset(HpetOffset offset, uint dataWidthInBytes);

        uint WriteHpetOffset(HpetOffset offset, ulong value, uint dataWidthInBytes);
    }

    public interface IEvritraSmiService
    {
        uint GetSystemIdentity(ushort port);

        uint GetMaximumProfile(ushort port);

        uint GetActiveLedColor(ushort port);

        void SetActiveLedColor(ushort port, uint colorCode);
    }

    public interface ISmiHardwareService
    {
        List<SmiDriverRecord> HardwareRecords { get; }

        void SetSmiAddress(uint smiAddress);

        void SetSmiPhysicalAddress(uint smiphysicalAddress);

        byte[] ReadValues();

        uint WriteValues(byte[] writeBuffer);
    }

    public interface ISmiHardwareRecording
    {
        IList<SmiMethodCallRecord> SmiHardwareRecord { get; }
    }

    public interface IAcpiHardwareService
    {
        void GetAvailableControls(out uint errorCode, out byte[] outBuffer);

        void GetSupportedDiscreteValues(uint implementationType, out uint errorCode, out byte[] outBuffer);

        void GetXmpData(uint profileId, out uint errorCode, out byte[] outBuffer);

        uint GetSmiCommandValue();

        void GetSmiPhysicalAddress(out uint errorCode, out uint physicaladdress);

        byte[] Read(uint implementationType, out uint errorCode);

        uint Write(uint implementationType, uint value, out uint errorCode);

        uint GetInterfaceVersion();
    }

    public interface IAcpiHardwareRecording
    {
        IList<AcpiMethodCallRecord> AcpiHardwareRecord { get; }
    }

    public interface IAcpiMonitoringService
    {
        byte[] GetTemperatureSensorData();

        byte[] GetVoltageSensorData();

        byte[] GetFanSensorData();

        uint GetSamplingPeriod();
    }

    public interface IIccHardwareService
    {
        IEnumerable<uint> GetClockId(IccClockUsage usage);

        IEnumerable<ulong> GetClockFrequencies(uint clockId);

        ulong ReadRuntimeClockSetting(uint clockId);

        void SetRuntimeClockSetting(uint clockId, ulong frequency);
    }

    public interface IGraphicsDriverService
    {
        event EventHandler Reset;
    }

    public interface IThermalHardwareService
    {
        IEnumerable<ISensorHardwareData> SensorData { get; }

        IEnumerable<IControllerHardwareData> FanControllerData { get; }

        bool WriteControllerDutyCycle(uint controllerId, bool automatic, decimal dutyCycle);

        decimal ReadSensorData(uint monitorId);

        void StartMonitoring();

        void StopMonitoring();
    }

    public interface IControllerHardwareData
    {
        uint FanControllerId { get; }

        byte ControllerIndex { get; }

        bool Automatic { get; }

        decimal ManualDutyCycle { get; }
    }

    public interface ISensorHardwareData
    {
        uint MonitorId { get; }

        int Type { get; }

        byte Index { get; }

        decimal Minimum { get; }

        decimal Maximum { get; }
    }

    /// <summary>
    /// Native methods the services share (registered by the initializer; no member is called yet).
    /// </summary>
    public interface INativeMethodsWrapper
    {
    }

    public class NativeMethodsWrapper : INativeMethodsWrapper
    {
    }
}
