/*
 * Session step that runs a named battery. It reads and writes the name under the "Battery" JSON
 * key. On execution it looks up the battery by that name and passes it to
 * BatteryManager.RunBattery together with the scene's MenuManager.
 */
using RALNOFEN.Scripting;
using RALNOFEN.Study;
using RALNOFEN.Utility;
using Serialization;
using System;
using System.Threading.Tasks;
using UnityEngine;

namespace Study
{
	/// <summary>
	/// A stage representing a game.
	/// </summary>
	public class BatterySessionElement : SessionElement
	{
		public BatterySessionElement(string batteryName)
		{
			this.batteryName = batteryName;
		}

		public BatterySessionElement(LightJson.JsonObject element) : base(element)
		{
			batteryName = element["Battery"].AsString;
		}

		protected override void _PopulateJSONObject(LightJson.JsonObject jsonObject)
		{
			jsonObject.Add("Battery", batteryName);
		}

		public override string ElementType
		{
			get { return SerializationManager.ToSerializationString(SessionElementType.Battery); }
		}

		public readonly string batteryName;
		/// <summary>
		/// The returned task is the one RunBattery gives back. The resuming flag is not used.
		/// </summary>
		public override Task ExecuteElement(bool resuming)
		{
			MenuManager menuManager = UnityEngine.Object.FindObjectOfType<MenuManager>();
			return BatteryManager.RunBattery(BatterySerialization.GetBattery(batteryName), menuManager, null);
		}

		public override void CleanupElement() { }
	}
}
