/*
 * Carries one label string for the response input view's config.
 */
using TaskPattern;

namespace EFMatFluency
{
  public class EFMatFluencyResponseInputViewConfig : ITaskViewConfig
  {
    public string labelText;
  }
}
