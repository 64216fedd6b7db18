using System;

namespace BravaRex.XtuApplication.EvritraUtility
{
    /// <summary>
    /// Interface for OC button support in Evritra platform.
    /// </summary>
    public interface IOcButton
    {
        /// <summary>
        /// Event that will be invoked when the OC button state changes.
        /// </summary>
        event Action<bool> OcEnabledChanged;

        /// <summary>
        /// Gets a Boolean value indicating whether or not realize that OC mode has been activated.
        /// </summary>
        bool OcEnabled { get; }

        /// <summary>
        /// Will start monitoring events from the WMI for determining if the OC button is pressed.
        /// </summary>
        void StartMonitoring();

        /// <summary>
        /// Will evaluate the button state.
        /// </summary>
        void EvaluateButtonState();
    }
}
