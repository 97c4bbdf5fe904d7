/*
 * Holds one row of task items and derives the two index lists the trial evaluator needs: image
 * indices in row order, and the positions whose image index is 0 or 1.
 */
using System.Collections.Generic;

namespace EFMatCancellation
{
    public class EFMatCancellationDatasetRow
    {
        public List<EFMatCancellationDatasetItem> items = new List<EFMatCancellationDatasetItem>();

        public List<int> GetStimSequence()
        {
            var stimSeq = new List<int>();
            foreach (var item in items)
            {
                stimSeq.Add(item.imageIndex);
            }
            return stimSeq;
        }

        public List<int> GetTargetSequence()
        {
            var targetSeq = new List<int>();
            var stimSeq = GetStimSequence();

            for (int i = 0; i < stimSeq.Count; i++)
            {
                // Returns positions, not image indices; e.g. images [0, 3, 1, 5] give targets [0,
                // 2].
                if (stimSeq[i] == 0 || stimSeq[i] == 1)
                {
                    targetSeq.Add(i);
                }
            }

            return targetSeq;
        }
    }
}
