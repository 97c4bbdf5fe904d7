/*
 * A sequence frame that hides both navigation buttons, so the buttons offer no way to step past
 * it. In Awake it caches the parent DialogSequence and the Context in protected fields for derived
 * types.
 */
using RALNOFEN.UI.Map;
using RALNOFEN.UI.Panels;
using LANRATIX.ACE.Core;
using LANRATIX.ACE.GamesMap;
using UnityEngine;

namespace LANRATIX.ACE.UI
{
	public class SequenceFrameForm : BaseComponent, ISequenceFrame
	{
		protected DialogSequence dialogSequence;
		protected Context context;
		public bool ShowNextButton { get { return false; } }
		public bool ShowBackButton { get { return false; } }
		public float NextButtonWait { get { return -1; } }

        protected override void Awake() {
            base.Awake();
            dialogSequence = GetComponentInParent<DialogSequence> ();
            context = Context.Get();
        }

		public void EnterOnSequence(int frameIndex) {
			
		}
	}
}
