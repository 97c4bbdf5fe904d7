/*
 * Defines the battery stages that point at an assessment, along with choices that exist only in
 * the editor. LocalAssessmentStageInfo and VisualizationStageInfo embed an AssessmentInfo and make
 * themselves its parent when built from one. SharedAssessmentStageInfo stores only a name and
 * resolves it through AssessmentSerialization on each request. The last three classes show fixed
 * text and hold no fields.
 */
using System.Collections.Generic;
using System.Linq;
using RALNOFEN.Parameters;
using Serialization;

namespace Stimuli
{
    // Runs an assessment kept in the battery itself
    [PropertyChoiceTitle("Assessment", "LocalAssessment")]
    [PropertyChoiceInfo("Runs an assessment kept in this battery.")]
    public class LocalAssessmentStageInfo : BatteryStageInfo
    {
        public AssessmentInfo AssessmentInfo { get; set; }

        public override string DisplayStageTypeText => "Assessment";
        /// <summary>
        /// Because of the null-conditional, a stage with no assessment set gives a null summary and
        /// name rather than throwing.
        /// </summary>
        public override string DisplayText => AssessmentInfo?.Name;
        public override string DisplayName => AssessmentInfo?.Name;

        public LocalAssessmentStageInfo()
        {
        }

        public LocalAssessmentStageInfo(AssessmentInfo assessmentInfo)
        {
            // A null argument is stored as it is, and the ?. below then skips the parent link.
            AssessmentInfo = assessmentInfo;
            assessmentInfo?.SetParent(this);
        }
    }

    // Runs a shared assessment, kept in its own file, by name
    [PropertyChoiceTitle("Shared Assessment", "SharedAssessment")]
    [PropertyChoiceInfo("Runs a shared assessment.")]
    [StringDropdownDisplay("AssessmentName", "Assessment", nameof(GetAssessmentsList))]
    public class SharedAssessmentStageInfo : BatteryStageInfo
    {
        /// <summary>
        /// Only the name is saved, so the stage resolves whatever the shared file holds when it is
        /// asked. The dropdown offers the names from GetAssessmentsList, bound through nameof.
        /// </summary>
        [DisplayInputField("AssessmentName")]
        public string AssessmentName { get; set; }

        public override string DisplayStageTypeText => "Shared Assessment";
        public override string DisplayText => AssessmentName;
        public override string DisplayName => AssessmentName;

        /// <summary>
        /// Looks the assessment up by name on every call and keeps no copy in the stage; what an
        /// unknown or empty name returns is up to AssessmentSerialization.
        /// </summary>
        public AssessmentInfo GetAssessment()
        {
            return AssessmentSerialization.GetAssessment(AssessmentName);
        }

        public static List<string> GetAssessmentsList()
        {
            // Copies the names into a new list for the dropdown.
            return AssessmentSerialization.GetAssessmentNames().ToList();
        }
    }

    // Shows how an assessment's stimuli would be presented (VisualizationPanelUI)
    [PropertyChoiceTitle("Visualization", "Visualization")]
    public class VisualizationStageInfo : BatteryStageInfo
    {
        public AssessmentInfo AssessmentInfo { get; set; }

        public override string DisplayStageTypeText => "Visualization";
        public override string DisplayText => AssessmentInfo?.Name;
        public override string DisplayName => AssessmentInfo?.Name;

        public VisualizationStageInfo()
        {
        }

        public VisualizationStageInfo(AssessmentInfo assessmentInfo)
        {
            AssessmentInfo = assessmentInfo;
            // Sets the same parent link as the local assessment stage.
            assessmentInfo?.SetParent(this);
        }
    }

    // The choices of the battery editor's "new stage" list that open another editor (absent from this program)
    [PropertyChoiceTitle("New Assessment", "NewAssessment")]
    public class NewAssessmentStageInfo : BatteryStageInfo
    {
        /// <summary>
        /// The text is constant because these choices carry no data to summarize.
        /// </summary>
        public override string DisplayStageTypeText => "New Assessment";
        public override string DisplayText => "New Assessment";
        public override string DisplayName => "New Assessment";
    }

    [PropertyChoiceTitle("Add Shared Assessment", "AddSharedAssessment")]
    public class AddSharedAssessmentStageInfo : BatteryStageInfo
    {
        public override string DisplayStageTypeText => "Add Shared Assessment";
        public override string DisplayText => "Add Shared Assessment";
        public override string DisplayName => "Add Shared Assessment";
    }

    [PropertyChoiceTitle("Clone Battery Stage", "CloneBatteryStage")]
    public class CloneBatteryStageInfo : BatteryStageInfo
    {
        public override string DisplayStageTypeText => "Clone Battery Stage";
        public override string DisplayText => "Clone Battery Stage";
        public override string DisplayName => "Clone Battery Stage";
    }
}
