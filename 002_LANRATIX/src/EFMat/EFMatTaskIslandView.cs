/*
 * A tappable hub island that shows its container when presented and wires its button to notify a
 * delegate. Each island reports a task ID taken from its elements. The transition methods only
 * toggle the container.
 */
using UnityEngine;
using UnityEngine.UI;
using TaskPattern;
using TMPro;

namespace EFMat {
	public class EFMatTaskIslandView : GeneralTaskView {
		private EFMatTaskIslandViewElements _elements { get { return Elements as EFMatTaskIslandViewElements; } }
		private EFMatTaskIslandViewConfig _config { get { return Config as EFMatTaskIslandViewConfig; } }
		public IEFMatTaskIslandViewDelegate islandViewDelegate;

		//
		// Present/Dismiss
		//

		protected override bool DoPresent() {
			// The container is activated and listeners are attached as part of presenting, so the
			// button responds only after Present.
			bool success = base.DoPresent();

			_elements.container.gameObject.SetActive(true);
			
			AddListeners();

			return success;
		}

		//
		// Listeners
		//

		protected override void AddListeners() {
			// Removing first keeps repeated presents from stacking several TappedItem handlers on
			// the same button.
			RemoveListeners();

			_elements.button.onClick.AddListener(TappedItem);
		}

		protected override void RemoveListeners() {
			// This clears every onClick listener on the button, including any added outside this
			// view.
			_elements.button.onClick.RemoveAllListeners();
		}

		//
		// Tap
		//

		public void TappedItem() {
			// A tap with no delegate set does nothing.
			islandViewDelegate?.SelectedIslandView(this);
		}

		//
		// TaskID Configuration
		//

		public string TaskID() {
			// The ID is set on the scene elements, not computed here.
			return _elements.taskID;
		}

		//
		// Trans
		//

		public void TransIn() {
			// Reactivates the container without re-adding listeners.
			_elements.container.gameObject.SetActive(true);
		}

		public void TransOut() {
			_elements.container.gameObject.SetActive(false);
		}
	}

	public class EFMatTaskIslandViewConfig : ITaskViewConfig {

	}
}
