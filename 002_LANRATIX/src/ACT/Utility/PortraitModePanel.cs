/*
 * Base for panels that, on gaining focus, ask OrientationManager for portrait (or landscape when
 * WantPortrait is false). They wait for the change to settle and for the subclass to set
 * AllowPortraitAcquired, and only then call PortraitAcquired. On losing focus they request the
 * orientation saved before the change. The two static fields let a panel that gains focus in the
 * same frame another panel restored orientation save the orientation being restored. This keeps a
 * chain of panels returning to the first one rather than to an intermediate panel.
 */
using RALNOFEN.UI.Panels;
using System.Collections;
using System.Diagnostics;
using UnityEngine;

namespace ACT.Utility
{
    public abstract class PortraitModePanel : ModePanel
    {
        private OrientationManager.Orientation pendingOrientation = OrientationManager.Orientation.Portrait;

        protected abstract void PortraitAcquired();

        protected bool AllowPortraitAcquired { get; set; }
        protected virtual bool WantPortrait { get { return true; } }

        private OrientationManager.Orientation originalOrientation;
        private bool changedOrientation;

        IEnumerator waitForPortraitCoroutine;

        private static OrientationManager.Orientation lastRestoredOrientation;
        private static int lastRestoreFrameCount;

        private IEnumerator WaitForPortraitCoroutine()
        {
            WindowManager windowManager = WindowManager.Instance;
            OrientationManager orientationManager = OrientationManager.Instance;
            Stopwatch waitTime = Stopwatch.StartNew();

            // The waits are skipped when either manager is missing or rotation is already known to
            // be unsupported.
            bool shouldWait = orientationManager != null &&
                    windowManager != null &&
                    windowManager.RotationSupported != WindowManager.RotationSupport.Unsupported;

            if (shouldWait)
            {
                // First waits for OrientationManager to apply the request after its own delay.
                while (orientationManager.CurrentOrientation != this.pendingOrientation)
                    yield return null;

                // Kinda gross, but there are people who claim that
                // Screen.orientation takes time to become valid after
                // the user rotates their phone
                while (orientationManager.DeviceOrientation != this.pendingOrientation && waitTime.ElapsedMilliseconds < 500)
                    yield return null;

                // On the first probe, whether the device caught up within the 500 ms (counted from
                // the coroutine's start) is recorded on WindowManager. Later panels then skip the
                // wait when rotation proved unsupported.
                if (windowManager.RotationSupported == WindowManager.RotationSupport.Unknown)
                {
                    if (orientationManager.DeviceOrientation != this.pendingOrientation)
                    {
                        windowManager.RotationSupported = WindowManager.RotationSupport.Unsupported;
                    }
                    else
                    {
                        windowManager.RotationSupported = WindowManager.RotationSupport.Supported;
                    }
                }
            }

            // PortraitAcquired runs only after the subclass sets AllowPortraitAcquired, even when
            // no orientation wait happened.
            while (!AllowPortraitAcquired)
                yield return null;
            this.PortraitAcquired();

            // Clearing the field marks that no wait is running any more.
            this.waitForPortraitCoroutine = null;
        }

        public override void FocusAcquired()
        {
            this.changedOrientation = false;
            // The flag is reset on every focus, so the subclass must allow acquisition again each
            // time.
            this.AllowPortraitAcquired = false;
            this.pendingOrientation = this.WantPortrait ? OrientationManager.Orientation.Portrait : OrientationManager.Orientation.Landscape;

            if (this.waitForPortraitCoroutine != null)
                StopCoroutine(this.waitForPortraitCoroutine);

            WindowManager windowManager = WindowManager.Instance;
            OrientationManager orientationManager = OrientationManager.Instance;

            if (windowManager != null && orientationManager != null && windowManager.RotationSupported != WindowManager.RotationSupport.Unsupported)
            {
                // If another panel restored orientation during this same frame, CurrentOrientation
                // hasn't been updated yet because of the manager's delay, so the orientation being
                // restored is saved instead.
                this.originalOrientation = lastRestoreFrameCount == Time.frameCount ? lastRestoredOrientation : orientationManager.CurrentOrientation;

                orientationManager.RequestOrientationChange(this.pendingOrientation);
                this.changedOrientation = true;
            }

            this.waitForPortraitCoroutine = this.WaitForPortraitCoroutine();
            // MoveNext runs the iterator synchronously up to its first yield. If it ran to its
            // end, it cleared the field itself, and the null check then skips StartCoroutine.
            this.waitForPortraitCoroutine.MoveNext();  // run until first yield to avoid phones with
                                                       // broken display autodetection to mess it up
            if (this.waitForPortraitCoroutine != null)
                StartCoroutine(this.waitForPortraitCoroutine);
        }

        public override void FocusLost()
        {
            // Orientation is restored only when this panel actually requested a change on focus.
            if (this.changedOrientation && OrientationManager.Instance != null)
            {
                OrientationManager.Instance.RequestOrientationChange(this.originalOrientation);
                lastRestoredOrientation = this.originalOrientation;
                lastRestoreFrameCount = Time.frameCount;
            }

            this.changedOrientation = false;
        }
    }
}
