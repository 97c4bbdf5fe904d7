/*
 * Holds the editable settings of the Pod custom selection stage and presents them to the task
 * through ICustomSelectionTask and ITaskConfiguration. Timing fields are entered in milliseconds
 * and converted to seconds on the way out, while button and instruction text pass through
 * unchanged. The task reports back through SubmitAverageResponse, which fills the AverageResponse
 * output field. The stage can be rebuilt from JSON through the JsonObject constructor, which both
 * Clone and ConstructFromJson use.
 */
using RALNOFEN.Parameters;
using RALNOFEN.Parameters.Algorithms;
using RALNOFEN.Parameters.Algorithms.FixedCollection;
using LightJson;

namespace Stimuli.Pod
{
    [PropertyChoiceTitle("Pod Custom Selection Task", "PodCustomSelectionTask", ChoiceRenderingModifier.Default)]
    [PropertyChoiceInfo("Pod version of the Custom Selection Task")]
    [StringFieldDisplay("StageLabel", "Stage Label", "Pod Custom Selection Task")]
    [StringFieldDisplay("Instructions", "Instructions", "")]
    [StringFieldDisplay("Button1Text", "Button 1 Text", "")]
    [StringFieldDisplay("Button2Text", "Button 2 Text", "")]
    [StringFieldDisplay("Button3Text", "Button 3 Text", "")]
    [StringFieldDisplay("Button4Text", "Button 4 Text", "")]
    [StringFieldDisplay("Response", "Response", "")]
    [DoubleFieldDisplay("InterTrialDuration", "InterTrial Duration", 500f, 0, 100000, "ms")]
    [DoubleFieldDisplay("InterStimulusDelay", "InterStimulus Delay", 250f, 0, 100000, "ms")]
    [StringFieldDisplay("AverageResponse", "Average Response", "")]
    public class PodCustomSelectionStageInfo : PodStageInfo, ITaskConfiguration, ICustomSelectionTask
    {
        [DisplayInputField("Instructions")]
        public string InstructionsText { get; set; }
        [DisplayInputField("Button1Text")]
        public string Button1Text { get; set; }
        [DisplayInputField("Button2Text")]
        public string Button2Text { get; set; }
        [DisplayInputField("Button3Text")]
        public string Button3Text { get; set; }
        [DisplayInputField("Button4Text")]
        public string Button4Text { get; set; }
        [DisplayInputField("InterTrialDuration")]
        public double InterTrialDuration { get; set; }
        [DisplayInputField("InterStimulusDelay")]
        public double InterStimulusDelay { get; set; }
        /// <summary>
        /// AverageResponseKey is the editor-facing key for the output and AverageResponse holds its
        /// value; both are tied to the same "AverageResponse" attribute name.
        /// </summary>
        [DisplayOutputFieldKey("AverageResponse")]
        public string AverageResponseKey { get; set; }
        [OutputField("AverageResponse")]
        public double AverageResponse { get; set; }
        /// <summary>
        /// The same Algorithm instance is returned by the base-class override and by both interface
        /// GetAlgorithm methods.
        /// </summary>
        [OverrideDefaultOrdering(20)]
        [AppendSelection(new[] {
            typeof(FixedCollectionAlgorithm),
            typeof(ExpandingCollectionAlgorithm),
            typeof(ScriptedCollectionAlgorithm)
        })]
        public IResponseCollectionAlgorithm Algorithm { get; set; }

        /// <summary>
        /// Display text and name both come from StageLabel, whose editor default is the task title.
        /// </summary>
        public override string DisplayText => StageLabel;
        public override string DisplayName => StageLabel;
        public override string DisplayStageTypeText => "Pod Custom Selection Task";

        public PodCustomSelectionStageInfo() : base()
        {
        }
        /// <summary>
        /// Builds the stage entirely from serialized data through Deserialize.
        /// </summary>
        public PodCustomSelectionStageInfo(JsonObject data)
        {
            Deserialize(data);
        }
        /// <summary>
        /// Copies by serializing and rebuilding, so only state written by Serialize carries over to
        /// the clone.
        /// </summary>
        public PodCustomSelectionStageInfo Clone()
        {
            return new PodCustomSelectionStageInfo(Serialize());
        }

        /// <summary>
        /// Lets the base class rebuild this concrete type from JSON through the same constructor.
        /// </summary>
        protected override ControlledStageInfo ConstructFromJson(JsonObject serialized)
        {
            return new PodCustomSelectionStageInfo(serialized);
        }

        public override IAlgorithm GetAlgorithm()
        {
            return Algorithm;
        }

        TaskType ITaskConfiguration.GetTaskType()
        {
            return TaskType.CustomSelection;
        }
        IAlgorithm ITaskConfiguration.GetAlgorithm()
        {
            return Algorithm;
        }
        /// <summary>
        /// Converts milliseconds to seconds: the default 500 ms intertrial duration reads as 0.5
        /// and the 250 ms delay as 0.25.
        /// </summary>
        double ICustomSelectionTask.InterTrialDuration => 0.001 * InterTrialDuration;
        double ICustomSelectionTask.InterStimulusDelay => 0.001 * InterStimulusDelay;
        string ICustomSelectionTask.InstructionsText => InstructionsText;
        string ICustomSelectionTask.Button1Text => Button1Text;
        string ICustomSelectionTask.Button2Text => Button2Text;
        string ICustomSelectionTask.Button3Text => Button3Text;
        string ICustomSelectionTask.Button4Text => Button4Text;
        /// <summary>
        /// Stores the task's result in the output field that AverageResponseKey exposes.
        /// </summary>
        void ICustomSelectionTask.SubmitAverageResponse(double responseValue)
        {
            AverageResponse = responseValue;
        }
        IResponseCollectionAlgorithm ICustomSelectionTask.GetAlgorithm()
        {
            return Algorithm;
        }
    }
}
