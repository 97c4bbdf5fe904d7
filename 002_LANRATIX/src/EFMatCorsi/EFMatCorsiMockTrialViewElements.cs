/*
 * Holds the scene references the Corsi mock trial view reads. These are the task container,
 * stimulus and response elements, the distractor view, and the stimulus sets for items and
 * distractors.
 */
using EFMat;
using GalagoStrings;
using LightJson;
using UnityEngine;

namespace EFMatCorsi
{
	public class EFMatCorsiMockTrialViewElements : EFMatMockTrialViewElements
	{
        public Transform taskContainer;
        public EFMatCorsiStimulusViewElements stimulusViewElements;
        public EFMatCorsiResponseViewElements responseViewElements;
		public EFMatCongruency.EFMatCongruencyTaskViewElements distractorViewElements;
		public EFMatCorsiStimulusSet stimulusSet;
		public EFMatCongruencyStimulusSet distractorStimulusSet;
	}
}
