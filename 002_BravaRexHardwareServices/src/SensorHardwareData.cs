namespace BravaRex.HardwareServices
{
    public class SensorHardwareData : ISensorHardwareData
    {
        /// <summary>
        /// The monitor ID this sensor is reported under.
        /// </summary>
        public uint MonitorId { get; set; }

        /// <summary>
        /// The FSC sensor type (temperature, voltage, fan speed).
        /// </summary>
        public int Type { get; set; }

        /// <summary>
        /// The local (FSC) index of the sensor within its type.
        /// </summary>
        public byte Index { get; set; }

        /// <summary>
        /// The lower threshold of the sensor.
        /// </summary>
        public decimal Minimum { get; set; }

        /// <summary>
        /// The upper threshold of the sensor.
        /// </summary>
        public decimal Maximum { get; set; }
    }
}
