/*
 * Declares the editable settings for four EFMat task stages of a general battery, plus one
 * adaptive difficulty option for the Corsi stage. Each stage class lists its fields as class
 * attributes keyed by a string. Each public property carries a DisplayInputFieldAttribute with the
 * same key, so the key string is what ties an editor field to the property that holds its value.
 * Enum dropdowns name a static method on the same class that supplies their value and label pairs.
 * Every stage reports the inherited StageLabel as both DisplayText and DisplayName, and a fixed
 * string as its stage type.
 */
using MyBox;
using System.Collections.Generic;
using RALNOFEN.Parameters;
using RALNOFEN.Parameters.Validation;
using Newtonsoft.Json;
using RALNOFEN.SequenceType;
using Algorithm.AdaptiveDifficultyAlgorithm;

namespace Stimuli
{
    #region General Battery
    // Settings for the countermanding stage, split into target, non-target and mixed phases. The
    // link between a class attribute and its property rests on the two key strings being equal, so
    // renaming one key means renaming the other to match.
    [PropertyChoiceTitle("EFMat Countermanding Task", "EFMatCountermandingTask", ChoiceRenderingModifier.None)]
    [PropertyChoiceInfo("EFMat Countermanding Task")]
    [StringFieldDisplay("StageLabel", "Stage Label", "EFMat Countermanding Task")]
    [BoolDisplay("TaskOnly", "Task Only", false)]
    [BoolDisplay("EnableTargetTutorial", "Enable Target Tutorial", true)]
    [BoolDisplay("EnableTargetPractice", "Enable Target Practice", true)]
    [BoolDisplay("EnableTargetRemedial", "Enable Target Remedial", true)]
    [BoolDisplay("EnableTargetAssessment", "Enable Target Assessment", true)]
    [BoolDisplay("EnableNonTargetTutorial", "Enable Non-Target Tutorial", true)]
    [BoolDisplay("EnableNonTargetPractice", "Enable Non-Target Practice", true)]
    [BoolDisplay("EnableNonTargetRemedial", "Enable Non-Target Remedial", true)]
    [BoolDisplay("EnableNonTargetAssessment", "Enable Non-Target Assessment", true)]
    [BoolDisplay("EnableMixedTutorial", displayName: "EnableMixedTutorial", true)]
    [BoolDisplay("EnableMixedPractice", displayName: "EnableMixedPractice", true)]
    [BoolDisplay("EnableMixedRemedial", displayName: "EnableMixedRemedial", true)]
    [IntFieldDisplay("NumPracticeRoundsEachSide", "Practice Rounds Each Side", 2, 0)]
    [IntFieldDisplay("NumPracticeMinCorrect", "Min Correct Practice Rounds", 3, 0)]
    [IntFieldDisplay("NumTrainingRoundsEachSide", "Training Rounds Each Side", 6, 0)]
    [IntFieldDisplay("NumMixedPracticeLeftTargetRounds", "Mixed Practice Left Target Rounds", 1, 0)]
    [IntFieldDisplay("NumMixedPracticeRightTargetRounds", "Mixed Practice Right Target Rounds", 1, 0)]
    [IntFieldDisplay("NumMixedPracticeLeftNonTargetRounds", "Mixed Practice Left Non-Target Rounds", 1, 0)]
    [IntFieldDisplay("NumMixedPracticeRightNonTargetRounds", "Mixed Practice Right Non-Target Rounds", 1, 0)]
    [IntFieldDisplay("NumMixedPracticeMinCorrect", "Min Correct Mixed Practice Rounds", 3, 0)]
    [IntFieldDisplay("NumMixedLeftTargetRounds", "Mixed Left Target Rounds", 12, 0)]
    [IntFieldDisplay("NumMixedRightTargetRounds", "Mixed Right Target Rounds", 12, 0)]
    [IntFieldDisplay("NumMixedLeftNonTargetRounds", "Mixed Left Non-Target Rounds", 12, 0)]
    [IntFieldDisplay("NumMixedRightNonTargetRounds", "Mixed Right Non-Target Rounds", 12, 0)]
    [DoubleFieldDisplay("FeedbackTime", "Feedback Time", 1.5, 0, units: "s")]
    [DoubleFieldDisplay("ITITime", "ITI Time", 0.5, 0, units: "s")]
    [DoubleFieldDisplay("ResponseTime", "Time to Respond", 15, 0, units: "s")]
    public class EFMatCountermandingTaskStageInfo : GeneralBatteryStageInfo
    {
        // Bound to the TaskOnly key, whose class attribute gives false, while each phase enable
        // flag in this class is given true.
        [DisplayInputFieldAttribute("TaskOnly")]
        public bool TaskOnly { get; set; }
        // Target and non-target phases each have tutorial, practice, remedial and assessment
        // flags. These are independent booleans, so any mix of enabled and disabled phases can be
        // stored.
        [DisplayInputFieldAttribute("EnableTargetTutorial")]
        public bool EnableTargetTutorial { get; set; }
        [DisplayInputFieldAttribute("EnableTargetPractice")]
        public bool EnableTargetPractice { get; set; }
        [DisplayInputFieldAttribute("EnableTargetRemedial")]
        public bool EnableTargetRemedial { get; set; }
        [DisplayInputFieldAttribute("EnableTargetAssessment")]
        public bool EnableTargetAssessment { get; set; }
        [DisplayInputFieldAttribute("EnableNonTargetTutorial")]
        public bool EnableNonTargetTutorial { get; set; }
        [DisplayInputFieldAttribute("EnableNonTargetPractice")]
        public bool EnableNonTargetPractice { get; set; }
        [DisplayInputFieldAttribute("EnableNonTargetRemedial")]
        public bool EnableNonTargetRemedial { get; set; }
        [DisplayInputFieldAttribute("EnableNonTargetAssessment")]
        public bool EnableNonTargetAssessment { get; set; }
        // The mixed phase has tutorial, practice and remedial flags, but this class has no mixed
        // assessment flag.
        [DisplayInputFieldAttribute("EnableMixedTutorial")]
        public bool EnableMixedTutorial { get; set; }
        [DisplayInputFieldAttribute("EnableMixedPractice")]
        public bool EnableMixedPractice { get; set; }
        [DisplayInputFieldAttribute("EnableMixedRemedial")]
        public bool EnableMixedRemedial { get; set; }
        // Per-side counts for the single-type phases. With the attribute values, two sides at 2
        // rounds each give 4 practice rounds, and the minimum-correct value of 3 sits just under
        // that total. A change to either value should keep that relation in mind.
        [DisplayInputFieldAttribute("NumPracticeRoundsEachSide")]
        public int NumPracticeRoundsEachSide { get; set; }
        [DisplayInputFieldAttribute("NumPracticeMinCorrect")]
        public int NumPracticeMinCorrect { get; set; }
        // Training count per side, given 6 in its attribute, three times the practice value.
        [DisplayInputFieldAttribute("NumTrainingRoundsEachSide")]
        public int NumTrainingRoundsEachSide { get; set; }
        // Mixed practice is counted per side and per trial type, as four separate values of 1
        // each. That gives 4 mixed practice rounds in all against a mixed minimum correct of 3.
        [DisplayInputFieldAttribute("NumMixedPracticeLeftTargetRounds")]
        public int NumMixedPracticeLeftTargetRounds { get; set; }
        [DisplayInputFieldAttribute("NumMixedPracticeRightTargetRounds")]
        public int NumMixedPracticeRightTargetRounds { get; set; }
        [DisplayInputFieldAttribute("NumMixedPracticeLeftNonTargetRounds")]
        public int NumMixedPracticeLeftNonTargetRounds { get; set; }
        [DisplayInputFieldAttribute("NumMixedPracticeRightNonTargetRounds")]
        public int NumMixedPracticeRightNonTargetRounds { get; set; }
        [DisplayInputFieldAttribute("NumMixedPracticeMinCorrect")]
        public int NumMixedPracticeMinCorrect { get; set; }
        // Mixed assessment counts, also split into the four side and type combinations. At 12 each
        // they total 48 across the four.
        [DisplayInputFieldAttribute("NumMixedLeftTargetRounds")]
        public int NumMixedLeftTargetRounds { get; set; }
        [DisplayInputFieldAttribute("NumMixedRightTargetRounds")]
        public int NumMixedRightTargetRounds { get; set; }
        [DisplayInputFieldAttribute("NumMixedLeftNonTargetRounds")]
        public int NumMixedLeftNonTargetRounds { get; set; }
        [DisplayInputFieldAttribute("NumMixedRightNonTargetRounds")]
        public int NumMixedRightNonTargetRounds { get; set; }
        // Durations are doubles in seconds, as the units argument "s" on their attributes marks.
        [DisplayInputFieldAttribute("FeedbackTime")]
        public double FeedbackTime { get; set; }
        [DisplayInputFieldAttribute("ITITime")]
        public double ITITime { get; set; }
        [DisplayInputFieldAttribute("ResponseTime")]
        public double ResponseTime { get; set; }
        // Fixed type name, the same text as the default stage label in the StringFieldDisplay
        // attribute, so the stage type still shows after the label is edited.
        public override string DisplayStageTypeText { get { return "EFMat Countermanding Task"; } }
        // DisplayText and DisplayName both return StageLabel, so editing the label changes both.
        public override string DisplayText { get { return StageLabel; } }
        public override string DisplayName { get { return StageLabel; } }
    }
    
    /// <summary>
    /// Settings for the flanker stage. Besides the tutorial, practice and remedial flags, it
    /// carries the stimulus set, round counts per stimulus, jitter, remedial and timing settings.
    /// </summary>
    [PropertyChoiceTitle("EFMat Flanker Task", "EFMatFlankerTask", ChoiceRenderingModifier.None)]
    [PropertyChoiceInfo("EFMat Flanker Task")]
    [StringFieldDisplay("StageLabel", "Stage Label", "EFMat Flanker Task")]
    [BoolDisplay("TaskOnly", "Task Only", false)]
    [BoolDisplay("EnableTutorial", displayName: "EnableTutorial", true)]
    [BoolDisplay("EnablePractice", displayName: "EnablePractice", true)]
    [BoolDisplay("EnableRemedial", displayName: "EnableRemedial", true)]
    [EnumDropdownDisplay("StimType", "Stim Type", 0, "GetStimType")]
    [BoolDisplay("UsingRemedial", "Using Remedial", true)]
    [IntFieldDisplay("PracticeErrorsForRemedial", "Num Practice Errors For Remedial", 4)]
    [DoubleFieldDisplay("ResponseTime", "Time to Respond", 15, 0, units: "s")]
    [DoubleFieldDisplay("FeedbackTime", "Feedback Time", 1.5, 0, units: "s")]
    [DoubleFieldDisplay("ITITime", "ITI Time", 0.5, 0, units: "s")]
    [DoubleFieldDisplay("StimDisplayTime", "Stim Display Time", 0.5, 0, units: "s")]
    [IntFieldDisplay("PracticeRoundsPerStim", "Practice Rounds per Stim", 1, 1)]
    [IntFieldDisplay("AssessmentRoundsPerStim", "Assessment Rounds per Stim", 16, 1)]
    [BoolDisplay("UsingJitter", "Using Jitter", true)]
    [DoubleFieldDisplay("JitterAmount", "Jitter Amount", 0.4, 0)]
    [BoolDisplay("SkipEndScreen", "Skip End Screen", true)]
    public class EFMatFlankerTaskStageInfo : GeneralBatteryStageInfo
    {
        [DisplayInputFieldAttribute("TaskOnly")]
        public bool TaskOnly { get; set; }
        [DisplayInputFieldAttribute("EnableTutorial")]
        public bool EnableTutorial { get; set; }
        [DisplayInputFieldAttribute("EnablePractice")]
        public bool EnablePractice { get; set; }
        [DisplayInputFieldAttribute("EnableRemedial")]
        public bool EnableRemedial { get; set; }
        /// <summary>
        /// Chosen from a dropdown whose options come from GetStimType, which is named as the last
        /// argument of its EnumDropdownDisplay attribute. The enum type is nested in EFMat
        /// Congruency's dataset item type.
        /// </summary>
        [DisplayInputFieldAttribute("StimType")]
        public EFMatCongruency.EFMatCongruencyDatasetItem.StimType StimType { get; set; }
        /// <summary>
        /// Counts are given per stimulus, 1 for practice and 16 for assessment in their attributes.
        /// </summary>
        [DisplayInputFieldAttribute("PracticeRoundsPerStim")]
        public int PracticeRoundsPerStim { get; set; }
        [DisplayInputFieldAttribute("AssessmentRoundsPerStim")]
        public int AssessmentRoundsPerStim { get; set; }
        /// <summary>
        /// UsingJitter and JitterAmount are separate fields. JitterAmount is a double given 0.4,
        /// and its attribute has no units argument, unlike the timing fields.
        /// </summary>
        [DisplayInputFieldAttribute("UsingJitter")]
        public bool UsingJitter { get; set; }
        [DisplayInputFieldAttribute("JitterAmount")]
        public double JitterAmount { get; set; }
        [DisplayInputFieldAttribute("SkipEndScreen")]
        public bool SkipEndScreen { get; set; }
        [DisplayInputFieldAttribute("ResponseTime")]
        public double ResponseTime { get; set; }
        [DisplayInputFieldAttribute("FeedbackTime")]
        public double FeedbackTime { get; set; }
        [DisplayInputFieldAttribute("ITITime")]
        public double ITITime { get; set; }
        [DisplayInputFieldAttribute("StimDisplayTime")]
        public double StimDisplayTime { get; set; }
        /// <summary>
        /// UsingRemedial and PracticeErrorsForRemedial are stored alongside EnableRemedial as
        /// separate values. The error count attribute gives 4.
        /// </summary>
        [DisplayInputFieldAttribute("UsingRemedial")]
        public bool UsingRemedial { get; set; }
        [DisplayInputFieldAttribute("PracticeErrorsForRemedial")]
        public int PracticeErrorsForRemedial { get; set; }
        public override string DisplayStageTypeText { get { return "EFMat Flanker Task"; } }
        public override string DisplayText { get { return StageLabel; } }
        public override string DisplayName { get { return StageLabel; } }
        /// <summary>
        /// Builds a new list on each call, pairing each enum value cast to int with its label:
        /// Silhouettes shows as "Shapes" and DogCat as "Cats and Dogs". The same list is written
        /// again in the rule switch class, so a new stimulus type has to be added in both places.
        /// </summary>
        public static List<ValueNamePair> GetStimType()
        {
            return new List<ValueNamePair>
            {
                new ValueNamePair((int)EFMatCongruency.EFMatCongruencyDatasetItem.StimType.Silhouettes, "Shapes"),
                new ValueNamePair((int)EFMatCongruency.EFMatCongruencyDatasetItem.StimType.DogCat, "Cats and Dogs")
            };
        }
    }
    
    // Settings for the rule switch stage, with color, shape and mixed phases. It also holds
    // per-block assessment set counts, remedial thresholds, timings, and a choice of which
    // single-rule assessment comes first.
    [PropertyChoiceTitle("EFMat Rule Switch Task", "EFMatRuleSwitchTask", ChoiceRenderingModifier.None)]
    [PropertyChoiceInfo("EFMat Rule Switch Task")]
    [StringFieldDisplay("StageLabel", "Stage Label", "EFMat Rule Switch Task")]
    [BoolDisplay("TaskOnly", "Task Only", false)]
    [BoolDisplay("EnableColorTutorial", "Enable Color Tutorial", true)]
    [BoolDisplay("EnableColorPractice", "Enable Color Practice", true)]
    [BoolDisplay("EnableColorRemedial", "Enable Color Remedial", true)]
    [BoolDisplay("EnableColorAssessment", "Enable Color Assessment", true)]
    [BoolDisplay("EnableShapeTutorial", "Enable Non-Target Tutorial", true)]
    [BoolDisplay("EnableShapePractice", "Enable Non-Target Practice", true)]
    [BoolDisplay("EnableShapeRemedial", "Enable Non-Target Remedial", true)]
    [BoolDisplay("EnableShapeAssessment", "Enable Non-Target Assessment", true)]
    [BoolDisplay("EnableMixedTutorial", displayName: "EnableMixedTutorial", true)]
    [BoolDisplay("EnableMixedPractice", displayName: "EnableMixedPractice", true)]
    [BoolDisplay("EnableMixedRemedial", displayName: "EnableMixedRemedial", true)]
    [EnumDropdownDisplay("StimType", "Stim Type", 0, "GetStimType")]
    [BoolDisplay("UsingRemedial", "Using Remedial", true)]
    [IntFieldDisplay("SinglePracticeErrorsForRemedial", "Num Single Practice Errors For Remedial", 1)]
    [IntFieldDisplay("MixedPracticeErrorsForRemedial", "Num Mixed Practice Errors For Remedial", 2)]
    [DoubleFieldDisplay("ResponseTimeoutTime", "Time to Respond", 15, double.MinValue, units: "s")]
    [IntFieldDisplay("MixedAssessmentSets", "Mixed Assessment Sets (8)", 8, 0, 50)]
    [IntFieldDisplay("ShapeAssessmentSets", "Shape Assessment Sets (4)", 5, 0, 50)]
    [IntFieldDisplay("ColorAssessmentSets", "Color Assessment Sets (4)", 5, 0, 50)]
    [EnumDropdownDisplay("FirstAssessment", "First Assessment", 0, "GetFirstType")]
    [DoubleFieldDisplay("ResponseTime", "Time to Respond", 15, 0, units: "s")]
    [DoubleFieldDisplay("FeedbackTime", "Feedback Time", 1.5, 0, units: "s")]
    [DoubleFieldDisplay("PreTaskTime", "Pre Task Time", 0.5, 0, units: "s")]
    [DoubleFieldDisplay("ITITime", "ITI Time", 0.5, 0, units: "s")]
    [DoubleFieldDisplay("StimDisplayTime", "Stim Display Time", 1.0, 0, units: "s")]
    public class EFMatRuleSwitchTaskStageInfo : GeneralBatteryStageInfo
    {
        [DisplayInputFieldAttribute("TaskOnly")]
        public bool TaskOnly { get; set; }
        [DisplayInputFieldAttribute("EnableColorTutorial")]
        public bool EnableColorTutorial { get; set; }
        [DisplayInputFieldAttribute("EnableColorPractice")]
        public bool EnableColorPractice { get; set; }
        [DisplayInputFieldAttribute("EnableColorRemedial")]
        public bool EnableColorRemedial { get; set; }
        [DisplayInputFieldAttribute("EnableColorAssessment")]
        public bool EnableColorAssessment { get; set; }
        [DisplayInputFieldAttribute("EnableShapeTutorial")]
        public bool EnableShapeTutorial { get; set; }
        [DisplayInputFieldAttribute("EnableShapePractice")]
        public bool EnableShapePractice { get; set; }
        [DisplayInputFieldAttribute("EnableShapeRemedial")]
        public bool EnableShapeRemedial { get; set; }
        [DisplayInputFieldAttribute("EnableShapeAssessment")]
        public bool EnableShapeAssessment { get; set; }
        [DisplayInputFieldAttribute("EnableMixedTutorial")]
        public bool EnableMixedTutorial { get; set; }
        [DisplayInputFieldAttribute("EnableMixedPractice")]
        public bool EnableMixedPractice { get; set; }
        [DisplayInputFieldAttribute("EnableMixedRemedial")]
        public bool EnableMixedRemedial { get; set; }
        // Uses the same nested StimType enum as the flanker stage, with its own copy of the option
        // list.
        [DisplayInputFieldAttribute("StimType")]
        public EFMatCongruency.EFMatCongruencyDatasetItem.StimType StimType { get; set; }
        // Chooses between the shape and color assessments through the pairs built in GetFirstType.
        [DisplayInputFieldAttribute("FirstAssessment")]
        public EFMatCongruency.EFMatCongruencyDatasetItem.FirstAssessment FirstAssessment { get; set; }
        // Assessment set counts for the mixed, color and shape blocks. The mixed attribute gives 8
        // and the color and shape attributes give 5 each, with 0 and 50 following in all three.
        [DisplayInputFieldAttribute("MixedAssessmentSets")]
        public int MixedAssessmentSets { get; set; }
        [DisplayInputFieldAttribute("ColorAssessmentSets")]
        public int ColorAssessmentSets { get; set; }
        [DisplayInputFieldAttribute("ShapeAssessmentSets")]
        public int ShapeAssessmentSets { get; set; }
        [DisplayInputFieldAttribute("ResponseTime")]
        public double ResponseTime { get; set; }
        [DisplayInputFieldAttribute("FeedbackTime")]
        public double FeedbackTime { get; set; }
        [DisplayInputFieldAttribute("PreTaskTime")]
        public double PreTaskTime { get; set; }
        [DisplayInputFieldAttribute("ITITime")]
        public double ITITime { get; set; }
        [DisplayInputFieldAttribute("StimDisplayTime")]
        public double StimDisplayTime { get; set; }
        [DisplayInputFieldAttribute("UsingRemedial")]
        public bool UsingRemedial { get; set; }
        // Remedial thresholds differ by block type: 1 for single-rule practice and 2 for mixed
        // practice, as given in their attributes.
        [DisplayInputFieldAttribute("SinglePracticeErrorsForRemedial")]
        public int SinglePracticeErrorsForRemedial { get; set; }
        [DisplayInputFieldAttribute("MixedPracticeErrorsForRemedial")]
        public int MixedPracticeErrorsForRemedial { get; set; }
        // Overrides the base validity check so that every combination of values counts as valid.
        // No field of this stage is checked here.
        public override bool CurrentValuesValid()
        {
            return true;
        }
        // Same pairs as the flanker GetStimType: Silhouettes as "Shapes", DogCat as "Cats and
        // Dogs".
        public static List<ValueNamePair> GetStimType()
        {
            return new List<ValueNamePair>
            {
                new ValueNamePair((int)EFMatCongruency.EFMatCongruencyDatasetItem.StimType.Silhouettes, "Shapes"),
                new ValueNamePair((int)EFMatCongruency.EFMatCongruencyDatasetItem.StimType.DogCat, "Cats and Dogs")
            };
        }
        // Silhouette shows as "Shapes" and Color as "Colors". The values are the FirstAssessment
        // enum members cast to int, so renumbering that enum changes which label an int value maps
        // to.
        public static List<ValueNamePair> GetFirstType()
        {
            return new List<ValueNamePair>
            {
                new ValueNamePair((int)EFMatCongruency.EFMatCongruencyDatasetItem.FirstAssessment.Silhouette, "Shapes"),
                new ValueNamePair((int)EFMatCongruency.EFMatCongruencyDatasetItem.FirstAssessment.Color, "Colors")
            };
        }
        // Follows the same display pattern as the other stages: fixed type text, with the label
        // serving as both text and name.
        public override string DisplayStageTypeText { get { return "EFMat Rule Switch Task"; } }
        public override string DisplayText { get { return StageLabel; } }
        public override string DisplayName { get { return StageLabel; } }
    }
    
    // Settings for the Corsi stage. Besides timing, remedial and phase flags, it holds two
    // interface-typed choices, the difficulty algorithm and the sequence source. These are picked
    // from listed concrete types rather than from keyed fields.
    [PropertyChoiceTitle("EFMat Corsi Task", "EFMatCorsiTask", ChoiceRenderingModifier.None)]
    [PropertyChoiceInfo("EFMat Corsi Task")]
    [StringFieldDisplay("StageLabel", "Stage Label", "EFMat Corsi Task")]
    [BoolDisplay("TaskOnly", "Task Only", false)]
    [BoolDisplay("EnableTutorial", displayName: "EnableTutorial", true)]
    [BoolDisplay("EnablePractice", displayName: "EnablePractice", true)]
    [BoolDisplay("EnableRemedial", displayName: "EnableRemedial", true)]
    [BoolDisplay("IsComplex", "Is Complex", false)]
    [BoolDisplay("UsingRemedial", "Using Remedial", true)]
    [IntFieldDisplay("PracticeErrorsForRemedial", "Num Practice Errors For Remedial", 1)]
    [DoubleFieldDisplay("ResponseTimeoutTime", "Time to Respond", 15, double.MinValue, units: "s")]
    [BoolDisplay("RefreshResponseTimeOnInput", displayName: "Refresh Response Time On Input", true)]
    [DoubleFieldDisplay("WaitAboveTime", "Wait Above Time", 1, 0, units: "s")]
    [DoubleFieldDisplay("ITIDelay", "ITI Delay", 1, 0, units: "s")]
    [DoubleFieldDisplay("SelectionTime", "Selection Time", 10, 0, units: "s")]
    [DoubleFieldDisplay("BetweenCueDelay", "Between Cue Delay", 0.5, 0, units: "s")]
    [DoubleFieldDisplay("DemoStartDelay", "Demo Start Delay", 1, 0, units: "s")]
    [DoubleFieldDisplay("EndDemoDelay", "End Demo Delay", 1, 0, units: "s")]
    [DoubleFieldDisplay("FeedbackDuration", "Feedback Duration", 1.5, 0, units: "s")]
    [DoubleFieldDisplay("DistractorTimeLimit", "Distractor Time Limit", 5, 0, units: "s")]
    [DoubleFieldDisplay("DefaultInstructionsTime", "DefaultInstructionsTime", 5, 0, units: "s")]
    [DoubleFieldDisplay("LongInstructionsBonusTime", "Long Instructions Bonus Time", 5, 0, units: "s")]
    public class EFMatCorsiTaskStageInfo : GeneralBatteryStageInfo
    {
        // Declared before the properties here, but these overrides return the same kind of values
        // as in the other stages.
        public override string DisplayStageTypeText { get { return "EFMat Corsi Task"; } }
        public override string DisplayText { get { return StageLabel; } }
        public override string DisplayName { get { return StageLabel; } }
        [DisplayInputFieldAttribute("TaskOnly")]
        public bool TaskOnly { get; set; }
        [DisplayInputFieldAttribute("EnableTutorial")]
        public bool EnableTutorial { get; set; }
        [DisplayInputFieldAttribute("EnablePractice")]
        public bool EnablePractice { get; set; }
        [DisplayInputFieldAttribute("EnableRemedial")]
        public bool EnableRemedial { get; set; }
        // AppendSelection lists the concrete types offered for this interface property:
        // CorsiLivesAlgorithm, CorsiStandardAlgorithm and CorsiFixedAlgorithm. A new algorithm
        // type has to be added to this list to be offered. The property has no
        // DisplayInputFieldAttribute, so it is not bound to a class-level key.
        [AppendSelection(typeof(CorsiLivesAlgorithm), typeof(CorsiStandardAlgorithm), typeof(CorsiFixedAlgorithm))]
        public IAdaptiveDifficultyAlgorithm Algorithm { get; set; }
        // A plain flag whose attribute gives false.
        [DisplayInputFieldAttribute("IsComplex")]
        public bool IsComplex { get; set; }
        // The sequence source is picked the same way, from DefaultSequences or CustomSequences.
        [AppendSelection(typeof(DefaultSequences), typeof(CustomSequences))]
        public ISequencesType Sequence { get; set; }
        // Timing values in seconds. The attributes give 1 s for WaitAboveTime, ITIDelay,
        // DemoStartDelay and EndDemoDelay, 10 s for SelectionTime and 0.5 s between cues.
        [DisplayInputFieldAttribute("WaitAboveTime")]
        public double WaitAboveTime { get; set; }
        [DisplayInputFieldAttribute("ITIDelay")]
        public double ITIDelay { get; set; }
        [DisplayInputFieldAttribute("SelectionTime")]
        public double SelectionTime { get; set; }
        [DisplayInputFieldAttribute("DemoStartDelay")]
        public double DemoStartDelay { get; set; }
        [DisplayInputFieldAttribute("BetweenCueDelay")]
        public double BetweenCueDelay { get; set; }
        [DisplayInputFieldAttribute("EndDemoDelay")]
        public double EndDemoDelay { get; set; }
        [DisplayInputFieldAttribute("FeedbackDuration")]
        public double FeedbackDuration { get; set; }
        [DisplayInputFieldAttribute("DistractorTimeLimit")]
        public double DistractorTimeLimit { get; set; }
        [DisplayInputFieldAttribute("DefaultInstructionsTime")]
        public double DefaultInstructionsTime { get; set; }
        [DisplayInputFieldAttribute("LongInstructionsBonusTime")]
        public double LongInstructionsBonusTime { get; set; }
        // The remedial error threshold attribute gives 1 here, against 4 in the flanker stage.
        [DisplayInputFieldAttribute("UsingRemedial")]
        public bool UsingRemedial { get; set; }
        [DisplayInputFieldAttribute("PracticeErrorsForRemedial")]
        public int PracticeErrorsForRemedial { get; set; }
    }

    /// <summary>
    /// Lives-based difficulty option offered in the Corsi algorithm selection. It declares no
    /// properties of its own, so the keyed fields in these attributes can only bind to members it
    /// inherits from LivesDifficultyAlgorithm. MinimumDifficulty is given 2 and MaximumDifficulty
    /// 10, both followed by 2 and 10.
    /// </summary>
    [IntFieldDisplay("NumLives", "Num Lives", 2, 1)]
    [IntFieldDisplay("MinimumDifficulty", "Minimum Level", 2, 2, 10)]
    [IntFieldDisplay("MaximumDifficulty", "Maximum Level", 10, 2, 10)]
    [IntFieldDisplay("MinimumCorrectToAdvance", "Minimum Correct To Advance", 1, 1)]
    [IntFieldDisplay("NumConsecutiveIncorrectToLoseLife", "Consecutive Incorrect To Step Down", 2, 1)]
    [IntFieldDisplay("MinCorrectAtMaxDifficultyToStop", "Min Correct At Max Level", 2, 1)]
    class CorsiLivesAlgorithm : LivesDifficultyAlgorithm {
        /// <summary>
        /// An explicit public parameterless constructor, so the type can be created without
        /// arguments.
        /// </summary>
        public CorsiLivesAlgorithm() { }
    }
    #endregion
}
