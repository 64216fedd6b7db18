namespace BravaRex.XtuApplication
{
    using System.Collections.Generic;

    /// <summary>
    /// A tuning control as the application offers it: its active value and the one proposed for the next activation.
    /// </summary>
    public class ProposableTuningControl
    {
        public uint ControlId { get; set; }

        public bool Settable { get; set; }

        public bool RebootRequired { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the control may be changed under the other proposed values.
        /// </summary>
        public bool Enabled { get; set; }

        public decimal Active { get; set; }

        public decimal Proposed { get; set; }

        public decimal Default { get; set; }

        public decimal AtBoot { get; set; }

        public IEnumerable<decimal> SupportedValues { get; set; }
    }

    public class TuningProposal
    {
        public uint ControlId { get; set; }

        public decimal ProposedValue { get; set; }
    }

    public class TuningProposalResult
    {
        public uint ControlId { get; set; }

        public decimal ProposedValue { get; set; }

        public bool Enabled { get; set; }

        public bool RebootRequired { get; set; }
    }
}
