/*
 * Passes the item config whose numbers and operator the equation shows.
 */
using UnityEngine;
using UnityEngine.Animations;

using TaskPattern;

namespace EFMatFluency
{
  public class EFMatFluencyStimulusEquationViewConfig : ITaskViewConfig
  {
    public EFMatFluencyItemConfig itemConfig;
  }
}
