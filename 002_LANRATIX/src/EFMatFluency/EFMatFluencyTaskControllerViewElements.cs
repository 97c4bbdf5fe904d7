/*
 * A Unity component that gathers the scene references the fluency task builders read. In the code
 * shown, the splash builder reads mockTrialSplashViewElements, the remedial builder reads
 * mockTrialIntroViewElements, and the tutorial and task-only builders read
 * mockTrialTutorialViewElements. The builders also share introViewElements and
 * mockTrialViewElements, and the tutorial builder takes its stimulus and response elements from
 * taskViewElements.
 */
using System.Collections.Generic;
using UnityEngine;
using RALNOFEN.UI;
using UnityEngine.UI;
using TaskPattern;
using EFMat;

namespace EFMatFluency
{
    /// <summary>
    /// Being a MonoBehaviour, its public fields are serialized by Unity and can be assigned in the
    /// editor.
    /// </summary>
    public class EFMatFluencyTaskControllerViewElements : MonoBehaviour, ITaskViewElements
	{
		public Transform 							 				container;
        public EFMatPropsViewElements				 				propsViewElements;
        /// <summary>
        /// The tutorial builder reads the stimulus and response sub-elements of this field.
        /// </summary>
        public EFMatFluencyTaskViewElements			 				taskViewElements;
        public EFMatTroActivityViewElements 						splashViewElements;
        public EFmatTaskIntroViewElements							introViewElements;
        public EFMatTutorialViewElements 							tutorialViewElements;
        public EFMatPracticeFeedbackViewElements					practiceFeedbackElements;
        public MockTrialActivityViewElements 						mockTrialIntroViewElements;
        public EFMatMockTrialViewElements 							mockTrialViewElements;
        public MockTrialActivityViewElements 						mockTrialSplashViewElements;
        public MockTrialActivityViewElements 						mockTrialTutorialViewElements;
        public List< EFMatFluencyStimulusSet > 						stimulusSets;

    }
}
