/*
 * Two choice item elements plus outline images that mark the pending choice in submit mode; index
 * 0 maps to A, 1 to B.
 */
using UnityEngine;
using UnityEngine.UI;
using TaskPattern;
using EFMatComparison;

namespace EFMatStroop {
  public class EFMatStroopResponseViewElements : EFMatComparisonResponseViewElements {
    public EFMatStroopResponseItemViewElements responseA;
    public EFMatStroopResponseItemViewElements responseB;
    public Image outlineA;
    public Image outlineB;
  }
}
