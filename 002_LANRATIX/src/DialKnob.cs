using UnityEngine;

// The knob graphic of a dial: turned clockwise by the dial's rotation (in full turns)
public class DialKnob : MonoBehaviour
{
    public void SetRotation(double rotations)
    {
        transform.localEulerAngles = new Vector3(0f, 0f, (float)(-360.0 * (rotations % 1.0)));
    }
}
