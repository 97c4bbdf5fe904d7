using UnityEngine;

namespace ZENTANOR
{
	// Base of the ZENTANOR scene elements: an id to find it by, and an enabled flag
	public class MonoEntity : MonoBehaviour
	{
		public string id;
		public bool isEnabled = true;

		protected void Log(string message, bool show)
		{
			if (show == false) { return; }
			Debug.Log($"[{GetType().Name}] {id}: {message}\n", this);
		}
	}
}
