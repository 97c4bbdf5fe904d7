/*
 * One generated trial: the cue just shown, the cue before it, their sum and the sum bounds in
 * force.
 */
using UnityEngine;

namespace EFMatPasat {
    public class EFMatPasatDatasetItem {
        public int previousCueNumber;
        public int currentCueNumber;
        public int sum;
        public int minSum;
        public int maxSum;

        public enum TrialBlock {
            FirstBlock,
            SecondBlock,
            MAX
        }
    }
}
