/*
 * Session step that shows a message with a button, optionally timed, by passing itself to
 * BatteryManager.RunBreak with the scene's MenuManager. Its public fields hold the message
 * settings. They are written to JSON under Message, ButtonText, EnforceTimer and TimeLimit, and
 * ShowTimer, RequirePassword and PreventSkip are written only when true.
 */
using RALNOFEN.Study;
using LightJson;
using System.Threading.Tasks;
using UnityEngine;

namespace Study
{
	/// <summary>
	/// A stage representing an arbitrary message to the participant.
	/// </summary>
	public class MessageSessionElement : SessionElement
	{
		public MessageSessionElement(string message, string buttonText, bool autoProgress, bool preventSkip = false, float timeLimit = 1, bool showTimer = false, bool requirePassword = false)
		{
			this.message = message;
			this.buttonText = buttonText;
			this.autoProgress = autoProgress;
			this.preventSkip = preventSkip;
			this.timeLimit = timeLimit;
			this.showTimer = showTimer;
			this.requirePassword = requirePassword;
		}

		public MessageSessionElement(JsonObject element) : base(element)
		{
			message = element["Message"];
			buttonText = element["ButtonText"];
			// autoProgress comes from the EnforceTimer key. Message, ButtonText, EnforceTimer and
			// TimeLimit are read without a presence check, while the last three flags default to
			// false when absent, matching how they are written.
			autoProgress = element["EnforceTimer"];
			timeLimit = (float)element["TimeLimit"].AsNumber;
			showTimer = element.ContainsKey("ShowTimer") ? element["ShowTimer"].AsBoolean : false;
			requirePassword = element.ContainsKey("RequirePassword") ? element["RequirePassword"].AsBoolean : false;
			preventSkip = element.ContainsKey("PreventSkip") ? element["PreventSkip"].AsBoolean : false;
		}

		protected override void _PopulateJSONObject(JsonObject jsonObject)
		{
			jsonObject.Add("Message", message);
			jsonObject.Add("ButtonText", buttonText);
			jsonObject.Add("EnforceTimer", autoProgress);
			// TimeLimit is stored as a double and cast back to float on read, so the default 1
			// round-trips as 1.0.
			jsonObject.Add("TimeLimit", (double)timeLimit);
			if (showTimer) { jsonObject.Add("ShowTimer", showTimer); }
			if (requirePassword) { jsonObject.Add("RequirePassword", requirePassword); }
			if (preventSkip) { jsonObject.Add("PreventSkip", preventSkip); }
		}

		public override string ElementType
		{
			get { return Serialization.SerializationManager.ToSerializationString(SessionElementType.Message); }
		}

		public string message;
		public string buttonText;
		public float timeLimit;
		public bool autoProgress;
		public bool showTimer;
		public bool requirePassword;
		public bool preventSkip;

		public override Task ExecuteElement(bool resuming)
		{
			MenuManager menuManager = UnityEngine.Object.FindObjectOfType<MenuManager>();
			return BatteryManager.RunBreak(this, menuManager);
		}
	}
}
