/*
 * Scene component holding references, set in the Unity inspector, to the element groups that the
 * summing task's builders draw on.
 */
using System.Collections.Generic;
using UnityEngine;
using EFMat;

namespace EFMatPasat {

    public class EFMatPasatTaskControllerViewElements : MonoBehaviour, TaskPattern.ITaskViewElements {
        public Transform container;

        public EFMatPropsViewElements propsViewElements;
        public EFMatPasatTaskViewElements taskViewElements;
        public EFMat.EFMatTroActivityViewElements splashViewElements;
        /// <summary>
        /// The practice, remedial, splash and tutorial intros all share these intro elements.
        /// </summary>
        public EFmatTaskIntroViewElements introViewElements;
        public EFMat.EFMatTutorialViewElements tutorialViewElements;
        public EFMat.EFMatPracticeFeedbackViewElements practiceFeedbackElements;
        public EFMat.MockTrialActivityViewElements mockTrialIntroViewElements;
        /// <summary>
        /// Every mock trial provider the builders create is given these elements.
        /// </summary>
        public EFMat.EFMatMockTrialViewElements mockTrialViewElements;
        public EFMat.MockTrialActivityViewElements mockTrialSplashViewElements;
        public EFMat.MockTrialActivityViewElements mockTrialTutorialViewElements;

        public List<EFMatPasatStimulusSet> stimulusSets;
    }
}
