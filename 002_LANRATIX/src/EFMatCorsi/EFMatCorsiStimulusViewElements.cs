/*
 * Scene references for the stimulus screen: container, practice and watch indicators, title,
 * background, and the stimulus tiles the item presenter drives.
 */
using System.Collections.Generic;
using TaskPattern;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace EFMatCorsi {
public class EFMatCorsiStimulusViewElements : MonoBehaviour, ITaskViewElements {
	public Transform container;
	public GameObject practiceIndicator;
	public GameObject watchIndicator;
	public TMP_Text title;
	public GameObject backgroundImage;
	public List<EFMatCorsiStimulusItemViewElements> stims;
}
}
