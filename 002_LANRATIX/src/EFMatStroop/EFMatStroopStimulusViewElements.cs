/*
 * Item elements for side A (left) and side B (right), plus the divider shown while stimuli are up.
 */
using UnityEngine;
using TaskPattern;
using EFMat;
using EFMatComparison;

namespace EFMatStroop {
  public class EFMatStroopStimulusViewElements : EFMatComparisonStimulusViewElements {
    public EFMatStroopStimulusItemViewElements	stimAViewElements;
    public EFMatStroopStimulusItemViewElements	stimBViewElements;
    public Transform														divider;
  }
}
