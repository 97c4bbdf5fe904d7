/*
 * Position of a slot in the equation and its initial label text.
 */
using TaskPattern;

namespace EFMatFluency
{
  public class EFMatFluencyStimulusNumberItemViewConfig : ITaskViewConfig
  {
    public int sequenceIndex;
    public string labelText;
  }
}
