/*
 * A sequence frame whose next and back button visibility is set in the inspector. It always
 * reports a NextButtonWait of -1, so buttons keep their own delay. FinishFrame advances the
 * DialogSequence given in the serialized field, or else the nearest one in the parents, found in
 * Awake.
 */
using LANRATIX.ACE.Core;
using UnityEngine;

namespace LANRATIX.ACE.UI
{
	public class SequenceFrameCustom : BaseComponent, ISequenceFrame
	{
		public bool showNextButton = true;
		public bool showBackButton = false;
		[SerializeField] protected DialogSequence dialogSequence;
		public bool ShowNextButton { get { return showNextButton; } }
		public bool ShowBackButton { get { return showBackButton; } }
		public float NextButtonWait { get { return -1; } }

        protected override void Awake() {
            base.Awake();
            if (dialogSequence == null) {
                dialogSequence = GetComponentInParent<DialogSequence> ();
            }
        }

		[JetBrains.Annotations.UsedImplicitlyAttribute]
        public void FinishFrame() {
		    dialogSequence.GoNext();
		}

		public void EnterOnSequence(int frameIndex) {
			
		}

	}
}
