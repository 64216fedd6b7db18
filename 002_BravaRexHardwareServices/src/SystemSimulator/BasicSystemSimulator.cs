namespace BravaRex.HardwareServices.SystemSimulator
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Globalization;
    using System.Linq;
    using BravaRex.Common;
    using BravaRex.PlatformDetection;

    /// <summary>
    /// A simulated machine, loaded from a simulator file, that serves the hardware services in place of
    /// the drivers. The file holds tables separated by '@'; each starts with its [SECTION] line and is read
    /// by TableReader: [OPTIONS], [PLATFORM], [CPUINFO], [MSR], [MAILBOX], [SMIADDRESS], [BIOS], [SMIOVERLOAD],
    /// [DISCRETE.id], [XMP.profile], [ACPITEMPERATURE], [ACPIVOLTAGE], [ACPIFAN], [ACPIMONITORPARAMETERS],
    /// [WATCHDOG], [MCHBAR], [PCI], [ICC] and [ICCFREQUENCY.clock]. Every answer is computed from these
    /// tables, and writes change them.
    /// </summary>
    public class BasicSystemSimulator : IMsrService, IOcMailboxService, ISmiHardwareService, IAcpiHardwareService,
        IAcpiMonitoringService, IWatchdogService, IMchBarService, IPciHardwareService, IIccHardwareService, IPlatformDetect
    {
        private const uint RealTimeFlag = 1;
        private const uint NotRealTimeError = 1;
        private const uint ContinuousError = 1;
        private const uint BadXmpProfileError = 1;
        private const uint XmpNotSupportedError = 2;
        private const uint UnknownMailboxCommand = 1;
        private const ulong IccFrequencyStep = 100000;

        private readonly object sync = new object();
        private readonly Random random = new Random();
        private readonly Dictionary<ulong, ulong> msrs = new Dictionary<ulong, ulong>();
        private readonly SortedDictionary<uint, uint> smiSettings = new SortedDictionary<uint, uint>();
        private readonly Dictionary<uint, List<RawDiscreteInput>> discreteValues = new Dictionary<uint, List<RawDiscreteInput>>();
        private readonly Dictionary<uint, List<RawXmpInput>> xmpProfiles = new Dictionary<uint, List<RawXmpInput>>();
        private readonly Dictionary<string, List<RawAcpiMonitor>> monitors = new Dictionary<string, List<RawAcpiMonitor>>();
        private readonly Dictionary<uint, uint> mchBar = new Dictionary<uint, uint>();
        private readonly Dictionary<uint, ulong> pci = new Dictionary<uint, ulong>();
        private readonly Dictionary<uint, List<RawIccFrequency>> iccFrequencies = new Dictionary<uint, List<RawIccFrequency>>();
        private readonly List<SmiDriverRecord> hardwareRecords = new List<SmiDriverRecord>();

        private SimulationOptions options;
        private RawPlatformDetect platform = new RawPlatformDetect();
        private List<CpuInfoInput> cpuInfo = new List<CpuInfoInput>();
        private List<RawMailboxInput> mailbox = new List<RawMailboxInput>();
        private List<AslGenerator.SmiAddress> smiAddresses = new List<AslGenerator.SmiAddress>();
        private List<BiosDeviceInput> biosControls = new List<BiosDeviceInput>();
        private RawAcpiMonitoringParameters monitoringParameters = new RawAcpiMonitoringParameters();
        private RawWatchdog watchdog = new RawWatchdog();
        private List<RawIccInput> clocks = new List<RawIccInput>();
        private bool watchdogLocked;
        private DateTime watchdogPinged;
        private uint smiPhysicalAddress;

        /// <summary>
        /// Loads the simulator file's text.
        /// </summary>
        /// <returns>false when a table cannot be read or the file has no [OPTIONS] table</returns>
        public bool Load(string text)
        {
            if (text == null)
            {
                return false;
            }

            try
            {
                foreach (string table in text.Split('@'))
                {
                    string rows = string.Join("\n", table.Split('\n').Where(l => !l.TrimStart().StartsWith("#", StringComparison.Ordinal)));
                    string[] lines = rows.Trim().Split(new[] { '\n' }, 2);
                    string section = lines[0].Trim();
                    if (section.Length > 0)
                    {
                        this.LoadTable(section.TrimStart('[').TrimEnd(']'), lines.Length > 1 ? lines[1] : string.Empty);
                    }
                }
            }
            catch (Exception exception)
            {
                Log.LogError(exception + "Exception occurred loading simulation file");
                return false;
            }

            foreach (BiosDeviceInput control in this.biosControls.Where(c => !this.smiSettings.ContainsKey(c.Id)))
            {
                this.smiSettings[control.Id] = (uint)control.SmiActiveValue;
            }

            if (this.watchdog.Running)
            {
                this.watchdogPinged = DateTime.UtcNow;
            }

            return this.options != null;
        }

        public SimulationOptions GetSimulationOptions()
        {
            return this.options;
        }

        private void LoadTable(string section, string rows)
        {
            string[] name = section.Split(new[] { '.' }, 2);
            uint index = name.Length > 1 ? Convert.ToUInt32(name[1], CultureInfo.InvariantCulture) : 0;
            switch (name[0])
            {
                case "OPTIONS":
                    this.options = TableReader<SimulationOptions>.ReadItems(rows).Single();
                    break;
                case "PLATFORM":
                    this.platform = TableReader<RawPlatformDetect>.ReadItems(rows).Single();
                    break;
                case "CPUINFO":
                    this.cpuInfo = TableReader<CpuInfoInput>.ReadItems(rows);
                    break;
                case "MSR":
                    TableReader<RawMsrInput>.ReadItems(rows).ForEach(m => this.msrs[m.ActualAddress] = m.ActualValue);
                    break;
                case "MAILBOX":
                    this.mailbox = TableReader<RawMailboxInput>.ReadItems(rows);
                    break;
                case "SMIADDRESS":
                    this.smiAddresses = TableReader<AslGenerator.SmiAddress>.ReadItems(rows);
                    break;
                case "BIOS":
                    this.biosControls = TableReader<BiosDeviceInput>.ReadItems(rows);
                    break;
                case "SMIOVERLOAD":
                    TableReader<SmiOverload>.ReadItems(rows).ForEach(s => this.smiSettings[(uint)s.ActualId] = (uint)s.ActualValue);
                    break;
                case "DISCRETE":
                    this.discreteValues[index] = TableReader<RawDiscreteInput>.ReadItems(rows);
                    break;
                case "XMP":
                    this.xmpProfiles[index] = TableReader<RawXmpInput>.ReadItems(rows);
                    break;
                case "ACPITEMPERATURE":
                case "ACPIVOLTAGE":
                case "ACPIFAN":
                    this.monitors[name[0]] = TableReader<RawAcpiMonitor>.ReadItems(rows);
                    break;
                case "ACPIMONITORPARAMETERS":
                    this.monitoringParameters = TableReader<RawAcpiMonitoringParameters>.ReadItems(rows).Single();
                    break;
                case "WATCHDOG":
                    this.watchdog = TableReader<RawWatchdog>.ReadItems(rows).Single();
                    break;
                case "MCHBAR":
                    TableReader<RawMchBarData>.ReadItems(rows).ForEach(m => this.mchBar[m.OffsetId] = m.DataValue);
                    break;
                case "PCI":
                    TableReader<RawPciAccessData>.ReadItems(rows).ForEach(p => this.pci[p.Address] = p.DataValue);
                    break;
                case "ICC":
                    this.clocks = TableReader<RawIccInput>.ReadItems(rows);
                    break;
                case "ICCFREQUENCY":
                    this.iccFrequencies[index] = TableReader<RawIccFrequency>.ReadItems(rows);
                    break;
                default:
                    throw new FormatException("Unknown simulator table [" + section + "]");
            }
        }

        #region IMsrService

        public string Version
        {
            get { return typeof(BasicSystemSimulator).Assembly.GetName().Version.ToString(); }
        }

        public ulong ReadRawMsr(ulong address)
        {
            lock (this.sync)
            {
                ulong value;
                return this.msrs.TryGetValue(address, out value) ? value : 0;
            }
        }

        public uint WriteRawMsr(ulong address, ulong value)
        {
            lock (this.sync)
            {
                this.msrs[address] = value;
                return 0;
            }
        }

        public List<uint> ReadCpuInfo(uint cpuInfoType)
        {
            return this.ReadCpuInfoRetrieve(cpuInfoType, 0);
        }

        /// <summary>
        /// The [CPUINFO] rows of the function, EAX..EDX by Index (a missing register reads 0). The
        /// file has no sub-function column: every sub-function reads the same rows.
        /// </summary>
        public List<uint> ReadCpuInfoRetrieve(uint cpuFunctionInfoType, uint cpuSubfunctionInfoType)
        {
            return Enumerable.Range(0, 4)
                .Select(i => this.cpuInfo.Where(c => c.CpuInfoType == cpuFunctionInfoType && c.Index == i).Select(c => c.ActualValue).FirstOrDefault())
                .ToList();
        }

        public CpuPerCoreIdResults ReadPerCoreCpuInfo(ulong affinity, int infoType, int infoParam)
        {
            List<uint> info = this.ReadCpuInfoRetrieve((uint)infoType, (uint)infoParam);
            var results = new CpuPerCoreIdResults { Affinity = affinity, CpuInfo = new CpuPerCoreInfo[64] };
            for (int core = 0; core < 64; core++)
            {
                if (((affinity >> core) & 1) == 1)
                {
                    results.CpuInfo[core] = new CpuPerCoreInfo { CpuInfo0 = (int)info[0], CpuInfo1 = (int)info[1], CpuInfo2 = (int)info[2], CpuInfo3 = (int)info[3] };
                }
            }

            return results;
        }

        /// <summary>
        /// Reads the MSRs whose addresses the input lists (4 bytes each, up to 64) on 4 cores.
        /// </summary>
        public MsrMultiCoreReadOutput ReadRawMultiCoreMsr(byte[] input)
        {
            var output = new MsrMultiCoreReadOutput
            {
                TickCount = (ulong)Environment.TickCount64,
                TimeStamp = (ulong)Stopwatch.GetTimestamp(),
                Affinity = 0xF,
                MsrData = new ulong[4][]
            };
            int count = input == null ? 0 : Math.Min(input.Length / 4, 64);
            for (int core = 0; core < 4; core++)
            {
                output.MsrData[core] = new ulong[64];
                for (int i = 0; i < count; i++)
                {
                    output.MsrData[core][i] = this.ReadRawMsr(BitConverter.ToUInt32(input, i * 4));
                }
            }

            return output;
        }

        public uint WriteRawMultiCoreMsr(uint address, ulong affinity, ulong andMask, ulong dataOrMask)
        {
            lock (this.sync)
            {
                return this.WriteRawMsr(address, (this.ReadRawMsr(address) & andMask) | dataOrMask);
            }
        }

        #endregion

        #region IOcMailboxService

        public uint ReadMailbox(byte command, byte param1, byte param2)
        {
            lock (this.sync)
            {
                RawMailboxInput row = this.FindMailboxRow(command, param1, param2, false);
                return row == null ? 0 : row.ActualExpectedReturn;
            }
        }

        public uint ReadMulitiCoreMailbox(byte command, byte param1, byte param2)
        {
            return this.ReadMailbox(command, param1, param2);
        }

        public uint ReadMailboxForCompletionCode(byte command, byte param1, byte param2)
        {
            lock (this.sync)
            {
                return this.FindMailboxRow(command, param1, param2, false) == null ? UnknownMailboxCommand : 0;
            }
        }

        /// <summary>
        /// Stores the data in the row of the write command; the row's read command then returns it.
        /// </summary>
        public uint WriteMailbox(ulong data, byte command, byte param1, byte param2)
        {
            lock (this.sync)
            {
                RawMailboxInput row = this.FindMailboxRow(command, param1, param2, true);
                if (row == null)
                {
                    return UnknownMailboxCommand;
                }

                row.ExpectedReturn = "0x" + ((uint)data).ToString("X", CultureInfo.InvariantCulture);
                return 0;
            }
        }

        public uint WriteMultiCoreMailbox(ulong data, byte command, byte param1, byte param2)
        {
            return this.WriteMailbox(data, command, param1, param2);
        }

        private RawMailboxInput FindMailboxRow(byte command, byte param1, byte param2, bool write)
        {
            return this.mailbox.FirstOrDefault(m => (write ? m.ActualWriteCommand : m.ActualReadCommand) == command && m.ActualParam1 == param1 && m.ActualParam2 == param2);
        }

        #endregion

        #region ISmiHardwareService

        public List<SmiDriverRecord> HardwareRecords
        {
            get { return this.hardwareRecords; }
        }

        /// <summary>
        /// The simulated BIOS answers on any SMI port.
        /// </summary>
        public void SetSmiAddress(uint smiAddress)
        {
        }

        public void SetSmiPhysicalAddress(uint smiphysicalAddress)
        {
            this.smiPhysicalAddress = smiphysicalAddress;
        }

        /// <summary>
        /// The BIOS settings document: each [BIOS] control's SmiActiveValue, the [SMIOVERLOAD] rows, and what was written since.
        /// </summary>
        public byte[] ReadValues()
        {
            lock (this.sync)
            {
                return SmiHardwareSerialization.ToReadValues(
                    SmiHardwareSerialization.GetBiosSettingHeader(),
                    this.smiSettings.Select(s => new SmiSettingEntry { ControlId = s.Key, SettingValue = s.Value }).ToList());
            }
        }

        /// <summary>
        /// Stores the settings of a settings document; 1 when the buffer is no settings document.
        /// </summary>
        public uint WriteValues(byte[] writeBuffer)
        {
            SmiSettingsHeader expected = SmiHardwareSerialization.GetBiosSettingHeader();
            if (writeBuffer == null || writeBuffer.Length < 16 || writeBuffer.RawDeserialize<SmiSettingsHeader>(0).Signature != expected.Signature)
            {
                return 1;
            }

            lock (this.sync)
            {
                foreach (SmiSettingEntry entry in SmiHardwareSerialization.FromReadValues(writeBuffer))
                {
                    this.smiSettings[entry.ControlId] = entry.SettingValue;
                }

                return 0;
            }
        }

        #endregion

        #region IAcpiHardwareService

        public void GetAvailableControls(out uint errorCode, out byte[] outBuffer)
        {
            errorCode = 0;
            outBuffer = AcpiHardwareSerialization.ToGetAvailableControls(this.biosControls.Select(c => new AcpiControlInfo
            {
                Id = c.Id,
                NumItems = (ushort)c.NumItems,
                Precision = (byte)c.Precision,
                Flags = (byte)c.Flags,
                Default = c.Default,
                MinData = c.MinData,
                MaxData = c.MaxData,
                MinDisplay = c.MinDisplay,
                MaxDisplay = c.MaxDisplay
            }));
        }

        public void GetSupportedDiscreteValues(uint implementationType, out uint errorCode, out byte[] outBuffer)
        {
            List<RawDiscreteInput> values;
            errorCode = this.discreteValues.TryGetValue(implementationType, out values) ? 0 : ContinuousError;
            outBuffer = WithError(errorCode, values == null ? BitConverter.GetBytes(0) : AcpiHardwareSerialization.ToGetSupportedDiscreteValues(
                values.Select(v => new AcpiDiscreteValue { Data = v.ActualBiosValue, Display = v.ActualDisplayValue })));
        }

        public void GetXmpData(uint profileId, out uint errorCode, out byte[] outBuffer)
        {
            errorCode = this.xmpProfiles.Count == 0 ? XmpNotSupportedError :
                profileId > 2 || !this.xmpProfiles.ContainsKey(profileId) ? BadXmpProfileError : 0;
            outBuffer = WithError(errorCode, errorCode != 0 ? BitConverter.GetBytes(0) : AcpiHardwareSerialization.ToGetXmpData(
                this.xmpProfiles[profileId].Select(v => new XmpDisplayValue { Id = (ushort)v.Id, Precision = (byte)v.Precision, DisplayValue = v.DisplayValue })));
        }

        public uint GetSmiCommandValue()
        {
            return this.smiAddresses.Count > 0 ? (uint)this.smiAddresses[0].Address : 0xFFFF;
        }

        public void GetSmiPhysicalAddress(out uint errorCode, out uint physicaladdress)
        {
            errorCode = 0;
            physicaladdress = this.smiPhysicalAddress;
        }

        /// <summary>
        /// Reads a real-time control (Flags 1, with SimulateRealtimeAcpi): error code, then its RealtimeActiveValue.
        /// </summary>
        public byte[] Read(uint implementationType, out uint errorCode)
        {
            lock (this.sync)
            {
                BiosDeviceInput control = this.FindRealTimeControl(implementationType);
                errorCode = control == null ? NotRealTimeError : 0;
                return AcpiHardwareSerialization.ToReadBiosSetting(new AcpiBiosRead { ErrorCode = errorCode, Value = control == null ? 0 : (uint)control.RealtimeActiveValue });
            }
        }

        public uint Write(uint implementationType, uint value, out uint errorCode)
        {
            lock (this.sync)
            {
                BiosDeviceInput control = this.FindRealTimeControl(implementationType);
                errorCode = control == null ? NotRealTimeError : 0;
                if (control != null)
                {
                    control.RealtimeActiveValue = value;
                }

                return errorCode;
            }
        }

        public uint GetInterfaceVersion()
        {
            return 0x00010000;
        }

        private static byte[] WithError(uint errorCode, byte[] buffer)
        {
            BitConverter.GetBytes(errorCode).CopyTo(buffer, 0);
            return buffer;
        }

        private BiosDeviceInput FindRealTimeControl(uint controlId)
        {
            return this.options != null && this.options.SimulateRealtimeAcpi
                ? this.biosControls.FirstOrDefault(c => c.Id == controlId && c.Flags == RealTimeFlag)
                : null;
        }

        #endregion

        #region IAcpiMonitoringService

        public byte[] GetTemperatureSensorData()
        {
            return this.GetMonitorData("ACPITEMPERATURE");
        }

        public byte[] GetVoltageSensorData()
        {
            return this.GetMonitorData("ACPIVOLTAGE");
        }

        public byte[] GetFanSensorData()
        {
            return this.GetMonitorData("ACPIFAN");
        }

        public uint GetSamplingPeriod()
        {
            return this.monitoringParameters.SamplingPeriod;
        }

        /// <summary>
        /// The monitors of a table: a simulated monitor reads a random value in [SimulationMin, SimulationMax].
        /// </summary>
        private byte[] GetMonitorData(string table)
        {
            List<RawAcpiMonitor> rows;
            this.monitors.TryGetValue(table, out rows);
            lock (this.sync)
            {
                return AcpiHardwareSerialization.ToGetMonitorData((rows ?? new List<RawAcpiMonitor>()).Select(m => new AcpiMonitorInfo
                {
                    UsageId = m.UsageId,
                    UniqueId = m.UniqueId,
                    CurrentValue = m.SimulateMonitor
                        ? m.SimulationMin + (uint)this.random.NextInt64(Math.Max(m.SimulationMin, m.SimulationMax) - m.SimulationMin + 1L)
                        : m.CurrentValue
                }).ToList());
            }
        }

        #endregion

        #region IWatchdogService

        public bool IsEnabled
        {
            get { return this.watchdog.Enabled; }
        }

        public bool IsRunning
        {
            get { return this.UpdateWatchdog().Running; }
        }

        public bool IsPostSupportEnabled
        {
            get { return this.watchdog.PostEnabled; }
        }

        public bool Failed
        {
            get { return this.UpdateWatchdog().Failed; }
        }

        public TimeSpan CurrentCountdownTime
        {
            get
            {
                lock (this.sync)
                {
                    return this.UpdateWatchdog().Running
                        ? TimeSpan.FromSeconds(this.watchdog.CountdownTime) - (DateTime.UtcNow - this.watchdogPinged)
                        : TimeSpan.Zero;
                }
            }
        }

        public TimeSpan MaximumTimeoutPeriod
        {
            get { return TimeSpan.FromSeconds(this.watchdog.MaximumTimeout); }
        }

        public TimeSpan MinimumTimeoutPeriod
        {
            get { return TimeSpan.FromSeconds(this.watchdog.MinimumTimeout); }
        }

        public TimeSpan TimeoutResolution
        {
            get { return TimeSpan.FromSeconds(this.watchdog.TimeoutResolution); }
        }

        public void Clear()
        {
            this.watchdog.Failed = false;
        }

        public void Lock()
        {
            this.watchdogLocked = true;
        }

        public void Unlock()
        {
            this.watchdogLocked = false;
        }

        public void Ping()
        {
            lock (this.sync)
            {
                if (this.UpdateWatchdog().Running)
                {
                    this.watchdogPinged = DateTime.UtcNow;
                }
            }
        }

        /// <summary>
        /// Starts the countdown (clamped to the minimum and maximum timeout); the watchdog fails when it runs out without a ping.
        /// </summary>
        public void Start(TimeSpan timeout)
        {
            lock (this.sync)
            {
                if (this.watchdog.Enabled && !this.watchdogLocked)
                {
                    this.watchdog.CountdownTime = this.ClampTimeout(timeout);
                    this.watchdog.Running = true;
                    this.watchdogPinged = DateTime.UtcNow;
                }
            }
        }

        public void StartAtBoot(TimeSpan timeout)
        {
            lock (this.sync)
            {
                if (this.watchdog.Enabled && !this.watchdogLocked)
                {
                    this.watchdog.CountdownTime = this.ClampTimeout(timeout);
                    this.watchdog.PostEnabled = true;
                }
            }
        }

        public void Stop()
        {
            lock (this.sync)
            {
                if (!this.watchdogLocked)
                {
                    this.watchdog.Running = false;
                }
            }
        }

        /// <summary>
        /// The simulated machine lives as long as the process: nothing to release.
        /// </summary>
        public void Dispose()
        {
        }

        private int ClampTimeout(TimeSpan timeout)
        {
            return (int)Math.Min(Math.Max(timeout.TotalSeconds, this.watchdog.MinimumTimeout), this.watchdog.MaximumTimeout);
        }

        private RawWatchdog UpdateWatchdog()
        {
            lock (this.sync)
            {
                if (this.watchdog.Running && DateTime.UtcNow - this.watchdogPinged >= TimeSpan.FromSeconds(this.watchdog.CountdownTime))
                {
                    this.watchdog.Running = false;
                    this.watchdog.Failed = true;
                }

                return this.watchdog;
            }
        }

        #endregion

        #region IMchBarService, IPciHardwareService

        public uint ReadMchBarOffset(MchBarOffset offset, uint dataWidthInBytes)
        {
            lock (this.sync)
            {
                uint value;
                return this.mchBar.TryGetValue((uint)offset, out value) ? value : 0;
            }
        }

        public uint WriteMchBarOffset(MchBarOffset offset, uint value, uint dataWidthInBytes)
        {
            lock (this.sync)
            {
                this.mchBar[(uint)offset] = value;
                return 0;
            }
        }

        public ulong ReadPciData(PciAddress address)
        {
            lock (this.sync)
            {
                ulong value;
                return this.pci.TryGetValue((uint)address, out value) ? value : 0;
            }
        }

        public uint WritePciData(PciAddress address, ulong value)
        {
            lock (this.sync)
            {
                this.pci[(uint)address] = value;
                return 0;
            }
        }

        #endregion

        #region IIccHardwareService

        public IEnumerable<uint> GetClockId(IccClockUsage usage)
        {
            return this.clocks.Where(c => c.Usage == usage).Select(c => c.ClockId).ToList();
        }

        /// <summary>
        /// The clock's [ICCFREQUENCY.clock] rows, else its range in 100 kHz steps.
        /// </summary>
        public IEnumerable<ulong> GetClockFrequencies(uint clockId)
        {
            RawIccInput clock = this.FindClock(clockId);
            List<RawIccFrequency> listed;
            if (this.iccFrequencies.TryGetValue(clockId, out listed))
            {
                return listed.Select(f => f.Frequency).ToList();
            }

            var frequencies = new List<ulong>();
            for (ulong frequency = clock.MinimumFrequency; frequency <= clock.MaximumFrequency; frequency += IccFrequencyStep)
            {
                frequencies.Add(frequency);
            }

            return frequencies;
        }

        public ulong ReadRuntimeClockSetting(uint clockId)
        {
            lock (this.sync)
            {
                return this.FindClock(clockId).CurrentFrequency;
            }
        }

        /// <summary>
        /// Sets the clock to the highest supported frequency not above the one asked for.
        /// </summary>
        public void SetRuntimeClockSetting(uint clockId, ulong frequency)
        {
            List<ulong> below = this.GetClockFrequencies(clockId).Where(f => f <= frequency).ToList();
            if (below.Count == 0)
            {
                throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture, "Clock {0} does not support {1} Hz", clockId, frequency));
            }

            lock (this.sync)
            {
                this.FindClock(clockId).CurrentFrequency = below.Max();
            }
        }

        private RawIccInput FindClock(uint clockId)
        {
            RawIccInput clock = this.clocks.FirstOrDefault(c => c.ClockId == clockId);
            if (clock == null)
            {
                throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture, "Clock {0} is not simulated", clockId));
            }

            return clock;
        }

        #endregion

        #region IPlatformDetect

        public bool IsXtuSupported
        {
            get { return this.platform.IsXtuSupported; }
        }

        public bool IsiGfxPresent
        {
            get { return this.platform.IsiGfxPresent; }
        }

        public bool IsGt4Enable
        {
            get { return this.platform.IsGt4Enable; }
        }

        public PlatformType TypeOfPlatform
        {
            get { return this.platform.TypeOfPlatform; }
        }

        public PlatformName Platform
        {
            get { return this.platform.Platform; }
        }

        public ProcessorName Processor
        {
            get { return this.platform.Processor; }
        }

        #endregion
    }
}
