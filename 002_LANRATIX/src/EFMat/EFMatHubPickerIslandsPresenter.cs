/*
 * Builds one island view for each entry in the elements' island list and presents them all. It
 * also forwards delegate assignment and transition-out to every island. The island list is created
 * on the first Present call. Methods that loop over the islands therefore need Present to have run
 * first.
 */
using System.Collections.Generic;
using UnityEngine;
using TaskPattern;

namespace EFMat {
	public class EFMatHubPickerIslandsPresenter {
		public EFMatHubPickerViewElements Elements;
		public EFMatHubPickerViewConfig Config;

		/// <summary>
		/// Null until the first Present call; then it holds one view per island element, in list
		/// order.
		/// </summary>
		List<EFMatTaskIslandView> _taskIslands;
		
		public void Present() {
            Debug.Log("[EFMatHubPickerIslandsPresenter] Present\n");
			CreateIslands();
			UpdateConfigs();
			PresentIslands();
		}

		public void Dismiss() {

		}

		/// <summary>
		/// Loops over the island list, so it must be called after Present has created the islands.
		/// </summary>
		public void SetIslandViewDelegate(IEFMatTaskIslandViewDelegate islandViewDelegate) {
			foreach (EFMatTaskIslandView island in _taskIslands) {
				island.islandViewDelegate = islandViewDelegate;
			}
		}

		void PresentIslands() {
			foreach (EFMatTaskIslandView island in _taskIslands) {
				island.Present();
			}
		}

		void UpdateConfigs() {
		}

		void CreateIslands() {
			// Islands are built only once; later Present calls present the same views again.
			if (_taskIslands != null) { return; }

			_taskIslands = new List<EFMatTaskIslandView>();

			foreach (EFMatTaskIslandViewElements viewElements in Elements.islandsViewElements) {
				_taskIslands.Add(CreateIsland(viewElements));
			}
		}

		/// <summary>
		/// Each island gets its own elements and a new empty config before being presented.
		/// </summary>
		EFMatTaskIslandView CreateIsland(EFMatTaskIslandViewElements viewElements) {
			EFMatTaskIslandView islandView = new EFMatTaskIslandView();
			islandView.SetElements(viewElements);
			islandView.SetConfig(new EFMatTaskIslandViewConfig());

			return islandView;
		}

		//
		// Trans
		//

		public void TransIn() {
			// Only logs; the islands' containers are not reactivated here.
			Debug.Log("[EFMatHubPickerIslandsPresenter] TransIn\n");
		}

		/// <summary>
		/// Hides every island's container; like SetIslandViewDelegate, it needs the islands to
		/// exist.
		/// </summary>
		public void TransOut() {
			Debug.Log("[EFMatHubPickerIslandsPresenter] TransOut\n");

			foreach (EFMatTaskIslandView island in _taskIslands) {
				island.TransOut();
			}
		}
	}
}
