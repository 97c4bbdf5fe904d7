/*
 * Scene references for one response choice: its root transform and the button the response view
 * wires to a tap index.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using TaskPattern;

namespace EFMatStroop {
  public class EFMatStroopResponseItemViewElements : MonoBehaviour, ITaskViewElements {
    public Transform container;
    public Button button;
  }
}
