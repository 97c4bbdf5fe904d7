/*
 * Per-trial stimulus settings: timing, the equation item and a cue time copied from the task
 * config.
 */
using UnityEngine;
using UnityEngine.Animations;

using TaskPattern;

namespace EFMatFluency
{
  public class EFMatFluencyStimulusViewConfig : ITaskViewConfig
  {
    public EFMatFluencyTimingConfig timingConfig;
    public EFMatFluencyItemConfig itemConfig;
    public float cueTime = 1.0f;
  }
}
