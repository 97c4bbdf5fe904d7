/*
 * Stroop practice feedback view that adds nothing to GeneralTaskView.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using TaskPattern;

namespace EFMatStroop {
  public class EFMatStroopTaskPracticeFeedbackView : GeneralTaskView {
    
  }
}
