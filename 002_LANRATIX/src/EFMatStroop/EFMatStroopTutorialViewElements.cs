/*
 * Adds the stimulus elements and the stimulus set that the tutorial view draws its scripted
 * patterns from.
 */
using UnityEngine;

namespace EFMatStroop {
  public class EFMatStroopTutorialViewElements : EFMat.EFMatTutorialViewElements {
    public EFMatStroopStimulusViewElements stimulusViewElements;
    public EFMatComparison.EFMatComparisonStimulusSet stimulusSet;
  }
}
