/*
 * Logs out on click by reloading the global config, clearing the current user and loading the root
 * scene. Unlike CloseSession, it asks for no confirmation and saves nothing.
 */
using LANRATIX.ACE.Core;
using LANRATIX.ACE.Users;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace LANRATIX.ACE.Conclusion {
	[RequireComponent(typeof(UIButton))]
	public class LogoutBtn : BaseComponent {
		[SerializeField] private string _rootScene = "RootScene";

		private UIButton _button;

		protected override void Awake() {
			base.Awake();

			_button = GetComponent<UIButton>();
			EventDelegate.Set(_button.onClick, On_Click);
		}

		private void On_Click() {
			GlobalConfig.Get().Reload();
			Context.Get().CurrentUser = null;
			SceneManager.LoadScene(_rootScene);
		}
	}
}
