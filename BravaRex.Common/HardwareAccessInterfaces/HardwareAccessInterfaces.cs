namespace BravaRex.HardwareAccessInterfaces
{
    using System.Collections.Generic;
    using BravaRex.Common;

    /// <summary>
    /// A device of the hardware-access layer that holds tuning controls and writes their values.
    /// The application layer collects every named registration of this interface.
    /// </summary>
    public interface IHardwareAccessDevice
    {
        IEnumerable<TuningControlData> TuningControls { get; }

        /// <summary>
        /// Gets a value indicating whether a write takes effect at once (else at the next boot).
        /// </summary>
        bool IsRealTimeDevice { get; }

        bool SuppliesDefaultValue { get; }

        /// <summary>
        /// Gets a value indicating whether the device is written every control, its own or not.
        /// </summary>
        bool PromiscuousListener { get; }

        WriteResult Write(uint controlId, decimal value);
    }

    /// <summary>
    /// A provider of hardware monitors; the application layer collects every named registration.
    /// </summary>
    public interface IHardwareMonitorAccess
    {
        IEnumerable<HardwareMonitorData> AvailableMonitors { get; }

        bool MonitorsReady { get; }

        decimal GetMonitorCurrentValue(uint monitorId);

        void StartMonitors();

        void StopMonitors();
    }

    public class HardwareMonitorData
    {
        public uint MonitorId { get; set; }
    }

    public enum WriteResult
    {
        Success,
        Failed,

        /// <summary>
        /// Stored, to take effect later (at the next boot or restore).
        /// </summary>
        Pending
    }
}
