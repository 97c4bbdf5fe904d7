using System;

using RALNOFEN.Study;

namespace Study
{
	/// <summary>
	/// A proxy for the different ProtocolManager settings so that multiple
	/// projects can have different functionality.
	/// </summary>
	public static class CustomProtocolManager
	{
		public static void InitializeProtocolManager()
		{
			// The argument order must match the parameter order of RegisterSpecializers. All four
			// handlers are defined in this class.
			ProtocolManager.RegisterSpecializers(CustomSessionElementCleanup, CleanUpSessionElement, ParseSessionElement, MigrateProtocols);
		}

		/// <summary>
		/// There's no default cleanup after a protocol ends normally.
		/// Science studies keep track of a run number for all sessions
		/// to be used at the end for finding matching logs.
		/// </summary>
		private static void CustomSessionElementCleanup()
		{
			// -1 marks that no run number is in use.
			SettingsMenu.RunNumber = -1;
		}

		/// <summary>
		/// Task logs are cleared on every cleanup. The run number survives a resume, so the resumed
		/// session keeps matching its earlier logs.
		/// </summary>
		private static void CleanUpSessionElement(bool resuming)
		{
			LogManager.ClearTaskLogs();

			if (!resuming)
			{
				SettingsMenu.RunNumber = -1;
			}
		}

		// --------------------------------------------------
		// PROTOCOL VERSIONING AND SERIALIZATION
		// --------------------------------------------------

		private static RALNOFEN.Study.SessionElement ParseSessionElement(LightJson.JsonObject element)
		{
			SessionElementType type = Serialization.SerializationManager.ParseSessionElementType(element["Type"]);
			switch (type)
			{
				case SessionElementType.Battery:
					return new BatterySessionElement(element);
				case SessionElementType.Script:
					return new ScriptSessionElement(element);
				case SessionElementType.Message:
					return new MessageSessionElement(element);
				case SessionElementType.End:
					return new EndSessionElement(element);
				case SessionElementType.ScriptedEnd:
					return new ScriptedEndSessionElement(element);
				case SessionElementType.MatML:
					return new MatMLSessionElement(element);
				// Unknown types are logged and yield null, so callers must cope with a null
				// element.
				default:
					UnityEngine.Debug.LogError($"Unexpected {nameof(SessionElementType)}: {type}");
					return null;
			}
		}

		private static void MigrateProtocols(ref LightJson.JsonObject protocols)
		{
			int version = (int)protocols["Version"];
			// Nothing needed now, but this is how it's done for expansion.
		}
	}
}
