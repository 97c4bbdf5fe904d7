/*
 * Keeps one persistent instance that applies the app's requested orientation by switching Screen
 * autorotation flags. Requests are debounced: each RequestOrientationChange restarts a coroutine
 * that waits 100 ms plus an end of frame, so only the last request made within that window takes
 * effect. CurrentOrientation reports what was last applied, while DeviceOrientation reads what the
 * screen reports right now, and the two can differ while a change is pending.
 */
using System.Collections;
using UnityEngine;

namespace ACT.Utility
{
    public class OrientationManager : MonoBehaviour
    {
        public enum Orientation
        {
            Landscape,
            Portrait,
        }

        public static OrientationManager Instance { get; private set; }

        public Orientation DeviceOrientation
        {
            get
            {
                // Only the two portrait values count as portrait; both landscape values and every
                // other value map to landscape.
                switch (Screen.orientation)
                {
                    case ScreenOrientation.Portrait:
                    case ScreenOrientation.PortraitUpsideDown:
                        return Orientation.Portrait;

                    default:
                        return Orientation.Landscape;
                }
            }
        }

        public Orientation CurrentOrientation { get; private set; }

        private Orientation pendingOrientation;

        private Coroutine delayOrientationChangeCoroutine;

        private const int orientationChangeDelay = 100; // in milliseconds

        void Awake()
        {
            // A later duplicate destroys itself, so Instance stays the first manager created and
            // survives scene loads.
            if (Instance != null)
            {
                Destroy(this.gameObject);
                return;
            }

            Instance = this;
            DontDestroyOnLoad(this.gameObject);
        }

        public void RequestOrientationChange(Orientation newOrientation)
        {
            this.pendingOrientation = newOrientation;

            // Cancels any earlier wait, so the delay restarts from the newest request.
            if (this.delayOrientationChangeCoroutine != null)
                StopCoroutine(this.delayOrientationChangeCoroutine);
            this.delayOrientationChangeCoroutine = StartCoroutine(DelayOrientationChange());
        }

        IEnumerator DelayOrientationChange()
        {
            // Kinda gross, but there are people who claim that
            // Screen.orientation takes time to become valid after
            // the user rotates their phone
            yield return new WaitForSeconds(orientationChangeDelay / 1000.0f);
            yield return new WaitForEndOfFrame();

            // CurrentOrientation starts at Landscape, the enum's default value. A request matching
            // what is already applied leaves the flags untouched.
            if (this.CurrentOrientation != this.pendingOrientation)
            {
                this.CurrentOrientation = this.pendingOrientation;
                switch (this.pendingOrientation)
                {
                    // Portrait allows both portrait directions and blocks both landscape ones;
                    // landscape does the reverse.
                    case Orientation.Portrait:
                        Screen.autorotateToPortrait = true;
                        Screen.autorotateToPortraitUpsideDown = true;
                        Screen.autorotateToLandscapeLeft = false;
                        Screen.autorotateToLandscapeRight = false;
                        break;

                    default:
                        Screen.autorotateToLandscapeLeft = true;
                        Screen.autorotateToLandscapeRight = true;
                        Screen.autorotateToPortrait = false;
                        Screen.autorotateToPortraitUpsideDown = false;
                        break;
                }
            }
        }
    }
}
