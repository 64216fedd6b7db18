// Stand-ins for the XML-file BIOS interfaces (SMI settings; ACPI tuning tables and monitors) that the
// initializer falls back to when neither the drivers nor the simulator serve them. The initializer
// always builds them without a file, so they serve an empty BIOS: no controls, no discrete values,
// no XMP, no real-time controls and no monitors. SMI settings written are kept in memory and read back.
namespace BravaRex.HardwareServices
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    public class XmlSmiStub : ISmiHardwareService
    {
        private readonly Dictionary<uint, uint> settings = new Dictionary<uint, uint>();

        public XmlSmiStub(string settingsFile)
        {
        }

        public List<SmiDriverRecord> HardwareRecords
        {
            get { return new List<SmiDriverRecord>(); }
        }

        public void SetSmiAddress(uint smiAddress)
        {
        }

        public void SetSmiPhysicalAddress(uint smiphysicalAddress)
        {
        }

        public byte[] ReadValues()
        {
            return SmiHardwareSerialization.ToReadValues(
                SmiHardwareSerialization.GetBiosSettingHeader(),
                this.settings.Select(s => new SmiSettingEntry { ControlId = s.Key, SettingValue = s.Value }));
        }

        public uint WriteValues(byte[] writeBuffer)
        {
            foreach (SmiSettingEntry entry in SmiHardwareSerialization.FromReadValues(writeBuffer))
            {
                this.settings[entry.ControlId] = entry.SettingValue;
            }

            return 0;
        }
    }

    public class XmlAcpiStub : IAcpiHardwareService, IAcpiMonitoringService
    {
        private const uint Continuous = 1;
        private const uint XmpNotSupported = 2;
        private const uint NotRealTime = 1;

        public XmlAcpiStub()
        {
        }

        public XmlAcpiStub(string tablesFile)
        {
        }

        public void GetAvailableControls(out uint errorCode, out byte[] outBuffer)
        {
            errorCode = 0;
            outBuffer = AcpiHardwareSerialization.ToGetAvailableControls(new AcpiControlInfo[0]);
        }

        public void GetSupportedDiscreteValues(uint implementationType, out uint errorCode, out byte[] outBuffer)
        {
            errorCode = Continuous;
            outBuffer = BitConverter.GetBytes(errorCode);
        }

        public void GetXmpData(uint profileId, out uint errorCode, out byte[] outBuffer)
        {
            errorCode = XmpNotSupported;
            outBuffer = BitConverter.GetBytes(errorCode);
        }

        public uint GetSmiCommandValue()
        {
            return 0xFFFF;
        }

        public void GetSmiPhysicalAddress(out uint errorCode, out uint physicaladdress)
        {
            errorCode = 0;
            physicaladdress = 0;
        }

        public byte[] Read(uint implementationType, out uint errorCode)
        {
            errorCode = NotRealTime;
            return AcpiHardwareSerialization.ToReadBiosSetting(new AcpiBiosRead { ErrorCode = errorCode });
        }

        public uint Write(uint implementationType, uint value, out uint errorCode)
        {
            errorCode = NotRealTime;
            return errorCode;
        }

        public uint GetInterfaceVersion()
        {
            return 0;
        }

        public byte[] GetTemperatureSensorData()
        {
            return AcpiHardwareSerialization.ToGetMonitorData(new AcpiMonitorInfo[0]);
        }

        public byte[] GetVoltageSensorData()
        {
            return AcpiHardwareSerialization.ToGetMonitorData(new AcpiMonitorInfo[0]);
        }

        public byte[] GetFanSensorData()
        {
            return AcpiHardwareSerialization.ToGetMonitorData(new AcpiMonitorInfo[0]);
        }

        public uint GetSamplingPeriod()
        {
            return 0;
        }
    }
}
