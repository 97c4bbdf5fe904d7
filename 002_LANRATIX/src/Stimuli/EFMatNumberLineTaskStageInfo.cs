/*
 * Stage configuration for the EFMat Number Line Task. The class attributes declare each editable
 * field with its label and default. Each property tagged DisplayInputField receives the field
 * whose key matches its argument. StageLabel itself is inherited rather than declared here. The
 * NumberType dropdown takes its choices from the static GetNumberType method, which the attribute
 * names by string.
 */
using System;
using System.Collections.Generic;
using RALNOFEN.Parameters;

namespace Stimuli
{
    /// <summary>
    /// Configuration for playing the EFMat Number Line Task.  The Number Line Task is given by Task Name "EFMatNumberLineTask"
    /// </summary>
    [PropertyChoiceTitle("EFMat Number Line Task", "EFMatNumberLineTask"), PropertyChoiceInfo("EFMat Number Line Task"),
     StringFieldDisplay("StageLabel", "Stage Label", "EFMat Number Line Task"),
     BoolDisplay("TaskOnly", "Task Only", false),
     BoolDisplay("EnableTutorial", "EnableTutorial", true),
     BoolDisplay("EnablePractice", "EnablePractice", true),
     BoolDisplay("EnableRemedial", "EnableRemedial", true),
     EnumDropdownDisplay("NumberType", "Number Type", (int)EFMatNumberLine.EFMatNumberLineDatasetItem.NumberSetLabel.WholeNumbers, "GetNumberType"),
     BoolDisplay("UseSubmitButton", "Use Submit Button", true),
     BoolDisplay("UsingRemedial", "Using Remedial", true),
     IntFieldDisplay("PracticeErrorsForRemedial", "Num Practice Errors For Remedial", 1),
     BoolDisplay("RefreshResponseTimeOnInput", "Refresh Response Time On Input", true),
     DoubleFieldDisplay("ResponseTimeoutTime", "Time to Respond", 15.0, unit: "s"),
    DoubleFieldDisplay("HighlightTime", "Highlight Time", 0.5, minimumValue: 0.0, unit: "s"),
     DoubleFieldDisplay("MarkDisplayTime", "Mark Display Time", 2.0, minimumValue: 0.0, unit: "s")
    ]
    public class EFMatNumberLineTaskStageInfo : GeneralBatteryStageInfo
    {
        /// <summary>
        /// Fixed stage-type text, while DisplayText and DisplayName both follow the user-editable
        /// StageLabel.
        /// </summary>
        public override string DisplayStageTypeText { get { return "EFMat Number Line Task"; } }
        public override string DisplayText { get { return StageLabel; } }
        public override string DisplayName { get { return StageLabel; } }


        [DisplayInputField("TaskOnly")]
        public bool TaskOnly { get; set; }

        [DisplayInputField("EnableTutorial")]
        public bool EnableTutorial { get; set; }
        [DisplayInputField("EnablePractice")]
        public bool EnablePractice { get; set; }
        [DisplayInputField("EnableRemedial")]
        public bool EnableRemedial { get; set; }

        /// <summary>
        /// Defaults to WholeNumbers, and only the five values that GetNumberType lists can be
        /// picked from the dropdown.
        /// </summary>
        [DisplayInputField("NumberType")]
        public EFMatNumberLine.EFMatNumberLineDatasetItem.NumberSetLabel NumberType { get; set; }

        [DisplayInputField("UseSubmitButton")]
        public bool UseSubmitButton { get; set; }

        /// <summary>
        /// In seconds, default 15; unlike the two durations below, its attribute sets no minimum.
        /// </summary>
        [DisplayInputField("ResponseTimeoutTime")]
        public double ResponseTimeoutTime { get; set; }

        /// <summary>
        /// In seconds, default 0.5, minimum 0.
        /// </summary>
        [DisplayInputField("HighlightTime")]
        public double HighlightTime { get; set; }

        /// <summary>
        /// In seconds, default 2.0, minimum 0.
        /// </summary>
        [DisplayInputField("MarkDisplayTime")]
        public double MarkDisplayTime { get; set; }

        [DisplayInputField("UsingRemedial")]
        public bool UsingRemedial { get; set; }
        /// <summary>
        /// Defaults to 1; its attribute declares no minimum or maximum.
        /// </summary>
        [DisplayInputField("PracticeErrorsForRemedial")]
        public int PracticeErrorsForRemedial { get; set; }

        /// <summary>
        /// Each entry casts a NumberSetLabel member to int for the stored value and pairs it with a
        /// display name. List order is the dropdown order, and any enum member left out here cannot
        /// be selected. The attribute refers to this method only by its name, GetNumberType.
        /// </summary>
        public static List<ValueNamePair> GetNumberType()
        {
            return new List<ValueNamePair> {
                new ValueNamePair((int)EFMatNumberLine.EFMatNumberLineDatasetItem.NumberSetLabel.WholeNumbers, "Whole Numbers"),
                new ValueNamePair((int)EFMatNumberLine.EFMatNumberLineDatasetItem.NumberSetLabel.Fractions, "Fractions"),
                new ValueNamePair((int)EFMatNumberLine.EFMatNumberLineDatasetItem.NumberSetLabel.Fractions1, "Fractions1"),
                new ValueNamePair((int)EFMatNumberLine.EFMatNumberLineDatasetItem.NumberSetLabel.Fractions2, "Fractions2"),
                new ValueNamePair((int)EFMatNumberLine.EFMatNumberLineDatasetItem.NumberSetLabel.Fractions3, "Fractions3")
            };
        }
    }
}
