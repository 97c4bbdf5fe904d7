/*
 * A persistent singleton that keeps the player window in the fullscreen or windowed mode the app
 * last asked for. It acts only on Windows, macOS and UWP players, and it also holds whether device
 * rotation is known to work. Setting DesiredFullscreen passes through SetFullscreenInternal, which
 * starts at most one Apply coroutine per pending change. Apply waits a frame, switches to a
 * display-sized fullscreen window or back to the saved windowed size, and then locks or unlocks
 * autorotation. Update pauses for 500 in Epoch.Time after each change. After that it re-requests
 * the committed mode if the screen has drifted from it, or, in fullscreen, resizes when the
 * orientation changes.
 */
using System.Collections;
using RALNOFEN.Utility;
using UnityEngine;

namespace ACT.Utility
{
    internal class WindowManager : MonoBehaviour
    {
        public enum RotationSupport
        {
            Unknown,     // We don't know yet
            Supported,   // We know they're supported
            Unsupported, // We know they're unsupported
        }

        public static WindowManager Instance { get; private set; }

        /// <summary>
        /// Awake presets this for desktop players and non-windowed platforms; UWP players start as
        /// Unknown until a PortraitModePanel probe sets it.
        /// </summary>
        public RotationSupport RotationSupported { get; set; }

        private bool desiredFullscreen;
        private int lastWindowedWidth;
        private int lastWindowedHeight;

        private ScreenOrientation lastOrientation;

        public bool DesiredFullscreen
        {
            get
            {
                return this.desiredFullscreen;
            }
            set
            {
                // Repeating the current value does nothing. On non-windowed platforms the wish is
                // stored but never applied.
                if (this.desiredFullscreen == value)
                    return;

                this.desiredFullscreen = value;
                if (!IsWindowedPlatform)
                    return;

                this.SetFullscreenInternal(value);
            }
        }

        public static bool IsWindowedPlatform => Application.platform == RuntimePlatform.WindowsPlayer ||
                Application.platform == RuntimePlatform.OSXPlayer ||
                Application.platform == RuntimePlatform.WSAPlayerX86 ||
                Application.platform == RuntimePlatform.WSAPlayerX64 ||
                Application.platform == RuntimePlatform.WSAPlayerARM;

        void Awake()
        {
            if (Instance != null)
            {
                Destroy(this.gameObject);
                return;
            }

            Instance = this;
            DontDestroyOnLoad(this.gameObject);

            // This is the size to return to when leaving fullscreen. If the app starts fullscreen,
            // the monitor resolution is used.
            if (Screen.fullScreenMode == FullScreenMode.Windowed)
            {
                this.lastWindowedWidth = Screen.width;
                this.lastWindowedHeight = Screen.height;
            }
            else
            {
                this.lastWindowedWidth = Screen.currentResolution.width;
                this.lastWindowedHeight = Screen.currentResolution.height;
            }

            // Desktop players are marked as never rotating and non-windowed platforms as rotating;
            // UWP stays Unknown.
            if (Application.platform == RuntimePlatform.WindowsPlayer ||
                Application.platform == RuntimePlatform.OSXPlayer)
                this.RotationSupported = RotationSupport.Unsupported;
            else if (!IsWindowedPlatform)
                this.RotationSupported = RotationSupport.Supported;

            this.lastOrientation = Screen.orientation;
        }

        private double lastResolutionChangeTime;
        void Update()
        {
            // Skips enforcement while a recent change may still be settling.
            if (Epoch.Time - this.lastResolutionChangeTime < 500)
                return; // wait for resolution change to finish

            // enforcedFullscreen is the mode Apply last committed; if the screen's mode differs,
            // that mode is requested again.
            var requiredWindowMode = this.enforcedFullscreen ? FullScreenMode.FullScreenWindow : FullScreenMode.Windowed;
            if (Screen.fullScreenMode != requiredWindowMode)
                SetFullscreenInternal(this.enforcedFullscreen);
            else if (Screen.fullScreenMode == FullScreenMode.FullScreenWindow)
                StartCoroutine(CheckAndUpdateResolution());
        }

        IEnumerator CheckAndUpdateResolution()
        {
            yield return new WaitForEndOfFrame(); // seems like resolution change takes at least one frame
            // A resize happens only when the orientation differs from the last one seen.
            if (Screen.orientation != this.lastOrientation)
            {
                this.lastOrientation = Screen.orientation;
                SetFullscreenWindow();
            }
        }

        void SetFullscreenWindow()
        {
            // Uses the native size of the display the main camera renders to.
            var display = Display.displays[Camera.main.targetDisplay];
            var w = display.systemWidth;
            var h = display.systemHeight;

            var expectPortrait = Screen.orientation == ScreenOrientation.Portrait ||
                    Screen.orientation == ScreenOrientation.PortraitUpsideDown;

            // if width is less than height but the screen is required to be
            // landscape and vice versa
            if ((expectPortrait && w > h) || (!expectPortrait && w < h))
            {
                // Swaps the dimensions to match the orientation: a 1920x1080 display in portrait
                // becomes 1080x1920.
                var t = w;
                w = h;
                h = t;
            }

            Screen.SetResolution(w, h, FullScreenMode.FullScreenWindow);
        }

        protected IEnumerator Apply()
        {
            // Cleared first, and set again only after the new mode has been requested below.
            this.enforcedFullscreen = false;
            yield return new WaitForEndOfFrame(); // seems like resolution change takes at least one frame

            if (this.havePending)
            {
                if (this.pendingFullscreen)
                {
                    // Saves the current window size before leaving windowed mode, so a later
                    // switch back can restore it.
                    if (Screen.fullScreenMode == FullScreenMode.Windowed)
                    {
                        this.lastWindowedWidth = Screen.width;
                        this.lastWindowedHeight = Screen.height;
                    }

                    SetFullscreenWindow();
                }
                else
                {
                    Screen.SetResolution(this.lastWindowedWidth, this.lastWindowedHeight, FullScreenMode.Windowed);
                }

                this.enforcedFullscreen = this.pendingFullscreen;

                // Fullscreen freezes autorotation; windowed mode allows all four directions.
                if (this.enforcedFullscreen)
                {
                    Screen.autorotateToLandscapeLeft = false;
                    Screen.autorotateToLandscapeRight = false;
                    Screen.autorotateToPortrait = false;
                    Screen.autorotateToPortraitUpsideDown = false;
                }
                else
                {
                    Screen.autorotateToLandscapeLeft = true;
                    Screen.autorotateToLandscapeRight = true;
                    Screen.autorotateToPortrait = true;
                    Screen.autorotateToPortraitUpsideDown = true;
                }
            }

            // Clearing havePending lets the next SetFullscreenInternal start a fresh Apply.
            this.pendingFullscreen = false;
            this.havePending = false;
       }
       bool pendingFullscreen;
       bool enforcedFullscreen;
       bool havePending;

        /// <summary>
        /// Calls made before Apply passes its yield only overwrite pendingFullscreen, so a burst of
        /// calls collapses into the last value.
        /// </summary>
        protected void SetFullscreenInternal(bool fullscreen)
        {
            if (!IsWindowedPlatform)
                return;

            if (!this.havePending)
            {
                StartCoroutine(Apply());
                this.havePending = true;
            }

            this.pendingFullscreen = fullscreen;
            // Restarts the settling period that Update waits out.
            this.lastResolutionChangeTime = Epoch.Time;
        }
    }
}
