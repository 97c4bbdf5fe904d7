/*
 * Describes a configurable Simple Stimulus Response battery stage using attributes from
 * RALNOFEN.Parameters. Class-level attributes declare named fields with labels, defaults and
 * bounds, and each property below names one of those fields through DisplayInputField. Three
 * selectable groups (trial order, asset order and adaptive difficulty) are offered through
 * AppendSelection lists of nested subclasses. Each subclass adds no code, only field attributes
 * for the settings it inherits. The display-text overrides return a fixed type label and the stage
 * label.
 */
using RALNOFEN.Parameters;
using System;
using Algorithm.IndexSelector;
using Algorithm.AdaptiveDifficultyAlgorithm;
using UnityEngine;

namespace SimpleStimulusResponse.PART
{ 
    /// <summary>
    /// The choice is titled "Simple Stimulus Response Task" with the key
    /// "SimpleStimulusResponseTask" and no rendering modifier.
    /// </summary>
    [PropertyChoiceTitle("Simple Stimulus Response Task", "SimpleStimulusResponseTask", ChoiceRenderingModifier.None)]
    [PropertyChoiceInfo("Simple Stimulus Response Task")]
    [StringFieldDisplay("StageLabel", "Stage Label", "Simple Stimulus Response Task")]
    [DoubleFieldDisplay("Volume", "Volume", defaultValue: 80, minimumValue: 0.00, maximumValue: double.MaxValue, valueUnits: "db")]
    [IntFieldDisplay("UseLayout", "Use Layout", defaultValue: 0, minimumValue: 0, maximumValue: 2147483647)]
    [BoolDisplay("CanTrialTimeout", "Can Trial Timeout", true)]
    [DoubleFieldDisplay("TimeToRepsond", "Time To Respond", 15, 0, double.MaxValue, "")]
    [DoubleFieldDisplay("PracticeFeedbackTime", "Practice Feedback Time", 3, 0, double.MaxValue, "")]
    [DoubleFieldDisplay("AssessmentFeedbackTime", "Assessment Feedback Time", 3, 0, double.MaxValue, "")]
    [DoubleFieldDisplay("CueTime", "Cue Time", 1, 0, double.MaxValue, "")]
    [StringFieldDisplay("TaskDataURL", "Task Data URL", "")]
    [StringFieldDisplay("VersionToUse", "Version To Use", "A")]
    [BoolDisplay("UsePracticeSet", "Use Practice Set", true)]
    [BoolDisplay("UseFeedback", "Use Feedback", true)]
    public class SimpleStimulusResponseTaskStageInfo : Stimuli.GeneralBatteryStageInfo
    {
        public override string DisplayStageTypeText
        {
            get { return "Simple Stimulus Response Task"; }
        }
        /// <summary>
        /// DisplayText and DisplayName both return StageLabel, whose field is declared above with
        /// the default "Simple Stimulus Response Task".
        /// </summary>
        public override string DisplayText
        {
            get { return StageLabel; }
        }
        public override string DisplayName
        {
            get { return this.StageLabel; }
        }

        [DisplayInputField("TaskDataURL")]
        public string TaskDataURL { get; set; }

        [DisplayInputField("VersionToUse")]
        public string VersionToUse { get; set; }

        [DisplayInputField("UsePracticeSet")]
        public bool UsePracticeSet { get; set; }

        [DisplayInputField("UseFeedback")]
        public bool UseFeedback { get; set; }

        [DisplayInputField("UseLayout")]
        public int LayoutToUse { get; set; }

        /// <summary>
        /// Offers three trial-order choices: in order, reverse and random. Whichever is picked is
        /// stored as the IIndexSelector.
        /// </summary>
        [PropertyGroupTitle("Trial Index Selector", "")]
        [AppendSelection(
            typeof(SimpleStimulusResponseTrialInOrder),
            typeof(SimpleStimulusResponseTrialReverseOrder),
            typeof(SimpleStimulusResponseTrialRandomOrder)
        )]
        public Algorithm.IndexSelector.IIndexSelector TrialIndexSelector { get; set; }

        /// <summary>
        /// Each of these subclasses exposes the inherited NumRepeats as a field, with default 0 and
        /// a range from 0 to int.MaxValue (2147483647).
        /// </summary>
        [IntFieldDisplay("NumRepeats", "Number of Repeats", 0, 0, 2147483647, "")]
        class SimpleStimulusResponseTrialInOrder : InOrderIndexSelector
        {
        }
        [IntFieldDisplay("NumRepeats", "Number of Repeats", 0, 0, 2147483647, "")]
        class SimpleStimulusResponseTrialReverseOrder : ReverseOrderIndexSelector
        {
        }
        [IntFieldDisplay("NumRepeats", "Number of Repeats", 0, 0, 2147483647, "")]
        class SimpleStimulusResponseTrialRandomOrder : RandomOrderIndexSelector
        {
        }


        /// <summary>
        /// The asset-order group mirrors the trial-order group: three orders, each with a
        /// NumRepeats field defaulting to 0.
        /// </summary>
        [PropertyGroupTitle("AssetObject Index Selector", "")]
        [AppendSelection(
            typeof(SimpleStimulusResponseAssetInOrder),
            typeof(SimpleStimulusResponseAssetReverseOrder),
            typeof(SimpleStimulusResponseAssetRandomOrder)
        )]
        public Algorithm.IndexSelector.IIndexSelector AssetIndexSelector { get; set; }

        [IntFieldDisplay("NumRepeats", "Number of Repeats", 0, 0, 2147483647, "")]
        class SimpleStimulusResponseAssetInOrder : InOrderIndexSelector
        {
        }
        [IntFieldDisplay("NumRepeats", "Number of Repeats", 0, 0, 2147483647, "")]
        class SimpleStimulusResponseAssetReverseOrder : ReverseOrderIndexSelector
        {
        }
        [IntFieldDisplay("NumRepeats", "Number of Repeats", 0, 0, 2147483647, "")]
        class SimpleStimulusResponseAssetRandomOrder : RandomOrderIndexSelector
        {
        }


        /// <summary>
        /// Offers six difficulty choices: none, lives, standard, simple staircase, block accuracy
        /// and fixed trials.
        /// </summary>
        [PropertyGroupTitle("Adaptive Difficulty Algorithm", "")]
        [AppendSelection(
            typeof(SimpleStimulusResponseNoAdaptiveDifficultyAlgorithm),
            typeof(SimpleStimulusResponseLivesAlgorithm),
            typeof(SimpleStimulusResponseStandardAlgorithm),
            typeof(SimpleStimulusRespopnseSimpleStaircaseAlgorithm),
            typeof(SimpleStimulusRespopnseBlockAccuracyAlgorithm),
            typeof(SimpleStimulusResponseFixedAlgorithm)
        )]
        public Algorithm.AdaptiveDifficultyAlgorithm.IAdaptiveDifficultyAlgorithm AdaptiveDifficultyAlgorithm { get; set; }
    
        /// <summary>
        /// With this choice the difficulty is fixed at 1, the threshold is 0, and IsDone never
        /// becomes true, so this algorithm never finishes the stage on its own.
        /// </summary>
        [PropertyChoiceTitle("No Adaptive Difficulty", "", ChoiceRenderingModifier.None)]
        class SimpleStimulusResponseNoAdaptiveDifficultyAlgorithm : AdaptiveDifficultyAlgorithmBase
        {
            public override int Difficulty
            {
                get { return 1; }
            }

            public override bool IsDone
            {
                get { return false; }
            }

            public override double Threshold
            {
                get { return 0; }
            }

            public override void Initialize() { }

            /// <summary>
            /// The result is ignored, and every submission returns true without changing any state.
            /// </summary>
            public override bool SubmitTrialResult(IAdaptiveDifficultyAlgorithm.TrialResult result)
            {
                return true;
            }
        }

        /// <summary>
        /// The lives defaults are 2 lives, levels 1 to 4, 1 correct to advance, 2 consecutive
        /// incorrect to step down, and 2 correct at the top level to stop.
        /// </summary>
        [IntFieldDisplay("NumLives", "Num Lives", 2, 1, Int32.MaxValue)]
        [IntFieldDisplay("MinimumDifficulty", "Minimum Level", 1, 1, Int32.MaxValue)]
        [IntFieldDisplay("MaximumDifficulty", "Maximum Level", 4, 1, Int32.MaxValue)]
        [IntFieldDisplay("MinimumCorrectToAdvance", "Minimum Correct To Advance", 1, 1, Int32.MaxValue)]
        [IntFieldDisplay("NumConsecutiveIncorrectToLoseLife", "Consecutive Incorrect To Step Down", 2, 1, int.MaxValue)]
        [IntFieldDisplay("MinCorrectAtMaxDifficultyToStop", "Min Correct At Max Level", 2, 1, int.MaxValue)]
        class SimpleStimulusResponseLivesAlgorithm : LivesDifficultyAlgorithm
        {
        }

        /// <summary>
        /// The standard progression defaults to starting at level 1 with a maximum of 4, 2 trials
        /// per level, 1 correct to advance, and short-circuiting off.
        /// </summary>
        [IntFieldDisplay("StartingDifficulty", "Starting Level", 1, 1, Int32.MaxValue)]
        [IntFieldDisplay("MaximumDifficulty", "Maximum Level", 4, 1, Int32.MaxValue)]
        [IntFieldDisplay("TrialsPerLevel", "Trials Per Level", 2, 1, Int32.MaxValue)]
        [IntFieldDisplay("MinimumCorrectToAdvance", "Minimum Correct to Advance", 1, 1, Int32.MaxValue)]
        [IntFieldDisplay("AlwaysAdvancedToDifficulty", "Always Advance To Level", 1, 2, Int32.MaxValue)]
        [BoolDisplay("ShortCircuiting", "Short Circuiting", false)]
        public class SimpleStimulusResponseStandardAlgorithm : StandardDifficultyProgressionAlgorithm { }

        /// <summary>
        /// The staircase defaults to starting at 1 within levels 1 to 10, with 3 hits and a step of
        /// 2 for progressing, and 2 errors and a step of 1 for regressing.
        /// </summary>
        [IntFieldDisplay("StartingDifficulty", "Starting Level", 1, 1, Int32.MaxValue)]
        [IntFieldDisplay("MinimumDifficulty", "Minimum Level", 1, 1, Int32.MaxValue)]
        [IntFieldDisplay("MaximumDifficulty", "Maximum Level", 10, 1, Int32.MaxValue)]

        [IntFieldDisplay("NumHitsToProgress", "Num Hits to Progress", 3, 1, Int32.MaxValue)]
        [IntFieldDisplay("NumErrorsToRegress", "Num Errors to Regress", 2, 1, Int32.MaxValue)]
        [IntFieldDisplay("ProgressionStepSize", "Progression Step Size", 2, 1, Int32.MaxValue)]
        [IntFieldDisplay("RegressionStepSize", "Regression Step Size", 1, 1, Int32.MaxValue)]
        public class SimpleStimulusRespopnseSimpleStaircaseAlgorithm : SimpleStaircaseDifficultyAlgorithm { }

        /// <summary>
        /// Block accuracy defaults to blocks of 5 trials, 3 correct to advance, levels up to 10,
        /// and short-circuiting off.
        /// </summary>
        [IntFieldDisplay("StartingDifficulty", "Starting Level", 1, 1, Int32.MaxValue)]
        [IntFieldDisplay("MaximumDifficulty", "Maximum Level", 10, 1, Int32.MaxValue)]
        [IntFieldDisplay("TrialsPerBlock", "Trials Per Block", 5, 1, int.MaxValue)]
        [IntFieldDisplay("MinimumCorrectToAdvance", "Minimum Correct To Advance", 3, 1, int.MaxValue)]
        [BoolDisplay("ShortCircuiting", "Short Circuiting", false)]
        public class SimpleStimulusRespopnseBlockAccuracyAlgorithm : BlockAccuracyAlgorithm { }

        /// <summary>
        /// The default Trials string lists eight comma-separated values, two each of 1 to 4.
        /// </summary>
        [StringFieldDisplay("Trials", "Trials", "1, 1, 2, 2, 3, 3, 4, 4")]
        class SimpleStimulusResponseFixedAlgorithm : FixedTrialsDifficultyAlgorithm { }

        [DisplayInputField("Volume")]
        public double Volume { get; set; }

        /// <summary>
        /// When timeouts are enabled (the default), TimeToRepsond below holds the response limit,
        /// which defaults to 15.
        /// </summary>
        [DisplayInputField("CanTrialTimeout")]
        public bool CanTrialTimeout { get;  set; }

        [DisplayInputField("TimeToRepsond")]
        public double TimeToRepsond { get;  set; }

        [DisplayInputField("PracticeFeedbackTime")]
        public double PracticeFeedbackTime { get;  set; }

        [DisplayInputField("AssessmentFeedbackTime")]
        public double AssessmentFeedbackTime { get;  set; }

        /// <summary>
        /// CueTime defaults to 1 and, like the other timing fields, may be any non-negative value.
        /// </summary>
        [DisplayInputField("CueTime")]
        public double CueTime { get;  set; }
    }
}
