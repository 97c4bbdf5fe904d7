/*
 * Stroop response item view that adds nothing to GeneralTaskView.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using TaskPattern;
using DG.Tweening;
using UnityEngine.Events;

namespace EFMatStroop {
  public class EFMatStroopResponseItemView : GeneralTaskView {
    
  }
}
