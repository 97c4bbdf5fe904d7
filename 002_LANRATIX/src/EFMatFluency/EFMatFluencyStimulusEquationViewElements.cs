/*
 * Scene references for the equation: its container, and the number-item elements for the left
 * number, the operator, the right number and the equals sign.
 */
using UnityEngine;

using TaskPattern;

namespace EFMatFluency
{
  public class EFMatFluencyStimulusEquationViewElements: MonoBehaviour, ITaskViewElements
  {
    public Transform container;
    public EFMatFluencyStimulusNumberItemViewElements numberLeft;
    public EFMatFluencyStimulusNumberItemViewElements operatorSymbol;
    public EFMatFluencyStimulusNumberItemViewElements numberRight;
    public EFMatFluencyStimulusNumberItemViewElements equalsSymbol;
  }
}
