using System;

namespace BravaRex.XtuApplication.EvritraUtility
{
    /// <summary>
    /// The Evritra OC utility: the OC button and the OC profile levels of the platform.
    /// </summary>
    public interface IEvritraApp
    {
        /// <summary>
        /// Raised when the OC state or the OC profile level has changed.
        /// </summary>
        event Action OcStateChanged;

        bool EvritraUtilitySupported { get; }

        bool OverclockingEnabled { get; }

        int MaximumProfileLevel { get; }

        bool WatchdogRecovery { get; }

        decimal CpuFrequency { get; }

        /// <summary>
        /// Gets or sets the OC profile level (1 is no OC); setting it applies the level's profile.
        /// </summary>
        int OcProfileLevel { get; set; }
    }
}
