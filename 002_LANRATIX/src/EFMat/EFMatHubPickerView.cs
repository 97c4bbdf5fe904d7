/*
 * The hub picker's screen view. It owns an islands presenter that shares its elements and config,
 * shows the container on present and relays island taps to its delegate with the island's task ID.
 * The transition methods toggle the container, and TransIn also notifies the presenter.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using TaskPattern;

namespace EFMat {
	public class EFMatHubPickerView : GeneralTaskView, IEFMatTaskIslandViewDelegate {
		/// <summary>
		/// Casts the inherited elements; this yields null if the elements are of another type.
		/// </summary>
		private EFMatHubPickerViewElements _elements { get { return Elements as EFMatHubPickerViewElements; } }
		private EFMatHubPickerViewConfig _config { get { return Config as EFMatHubPickerViewConfig; } }
		EFMatHubPickerIslandsPresenter _islandsPresenter;

		public IEFMatHubPickerViewDelegate viewDelegate;

		/// <summary>
		/// The presenter is created before DoPresent runs, because DoPresent hands it the config
		/// and presents it.
		/// </summary>
		protected override void PreparePresent() {
			CreateIslandsPresenter();
		}

		protected override bool DoPresent() {
			bool success = base.DoPresent();

			_elements.container.gameObject.SetActive(true);
			// The config is copied on every present, so a config set later through SetConfig
			// reaches the islands the next time the view is presented.
			_islandsPresenter.Config = _config;
			_islandsPresenter.Present();

			return success;
		}

		protected override void AddListeners() {
			// Clearing first means that repeated AddListeners calls end with this view as the
			// single island delegate.
			RemoveListeners();
			// Needs the presenter's islands to exist, which happens once it has been presented.
			_islandsPresenter.SetIslandViewDelegate(this);
		}

		protected override void RemoveListeners() {
			_islandsPresenter.SetIslandViewDelegate(null);
		}

		/// <summary>
		/// Creates the presenter once but reassigns the elements on every call.
		/// </summary>
		void CreateIslandsPresenter() {
			if (_islandsPresenter != null) { return; }

			if (_islandsPresenter == null) {
				_islandsPresenter = new EFMatHubPickerIslandsPresenter();
			}

			_islandsPresenter.Elements = _elements;
		}

		//
		// IEFMatTaskIslandViewDelegate
		//

		public void SelectedIslandView(EFMatTaskIslandView islandView) {
			// Requires viewDelegate to be set; it adds the island's own task ID to the
			// notification.
			viewDelegate.SelectedIslandViewWithTaskID(islandView, islandView.TaskID());
		}

		//
		// Transition
		//

		public void TransIn() {
			// Reactivates the container that TransOut hid.
			_elements.container.gameObject.SetActive(true);
			_islandsPresenter.TransIn();
		}

		public void TransOut() {
			Debug.Log("[EFMatHubPickerView] TransOut\n");
			_elements.container.gameObject.SetActive(false);
		}
	}

	public class EFMatHubPickerViewConfig : ITaskViewConfig {
	}
}
