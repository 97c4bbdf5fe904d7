/*
 * Scene references for one stimulus item: the toggled container, the image that receives the
 * sprite, and a label.
 */
using UnityEngine;
using TaskPattern;
using UnityEngine.UI;
using TMPro;

namespace EFMatCancellation
{
	public class EFMatCancellationStimulusItemViewElements : MonoBehaviour, ITaskViewElements
	{
		public Transform container;
		public Image image;
		public TMP_Text label;
	}
}
