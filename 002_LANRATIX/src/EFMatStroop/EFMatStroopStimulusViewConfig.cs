/*
 * Data the stimulus view hands to its presenter: the stimulus set and the left and right item
 * configs. cueTime defaults to 0.5.
 */
using UnityEngine;
using TaskPattern;
using EFMat;
using EFMatComparison;

namespace EFMatStroop {
  public class EFMatStroopStimulusViewConfig : EFMatComparisonStimulusViewConfig {
    public EFMatComparisonStimulusSet		stimulusSet;
    public EFMatStroopItemConfig				stimConfigLeft;
    public EFMatStroopItemConfig				stimConfigRight;
		public float																cueTime = 0.5f;
  }
}
