/*
 * Gathers the scene references the task controller needs into one component: shared props, the
 * task view, the splash, intro, tutorial and practice-feedback panels, the mock-trial panels and
 * the stimulus sets. As public fields of a MonoBehaviour, they are serialized by Unity and can be
 * assigned in the inspector.
 */
using System.Collections.Generic;
using UnityEngine;
using TaskPattern;

using EFMat;

namespace EFMatCancellation
{
    public class EFMatCancellationTaskControllerViewElements : MonoBehaviour, ITaskViewElements
    {
        public EFMatPropsViewElements propsViewElements;

        public EFMatCancellationTaskViewElements taskViewElements;

        public EFMatTroActivityViewElements splashViewElements;
        public EFmatTaskIntroViewElements introViewElements;
        public EFMatTutorialViewElements tutorialViewElements;
        public EFMatPracticeFeedbackViewElements practiceFeedbackElements;

        public MockTrialActivityViewElements mockTrialIntroViewElements;
        public EFMatMockTrialViewElements mockTrialViewElements;
        public MockTrialActivityViewElements mockTrialSplashViewElements;
        public MockTrialActivityViewElements mockTrialTutorialViewElements;
        public MockTrialActivityViewElements mockTrialDogsTutorialViewElements;
        public MockTrialActivityViewElements mockTrialCatsTutorialViewElements;
        public MockTrialActivityViewElements mockTrialMixedTutorialViewElements;

        public List<EFMatCancellationStimulusSet> stimulusSets;
    }

}
