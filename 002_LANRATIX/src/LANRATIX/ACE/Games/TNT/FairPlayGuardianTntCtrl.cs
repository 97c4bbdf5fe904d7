/*
 * Extends the fair-play guardian for the TNT game. While a drawing is in progress, holding the
 * left mouse button on a non-handheld platform reports _justMoveCursor through PressingWrongKeys,
 * once per Start.
 */
using UnityEngine;
using LANRATIX.ACE.Core;
using LANRATIX.ACE.Core.PlatformSpecifics;
using LANRATIX.ACE.Games.Common;

namespace LANRATIX.ACE.Games.TNT
{
    [RequireComponent(typeof(UIPanel))]
    public class FairPlayGuardianTntCtrl : FairPlayGuardianCtrl
    {
        private bool _drawingMode = false;
        private string _justMoveCursor = "TNT_WrongClickWhileTracing";

        private bool MessageShowed;
        protected override void Update()
        {
            // While time is paused, the base update is skipped as well.
            if (Time.timeScale == 0)
                return;

            if (_drawingMode)
            {
                if (Time.timeScale == 0)
                    return;


                if (!MessageShowed && !PlatformInfo.IsHandHeld && Input.GetMouseButton(0))
                {
                    MessageShowed = true;
                    PressingWrongKeys(_justMoveCursor);
                }
            }
           


            base.Update();
        }
        protected override void Start()
        {
            MessageShowed = false;
            // Listeners are added after base.Start, and _game must be a TNTGame or the cast
            // throws.
            base.Start();
            ((TNTGame)_game).OnDrawingStartedEvent.AddListener(() =>
            {
                _drawingMode = true;
            });
            ((TNTGame)_game).OnDrawingEndedEvent.AddListener(() =>
            {
                _drawingMode = false;
            });
        }
    }
}
