using UnityEngine;
using UnityEngine.SceneManagement;

namespace LANRATIX.ACE.Core
{
    /// <summary>
    /// The main component of a scene: it knows its scene and measures the frame rate, as a running mean and
    /// variance of the frames per second since the last <see cref="ReStart"/>.
    /// </summary>
    public class SceneMainComp : BaseComponent
    {
        private int _frames;
        private int _framesToSkip;
        private double _fpsMean;
        private double _fpsSquaredDeviations;

        public Scene scene
        {
            get { return gameObject.scene; }
        }

        /// <summary>
        /// Starts the measure again, leaving out the next <paramref name="framesToSkip"/> frames.
        /// </summary>
        public void ReStart(int framesToSkip = 0)
        {
            _frames = 0;
            _framesToSkip = framesToSkip;
            _fpsMean = 0;
            _fpsSquaredDeviations = 0;
        }

        public float GetCumulativeFpsMean()
        {
            return (float)_fpsMean;
        }

        public float GetCumulativeFpsVariance()
        {
            return _frames > 1 ? (float)(_fpsSquaredDeviations / (_frames - 1)) : 0f;
        }

        protected override void Update()
        {
            base.Update();

            float deltaTime = Time.unscaledDeltaTime;
            if (deltaTime <= 0)
            {
                return;
            }

            if (_framesToSkip > 0)
            {
                _framesToSkip--;
                return;
            }

            // Welford's running mean and variance.
            double fps = 1.0 / deltaTime;
            _frames++;
            double delta = fps - _fpsMean;
            _fpsMean += delta / _frames;
            _fpsSquaredDeviations += delta * (fps - _fpsMean);
        }
    }
}
