/*
 * Shows an interval-task button's state by swapping the sprite on its Image through
 * overrideSprite. A correct or error mark is shown for the flashing states. Update counts down the
 * inherited remainingFeedbackTime. When it drops below zero, Update hides both marks and calls
 * SetState(NonCued).
 */
using UnityEngine;
using UnityEngine.UI;
using Theme;

/// <summary>
/// Stylish Task Button.
/// </summary>
public class StylishTaskButton : PsuedoButton
{
    [SerializeField] private Image image;
    [SerializeField] private Sprite passiveImage;
    [SerializeField] private Sprite highlightImage;
    [SerializeField] private Sprite correctImage;
    [SerializeField] private Sprite wrongImage;
    [SerializeField] private Sprite pressedImage;
   
    [SerializeField] private GameObject correctMark = null;
    [SerializeField] private GameObject errorMark = null;

    private void Update()
    {
        if(remainingFeedbackTime > 0)
        {
            remainingFeedbackTime -= Time.deltaTime;
            if(remainingFeedbackTime < 0)
            {
                //Deactivate Feedback Markers
                errorMark.SetActive(false);
                correctMark.SetActive(false);

                //Return to NonCued
                SetState(IntervalTasks.IntervalButtonState.NonCued);
            }
        }
    }

    protected override void SetState(IntervalTasks.IntervalButtonState newState)
    {
        switch(newState)
        {
        case IntervalTasks.IntervalButtonState.Disabled:
        case IntervalTasks.IntervalButtonState.NonCued:
            // Disabled and NonCued share the passive sprite, and Clickable and Cued share the
            // highlight sprite, so the sprite alone does not tell these states apart.
            image.overrideSprite = passiveImage;
            break;
        case IntervalTasks.IntervalButtonState.Pressed:
            image.overrideSprite = pressedImage;
            break;
        case IntervalTasks.IntervalButtonState.Clickable:
        case IntervalTasks.IntervalButtonState.Cued:
            image.overrideSprite = highlightImage;
            break;
        case IntervalTasks.IntervalButtonState.FlashingIncorrect:
            errorMark.SetActive(true);
            image.overrideSprite = wrongImage;
            break;
        case IntervalTasks.IntervalButtonState.FlashingCorrect:
            correctMark.SetActive(true);
            image.overrideSprite = correctImage;
            break;
        default:
            Debug.LogError(string.Format("Unexpected PsuedoButton State: {0}", newState));
            break;
        }

        // Flashing states are stored as they are, and they remain in place until the feedback
        // countdown resets them to NonCued.
        eState = newState;
    }
}
