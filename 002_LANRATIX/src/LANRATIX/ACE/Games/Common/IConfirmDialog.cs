using System.Collections;

namespace LANRATIX.ACE.Games.Common
{
	/// <summary>
	/// Dialog boxes with multiple instances shared by all games
	/// </summary>
	public interface IConfirmDialog
	{
		bool Confirmed();

		/// <summary>
		/// The IEnumerator is meant to be yielded from a coroutine; check Confirmed once it ends.
		/// </summary>
		IEnumerator Wait();

		void Open(string i18nKey);

		void Open(string i18nKey, params string[] parameters);

		void Open();

		void SetDescription(string i18nKey);
	}
}
