/*
 * Enumerates four key kinds and, on Awake, runs the empty static InitializeGameDefs before marking
 * the preload component as loaded.
 */
using JetBrains.Annotations;
using UnityEngine.SceneManagement;
using LANRATIX.ACE.Core;

namespace LANRATIX.ACE.Games {
	public class DefaultGameDefinitions : PreloadComponent {
		public enum TypeKey {
			REALKEY,
			INITIAL,
			STARTWINDOW,
			DEMO
		}

		protected override void Awake()
		{
			base.Awake();
			InitializeGameDefs();
			loaded = true;
		}

		public static void InitializeGameDefs() {
		}
	}
}
