namespace BravaRex.HardwareServices
{
    /// <summary>
    /// Snapshot of one fan controller taken at enumeration. Writes are looked up by
    /// FanControllerId, but native calls receive ControllerIndex.
    /// </summary>
    public class ControllerHardwareData : IControllerHardwareData
    {
        /// <summary>
        /// The ID associated with this controller.
        /// </summary>
        public uint FanControllerId { get; set; }

        /// <summary>
        /// The local (FSC) index of the fan controller.
        /// </summary>
        public byte ControllerIndex { get; set; }

        /// <summary>
        /// True if the controller is in automatic mode; otherwise manual.
        /// </summary>
        public bool Automatic { get; set; }

        /// <summary>
        /// The manual duty cycle of this controller.
        /// </summary>
        public decimal ManualDutyCycle { get; set; }
    }
}
