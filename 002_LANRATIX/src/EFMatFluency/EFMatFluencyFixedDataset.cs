/*
 * Builds an assessment dataset from the WJ number set. Each string in that set is parsed into a
 * trial, and the trials are stored in the order the number set returns them.
 */
using System.Collections.Generic;
using RALNOFEN.Extensions;

namespace EFMatFluency
{
    public class EFMatFluencyFixedDataset : EFMatFluencyDataset
    {

        public override EFMatFluencyDataset CreateTrials()
        {
            Trials = new List<EFMatFluencyDatasetItem>();

            Trials.Shuffle();

            List<string> numberSet = new EFMatFluencyNumberSetWJ().NumberSet();

            foreach (string numberSetItem in numberSet )
            {
                Trials.Add (NumberSetItemToTrial( numberSetItem ));

            }

            // Count has to be set from the list, because the base class never updates it on its
            // own.
            Count = Trials.Count;
            return this;
        }
    }
}
