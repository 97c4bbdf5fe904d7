/*
 * Shows an interval-task button's state as a lily pad with one of several frog images over it.
 * SetState sets the active flag of all four frog images on every known state, so no image is left
 * over from the previous state. Only Clickable and Pressed tint the pad, using the color from
 * IntervalTasks; every other known state resets the pad to white. Update counts down the inherited
 * remainingFeedbackTime and calls SetState(NonCued) once it drops below zero. There are no
 * separate markers to clear, because the NonCued branch resets the images itself.
 */
using UnityEngine;
using UnityEngine.UI;
using Theme;

/// <summary>
/// Fun Task Button.
/// </summary>
public class FunTaskButton : PsuedoButton
{
    [SerializeField] private Image lillypadImage = null;
    [SerializeField] private Image frogImage = null;
    [SerializeField] private Image singingFrogImage = null;
    [SerializeField] private Image crownFrogImage = null;
    [SerializeField] private Image noFrogImage = null;

    private void Update()
    {
        if(remainingFeedbackTime > 0)
        {
            remainingFeedbackTime -= Time.deltaTime;
            if(remainingFeedbackTime < 0)
            {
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
            frogImage.gameObject.SetActive(true);
            singingFrogImage.gameObject.SetActive(false);
            crownFrogImage.gameObject.SetActive(false);
            noFrogImage.gameObject.SetActive(false);
            // The tint applies only in these two states; the other branches set white, so the tint
            // never carries over.
            lillypadImage.color = IntervalTasks.GetStateColor(newState);
            break;
        case IntervalTasks.IntervalButtonState.Disabled:
            // Disabled hides every frog, leaving only the white pad.
            frogImage.gameObject.SetActive(false);
            singingFrogImage.gameObject.SetActive(false);
            crownFrogImage.gameObject.SetActive(false);
            noFrogImage.gameObject.SetActive(false);
            lillypadImage.color = Color.white;
            break;
        case IntervalTasks.IntervalButtonState.NonCued:
            singingFrogImage.gameObject.SetActive(false);
            frogImage.gameObject.SetActive(true);
            crownFrogImage.gameObject.SetActive(false);
            noFrogImage.gameObject.SetActive(false);
            lillypadImage.color = Color.white;
            break;
        case IntervalTasks.IntervalButtonState.Cued:
            singingFrogImage.gameObject.SetActive(true);
            frogImage.gameObject.SetActive(false);
            crownFrogImage.gameObject.SetActive(false);
            noFrogImage.gameObject.SetActive(false);
            lillypadImage.color = Color.white;
            break;
        case IntervalTasks.IntervalButtonState.FlashingCorrect:
        case IntervalTasks.IntervalButtonState.FlashingIncorrect:
            singingFrogImage.gameObject.SetActive(false);
            // For FlashingCorrect only the crowned frog shows. For FlashingIncorrect the plain
            // frog and the no-frog image are both active at once.
            crownFrogImage.gameObject.SetActive(newState == IntervalTasks.IntervalButtonState.FlashingCorrect);
            frogImage.gameObject.SetActive(newState == IntervalTasks.IntervalButtonState.FlashingIncorrect);
            noFrogImage.gameObject.SetActive(newState == IntervalTasks.IntervalButtonState.FlashingIncorrect);
            lillypadImage.color = Color.white;
            break;
        default:
            Debug.LogError(string.Format("Unexpected PsuedoButton State: {0}", newState));
            break;
        }

        // Unlike ClassicTaskButton, flashing states are stored as they are, so eState stays
        // FlashingCorrect or FlashingIncorrect until the feedback countdown resets it.
        eState = newState;
    }
}
