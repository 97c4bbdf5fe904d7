/*
 * Session step that ends a session like EndSessionElement but takes the lockout length from a
 * script's int-returning Run function. It falls back to a stored minute count when Run throws. It
 * round-trips the message, script, fallback minutes and quit-button flag through JSON, and
 * validates the script only in the string constructor. On execution it sets the lockout release,
 * clears all logs, advances the protocol's session counters and locks the menu with the message.
 */
using RALNOFEN.Audio;
using RALNOFEN.Scripting;
using RALNOFEN.Study;
using RALNOFEN.Users;
using RALNOFEN.Utility;
using Study;
using System;
using System.Threading.Tasks;
using UnityEngine;

namespace Study
{
	/// <summary>
	/// A potential stage of a session representing the end of a session
	/// that also can run a script to determine the lockout time.
	/// </summary>
	public class ScriptedEndSessionElement : SessionElement
	{
		// --------------------------------------------------
		// CONSTRUCTORS
		// --------------------------------------------------

		public ScriptedEndSessionElement(string message, string endScript, int fallbackLockoutMinutes, bool showQuitButton = false)
		{
			this.message = message;
			this.endScript = endScript;
			this.fallbackLockoutMinutes = fallbackLockoutMinutes;
			this.showQuitButton = showQuitButton;

			// Verify that this script will parse at construct-time instead of at run-time.
			ScriptParser.LexAndParseScript(endScript, new[] { new FunctionSignature("Run", typeof(int)) });
		}

		public ScriptedEndSessionElement(LightJson.JsonObject element) : base(element)
		{
			message = (string)element["Instructions"];
			endScript = (string)element["EndScript"];
			fallbackLockoutMinutes = (int)element["FallbackLockout"];
			// ShowQuitButton is optional and defaults to false. The other keys are read without a
			// presence check, and endScript is not parsed until execution.
			showQuitButton = element.ContainsKey("ShowQuitButton") && (bool)element["ShowQuitButton"];
		}

		// --------------------------------------------------
		// ABSTRACT CLASS IMPLEMENTATION
		// --------------------------------------------------

		protected override void _PopulateJSONObject(LightJson.JsonObject jsonObject)
		{
			jsonObject.Add("Instructions", message);
			jsonObject.Add("EndScript", endScript);
			jsonObject.Add("FallbackLockout", fallbackLockoutMinutes);
			jsonObject.Add("ShowQuitButton", showQuitButton);
		}

		public override string ElementType
		{
			get { return Serialization.SerializationManager.ToSerializationString(SessionElementType.ScriptedEnd); }
		}
		
		public override Task ExecuteElement(bool resuming)
		{
			// Parsing sits outside the try, so a parse error propagates instead of being replaced
			// by the fallback.
			Script parsedEndScript = ScriptParser.LexAndParseScript(endScript, new[] { new FunctionSignature("Run", typeof(int)) });
			int lockoutMinutes;
			try
			{
				lockoutMinutes = parsedEndScript.ExecuteFunction<int>("Run", new ScriptRuntimeContext(new GlobalRuntimeContext(), parsedEndScript));
			}
			catch (ScriptRuntimeException e)
			{
				// Any failure of Run, a script runtime error or another exception, is logged and
				// falls back to fallbackLockoutMinutes. For example, a failing script with a
				// fallback of 60 gives a one-hour lockout.
				lockoutMinutes = fallbackLockoutMinutes;
				Debug.LogError("Runtime Error: \"Run\" failed with error: " + e.Message + ".");
			}
			catch (Exception e)
			{
				lockoutMinutes = fallbackLockoutMinutes;
				Debug.LogError("Error: \"Run\" failed with error: " + e.Message + ".");
			}

            // The release time is now plus the returned minutes, so 45 gives 45 minutes from now
            // and a negative value gives a time in the past.
            RALNOFENScience.LockoutRelease = System.DateTime.Now + new System.TimeSpan(0, lockoutMinutes, 0);

            LogManager.ClearAllLogs();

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
		private readonly string endScript;
		private readonly int fallbackLockoutMinutes;
		private readonly bool showQuitButton;
	}
}
