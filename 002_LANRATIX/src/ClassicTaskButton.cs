/*
 * Shows an interval-task button's state by tinting its Image with the color that
 * IntervalTasks.GetStateColor gives for each state, and shows a correct or error mark during
 * feedback. The flashing states turn on their mark and apply their color, but they store NonCued
 * as the current state. Update counts down the inherited remainingFeedbackTime. On the frame it
 * drops below zero, Update hides both marks and calls SetState(NonCued), which restores the normal
 * color.
 */
using UnityEngine;
using UnityEngine.UI;
using Theme;

/// <summary>
/// Classic Task Button.
/// </summary>
public class ClassicTaskButton : PsuedoButton
{
    [SerializeField] private GameObject correctMark = null;
    [SerializeField] private GameObject errorMark = null;

    private Image buttonImage;

    private void Awake()
    {
        // Cached once here because every color-setting branch of SetState writes to it; a missing
        // Image is only logged.
        buttonImage = GetComponent<Image>();

        if(buttonImage == null)
        {
            Debug.LogError("No Image found on object: " + gameObject.name);
        }
    }

    private void Update()
    {
        // The countdown runs only while time remains. The reset fires on the frame the value first
        // goes negative, and after that the outer check stops any further countdown.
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
        case IntervalTasks.IntervalButtonState.Clickable:
        case IntervalTasks.IntervalButtonState.Pressed:
        case IntervalTasks.IntervalButtonState.Disabled:
        case IntervalTasks.IntervalButtonState.Cued:
        case IntervalTasks.IntervalButtonState.NonCued:
            buttonImage.color = IntervalTasks.GetStateColor(newState);
            break;
        case IntervalTasks.IntervalButtonState.FlashingCorrect:
            correctMark.SetActive(true);
            buttonImage.color = IntervalTasks.GetStateColor(newState);
            // The flash color and mark stay visible, but eState records NonCued. Code that reads
            // the state therefore sees a non-cued button while the feedback is still on screen.
            newState = IntervalTasks.IntervalButtonState.NonCued;
            break;
        case IntervalTasks.IntervalButtonState.FlashingIncorrect:
            errorMark.SetActive(true);
            buttonImage.color = IntervalTasks.GetStateColor(newState);
            newState = IntervalTasks.IntervalButtonState.NonCued;
            break;
        default:
            Debug.LogError(string.Format("Unexpected PsuedoButton State: {0}", newState));
            break;
        }

        // Runs for every branch, so an unexpected state is still stored after it is logged.
        eState = newState;
    }
}
