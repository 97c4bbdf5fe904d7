/*
 * Keeps the device screen from dimming or sleeping once this starts.
 */
using UnityEngine;

public class ScreenSleepPreventer : MonoBehaviour {
    void Start()
    {
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
    }
}
