// Stand-in for the FSC SDK's util.dll (fan speed control: thermal, voltage and fan sensors and fan
// controllers), which cannot be had here. It has no sensors and no controllers; the duty cycles set
// on a controller index are kept in memory and read back by GetDutyCycle.
namespace BravaRex.HardwareServices.ThermalInterfacing
{
    using System.Collections.Generic;

    public class NativeMethods
    {
        private readonly Dictionary<byte, decimal?> dutyCycles = new Dictionary<byte, decimal?>();

        public bool BeginConfiguration()
        {
            return true;
        }

        public bool EndConfiguration(int mode)
        {
            return true;
        }

        public bool SetDutyAuto(byte controllerIndex)
        {
            this.dutyCycles[controllerIndex] = null;
            return true;
        }

        public bool SetDutyManual(byte controllerIndex, decimal dutyCycle)
        {
            this.dutyCycles[controllerIndex] = dutyCycle;
            return true;
        }

        public bool GetDutyCycle(byte controllerIndex, out bool automatic, out decimal dutyCycle)
        {
            decimal? manual;
            this.dutyCycles.TryGetValue(controllerIndex, out manual);
            automatic = manual == null;
            dutyCycle = manual ?? 0;
            return true;
        }

        public bool GetSensorState(int sensorType, byte sensorIndex, out int state, out decimal value)
        {
            state = 0;
            value = 0;
            return false;
        }

        public bool BeginMonitoring()
        {
            return true;
        }

        public bool EndMonitoring()
        {
            return true;
        }

        public bool GetControllerCount(out byte count)
        {
            count = 0;
            return true;
        }

        public bool GetControllerAttributes(byte controllerIndex, out int type)
        {
            type = 0;
            return false;
        }

        public bool GetSensorCount(int sensorType, out byte count)
        {
            count = 0;
            return true;
        }

        public bool GetSensorAttributes(int sensorType, byte sensorIndex, out int usage, out bool settable)
        {
            usage = 0;
            settable = false;
            return false;
        }

        public bool GetSensorThresholds(int sensorType, byte sensorIndex, out decimal threshold1, out decimal threshold2)
        {
            threshold1 = 0;
            threshold2 = 0;
            return false;
        }
    }
}
