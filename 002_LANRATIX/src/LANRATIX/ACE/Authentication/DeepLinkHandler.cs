/*
 * Keeps one deep-link listener alive across scenes. When an activated link's query passes
 * QueryReader's login check, the query is stored in QueryReader.GlobalQueryParams and
 * OnDeeplinkReceived is invoked.
 */
using ImaginationOverflow.UniversalDeepLinking;
using LANRATIX.ACE.Core;
using LANRATIX.ACE.Utilities;
using UnityEngine;
using UnityEngine.Events;

namespace LANRATIX.ACE.Authentication {
	public class DeepLinkHandler : BaseComponent {
		public UnityEvent OnDeeplinkReceived;

		private static DeepLinkHandler _instance;

		public static DeepLinkHandler Get() {
			return _instance;
		}

		protected override void Awake() {
			// A duplicate destroys its whole game object, and the first instance survives scene
			// loads.
			if (_instance != null) {
				if (_instance != this) {
					DestroyImmediate(gameObject);
				}
			} else {
				_instance = this;
				DontDestroyOnLoad();
			}

			base.Awake();
		}

		protected override void Start() {
			base.Start();
			DeepLinkManager.Instance.LinkActivated += Instance_LinkActivated;
		}

		private void Instance_LinkActivated(LinkActivation s) {
			DebugX.Log("Depplink received: " + s.RawQueryString);

			// Links without valid login parameters are only logged.
			if (!QueryReader.ValidLoginParameters(s.QueryString)) {
				return;
			}

			QueryReader.GlobalQueryParams = s.QueryString;

			OnDeeplinkReceived.Invoke();
		}

		protected override void OnDestroy() {
			DeepLinkManager.Instance.LinkActivated -= Instance_LinkActivated;
			base.OnDestroy();
		}
	}
}
