/*
 * Scene references that the controller hands out to the intro, tutorial, task builder and tutorial
 * feedback, plus the task container it hides at the end.
 */
using UnityEngine;
using PasatPlusTraining;

namespace PasatPlusTraining {
public class PasatPlusTrainingControllerViewElements : MonoBehaviour
{
    public PasatPlusTrainingIntroView introView;
    public PasatPlusTutorialView tutorialView;
    public PasatPlusResponseAffordanceElements responseElements;
    public PasatPlusStimulusAffordanceElements stimulusElements;
    public TutorialFeedbackViewElements tutorialFeedbackViewElements;
    public GameObject taskContainer;

}

}
