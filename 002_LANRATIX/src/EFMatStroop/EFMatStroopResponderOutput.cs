/*
 * Adds the chosen button index: 0 for A, 1 for B, -1 after a timeout.
 */
using EFMatComparison;

namespace EFMatStroop {
  public class EFMatStroopResponderOutput : EFMatComparisonResponderOutput {
    public int	tappedIndex;
  }
}
