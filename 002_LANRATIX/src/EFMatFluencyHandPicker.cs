/*
 * Shows or hides this left/right picker by toggling its GameObject. A tap is reported as a keypad
 * type through HandPicked, which is skipped when no handler is attached.
 */
using EFMatFluency;
using UnityEngine;
using UnityEngine.UI;

public class EFMatFluencyHandPicker : MonoBehaviour
{
    public System.Action<EFMatFluencyTaskConfig.KeypadType> HandPicked;

    public void Present()
    {
        gameObject.SetActive(true);
    }

    public void Dismiss()
    {
        gameObject.SetActive(false);
    }

    public void TappedLeft()
    {
        HandPicked?.Invoke(EFMatFluencyTaskConfig.KeypadType.Left);
    }

    public void TappedRight()
    {
        HandPicked?.Invoke(EFMatFluencyTaskConfig.KeypadType.Right);
    }
}
