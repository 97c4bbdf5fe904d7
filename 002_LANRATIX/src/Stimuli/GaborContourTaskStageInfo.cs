/*
 * Holds the settings of the vision contour stage and builds the dropdown lists for its three
 * enum-typed choices. Each list function walks its enum from 0 up to but not including MAX. It
 * labels every value with the matching Serialization class's ToSerializationString, so the
 * dropdowns show serialization names. The remaining fields are durations, counts and timing
 * thresholds whose defaults and lower bounds come from the class attributes.
 */
using RALNOFEN.Parameters;
using System.Collections.Generic;
using Vision;

namespace Stimuli
{
	[PropertyChoiceTitle("Vision: Contour Task", "GaborContourTask")]
	[PropertyChoiceInfo("Vision contour task. Find a shape hidden in a field of gabors.")]

	[StringFieldDisplay(nameof(StageLabel), "Stage Label", defaultValue: "Contour Task")]
	[EnumDropdownDisplay(nameof(Contour), "Contour", listFunction: nameof(GetContourClass))]
	[EnumDropdownDisplay(nameof(Parameter), "Parameter", listFunction: nameof(GetContourAdaptiveParameter))]
	[EnumDropdownDisplay(nameof(Regeneration), "Regeneration", listFunction: nameof(GetContourRegenerationParameter))]
	[DoubleFieldDisplay(nameof(Duration), "Duration", defaultValue: 300.0, min: 1.0, units: "s")]
	[IntFieldDisplay(nameof(ReversalCount), "Reversal Count", defaultValue: 5, minValue: 1, maxValue: int.MaxValue, units: "reversals")]
	[IntFieldDisplay(nameof(MaxTrials), "Max Trials", defaultValue: 60, minValue: 1, maxValue: int.MaxValue, units: "trials")]
	[DoubleFieldDisplay(nameof(InducerMultiplier), "Inducer Multiplier", defaultValue: 1.0, min: 0.0, units: "x")]
	[BoolDisplay(nameof(AutoAdvanceGuide), displayName: "Auto Advance Guide", defaultValue: false)]
	[BoolDisplay(nameof(EnableDistractor), displayName: "Enable Distractor", defaultValue: false)]
	[DoubleFieldDisplay(nameof(FadeInTime), "Fade In Time", defaultValue: 0.5, min: 0, units: "s")]
	[DoubleFieldDisplay(nameof(GoldTime), "Gold Time", defaultValue: 2.5, min: 0, units: "s")]
	[DoubleFieldDisplay(nameof(SilverTime), "Silver Time", defaultValue: 3.0, min: 0, units: "s")]
	[DoubleFieldDisplay(nameof(MissTime), "Miss Time", defaultValue: 4.0, min: 0, units: "s")]
	public class GaborContourTaskStageInfo : GeneralBatteryStageInfo
	{
		[DisplayInputField(nameof(Contour))]
		public Vision.ContourClass Contour { get; set; }
	
		[DisplayInputField(nameof(Parameter))]
		public Vision.ContourAdaptiveParameter Parameter { get; set; }
	
		[DisplayInputField(nameof(Regeneration))]
		public Vision.ContourRegeneration Regeneration { get; set; }
	
		/// <summary>
		/// Duration has a 1 second minimum and a 300 second default. ReversalCount and MaxTrials
		/// accept any value from 1 up to int.MaxValue.
		/// </summary>
		[DisplayInputField(nameof(Duration))]
		public double Duration { get; set; }
	
		[DisplayInputField(nameof(ReversalCount))]
		public int ReversalCount { get; set; }
	
		[DisplayInputField(nameof(MaxTrials))]
		public int MaxTrials { get; set; }
	
		[DisplayInputField(nameof(InducerMultiplier))]
		public double InducerMultiplier { get; set; }
	
		[DisplayInputField(nameof(AutoAdvanceGuide))]
		public bool AutoAdvanceGuide { get; set; }
	
		[DisplayInputField(nameof(EnableDistractor))]
		public bool EnableDistractor { get; set; }
		
		/// <summary>
		/// The defaults rise from fade-in at 0.5 s through gold at 2.5 s and silver at 3.0 s to
		/// miss at 4.0 s, and each declares only a lower bound of 0.
		/// </summary>
		[DisplayInputField(nameof(FadeInTime))]
		public double FadeInTime { get; set; }

		[DisplayInputField(nameof(GoldTime))]
		public double GoldTime { get; set; }

		[DisplayInputField(nameof(SilverTime))]
		public double SilverTime { get; set; }

		[DisplayInputField(nameof(MissTime))]
		public double MissTime { get; set; }

		public override string DisplayText => StageLabel;
		public override string DisplayName => StageLabel;

		public override void UpdateStateVarRectifier(InputRectificationContainer rectifier) { }

		/// <summary>
		/// Fixed text, shared with the tutorial stage.
		/// </summary>
		public override string DisplayStageTypeText
		{
			get
			{
				return "Gabor Contour Task";
			}
		}
		
		/// <summary>
		/// Relies on ContourClass values running without gaps from 0, with MAX serving as the count
		/// and never listed. If MAX were 3, entries 0, 1 and 2 would be added, filling the
		/// preallocated capacity of 3 exactly. A member whose value is MAX or higher is not listed.
		/// </summary>
		public static List<ValueNamePair> GetContourClass()
		{
			List<ValueNamePair> result = new List<ValueNamePair>((int)ContourClass.MAX);
			for (ContourClass i = 0; i < ContourClass.MAX; i++)
			{
				result.Add(new ValueNamePair((int)i, ContourClassSerialization.ToSerializationString(i)));
			}
			return result;
		}

		/// <summary>
		/// Same walk as GetContourClass, applied to ContourAdaptiveParameter and labelled by
		/// ContourAdaptiveParameterSerialization.
		/// </summary>
		public static List<ValueNamePair> GetContourAdaptiveParameter()
		{
			List<ValueNamePair> result = new List<ValueNamePair>((int)ContourAdaptiveParameter.MAX);
			for (ContourAdaptiveParameter i = 0; i < ContourAdaptiveParameter.MAX; i++)
			{
				result.Add(new ValueNamePair((int)i, ContourAdaptiveParameterSerialization.ToSerializationString(i)));
			}
			return result;
		}

		/// <summary>
		/// Same walk, applied to ContourRegeneration and labelled by
		/// ContourRegenerationSerialization.
		/// </summary>
		public static List<ValueNamePair> GetContourRegenerationParameter()
		{
			List<ValueNamePair> result = new List<ValueNamePair>((int)ContourRegeneration.MAX);
			for (ContourRegeneration i = 0; i < ContourRegeneration.MAX; i++)
			{
				result.Add(new ValueNamePair((int)i, ContourRegenerationSerialization.ToSerializationString(i)));
			}
			return result;
		}
	}
}
