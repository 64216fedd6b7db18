namespace BravaRex.XtuApplication
{
    using System.Collections.Generic;

    /// <summary>
    /// Defines a tuning control dependency layer
    /// </summary>
    public interface IDependencyResolution
    {
        /// <summary>
        /// Verifies control dependencies based on the provided proposal and returns only the changes
        /// </summary>
        /// <param name="tuningState">The tuning state</param>
        /// <param name="tuningProposal">Latest Tuning Proposal</param>
        /// <returns>List of required changes based on the involved controls</returns>
        IEnumerable<DependencyItem> ResolveDependencies(IEnumerable<ProposableTuningControl> tuningState, IEnumerable<TuningProposal> tuningProposal);
    }
}
