/*
 * Session step that ends the current session. It carries a closing message, a lockout length in
 * minutes, a quit-button flag and a password, and round-trips them through JSON under
 * Instructions, Lockout, ShowQuitButton and Password. On execution it hands the lockout time and
 * password to RALNOFENScience, clears all logs, advances the protocol's session counters and locks
 * the menu with the message.
 */
using RALNOFEN.Audio;
using RALNOFEN.Study;
using RALNOFEN.Users;
using RALNOFEN.Utility;
using Study;
using System.Threading.Tasks;
using UnityEngine;

namespace Study
{
	/// <summary>
	/// A potential stage of a session representing the end of a session.
	/// </summary>
	public class EndSessionElement : SessionElement
	{
		// --------------------------------------------------
		// CONSTRUCTORS
		// --------------------------------------------------

		public EndSessionElement(string message, int lockoutMinutes = 0, bool showQuitButton = false, string password = "")
		{
			this.message = message;
			this.lockoutMinutes = lockoutMinutes;
			this.showQuitButton = showQuitButton;
			this.password = password;
		}

		public EndSessionElement(LightJson.JsonObject element) : base(element)
		{
			message = (string)element["Instructions"];
			lockoutMinutes = (int)element["Lockout"];
			// ShowQuitButton is optional and defaults to false when absent. Instructions, Lockout
			// and Password are read without a presence check.
			showQuitButton = element.ContainsKey("ShowQuitButton") && (bool)element["ShowQuitButton"];
            password = (string)element["Password"];
		}

		// --------------------------------------------------
		// ABSTRACT CLASS IMPLEMENTATION
		// --------------------------------------------------

		protected override void _PopulateJSONObject(LightJson.JsonObject jsonObject)
		{
			jsonObject.Add("Instructions", message);
			jsonObject.Add("Lockout", lockoutMinutes);
			jsonObject.Add("ShowQuitButton", showQuitButton);
            jsonObject.Add("Password", password);
		}

		public override string ElementType
		{
			get { return Serialization.SerializationManager.ToSerializationString(SessionElementType.End); }
		}
		
		public override Task ExecuteElement(bool resuming)
		{
            // The release time is local now plus lockoutMinutes. TimeSpan normalizes the minutes,
            // so 90 gives 1 hour 30 minutes and 0 gives now.
            RALNOFENScience.LockoutRelease = System.DateTime.Now + new System.TimeSpan(0, lockoutMinutes, 0);
            RALNOFENScience.StudyPassword = password;

            LogManager.ClearAllLogs();

			// Moves on to the next session, restarts the element index at 0 and marks no session
			// as in progress, the same bookkeeping ScriptedEndSessionElement does.
			ProtocolManager.SessionNumber++;
            ProtocolManager.ElementNumber = 0;
            ProtocolManager.SessionInProgress = false;

            var menuManager = UnityEngine.Object.FindObjectOfType<MenuManager>();
            menuManager.InitiateLockdown(message, showQuitButton);

			return Task.CompletedTask;
		}

		// --------------------------------------------------
		// PRIVATE MEMBERS
		// --------------------------------------------------
		
		private readonly string message;
		private readonly int lockoutMinutes;
		private readonly bool showQuitButton;
        private readonly string password;
	}
}
