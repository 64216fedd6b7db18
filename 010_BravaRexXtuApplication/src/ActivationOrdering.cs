using System;
using System.Collections.Generic;
using System.Linq;
using BravaRex.Common;


namespace BravaRex.XtuApplication
{
    /// <summary>
    /// Implements logic which defines the order that tuning changes should be activated. 
    /// </summary>
    public class ActivationOrdering : IActivationOrdering
    {
        /// <summary>
        /// Implements logic which defines the order that tuning controls should be activated.
        /// </summary>
        /// <param name="changeList">Collection of tuning proposals, ordering of this list will be adjusted to proper ordering for activation</param>
        /// <returns>Tuning proposal list that should be used to perform activation</returns>

        public IEnumerable<ProposableTuningControl> OrderActivation(IEnumerable<ProposableTuningControl> changeList)
        {
            int boostSumSign;
            IOrderedEnumerable<ProposableTuningControl> orderedActivationList;

            IEnumerable<ProposableTuningControl> hcfPerfToClear;

            // Counting increasing and decreasing performance control changes
            var performanceControlChanges = changeList.Where(v => ((v.ControlId).IsPerformanceControl() && ((v.Proposed > v.Active))));
            // changeList is enumerated again for each count and sort below, so it must yield the
            // same items every time.
            var numIncPerfControlChanges = performanceControlChanges.Count();

            performanceControlChanges = changeList.Where(v => ((v.ControlId).IsPerformanceControl() && ((v.Proposed < v.Active))));
            var numDecPerfControlChanges = performanceControlChanges.Count();

            // ControlId is unsigned, so this key is 0 for every item. The stable OrderBy keeps the
            // input order and only gives the SortId calls a base to chain ThenBy onto.
            IOrderedEnumerable<ProposableTuningControl> firstSortList = changeList.OrderBy(v => (v.ControlId >= 0u) ? (int)0 : (int)1);

            // Sort Uncommon: Determinstic ordering for specific items
            firstSortList = SortId(firstSortList, 86u, CountIncreasingId(changeList, 86u), 0);
            // Each SortId adds a ThenBy, so an earlier id's key outranks the later ones. With
            // order 0 (86, 87), a raised id moves after the rest and a lowered one moves before.
            // An id with no change adds no key.
            firstSortList = SortId(firstSortList, 87u, CountIncreasingId(changeList, 87u), 0);
            // From here on, order 1 reverses that: a raised id moves ahead of the rest and a
            // lowered id moves behind.
            firstSortList = SortId(firstSortList, 46u, CountIncreasingId(changeList, 46u), 1);
            firstSortList = SortId(firstSortList, 89u, CountIncreasingId(changeList, 89u), 1);
            firstSortList = SortId(firstSortList, 2u, CountIncreasingId(changeList, 2u), 1);
            firstSortList = SortId(firstSortList, 81u, CountIncreasingId(changeList, 81u), 1);
            firstSortList = SortId(firstSortList, 77u, CountIncreasingId(changeList, 77u), 1);
            firstSortList = SortId(firstSortList, 99u, CountIncreasingId(changeList, 99u), 1);

            // To activate in expected order, must split into two lists, and then re-aggregate
            IEnumerable<ProposableTuningControl> performanceControls = firstSortList.Where(v => (v.ControlId).IsPerformanceControl());
            // Where keeps the order produced by firstSortList within each group.
            IEnumerable<ProposableTuningControl> nonPerformanceControls = firstSortList.Where(v => !(v.ControlId).IsPerformanceControl());
            // Marker entries carrying only a ControlId. They are placed between the groups in the
            // concatenations below.
            ProposableTuningControl[] ClearHcfProposalList = new ProposableTuningControl[] { 
                new ProposableTuningControl()
                {
                    ControlId = 3758096387u
                }
            };

            ProposableTuningControl[] PerfClearList = new ProposableTuningControl[] { 
                new ProposableTuningControl()
                {
                    ControlId = 3758096386u
                }
            };

            ProposableTuningControl[] NonPerfClearList = new ProposableTuningControl[] { 
                new ProposableTuningControl()
                {
                    ControlId = 3758096388u
                }
            };

            hcfPerfToClear = SortHcfPerformanceTuningControls(performanceControls);

            // A majority of raised performance controls puts non-performance controls first. A
            // tie, including no performance changes at all, puts performance controls first.
            // Example: 3 raised and 1 lowered takes this branch.
            if (numIncPerfControlChanges > numDecPerfControlChanges)
            {
                boostSumSign = 1;
                // The key is constant, so the stable OrderBy keeps the Concat order as the
                // activation order.
                orderedActivationList = PerfClearList
                                            .Concat(nonPerformanceControls)
                                            .Concat(ClearHcfProposalList)
                                            .Concat(hcfPerfToClear)
                                            .Concat(NonPerfClearList).OrderBy(v => boostSumSign);
            }
            else
            {
                boostSumSign = 1;
                orderedActivationList = PerfClearList
                                            .Concat(hcfPerfToClear)
                                            .Concat(ClearHcfProposalList)
                                            .Concat(nonPerformanceControls)
                                            .Concat(NonPerfClearList).OrderBy(v => boostSumSign);
            }

            // The result is lazy: the filters and sorts run only when the caller enumerates it.
            return orderedActivationList;
        }

        /// <summary>
        /// Sorting for performace thresholds and its corresponding action
        /// </summary>
        /// <param name="performanceControls"></param>
        /// <returns> sortedPerformanceList</returns>
        private IEnumerable<ProposableTuningControl> SortHcfPerformanceTuningControls(IEnumerable<ProposableTuningControl> performanceControls)
        {
            // If control 1 is absent, the input order is returned unchanged. If it appears more
            // than once, only its first match decides the direction.
            IEnumerable<ProposableTuningControl> sortedPerformanceList = performanceControls;
            ProposableTuningControl performanceControl = performanceControls.FirstOrDefault(v => v.ControlId == 1u);
            if (performanceControl != null)
            {
                if (performanceControl.Active < performanceControl.Proposed)
                {
                    //To hcf clear, if current is less than proposed sortorder is "1, 0"
                    sortedPerformanceList = performanceControls.OrderBy(v => v.ControlId == 1u ? (int)1 : (int)0);
                }
                else
                {
                    //To hcf clear, if current is greater than proposed sortorder is "0, 1"
                    sortedPerformanceList = performanceControls.OrderBy(v => v.ControlId == 1u ? (int)0 : (int)1);
                }
            }
            return sortedPerformanceList;
        }

        /// <summary>
        /// Adds a ThenBy key that moves id to the front or the back. With order 1 a raised id goes
        /// first; with any other order it goes last. A lowered id goes the opposite way.
        /// </summary>
        private IOrderedEnumerable<ProposableTuningControl> SortId(IOrderedEnumerable<ProposableTuningControl> sortList, UInt32 id, int increasing, int order)
        {
            int first, second;
            if (order == 1)
            {
                first = 0;
                second = 1;
            }
            else
            {
                first = 1;
                second = 0;
            }

            if (increasing > 0)
            {
                return sortList.ThenBy(v => v.ControlId == id ? (int)first : (int)second);
            }
            else if (increasing < 0)
            {
                return sortList.ThenBy(v => v.ControlId == id ? (int)second : (int)first);
            }

            // If increasing == 0, no sort
            return sortList;
        }

        /// <summary>
        /// If proposal list has increasing Clock use 1, if decreasing use -1, and if none use 0
        /// </summary>
        /// <param name="changeList">proposal list</param>
        /// <param name="id">to find the command</param>
        /// <returns>1, -1, or 0, as per increasing or decreasing or none</returns>
        private int CountIncreasingId(IEnumerable<ProposableTuningControl> changeList, UInt32 id)
        {
            // If id appears both raised and lowered, the raised match wins and 1 is returned.
            if (changeList.Any(v => ((v.ControlId == id) && (v.Proposed > v.Active))))
            {
                return 1;
            }
            else if (changeList.Any(v => ((v.ControlId == id) && (v.Proposed < v.Active))))
            {
                return -1;
            }

            return 0;
        }
    }
}
