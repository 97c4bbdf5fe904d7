/*
 * Drives the hub screen where a task is picked. Configure must run before Begin, because
 * CreateView reads the view elements from Config. Begin builds the view once and presents it with
 * a fresh config. When the view reports a tapped island, the task ID is forwarded to
 * pickerDelegate.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

namespace EFMat {
	public class EFMatHubPicker : IEFMatHubPickerViewDelegate {
		public IEFMatHubPickerDelegate pickerDelegate;
		public EFMatHubPickerConfig Config { get; private set; }
		public EFMatHubPickerView View { get; private set; }

		EFMatTaskIslandView _selectedIslandView;
		string _selectedTaskID;

		//
		// Settings
		//

		public EFMatHubPicker Configure(EFMatHubPickerConfig config) {
			// Returns the same instance so configuration and Begin can be chained.
			Config = config;

			return this;
		}
		
		public void Begin() {
			CreateView();
			Present();
		}

		void Present() {
			EFMatHubPickerViewConfig viewConfig = new EFMatHubPickerViewConfig();
			View.SetConfig(viewConfig);
			View.Present();
		}

		void CreateView() {
			// Later Begin calls reuse the existing view and only present it again.
			if (View != null) { return; }

			View = new EFMatHubPickerView();
			View.SetElements(Config.viewElements);
			// Setting itself as delegate routes island taps back to SelectedIslandViewWithTaskID.
			View.viewDelegate = this;
		}

		//
		// IEFMatHubPickerViewDelegate
		//

		public void TransIn() {
			View.TransIn();
		}

		public void TransOut() {
			Debug.Log("[EFMatHubPicker] TransOut\n");
			View.TransOut();
		}

		public void SelectedIslandViewWithTaskID(EFMatTaskIslandView islandView, string taskID) {
			// Only the task ID is forwarded, and nothing happens when no delegate is set.
			pickerDelegate?.SelectedTaskID(taskID);
		}
	}

	public class EFMatHubPickerConfig {
		public EFMatHubPickerViewElements viewElements;
	}
}
