using System.Collections.Generic;

namespace BravaRex.XtuApplication.EvritraUtility
{
    /// <summary>
    /// Interface for the evritra spectrum wmi.
    /// </summary>
    public interface IEvritraProfiles
    {
        /// <summary>
        /// Retrieves the profile level supported.
        /// </summary>
        int ProfileLevelsSupported { get; }

        /// <summary>
        /// Retrieves a specified profile.
        /// </summary>
        /// <param name="profileLevel">Profile level.</param>
        /// <returns>Tuning proposals.</returns>
        IEnumerable<TuningProposal> GetProfile(int profileLevel);

        /// <summary>
        /// Retrieves the profile color.
        /// </summary>
        /// <param name="profileLevel">Profile level.</param>
        /// <returns>Current assigned color.</returns>
        uint GetProfileColor(int profileLevel);
    }
}
