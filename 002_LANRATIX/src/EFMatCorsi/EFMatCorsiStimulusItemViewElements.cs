using TaskPattern;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace EFMatCorsi {
/// <summary>
/// image and spriteContainer serve both modes; the hole objects are only shown for image stimuli.
/// </summary>
public class EFMatCorsiStimulusItemViewElements : MonoBehaviour, ITaskViewElements {
	public Transform container;
	// below for anonymous stimuli
	public Image image;
	public Transform spriteContainer;
	// below for image stimuli
	public GameObject holeBackground;
	public GameObject holeForeground;
}
}
