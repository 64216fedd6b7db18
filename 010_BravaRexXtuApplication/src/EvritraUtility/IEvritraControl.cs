namespace BravaRex.XtuApplication.EvritraUtility
{
    /// <summary>
    /// Interface for WMI component.
    /// </summary>
    public interface IEvritraControl
    {
        /// <summary>
        /// Returns true if device is supported false if not.
        /// </summary>
        bool ControlSupported { get; }

        /// <summary>
        /// Maximum number of profiles supported by platform.
        /// </summary>
        int MaximumAllowedProfile { get; }

        /// <summary>
        /// Returns the stored lighting color.
        /// </summary>
        /// <returns>Lighting color.</returns>
        uint GetLightingColor();

        /// <summary>
        /// Sets the lighting color.
        /// </summary>
        /// <param name="color">Lighting color.</param>
        void SetLightingColor(uint color);
    }
}
