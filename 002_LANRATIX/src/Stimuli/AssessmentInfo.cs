using System.Linq;
using LightJson;
using RALNOFEN.Parameters;
using Stimuli.Transforms;

namespace Stimuli
{
    // An audio assessment of the PART engine. That engine (stimuli, tasks, algorithms) is not part of this program:
    // an assessment here holds what the battery reads from it, and its task type picks the engine that would run it.
    [PropertyGroupTitle("Assessment")]
    [StringFieldDisplay("Name", "Name", "")]
    [EnumDropdownDisplay("TaskType", "Task Type", (int)TaskType._4I2C)]
    public class AssessmentInfo : CommonPropertyGroup
    {
        [DisplayInputField("Name")]
        public string Name { get; set; }

        [DisplayInputField("TaskType")]
        public TaskType TaskType { get; set; }

        public StimulusCollection StimulusCollection { get; set; }

        public TestingFeatures TestingFeatures { get; set; }

        public AssessmentInfo()
        {
        }

        public AssessmentInfo(JsonObject data)
        {
            Deserialize(data);
        }

        public AssessmentInfo Clone()
        {
            return new AssessmentInfo(Serialize());
        }

        public bool HasLevelRegulation()
        {
            return StimulusCollection?.TransformCollection?.Transforms?.OfType<LevelRegulatorTransform>().Any() ?? false;
        }

        // No stimulus of an assessment here names a downloadable module
        public bool GetHasRequiredModules()
        {
            return true;
        }
    }

    [PropertyGroupTitle("Stimuli")]
    public class StimulusCollection : CommonPropertyGroup
    {
        public TransformCollection TransformCollection { get; set; }
    }

    [PropertyGroupTitle("Testing Features")]
    [BoolDisplay("HideIncomingTransition", "Hide Incoming Transition", false)]
    public class TestingFeatures : CommonPropertyGroup
    {
        [DisplayInputField("HideIncomingTransition")]
        public bool HideIncomingTransition { get; set; }

        public bool GetHideIncomingTransition()
        {
            return HideIncomingTransition;
        }
    }
}
