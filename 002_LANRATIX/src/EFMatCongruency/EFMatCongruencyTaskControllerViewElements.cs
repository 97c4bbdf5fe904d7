/*
 * Unity component that gathers the scene references a congruency task controller needs: the props
 * and task views, the splash, intro, tutorial and practice-feedback views, several mock-trial
 * views, and the stimulus sets. Its public fields are serialized, so they can be assigned on the
 * component. EFMatCongruencyTaskController passes it to EFMatCongruencyTasks as ViewElements.
 */
using UnityEngine;
using TaskPattern;
using System.Collections.Generic;

namespace EFMatCongruency
{
    public class EFMatCongruencyTaskControllerViewElements : MonoBehaviour, ITaskViewElements
{
    public EFMat.EFMatPropsViewElements propsViewElements;
    public EFMatCongruencyTaskViewElements taskViewElements;

    public EFMat.EFMatTroActivityViewElements splashViewElements;
    public EFMat.EFmatTaskIntroViewElements introViewElements;
    public EFMat.EFMatTutorialViewElements tutorialViewElements;
    public EFMat.EFMatPracticeFeedbackViewElements practiceFeedbackElements;
    
    public EFMat.MockTrialActivityViewElements mockTrialIntroViewElements;
    public EFMat.EFMatMockTrialViewElements mockTrialViewElements;
    public EFMat.MockTrialActivityViewElements mockTrialSplashViewElements;
    public EFMat.MockTrialActivityViewElements mockTrialTutorialViewElements;
    public EFMat.MockTrialActivityViewElements mockTrialTutorialColorViewElements;
    public EFMat.MockTrialActivityViewElements mockTrialTutorialShapeViewElements;

    public List <EFMat.EFMatCongruencyStimulusSet> stimulusSets;

}

}
