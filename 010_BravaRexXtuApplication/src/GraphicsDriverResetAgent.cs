using BravaRex.Common;
using BravaRex.HardwareServices;
using System;
using System.Linq;

namespace BravaRex.XtuApplication
{
    /// <summary>
    /// See GraphicsDriverResetAgent interface for class details
    /// </summary>
    public class GraphicsDriverResetAgent : IGraphicsDriverResetAgent
    {
        private readonly IGraphicsDriverService graphicsDriverService;
        private readonly ITuning performanceTuning;

        // The list of software controls which should be reset on a driver reset event.
        private static readonly uint[] GraphicsControlsToReset = new uint[]
        {
            58u, 55u, 54u, 56u, 59u,
            60u, 82u, 83u, 81u,
            101u, 98u, 100u, 99u,
        };

        /// <summary>
        /// Starts as a no-op delegate, so raising the event never finds it null.
        /// </summary>
        EventHandler    graphicsResetEvent = (object param0, EventArgs param1) => {};

        /// <summary>
        /// Initialize a <see cref="GraphicsDriverResetAgent"/> instance
        /// </summary>
        /// <param name="graphicsDriverService">
        /// The graphics driver service to monitor for changes.
        /// </param>
        /// <param name="performanceTuning">
        /// Provides access to an instance of the tuning system
        /// </param>
        public GraphicsDriverResetAgent(IGraphicsDriverService graphicsDriverService, ITuning performanceTuning)
        {
            Contract.Assert(graphicsDriverService != null, "graphicsDriverService must not be null");
            Contract.Assert(performanceTuning != null, "performanceTuning must not be null");

            // Beyond the assert, a null service throws here before Reset is subscribed.
            // performanceTuning has no such check.
            if (graphicsDriverService == null)
            {
                throw new ArgumentNullException(nameof(graphicsDriverService));
            }

            // Assigned before subscribing, so a Reset raised as soon as the handler is attached
            // finds the tuning system set.
            this.performanceTuning = performanceTuning;

            this.graphicsDriverService = graphicsDriverService;
            this.graphicsDriverService.Reset += OnGraphicsDriverReset;
        }

        /// <summary>
        /// Indicates that some graphics control have been reset, possibly in response to a reset event.
        /// </summary>
        public event EventHandler GraphicsControlsReset
        {
            // Lock-free add: the combine is retried until no other thread has swapped the delegate
            // between the read and the CompareExchange.
            add
            {
                EventHandler    inEvent;
                EventHandler    thisEvent = graphicsResetEvent;

                do
                {
                    inEvent = thisEvent;
                    EventHandler    eventToCompare = (EventHandler)Delegate.Combine(inEvent, value);
                    thisEvent = System.Threading.Interlocked.CompareExchange(ref graphicsResetEvent, eventToCompare, inEvent);
                } while (thisEvent != inEvent);
            }

            // Same compare-and-swap loop as add. Removing a handler that is not present leaves the
            // delegate unchanged.
            remove
            {
                EventHandler    inEvent;
                EventHandler    thisEvent = graphicsResetEvent;

                do
                {
                    inEvent = thisEvent;
                    EventHandler    eventToCompare = (EventHandler)Delegate.Remove(inEvent, value);
                    thisEvent = System.Threading.Interlocked.CompareExchange(ref graphicsResetEvent, eventToCompare, inEvent);
                } while (thisEvent != inEvent);
            }
        }

        /// <summary>
        /// Helper method to raise the GraphicsControlsReset event
        /// </summary>
        private void TriggerGraphicsResetEvent()
        {
            graphicsResetEvent?.Invoke(this, new EventArgs());
        }

        /// <summary>
        /// Handler for the GraphicsDriverService's Reset event.
        /// </summary>
        private void OnGraphicsDriverReset(object sender, EventArgs args)
        {
            Log.LogImportant("Graphics driver reset signaled - resetting graphics OC controls");
            try
            {
                // Discard any pending changes
                System.Collections.Generic.IList<TuningProposalResult>       results = null;
                // Clears earlier pending proposals so they are not activated together with the
                // reset.
                performanceTuning.DiscardChanges(out results);

                // Build a proposal to reset all of the graphics controls to their default values
                var proposedChanges = performanceTuning.AvailableControls.Where(
                    c => GraphicsControlsToReset.Any(id => c.ControlId == id) && c.Settable == true && c.RebootRequired == false)
                .Select(sc => new TuningProposal { ControlId = sc.ControlId, ProposedValue = sc.Default }).ToList();


                // Propose the OC reset
                Log.LogImportant("Resetting graphics OC controls");
                bool            rebootRequired = false;
                bool            proposalResult = performanceTuning.ProposeChange(proposedChanges, out results, out rebootRequired);

                // A failed or reboot-requiring proposal is never activated.
                if (proposalResult && (rebootRequired == false))
                {
                    // Activate the changes
                    bool    activationResult = performanceTuning.ActivateChanges(false, XtuHardwareConstants.XtuTuningDelay);
                    if (activationResult == false)
                    {
                        Log.LogError("Activation of graphics OC control reset proposal failed.");
                        performanceTuning.DiscardChanges(out results);
                    }
                }
                else
                {
                    Log.LogError("Proposal to reset graphics OC controls failed or requires a reboot");
                }

                // Fire the graphics reset event for any listeners
                TriggerGraphicsResetEvent();
            }
            catch (Exception ex)
            {
                // An exception skips the GraphicsControlsReset event, while the other failure
                // paths still raise it.
                Log.LogError("Exception caught while attempting to reset the graphics OC controls");
                Log.LogError(ex.ToString());
            }
        }
    }
}
