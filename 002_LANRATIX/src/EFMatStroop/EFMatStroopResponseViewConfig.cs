/*
 * Stroop response view config with no fields beyond the comparison config.
 */
using UnityEngine.UI;
using TMPro;
using TaskPattern;
using EFMatComparison;

namespace EFMatStroop {
  public class EFMatStroopResponseViewConfig : EFMatComparisonResponseViewConfig {
  }
}
