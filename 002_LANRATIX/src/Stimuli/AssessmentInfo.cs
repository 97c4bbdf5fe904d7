using System.Collections.Generic;
using System.Linq;
using LightJson;
using RALNOFEN.Audio;
using RALNOFEN.Parameters;
using RALNOFEN.Scripting;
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
        private ITaskConfiguration taskConfiguration;

        [DisplayInputField("Name")]
        public string Name { get; set; }

        [DisplayInputField("TaskType")]
        public TaskType TaskType { get; set; }

        public StimulusCollection StimulusCollection { get; set; }

        public TestingFeatures TestingFeatures { get; set; }

        // The configuration of the engine that runs the task: the stand-in made from the task type (stubs/Absent/Audio)
        public ITaskConfiguration TaskConfiguration =>
            taskConfiguration ?? (taskConfiguration = AudioTaskConfiguration.Create(TaskType));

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

        // The stimuli and the task hold no scripts and no state to prepare here: the engines that would are absent
        public void InitializeScripts(GlobalRuntimeContext scriptContext)
        {
        }

        public void InitializeAssessment()
        {
        }

        // One line per parameter that the algorithm controls; the stand-in algorithm controls none
        public IEnumerable<string> GetControlledParameterLines()
        {
            return Enumerable.Empty<string>();
        }

        public void Cleanup()
        {
            taskConfiguration = null;
        }
    }

    [PropertyGroupTitle("Stimuli")]
    public class StimulusCollection : CommonPropertyGroup
    {
        [PropertyGroupList("Stimuli", removable: true)]
        public List<StimulusBase> Stimuli { get; set; }

        public TransformCollection TransformCollection { get; set; }

        public StimulusCollectionRenderer ConstructSound()
        {
            return new StimulusCollectionRenderer();
        }
    }

    // A stimulus of a collection. Its kinds (tones, speech, files) and their sounds belong to the absent PART engine:
    // an item here keeps its title.
    [PropertyChoiceTitle("Stimulus", "Stimulus")]
    public class StimulusBase : CommonPropertyGroup
    {
        public string GetSelectionTitle()
        {
            return string.IsNullOrEmpty(ItemTitle) ? "Stimulus" : ItemTitle;
        }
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
