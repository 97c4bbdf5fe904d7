/*
 * Tutorial scene references: stimulus and response elements plus the stimulus set that supplies
 * the tutorial sprite.
 */
using TaskPattern;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using EFMat;

namespace EFMatCorsi {
public class EFMatCorsiTutorialViewElements : EFMatTutorialViewElements {
	public EFMatCorsiStimulusViewElements stimulusViewElements;
	public EFMatCorsiResponseViewElements responseViewElements;
	public EFMatCorsiStimulusSet stimulusSet;
}
}
