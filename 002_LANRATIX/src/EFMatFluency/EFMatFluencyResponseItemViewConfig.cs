/*
 * Per-button settings: the number shown and whether the button is visible.
 */
using TaskPattern;

namespace EFMatFluency
{
  public class EFMatFluencyResponseItemViewConfig : ITaskViewConfig
  {
    public int num;
    public bool isActive;
  }
}
