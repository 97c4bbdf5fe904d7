/*
 * Turns NGUI drags into discrete dash events for touch input. A drag start resets the accumulated
 * movement and arms detection. Each drag step of at least 20 units adds to the sum, and when
 * either axis passes 200 in either direction, the helper fires OnDash once with a direction vector
 * and ignores the rest of that drag. A single persistent instance is exposed through Inst.
 */
using LANRATIX.ACE.Core.Utils;
using LANRATIX.ACE.Core.PlatformSpecifics;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace LANRATIX.ACE.Core
{
    public class TouchInputHelper : BaseComponent
    {
        public DashEvent OnDash { get; set; }

        private const float DashSumLength = 200;

        private Vector2 _dashDeltaSum;
        private bool _currentlyDashing;

        public static TouchInputHelper Inst { get; private set; }
        protected override void Awake()
        {
            // Inst is checked before base.Awake, so duplicate copies are destroyed without running
            // the base setup.
            if (Inst != null)
            {
                DestroyImmediate(gameObject);
                return;
            }
            Inst = this;
            base.Awake();
            DontDestroyOnLoad();
        }

        protected override void OnEnable()
        {
            SceneManager.sceneLoaded += OnSceneFinishedLoading;
            SceneManager.sceneUnloaded += OnSceneUnloaded;

            UICamera.onDrag += _onDrag;
            UICamera.onDragStart += _onDragStart;
        }
        protected override void OnDisable()
        {
            SceneManager.sceneLoaded -= OnSceneFinishedLoading;
            SceneManager.sceneUnloaded -= OnSceneUnloaded;
        }

        private void OnSceneFinishedLoading(Scene scene, LoadSceneMode mode)
        {
        }

        private void OnSceneUnloaded(Scene scene)
        {
        }

        private void _onDrag(GameObject go, Vector2 delta)
        {
            // Small steps are dropped, so slow movement never builds up to a dash.
            if (!_currentlyDashing || delta.magnitude < 20)
                return;
            _dashDeltaSum += delta;

            var vec = Vector2.zero;

            // Example: steps (30,5), (100,-10) and (90,0) sum to (220,-5); only x passes 200, so
            // OnDash receives (1,0). Both axes can cross in the same step, which gives a diagonal
            // such as (1,-1).
            if (_dashDeltaSum.x > DashSumLength)
            {
                vec.x = 1;
                _currentlyDashing = false;
            }
            else if (_dashDeltaSum.x < -DashSumLength)
            {
                _currentlyDashing = false;
                vec.x = -1;
            }

            if (_dashDeltaSum.y > DashSumLength)
            {
                vec.y = 1;
                _currentlyDashing = false;
            }
            else if (_dashDeltaSum.y < -DashSumLength)
            {
                _currentlyDashing = false;
                vec.y = -1;
            }

            // Fires only in the step that ended detection, because later steps return early until
            // the next drag start.
            if (!_currentlyDashing)
                OnDash?.Invoke(vec);
        }

        private void _onDragStart(GameObject go)
        {
            _currentlyDashing = true;
            _dashDeltaSum = Vector2.zero;
        }
    }
}
