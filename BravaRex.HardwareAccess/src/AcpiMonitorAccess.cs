namespace BravaRex.HardwareAccess
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using BravaRex.Common;
    using BravaRex.HardwareAccessInterfaces;
    using BravaRex.HardwareServices;

    /// <summary>
    /// The BIOS's ACPI sensors (temperature, voltage, fan speed), each usage mapped to its monitor id as
    /// FscConstants maps it. Values are the sensors' own (degrees C, mV, RPM), read at each request.
    /// </summary>
    public class AcpiMonitorAccess : IHardwareMonitorAccess
    {
        private readonly Func<byte[]>[] sensorTables;
        private readonly Dictionary<uint, KeyValuePair<int, uint>> sensors = new Dictionary<uint, KeyValuePair<int, uint>>();

        public AcpiMonitorAccess(IAcpiMonitoringService monitoringService)
        {
            Contract.Assert(monitoringService != null, "monitoringService must not be null");

            // indexed by FSC sensor type
            this.sensorTables = new Func<byte[]>[]
            {
                monitoringService.GetTemperatureSensorData,
                monitoringService.GetVoltageSensorData,
                monitoringService.GetFanSensorData
            };

            for (int type = FscConstants.MinimumSensorType; type <= FscConstants.MaximumSensorType; type++)
            {
                foreach (AcpiMonitorInfo sensor in AcpiHardwareSerialization.FromGetMonitorData(this.sensorTables[type]()))
                {
                    uint monitorId;
                    if (FscConstants.TryMapMonitorId(type, (int)sensor.UsageId, out monitorId) && !this.sensors.ContainsKey(monitorId))
                    {
                        this.sensors[monitorId] = new KeyValuePair<int, uint>(type, sensor.UsageId);
                    }
                }
            }
        }

        public IEnumerable<HardwareMonitorData> AvailableMonitors
        {
            get { return this.sensors.Keys.Select(id => new HardwareMonitorData { MonitorId = id }).ToList(); }
        }

        public bool MonitorsReady { get; private set; }

        public decimal GetMonitorCurrentValue(uint monitorId)
        {
            KeyValuePair<int, uint> sensor = this.sensors[monitorId];
            return AcpiHardwareSerialization.FromGetMonitorData(this.sensorTables[sensor.Key]()).First(s => s.UsageId == sensor.Value).CurrentValue;
        }

        public void StartMonitors()
        {
            this.MonitorsReady = true;
        }

        public void StopMonitors()
        {
            this.MonitorsReady = false;
        }
    }
}
