/*
 * Scene references for the practice feedback view: only its root container.
 */
using DG.Tweening;
using TaskPattern;
using UnityEngine;
using UnityEngine.UI;

namespace EFMatStroop {
  public class EFMatStroopTaskPracticeFeedbackViewElements : MonoBehaviour, ITaskViewElements {
    public Transform container;
  }
}
