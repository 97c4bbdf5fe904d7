using System;
using System.Collections.Generic;
using System.Threading.Tasks;

using RALNOFEN.Study.Battery;
using RALNOFEN.Study;
using RALNOFEN.IO;
using RALNOFEN.Parameters;

using UnityEngine;

namespace Stimuli
{
    //
    // Summary:
    //     Stores save data for the Cancellation Task.
    [PropertyChoiceTitle("EFMat Cancellation Task", "EFMatCancellationTask")]
    [PropertyChoiceInfo("EFMat Cancellation Task")]
    [StringFieldDisplay("StageLabel", "Stage Label", "EFMat Cancellation Task")]
    [BoolDisplay("TaskOnly", "Task Only", false)]
    [BoolDisplay("EnableDogTutorial", "Enable Dog Tutorial", true)]
    [BoolDisplay("EnableDogPractice", "Enable Dog Practice", true)]
    [BoolDisplay("EnableDogRemedial", "Enable Dog Remedial", true)]
    [BoolDisplay("EnableDogAssessment", "Enable Dog Assessment", true)]
    [BoolDisplay("EnableCatTutorial", "Enable Cat Tutorial", true)]
    [BoolDisplay("EnableCatPractice", "Enable Cat Practice", true)]
    [BoolDisplay("EnableCatRemedial", "Enable Cat Remedial", true)]
    [BoolDisplay("EnableCatAssessment", "Enable Cat Assessment", true)]
    [BoolDisplay("EnableMixedTutorial", "Enable Mixed Tutorial", true)]
    [BoolDisplay("EnableMixedPractice", "Enable Mixed Practice", true)]
    [BoolDisplay("EnableMixedRemedial", "Enable Mixed Remedial", true)]
    [BoolDisplay("EnableMixedAssessment", "Enable Mixed Aseessment", true)]
    [BoolDisplay("EnableInstructions", "Enable Instructions", true)]
    [BoolDisplay("ShowScore", "Show Score", true)]
    [IntFieldDisplay("SingleBlockLength", "Single Block Length", 70, int.MinValue, int.MaxValue, "s")]
    [IntFieldDisplay("MixedBlockLength", "Mixed Block Length", 210, int.MinValue, int.MaxValue, "s")]
    [IntFieldDisplay("PracticeBlockAmount", "Practice Block Amount", 3)]
    [IntFieldDisplay("SingleBlockAmount", "Single Block Amount", 10)]
    [IntFieldDisplay("MixedBlockAmount", "Mixed Block Amount", 30)]
    [IntFieldDisplay("NumOfSetsPerBlock", "Num of Sets Per Block", 10)]
    [BoolDisplay("UsingRemedial", "Using Remedial", true)]
    [IntFieldDisplay("PracticeErrorsForRemedial", "Num Practice Errors For Remedial", 2)]
    [EnumDropdownDisplay("StimSet", "Stim Set", (int) EFMatCancellation.EFMatCancellationTaskConfig.StimSetType.DogsAndCats, "GetStimSet")]
    [DoubleFieldDisplay("TimePerRow", "Time Per Row", 6, double.MinValue, double.MaxValue, "s")]
    [DoubleFieldDisplay("ITITime", "Time Between Rows", 1, double.MinValue, double.MaxValue, "s")]
    [StringFieldDisplay("CancellationHits", "Cancellation Hits Output", "")]
    [StringFieldDisplay("CancellationMisses", "Cancellation Misses Output", "")]
    [StringFieldDisplay("CancellationFalseAlarms", "Cancellation False Alarms Output", "")]
    [StringFieldDisplay("CancellationCorrectRejections", "Cancellation Correct Rejections Output", "")]
    [StringFieldDisplay("TotalHitAccuracy", "Total Hit Accuracy Output", "")]
    [StringFieldDisplay("ConcentrationPerformance", "Concentration Performance Output", "")]
    [StringFieldDisplay("TotalPerformance", "Total Performance Output", "")]
    [StringFieldDisplay("TotalPerfectRows", "Total Perfect Rows Output", "")]

    [StringFieldDisplay("StageLabel", "Stage Label", "Cancellation Task")]
    public class EFMatCancellationTaskStageInfo : GeneralBatteryStageInfo
    {


        [DisplayInputField("TaskOnly")]
        public bool TaskOnly { get; set; }

         [DisplayInputField("EnableDogTutorial")]
        public bool EnableDogTutorial { get; set; }
        [DisplayInputField("EnableDogPractice")]
        public bool EnableDogPractice { get; set; }
        [DisplayInputField("EnableDogRemedial")]
        public bool EnableDogRemedial { get; set; }
        [DisplayInputField("EnableDogAssessment")]
        public bool EnableDogAssessment { get; set; }

        [DisplayInputField("EnableCatTutorial")]
        public bool EnableCatTutorial { get; set; }
        [DisplayInputField("EnableCatPractice")]
        public bool EnableCatPractice { get; set; }
        [DisplayInputField("EnableCatRemedial")]
        public bool EnableCatRemedial { get; set; }
        [DisplayInputField("EnableCatAssessment")]
        public bool EnableCatAssessment { get; set; }

         [DisplayInputField("EnableMixedTutorial")]
        public bool EnableMixedTutorial { get; set; }
        [DisplayInputField("EnableMixedPractice")]
        public bool EnableMixedPractice { get; set; }
        [DisplayInputField("EnableMixedRemedial")]
        public bool EnableMixedRemedial { get; set; }
        [DisplayInputField("EnableMixedAssessment")]
        public bool EnableMixedAssessment { get; set; }


        // The key "StimSet" links this property to the EnumDropdownDisplay, whose options come
        // from GetStimSet.
        [DisplayInputField("StimSet")]
        public EFMatCancellation.EFMatCancellationTaskConfig.StimSetType StimSet { get; set; }

        // Whether to show instructions or skip them.
        [DisplayInputField("EnableInstructions")]
        public bool EnableInstructions { get; set; }

        // Whether to show the score or not
        [DisplayInputField("ShowScore")]
        public bool ShowScore { get; set; }

        // How long a single block is (in seconds).
        [DisplayInputField("SingleBlockLength")]
        public int SingleBlockLength { get; set; }
        // How long a mixed block is (in seconds).
        [DisplayInputField("MixedBlockLength")]
        public int MixedBlockLength { get; set; }


        [DisplayInputField("PracticeBlockAmount")]
        public int PracticeBlockAmount { get; set; }
        // Defaults to 2 here, while the Magnitude and Stroop stages default to 1.
        [DisplayInputField("PracticeErrorsForRemedial")]
        public int PracticeErrorsForRemedial { get; set; }

        [DisplayInputField("SingleBlockAmount")]
        public int SingleBlockAmount { get; set; }

        // The defaults scale together: 30 mixed blocks is three times the 10 single blocks, just
        // as the 210 s MixedBlockLength is three times the 70 s SingleBlockLength.
        [DisplayInputField("MixedBlockAmount")]
        public int MixedBlockAmount { get; set; }

        // With the default TimePerRow of 6 s and ITITime of 1 s, each row takes 7 s. A 70 s single
        // block then holds 70 / 7 = 10 rows, which equals this default of 10.
        [DisplayInputField("NumOfSetsPerBlock")]
        public int NumOfSetsPerBlock { get; set; }

        // How long to show each row before advancing to the next (in seconds).
        [DisplayInputField("TimePerRow")]
        public double TimePerRow { get; set; }
        // How long between the rows (in seconds).
        [DisplayInputField("ITITime")]
        public double ITITime { get; set; }

        // Each output is linked by one string key across three places: OutputField,
        // DisplayOutputFieldKey and the class-level StringFieldDisplay. A rename must change all
        // three together.
        [OutputField("CancellationHits")]
        public int CancellationHits { get; set; }
        // Holds the key string for the matching output. This and the other *Key properties are
        // string-typed and have no default beyond what the display attribute supplies, which is an
        // empty string.
        [DisplayOutputFieldKey("CancellationHits")]
        public string CancellationHitsKey { get; set; }

        [OutputField("CancellationMisses")]
        public int CancellationMisses { get; set; }
        [DisplayOutputFieldKey("CancellationMisses")]
        public string CancellationMissesKey { get; set; }

        [OutputField("CancellationFalseAlarms")]
        public int CancellationFalseAlarms { get; set; }
        [DisplayOutputFieldKey("CancellationFalseAlarms")]
        public string CancellationFalseAlarmsKey { get; set; }

        [OutputField("CancellationCorrectRejections")]
        public int CancellationCorrectRejections { get; set; }
        [DisplayOutputFieldKey("CancellationCorrectRejections")]
        public string CancellationCorrectRejectionsKey { get; set; }

        // Stored as float, unlike the double scores below. NotifyStats takes a float for this
        // value to match.
        [OutputField("TotalHitAccuracy")]
        public float TotalHitAccuracy { get; set; }
        [DisplayOutputFieldKey("TotalHitAccuracy")]
        public string TotalHitAccuracyKey { get; set; }

        [OutputField("ConcentrationPerformance")]
        public double ConcentrationPerformance { get; set; }
        [DisplayOutputFieldKey("ConcentrationPerformance")]
        public string ConcentrationPerformanceKey { get; set; }

        [OutputField("TotalPerformance")]
        public double TotalPerformance { get; set; }
        [DisplayOutputFieldKey("TotalPerformance")]
        public string TotalPerformanceKey { get; set; }


        // Stored as double even though it counts rows, because NotifyStats passes it in as a
        // double.
        [OutputField("TotalPerfectRows")]
        public double TotalPerfectRows { get; set; }
        [DisplayOutputFieldKey("TotalPerfectRows")]
        public string TotalPerfectRowsKey { get; set; }

        // Both DisplayText and DisplayName show the stage label instead of a fixed string, so two
        // stages of this type differ in display only by their labels.
        public override string DisplayText
        {
            get
            {
                return StageLabel;
            }
        }
        public override string DisplayName
        {
            get
            {
                return StageLabel;
            }
        }
        // This literal matches the first PropertyChoiceTitle argument. Change both together so the
        // type text and the choice title stay the same.
        public override string DisplayStageTypeText
        {
            get
            {
                return "EFMat Cancellation Task";
            }
        }
        // EnumDropdownDisplay finds this method by the string "GetStimSet", so renaming it breaks
        // the dropdown. DogsAndCats is the only entry, and it is also the attribute's default, so
        // the default always appears in the list.
        public static List<ValueNamePair> GetStimSet()
        {
            List<ValueNamePair> items = new List<ValueNamePair>();
            items.Add(new ValueNamePair((int) EFMatCancellation.EFMatCancellationTaskConfig.StimSetType.DogsAndCats, "Dogs and Cats"));
            return items;
        }

        // Overwrites all eight outputs on each call rather than adding to them. A second call
        // replaces the first call's counts. The argument order must match the parameter list
        // exactly, because several neighbouring parameters share a type (four ints, then three
        // doubles).
        public void NotifyStats(int hitCount, int missCount, int falseAlarmCount, int correctRejectionsCount, float totalHitAccuracy, double concentrationPerformance, double totalPerformance, double totalPerfectRows)
        {
            CancellationHits = hitCount;
            CancellationMisses = missCount;
            CancellationFalseAlarms = falseAlarmCount;
            CancellationCorrectRejections = correctRejectionsCount;
            TotalHitAccuracy = totalHitAccuracy;
            ConcentrationPerformance = concentrationPerformance;
            TotalPerformance = totalPerformance;
            TotalPerfectRows = totalPerfectRows;
        }
    }

    /// <summary>
    /// Uses the same PropertyChoiceTitle, PropertyChoiceInfo and DisplayStageTypeText text as
    /// EFMatCongruencyTaskStageInfo. Only the second PropertyChoiceTitle argument and the class
    /// itself tell the two apart, so keep that key distinct when renaming either one.
    /// </summary>
    [PropertyChoiceTitle("EFMat Congruency Task",
            "EFMatComparisonTask")]
    [PropertyChoiceInfo("EFMat Congruency Task")]
    [StringFieldDisplay("StageLabel", "Stage Label", "EFMat Congruency Task")]

    public class EFMatComparisonTaskStageInfo : GeneralBatteryStageInfo
    {

        public override string DisplayStageTypeText
        {
            get
            {
                return "EFMat Congruency Task";
            }
        }
        public override string DisplayText
        {
            get
            {
                return StageLabel;
            }
        }
        public override string DisplayName
        {
            get
            {
                return StageLabel;
            }
        }

    }



    /// <summary>
    /// Two DoubleFieldDisplay limits here are open at both ends: HighlightTime and FeedbackTime
    /// accept any double. Only ResponseTime has a floor of 0.
    /// </summary>
    [PropertyChoiceTitle("EFMat Magnitude Task",
            "EFMatMagnitudeTask")]
    [PropertyChoiceInfo("EFMat Magnitude Task")]
    [StringFieldDisplay("StageLabel", "Stage Label", "EFMat Magnitude Task")]
    [BoolDisplay("TaskOnly", "Task Only", false)]
    [BoolDisplay("EnableTutorial", "EnableTutorial", true)]
    [BoolDisplay("EnablePractice", "EnablePractice", true)]
    [BoolDisplay("EnableRemedial", "EnableRemedial", true)]

    [EnumDropdownDisplay("NumberType", "Number Type", (int) EFMatComparison.EFMatComparisonDatasetItem.NumberSetLabel.Default, "GetNumberType")]

    [BoolDisplay("UseSubmitButton", "Use Submit Button", true)]
    [BoolDisplay("UsingRemedial", "Using Remedial", true)]

    [IntFieldDisplay("PracticeErrorsForRemedial", "Num Practice Errors For Remedial", 1)]

    [DoubleFieldDisplay("HighlightTime", "Highlight Time", 0.5, double.MinValue, double.MaxValue, "s")]
    [DoubleFieldDisplay("FeedbackTime", "Feedback Time", 1.5, double.MinValue, double.MaxValue, "s")]
    [DoubleFieldDisplay("ResponseTime", "Time to Respond", 15, 0, double.MaxValue, "s")]
    public class EFMatMagnitudeTaskStageInfo : GeneralBatteryStageInfo
    {
        public override string DisplayStageTypeText
        {
            get
            {
                return "EFMat Magnitude Task";
            }
        }
        public override string DisplayText
        {
            get
            {
                return StageLabel;
            }
        }
        public override string DisplayName
        {
            get
            {
                return StageLabel;
            }
        }

        [DisplayInputField("TaskOnly")]
        public bool TaskOnly { get; set; }

        [DisplayInputField("EnableTutorial")]
        public bool EnableTutorial { get; set; }
        [DisplayInputField("EnablePractice")]
        public bool EnablePractice { get; set; }
        [DisplayInputField("EnableRemedial")]
        public bool EnableRemedial { get; set; }

        /// <summary>
        /// Holds one of the NumberSetLabel values listed in GetNumberType. The attribute defaults
        /// it to Default.
        /// </summary>
        [DisplayInputField("NumberType")]
        public EFMatComparison.EFMatComparisonDatasetItem.NumberSetLabel NumberType { get; set; }

        /// <summary>
        /// The attribute range runs from double.MinValue to double.MaxValue, with a default of 0.5
        /// s.
        /// </summary>
        [DisplayInputField("HighlightTime")]
        public double HighlightTime { get; set; }
        [DisplayInputField("FeedbackTime")]
        public double FeedbackTime { get; set; }
        [DisplayInputField("ResponseTime")]
        public double ResponseTime { get; set; }

        [DisplayInputField("UseSubmitButton")]
        public bool UseSubmitButton { get; set; }
        [DisplayInputField("UsingRemedial")]
        public bool UsingRemedial { get; set; }

        [DisplayInputField("PracticeErrorsForRemedial")]
        public int PracticeErrorsForRemedial { get; set; }

        /// <summary>
        /// EnumDropdownDisplay refers to this method by name as "GetNumberType". Each pair stores
        /// the enum cast to int, so the order of entries only affects display order, not the stored
        /// value.
        /// </summary>
        public static List<ValueNamePair> GetNumberType()
        {
            List<ValueNamePair> items = new List<ValueNamePair>();
            // Default is the attribute's default value and is shown as "Whole Numbers", so an
            // unset stage presents as whole numbers.
            items.Add(new ValueNamePair((int)EFMatComparison.EFMatComparisonDatasetItem.NumberSetLabel.Default, "Whole Numbers"));
            items.Add(new ValueNamePair((int)EFMatComparison.EFMatComparisonDatasetItem.NumberSetLabel.Fractions, "Fractions"));
            items.Add(new ValueNamePair((int)EFMatComparison.EFMatComparisonDatasetItem.NumberSetLabel.Fractions1, "Fractions1"));
            items.Add(new ValueNamePair((int)EFMatComparison.EFMatComparisonDatasetItem.NumberSetLabel.Fractions2, "Fractions2"));
            items.Add(new ValueNamePair((int)EFMatComparison.EFMatComparisonDatasetItem.NumberSetLabel.Fractions3, "Fractions3"));
            return items;
        }
    }

    /// <summary>
    /// Carries the same timing attributes and defaults as the Magnitude stage, plus
    /// NumTrialsPerCondition.
    /// </summary>
    [PropertyChoiceTitle("EFMat Numerical Stroop Task",
            "EFMatStroopTask")]
    [PropertyChoiceInfo("EFMat Numerical Stroop Task")]
    [StringFieldDisplay("StageLabel", "Stage Label", "EFMat Numerical Stroop Task")]
    [BoolDisplay("TaskOnly", "Task Only", false)]
    [BoolDisplay("EnableTutorial", "EnableTutorial", true)]
    [BoolDisplay("EnablePractice", "EnablePractice", true)]
    [BoolDisplay("EnableRemedial", "EnableRemedial", true)]

    [EnumDropdownDisplay("StimType", "Stim Type", (int) EFMatComparison.EFMatComparisonDatasetItem.StimType.Animals, "GetStimType")]

    [BoolDisplay("UseSubmitButton", "Use Submit Button", true)]
    [BoolDisplay("UsingRemedial", "Using Remedial", true)]

    [IntFieldDisplay("PracticeErrorsForRemedial", "Num Practice Errors For Remedial", 1)]

    [DoubleFieldDisplay("HighlightTime", "Highlight Time", 0.5, double.MinValue, double.MaxValue, "s")]
    [DoubleFieldDisplay("FeedbackTime", "Feedback Time", 1.5, double.MinValue, double.MaxValue, "s")]
    [DoubleFieldDisplay("ResponseTime", "Time to Respond", 15, 0, double.MaxValue, "s")]

    [IntFieldDisplay("NumTrialsPerCondition", "Number of Trials", 20, 1, int.MaxValue, "")]
    public class EFMatStroopTaskStageInfo : GeneralBatteryStageInfo
    {
        [DisplayInputField("TaskOnly")]
        public bool TaskOnly { get; set; }

        [DisplayInputField("EnableTutorial")]
        public bool EnableTutorial { get; set; }
        [DisplayInputField("EnablePractice")]
        public bool EnablePractice { get; set; }
        [DisplayInputField("EnableRemedial")]
        public bool EnableRemedial { get; set; }

        [DisplayInputField("StimType")]
        public EFMatComparison.EFMatComparisonDatasetItem.StimType StimType { get; set; }

        /// <summary>
        /// The key "NumTrialsPerCondition" ties this property to its IntFieldDisplay, not the
        /// property name. That attribute sets a default of 20 and a lower bound of 1, so one trial
        /// per condition is the smallest allowed setting.
        /// </summary>
        [DisplayInputField("NumTrialsPerCondition")]
        public int NumberOfTrialsPerCondition { get; set; }

        [DisplayInputField("HighlightTime")]
        public double HighlightTime { get; set; }
        [DisplayInputField("FeedbackTime")]
        public double FeedbackTime { get; set; }
        [DisplayInputField("ResponseTime")]
        public double ResponseTime { get; set; }

        [DisplayInputField("UseSubmitButton")]
        public bool UseSubmitButton { get; set; }
        [DisplayInputField("UsingRemedial")]
        public bool UsingRemedial { get; set; }

        [DisplayInputField("PracticeErrorsForRemedial")]
        public int PracticeErrorsForRemedial { get; set; }


        /// <summary>
        /// These are plain public fields with no DisplayInputField, unlike the configurable members
        /// above. They keep these initial values unless other code assigns them. Min 2 to Max 6
        /// spans 4, which is twice MinDiff.
        /// </summary>
        public int NumberOfStimulusSizes = 2;
        public int Min = 2;
        public int Max = 6;
        public int MinDiff = 2;

        public override string DisplayStageTypeText
        {
            get
            {
                return "EFMat Numerical Stroop Task";
            }
        }

        public override string DisplayText
        {
            get
            {
                return StageLabel;
            }
        }

        public override string DisplayName
        {
            get
            {
                return StageLabel;
            }
        }

        /// <summary>
        /// EnumDropdownDisplay refers to this method by name as "GetStimType". Animals is listed
        /// first and is also the attribute default.
        /// </summary>
        public static List<ValueNamePair> GetStimType()
        {
            List<ValueNamePair> items = new List<ValueNamePair>();
            items.Add(new ValueNamePair((int) EFMatComparison.EFMatComparisonDatasetItem.StimType.Animals, "Animals"));
            items.Add(new ValueNamePair((int) EFMatComparison.EFMatComparisonDatasetItem.StimType.Dots, "Dots"));
            items.Add(new ValueNamePair((int) EFMatComparison.EFMatComparisonDatasetItem.StimType.Numbers, "Numbers"));
            return items;
        }
    }

    /// <summary>
    /// Stores save data for the Magnitude Comparison Task.
    /// </summary>
    [PropertyChoiceTitle("Magnitude Comparison Task",
            "MagnitudeComparisonTask")]
    [PropertyChoiceInfo("Magnitude Comparison Task")]
    [StringFieldDisplay("StageLabel", "Stage Label", "Magnitude Comparison Task")]
    public class MagnitudeComparisonTaskStageInfo : GeneralBatteryStageInfo
    {

        public override string DisplayStageTypeText
        {
            get
            {
                return "Magnitude Comparison Task";
            }
        }
        public override string DisplayText
        {
            get
            {
                return StageLabel;
            }
        }
        public override string DisplayName
        {
            get
            {
                return StageLabel;
            }
        }
    }

    /// <summary>
    /// Stores save data for the Numerical Stroop Task.
    /// </summary>
    [PropertyChoiceTitle("Numerical Stroop Task",
            "NumericalStroopTask")]
    [PropertyChoiceInfo("Numerical Stroop Task")]
    [StringFieldDisplay("StageLabel", "Stage Label", "Numerical Stroop Task")]
    public class NumericalStroopTaskStageInfo : GeneralBatteryStageInfo
    {
        public override string DisplayStageTypeText
        {
            get
            {
                return "Numerical Stroop Task";
            }
        }

        public override string DisplayText
        {
            get
            {
                return StageLabel;
            }
        }

        public override string DisplayName
        {
            get
            {
                return StageLabel;
            }
        }
    }

    /// <summary>
    /// Shares its title text with EFMatComparisonTaskStageInfo. Only the key "EFMatCongruencyTask"
    /// separates the two.
    /// </summary>
    [PropertyChoiceTitle("EFMat Congruency Task",
            "EFMatCongruencyTask")]
    [PropertyChoiceInfo("EFMat Congruency Task")]
    [StringFieldDisplay("StageLabel", "Stage Label", "EFMat Congruency Task")]
    public class EFMatCongruencyTaskStageInfo : GeneralBatteryStageInfo
    {
        public override string DisplayStageTypeText
        {
            get
            {
                return "EFMat Congruency Task";
            }
        }
        public override string DisplayText
        {
            get
            {
                return StageLabel;
            }
        }
        public override string DisplayName
        {
            get
            {
                return StageLabel;
            }
        }
    }

    /// <summary>
    /// Stores save data for the Corsi Distractor Task.
    /// </summary>
    [PropertyChoiceTitle("EFMat Corsi Distractor Task",
            "EFMatCorsiDistractorTask")]
    [PropertyChoiceInfo("EFMat Corsi Distractor Task")]
    [StringFieldDisplay("StageLabel", "Stage Label", "EFMat Corsi Distractor Task")]
    [DoubleFieldDisplay("ResponseTime", "Time to Respond", 15, 0, double.MaxValue, "s")]
    [DoubleFieldDisplay("FeedbackTime", "Feedback Time", 1.5, 0, double.MaxValue, "s")]
    [DoubleFieldDisplay("PreTaskTime", "Pre Task Time", 0.5, 0, double.MaxValue, "s")]
    [DoubleFieldDisplay("ITITime", "ITI Time", 0.5, 0, double.MaxValue, "s")]
    [DoubleFieldDisplay("StimDisplayTime", "Stim Display Time", 1, 0, double.MaxValue, "s")]
    public class EFMatCorsiDistractorTaskStageInfo : GeneralBatteryStageInfo
    {
        /// <summary>
        /// All five Corsi time fields are bounded below by 0. Unlike the Magnitude and Stroop
        /// stages, FeedbackTime has that floor here too.
        /// </summary>
        [DisplayInputField("ResponseTime")]
        public double ResponseTime { get; set; }
        [DisplayInputField("FeedbackTime")]
        public double FeedbackTime { get; set; }
        [DisplayInputField("PreTaskTime")]
        public double PreTaskTime { get; set; }
        [DisplayInputField("ITITime")]
        public double ITITime { get; set; }
        [DisplayInputField("StimDisplayTime")]
        public double StimDisplayTime { get; set; }

        /// <summary>
        /// Always returns true, whatever the five time values hold. The only limits on them are the
        /// 0 lower bounds in the DoubleFieldDisplay attributes.
        /// </summary>
        public override bool CurrentValuesValid()
        {
            return true;
        }

        public override string DisplayStageTypeText
        {
            get
            {
                return "EFMat Corsi Distractor Task";
            }
        }
        public override string DisplayText
        {
            get
            {
                return StageLabel;
            }
        }
        public override string DisplayName
        {
            get
            {
                return StageLabel;
            }
        }
    }
}
