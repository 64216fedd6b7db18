namespace BravaRex.XtuApplication
{
    using System;
    using System.Collections.Generic;
    using BravaRex.HardwareAccessInterfaces;

    /// <summary>
    /// The monitoring system: samples every hardware monitor once a second while it runs.
    /// </summary>
    public interface IMonitoring
    {
        /// <summary>
        /// Raised when monitoring starts or stops.
        /// </summary>
        event Action XtuMonitorReset;

        IEnumerable<HardwareMonitorData> AvailableControls { get; }

        /// <summary>
        /// Gets the latest value of each monitor, by monitor id.
        /// </summary>
        Dictionary<uint, decimal> CurrentValues { get; }

        bool IsRunning { get; }

        void Start();

        void Stop();
    }
}
