/*
 * Adds comparison timing settings; the responder reads responseTime from them as its timeout.
 */
using TaskPattern;
using EFMat;
using EFMatComparison;

namespace EFMatStroop {
  public class EFMatStroopResponderConfig : GeneralTaskResponderConfig {
   	public EFMatComparisonTimingConfig timingConfig;
  }
}
