using UnityEngine;

// The dial of a dial task: the rotator buttons turn it one step at a time through StepRange steps (0 to StepRange - 1).
// A step turns the knob by RotationsPerStep of a full turn. With MaskBounds the knob turns on past either end, so that
// its position does not show where the range ends; the step stays at the end.
public class TaskDial : MonoBehaviour
{
    public DialKnob dialKnob;

    private bool maskBounds;
    private int stepRange = 1;
    private double rotationsPerStep;
    private int currentStep;
    private double rotations;

    public void Initialize(bool maskBounds, int stepRange, int startingStep, double rotationsPerStep)
    {
        this.maskBounds = maskBounds;
        this.stepRange = Mathf.Max(1, stepRange);
        this.rotationsPerStep = rotationsPerStep;
        currentStep = Mathf.Min(Mathf.Max(startingStep, 0), this.stepRange - 1);
        rotations = currentStep * rotationsPerStep;
        UpdateKnob();
    }

    public void RotateRightCallback()
    {
        Rotate(1);
    }

    public void RotateLeftCallback()
    {
        Rotate(-1);
    }

    public int GetCurrentStep()
    {
        return currentStep;
    }

    // The position of the current step in the range, from 0 (first step) to 1 (last step)
    public float T()
    {
        return stepRange > 1 ? currentStep / (float)(stepRange - 1) : 0f;
    }

    private void Rotate(int direction)
    {
        int newStep = currentStep + direction;
        if (newStep >= 0 && newStep < stepRange)
        {
            currentStep = newStep;
        }
        else if (!maskBounds)
        {
            return;
        }

        rotations += direction * rotationsPerStep;
        UpdateKnob();
    }

    private void UpdateKnob()
    {
        if (dialKnob != null)
        {
            dialKnob.SetRotation(rotations);
        }
    }
}
