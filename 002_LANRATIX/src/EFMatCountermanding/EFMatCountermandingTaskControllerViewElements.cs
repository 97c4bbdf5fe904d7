/*
 * Adds three mock-trial tutorial element sets to the congruency view elements; the target,
 * non-target and mixed tutorial builders each read one of these fields.
 */
using EFMat;
using EFMatCongruency;
using UnityEngine;

namespace EFMatCountermanding {
  public class EFMatCountermandingTaskControllerViewElements : EFMatCongruencyTaskControllerViewElements {
    public MockTrialActivityViewElements mockTrialCongruentTutorialViewElements;
    public MockTrialActivityViewElements mockTrialIcongruentTutorialViewElements;
    public MockTrialActivityViewElements mockTrialMixedTutorialViewElements;
  }
}
