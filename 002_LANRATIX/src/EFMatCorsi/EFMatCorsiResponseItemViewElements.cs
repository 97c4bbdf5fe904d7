/*
 * Scene references for one response item: container, button, number label and an index value.
 */
using TaskPattern;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace EFMatCorsi {
public class EFMatCorsiResponseItemViewElements : MonoBehaviour, ITaskViewElements {
	public Transform container;
	public Button button;
	public TMP_Text label;
	public int index;
}
}
