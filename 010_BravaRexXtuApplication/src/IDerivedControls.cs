namespace BravaRex.XtuApplication
{
    using System.Collections.Generic;
    using HardwareAccess;

    /// <summary>
    /// Defines an interface to a derived controls provider
    /// </summary>
    public interface IDerivedControls
    {
        /// <summary>
        /// Gets a list of the additional controls this layer makes available
        /// </summary>
        IEnumerable<ProposableTuningControl> AvailableControls { get; }

        /// <summary>
        /// Updates Derived Controls
        /// </summary>
        /// <param name="tuningControls">Complete List of Tuning Controls</param>
        /// <param name="xmpAccess">XMP Information</param>
        /// <param name="platformInfo">Platform Information</param>
        /// <returns>Returns a list of control updated (removing any validation)</returns>
        IEnumerable<ProposableTuningControl> UpdateDerivedControls(
            IEnumerable<ProposableTuningControl> tuningControls,
            IXmpDataAccess xmpAccess,
            IPlatformInformation platformInfo);
    }
}
