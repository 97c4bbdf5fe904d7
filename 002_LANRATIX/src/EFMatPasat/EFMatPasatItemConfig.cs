/*
 * Stimulus values for one trial, copied from the dataset item by EFMatPasatItemConfigurator, with
 * a display duration that defaults to 1.
 */
using UnityEngine;

namespace EFMatPasat {
    public class EFMatPasatItemConfig {
        public int previousCueNumber;
        public int currentCueNumber;
        public int sum;
        public int minSum;
        public int maxSum;


        public float duration = 1f;
    }
}
