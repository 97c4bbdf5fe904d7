/*
 * Holds the settings of the contour tutorial stage: a label, a contour choice, guide auto-advance
 * and fade-in time. Its GetContourClass builds the same ContourClass dropdown as the task stage,
 * walking values from 0 up to MAX and labelling each with its serialization string.
 */
using RALNOFEN.Parameters;
using System.Collections.Generic;
using Vision;

namespace Stimuli
{
	[PropertyChoiceTitle("Vision: Contour Tutorial", "GaborContourTutorial")]
	[PropertyChoiceInfo("Tutorial for the vision contour task.")]

	[StringFieldDisplay(nameof(StageLabel), "Stage Label", defaultValue: "Contour Tutorial")]
	[EnumDropdownDisplay(nameof(Contour), "Contour", listFunction: nameof(GetContourClass))]
	[BoolDisplay(nameof(AutoAdvanceGuide), displayName: "Auto Advance Guide", defaultValue: false)]
	[DoubleFieldDisplay(nameof(FadeInTime), "Fade In Time", defaultValue: 0.5, min: 0, units: "s")]
	public class GaborContourTutorialStageInfo : GeneralBatteryStageInfo
	{
		[DisplayInputField(nameof(Contour))]
		public Vision.ContourClass Contour { get; set; }
	
		[DisplayInputField(nameof(AutoAdvanceGuide))]
		public bool AutoAdvanceGuide { get; set; }
	
		[DisplayInputField(nameof(FadeInTime))]
		public double FadeInTime { get; set; }

		public override string DisplayText => StageLabel;
		public override string DisplayName => StageLabel;

		/// <summary>
		/// Adds no rectification rules.
		/// </summary>
		public override void UpdateStateVarRectifier(InputRectificationContainer rectifier) { }

		/// <summary>
		/// Returns the same type text as GaborContourTaskStageInfo, so this text alone does not
		/// tell the tutorial from the task.
		/// </summary>
		public override string DisplayStageTypeText
		{
			get
			{
				return "Gabor Contour Task";
			}
		}
		
		public static List<ValueNamePair> GetContourClass()
		{
			List<ValueNamePair> result = new List<ValueNamePair>((int)ContourClass.MAX);
			for (ContourClass i = 0; i < ContourClass.MAX; i++)
			{
				result.Add(new ValueNamePair((int)i, ContourClassSerialization.ToSerializationString(i)));
			}
			return result;
		}
	}
}
