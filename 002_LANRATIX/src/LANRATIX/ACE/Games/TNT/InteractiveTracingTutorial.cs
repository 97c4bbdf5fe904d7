/*
 * Runs a tracing tutorial for a single figure. Each time the component is enabled, it waits
 * _startDelay seconds, limits drawing to the figure given by _figureSet[0], starts tracing, waits
 * until tracing ends, clears the strokes and raises OnDrawingFinished.
 */
using LANRATIX.ACE.Core;
using UnityEngine.Events;
using LANRATIX.ACE.Games.TNT.Drawing;
using UnityEngine;
using System.Collections;

namespace LANRATIX.ACE.Games.TNT
{
    public class InteractiveTracingTutorial : BaseComponent
    {
        [SerializeField]
        float               _startDelay = 2.5f;

        public UnityEvent   OnDrawingFinished;
        
        private DrawingsContainer _drawingsContainer;

        /// <summary>
        /// The single element defaults to 0, so the tutorial always uses figure 0.
        /// </summary>
        private  int[] _figureSet = new int[1];


        AlriDex.Adapters.ITimeProvider _timeProvider;

        protected override void Awake ()
        {
            base.Awake ();

            _drawingsContainer                   = GetComponentInChildren<DrawingsContainer> ( true );
        }

        protected override void OnEnable ()
        {
            base.OnEnable ();

            // Invoke finds the method by its name, so this string must stay the same as the name
            // of the public overload that takes no parameters.
            Invoke ( "PlayDrawingCoroutine", _startDelay );
        }

        public void PlayDrawingCoroutine ()
        {
            StartCoroutine ( PlayDrawingCoroutine ( _figureSet ) );
        }
        IEnumerator PlayDrawingCoroutine ( int[] figureIndexSet )
        {
            //wait one frame to make sure drawing counter is ready
            yield return null;

            DebugX.LogWarning ( "Starting drawing tutorial" );

            _drawingsContainer.SetupFigureCounter ( 0, false );
            _drawingsContainer.AllowDrawingForFigure ( figureIndexSet[0] );
            _drawingsContainer.BeginTracing ();
            
            // The condition is checked once per frame until the container reports that tracing has
            // stopped.
            yield return new WaitUntil ( () => _drawingsContainer.IsTracing == false );
            _drawingsContainer.ClearDrawings ();

            OnDrawingFinished.Invoke ();
        }
    }
}
