/*
 * Holds the running counts that EFMatPasatAccumulator fills and the summary logger reads.
 */
using UnityEngine;

namespace EFMatPasat {
    public class EFMatPasatAccumulatorOutput : EFMat.EFMatAccumulatorOutput {

        public int totalTrials;
        public int totalCorrect;
        public int totalIncorrect;
        public int totalNoResponse;

    }
}
