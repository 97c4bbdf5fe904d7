/*
 * Adds to the base response elements the item list indexed by button, the next button and both
 * feedback sprites.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TaskPattern;

namespace EFMatCancellation {
	public class EFMatCancellationResponseViewElements : GeneralTaskResponseViewElements
	{
		public List<EFMatCancellationResponseItemViewElements> items;
		public Button btnNext;
		public Sprite happyFace;
		public Sprite sadFace;
	}
}
