/*
 * Session step that runs a MatMLBatteryStageRunner seeded by a primer battery file name. Both
 * constructors reject a null or empty name, and the JSON constructor also rejects a missing
 * PrimerBatteryFilename key, so every instance holds a non-empty name. Execution passes RunBattery
 * no battery, only a factory that builds the runner from the script context and menu manager it is
 * given.
 */
using RALNOFEN.Scripting;
using RALNOFEN.Study;
using RALNOFEN.Utility;
using Stimuli.Components.Battery;
using System;
using System.Threading.Tasks;
using UnityEngine;

namespace Study
{
	/// <summary>
	/// A stage representing a game.
	/// </summary>
	public class MatMLSessionElement : SessionElement
	{
		public override string ElementType
		{
			get { return Serialization.SerializationManager.ToSerializationString(SessionElementType.MatML); }
		}

		const string PrimerBatteryFilenameKey = "PrimerBatteryFilename";

		public string PrimerBatteryFilename { get; private set; }

		public MatMLSessionElement(string primerBatteryFilename) : base()
		{
			if (string.IsNullOrEmpty(primerBatteryFilename))
			{
				throw new ArgumentException("'primerBatteryFilename' property must be not null or empty.");
			}

			this.PrimerBatteryFilename = primerBatteryFilename;
		}

		public MatMLSessionElement(LightJson.JsonObject element) : base(element)
		{
			if (element.ContainsKey(PrimerBatteryFilenameKey))
			{
				var primerBatteryFileNameValue = element[PrimerBatteryFilenameKey].AsString;
				if (String.IsNullOrEmpty(primerBatteryFileNameValue))
				{
					throw new ArgumentException("'PrimerBatteryFilename' property must be not null or empty and must be a valid string in the JSON object.");
				}
				this.PrimerBatteryFilename = primerBatteryFileNameValue;
			}
			else
			{
				throw new ArgumentException(
					string.Format("Unable to find property '{0}' in JSON object: {1}. This property is required for MAT ML to run properly.", PrimerBatteryFilenameKey, element));
			}
		}

		protected override void _PopulateJSONObject(LightJson.JsonObject jsonObject)
		{
			// Assigns by key instead of calling Add as the other elements do.
			jsonObject[PrimerBatteryFilenameKey] = PrimerBatteryFilename;
		}
		
		public override Task ExecuteElement(bool resuming)
		{
			MenuManager menuManager = UnityEngine.Object.FindObjectOfType<MenuManager>();
			// The runner is built from the factory's own arguments; its menuManager parameter
			// hides the local of the same name.
			return BatteryManager.RunBattery(null, menuManager, (scriptContext, menuManager) => new MatMLBatteryStageRunner(scriptContext, menuManager, PrimerBatteryFilename));
		}

		public override void CleanupElement() { }
	}
}
