/*
 * Moves a marker along a chain of anchor points to show how a figure is traced. In play mode,
 * Awake caches the children of _anchorsList in order, along with the marker's position and alpha
 * tweeners, and hooks the end of the position tween. Each time the object is enabled, or when
 * Reset is called, _Start places the marker invisibly on the first anchor, waits _startDelay,
 * fades it in and starts the first segment. Each finished segment triggers the next one, and after
 * the last anchor _OnTracingFinished fires.
 */
using UnityEngine;

namespace LANRATIX.ACE.Games.TNT
{
    using ACE.Scripts.Core;
    using LANRATIX.ACE.Core;
    using System.Collections;
    using UnityEngine.Events;


    [ExecuteInEditMode]
    public class FigureTracingDemo : BaseComponent, IResettable
    {
        #region --- Inspector Data ---

        [SerializeField]
        private UISprite _tracingMarker       = null;

        [SerializeField]
        private Transform _anchorsList        = null;

        [SerializeField]
        private float _startDelay;

        #endregion

        #region --- Events to Observe ---

        public UnityEvent _OnTracingFinished  = null;

        #endregion


        #region --- Currently Tracing ---

        private TweenPosition _tracingPosTweener = null;
        private TweenAlpha _tracingAlphaTweener = null;

        #endregion

        #region --- Anchors ---

        private Transform[] _anchors           = null;
        private int _currentAnchor;

        #endregion

        #region --- Overridden Functionality ---
        
        public void Reset()
        {
            // Stopping the running coroutines first keeps two _Start sequences from competing to
            // move the marker.
            this.StopAllCoroutines();
            this.StartCoroutine ( this._Start() );
        }

        #endregion

        #region --- Unity Events ---

        // OVERRIDDEN from BaseComponent
        protected override void Awake()
        {
            base.Awake();

            // The component also runs in edit mode, and this guard keeps editing from touching
            // anchors and tweeners. The marker must have both a TweenPosition and a TweenAlpha.
            if ( Application.isPlaying )
            {
                _anchors            = new Transform[ _anchorsList.childCount ];
                for ( int i = 0; i < _anchors.Length; ++i )
                {
                    _anchors[i]     = _anchorsList.GetChild ( i );
                }

                _tracingPosTweener                  = _tracingMarker.GetComponent<TweenPosition> ();
                _tracingAlphaTweener                = _tracingMarker.GetComponent<TweenAlpha> ();

                //----

                _tracingPosTweener.SetOnFinished ( this.OnPositionTweenFinished );
            }
        }

        // OVERRIDDEN from BaseComponent
        protected override void OnDestroy()
        {
            base.OnDestroy();

            if ( Application.isPlaying )
            {
                // This removes the finished callbacks from the tweener, matching the hookup made
                // in Awake.
                _tracingPosTweener.onFinished.Clear();
            }
        }

        // OVERRIDDEN from BaseComponent
        protected override void OnEnable()
        {
            base.OnEnable();

            if ( Application.isPlaying )
            {
                this.StartCoroutine ( this._Start() );
            }
        }

        #endregion

        #region --- Delayed Start Event ---

        /// <summary>
        /// At least one anchor is needed, because the first anchor is read before any check.
        /// </summary>
        private IEnumerator _Start()
        {
            // snap marker to the first anchor
            _tracingMarker.transform.position    = this._anchors[0].position;
            _tracingMarker.alpha                 = 0f;
            _tracingMarker.SetDirty();

            // wait a beat ...
            yield return new WaitForSeconds ( _startDelay );

            // start tracing
            _currentAnchor                       = 0;
            this._GoToNextAnchor();
            _tracingAlphaTweener.PlayForward();
        }

        #endregion


        #region --- Index Tracking Events ---
        
        public void OnPositionTweenFinished()
        {
            this._GoToNextAnchor();
        }

        private void _GoToNextAnchor()
        {
            // With a single anchor the index becomes 1 at once, so the finished event fires
            // without any movement.
            _currentAnchor++;
            if ( _currentAnchor >= _anchors.Length )
            {
                _OnTracingFinished.Invoke();

                return;
            }

            var prevPos = _anchors[_currentAnchor - 1].localPosition;
            var nextPos = _anchors[_currentAnchor].localPosition;

            var direction                           = nextPos - prevPos;
            // The marker is rotated about z to face along the segment. For example, a direction of
            // (0, 1) gives 90 degrees and (-1, 0) gives 180 degrees.
            float angle                             = Mathf.Atan2 ( direction.y, direction.x ) * Mathf.Rad2Deg;
            _tracingMarker.transform.localEulerAngles = Vector3.forward * angle;

            _tracingPosTweener.from                 = prevPos;
            _tracingPosTweener.to                   = nextPos;
            _tracingPosTweener.PlayForward();

            _tracingPosTweener.ResetToBeginning();
        }

        #endregion
    }
}
