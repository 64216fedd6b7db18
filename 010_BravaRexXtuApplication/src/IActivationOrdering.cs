namespace BravaRex.XtuApplication
{
    using System.Collections.Generic;

    /// <summary>
    /// This interface prescribes an algorithm extension for ordering tuning activation
    /// </summary>
    public interface IActivationOrdering
    {
        /// <summary>
        /// Reorders a set of proposed tuning changes based on implementation
        /// </summary>
        /// <param name="changeList">Default change proposal list</param>
        /// <returns>Reordered change proposal list</returns>
        IEnumerable<ProposableTuningControl> OrderActivation(IEnumerable<ProposableTuningControl> changeList);
    }
}
