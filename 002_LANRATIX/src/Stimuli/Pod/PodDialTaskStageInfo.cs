/*
 * Configures a dial task stage and acts as the single control source that drives linked parameters
 * from the dial's step. Settings reach the task through IDialTaskParameters, with the inter-trial
 * time converted from milliseconds. Controlled parameters are registered and moved to the initial
 * step, stepped together by SetStepValue, finalized with the stored output step value when the
 * script context is populated, and dropped by CleanupLinks. The same response collection algorithm
 * is returned to the task, the base stage and the collection interface.
 */
using System;
using System.Collections.Generic;
using RALNOFEN.Parameters;
using RALNOFEN.Parameters.Algorithms;
using RALNOFEN.Parameters.Algorithms.FixedCollection;
using RALNOFEN.Parameters.Exceptions;
using Stimuli.Dial;
using RALNOFEN.Scripting;

namespace Stimuli.Pod
{
    [PropertyChoiceTitle("Pod Dial Task", "PodDialTask", StandardChoiceRendering)]
    [PropertyChoiceInfo("Pod version of the Dial Task")]
    [StringFieldDisplay(nameof(StageLabel), "Stage Label", "Pod Dial Task")]
    [StringFieldDisplay(nameof(TitleText), "Title", "")]
    [StringFieldDisplay(nameof(IncreaseText), "Step Up Label", "")]
    [StringFieldDisplay(nameof(DecreaseText), "Step Down Label", "")]
    [EnumDropdownDisplay(nameof(DialType), "Dial Type", (int)DialType.Knob, nameof(GetDialType))]
    [EnumDropdownDisplay(nameof(AdjustmentType), "Adjustment Type", (int)AdjustmentType.Frequency, nameof(GetAdjustmentType))]
    [BoolDisplay(nameof(MaskBounds), "Mask Bounds", false)]
    
    [IntFieldDisplay(nameof(StepRange), "Step Range", 10, 1, 10000, "steps")]
    [DoubleFieldDisplay(nameof(RotationsPerStep), "Rotations Per Step", 0.05, 0.000125, 1d, "")]
    [DoubleFieldDisplay(nameof(InterTrialDuration), "InterTrial Duration", 500f, 0f, 100000f, "ms")]
    [IntFieldDisplay("LowEnd", "Lowest Value", 0, 0, 10000, "")]
    [IntFieldDisplay("HighEnd", "Highest Value", 0, 0, 10000, "")]
    [IntFieldDisplay(nameof(Constant), "Constant Value", 0, 0, 10000, "")]
    public class PodDialTaskStageInfo : PodStageInfo, ITaskConfiguration, IDialTaskParameters, IResponseCollectionTask, IControlSource
    {
        [DisplayInputField(nameof(TitleText))] public string TitleText { get; set; }
        [DisplayInputField(nameof(IncreaseText))] public string IncreaseText { get; set; }
        [DisplayInputField(nameof(DecreaseText))] public string DecreaseText { get; set; }
        [DisplayInputField(nameof(DialType))] public DialType DialType { get; set; }
        [DisplayInputField(nameof(AdjustmentType))] public AdjustmentType AdjustmentType { get; set; }
        [DisplayInputField(nameof(MaskBounds))] public bool MaskBounds { get; set; }
        [DisplayInputField(nameof(InterTrialDuration))] public double InterTrialDuration { get; set; }
        [AppendSelection(typeof(FixedInterStimulusDuration), typeof(RovingInterStimulusDuration))] public IInterStimulusDuration InterStimulusDuration { get; set; }
        [DisplayInputField(nameof(StepRange))] public int StepRange { get; set; }
        [DisplayInputFieldKey(nameof(StepRange))] public string StepRangeKey { get; set; }
        [DisplayInputField(nameof(RotationsPerStep))] public double RotationsPerStep { get; set; }
        [DisplayInputFieldKey(nameof(RotationsPerStep))] public string RotationsPerStepKey { get; set; }
        [DisplayInputField("LowEnd")] public int Minimum { get; set; }
        [DisplayInputField("HighEnd")] public int Maximum { get; set; }
        [DisplayInputField(nameof(Constant))] public int Constant { get; set; }
        [AppendSelection(typeof(FixedStepValue), typeof(RovingStepValue))] public IStepValue InitialStepValue { get; set; }
        /// <summary>
        /// The choices are fixed, expanding or scripted collection, and all three GetAlgorithm
        /// methods return this same instance.
        /// </summary>
        [AppendSelection(typeof(FixedCollectionAlgorithm), typeof(ExpandingCollectionAlgorithm), typeof(ScriptedCollectionAlgorithm))] public IResponseCollectionAlgorithm Algorithm { get; set; }

        TaskType ITaskConfiguration.GetTaskType()
        {
            return TaskType.DialTask;
        }

        IAlgorithm ITaskConfiguration.GetAlgorithm()
        {
            return Algorithm;
        }

        string IDialTaskParameters.TitleText => TitleText;
        string IDialTaskParameters.IncreaseText => IncreaseText;
        string IDialTaskParameters.DecreaseText => DecreaseText;
        bool IDialTaskParameters.MaskBounds => MaskBounds;
        /// <summary>
        /// Converts milliseconds to seconds, so the default 500 becomes 0.5.
        /// </summary>
        double IDialTaskParameters.InterTrialDuration => 0.001 * InterTrialDuration;
        /// <summary>
        /// This and InitialStepValue call their selected objects on every read; nothing is cached
        /// here.
        /// </summary>
        double IDialTaskParameters.InterStimulusDuration => InterStimulusDuration.GetDuration();
        double IDialTaskParameters.RotationsPerStep => RotationsPerStep;
        int IDialTaskParameters.StepRange => StepRange;
        int IDialTaskParameters.InitialStepValue => InitialStepValue.GetStepValue();

        public override string DisplayStageTypeText => "Pod Dial Task";
        public override string DisplayText => StageLabel;
        public override string DisplayName => StageLabel;


        public PodDialTaskStageInfo()
        {
            
        }

        /// <summary>
        /// Clone and ConstructFromJson use this constructor to rebuild a stage from its serialized
        /// form.
        /// </summary>
        public PodDialTaskStageInfo(LightJson.JsonObject data)
        {
            Deserialize(data);
        }


        /// <summary>
        /// Stepping is all or nothing: every controlled parameter is checked with CouldStepTo
        /// before any StepTo call. With StepRange 10, steps 0 to 9 can proceed, and step 10 returns
        /// Finished without touching any parameter.
        /// </summary>
        StepStatus IDialTaskParameters.SetStepValue(int stepNumber)
        {
            if (stepNumber >= StepRange)
                return StepStatus.Finished;

            var allCanStep = true;
            foreach (var controlled in controlledParameters)
            {
                allCanStep &= controlled.CouldStepTo(stepNumber);
            }

            // A single parameter that cannot reach the step ends the run, so none are left partly
            // moved.
            if (!allCanStep)
                return StepStatus.Finished;
            
            // Statuses are combined with bitwise OR starting from Success, so any flag returned by
            // a parameter is carried into the result.
            var overallStatus = StepStatus.Success;
            foreach (var controlled in controlledParameters)
            {
                overallStatus |= controlled.StepTo(stepNumber);
            }
            return overallStatus;
        }

        /// <summary>
        /// The value is held until PopulateScriptContext; if it is never set, it stays at the
        /// field's default of 0.
        /// </summary>
        void IResponseCollectionTask.SetOutputStepValue(double stepValue)
        {
            outputStepValue = stepValue;
        }
        
        

        /// <summary>
        /// Copies by serializing and then deserializing, so only what Serialize writes carries
        /// over.
        /// </summary>
        public PodDialTaskStageInfo Clone()
        {
            return new PodDialTaskStageInfo(Serialize());
        }

        IResponseCollectionAlgorithm IResponseCollectionTask.GetAlgorithm()
        {
            return Algorithm;
        }

        public override IAlgorithm GetAlgorithm()
        {
            return Algorithm;
        }

        #region Construction

        /// <summary>
        /// Lets the base class build instances of this exact type from JSON.
        /// </summary>
        protected override ControlledStageInfo ConstructFromJson(LightJson.JsonObject serialized)
        {
            return new PodDialTaskStageInfo(serialized);
        }

        #endregion

        #region List Building

        public static List<ValueNamePair> GetDialType()
        {
            return new List<ValueNamePair>
            {
                new ValueNamePair((int) DialType.Knob, "Knob"),
                new ValueNamePair((int) DialType.Lines, "Lines"),
                new ValueNamePair((int) DialType.Blank, "Blank")
            };
        }

        public static List<ValueNamePair> GetAdjustmentType()
        {
            return new List<ValueNamePair>
            {
                new ValueNamePair( (int)AdjustmentType.Frequency, "Frequency"),
                new ValueNamePair( (int)AdjustmentType.Volume, "Volume")
            };
        }

        #endregion

        #region IControlSource

        /// <summary>
        /// There is exactly one source, so 0 is the only valid index below.
        /// </summary>
        int IControlSource.GetSourceCount()
        {
            return 1;
        }

        string IControlSource.GetSourcePathDisplayName(int index)
        {
            if (index != 0)
                throw new ParameterizedCompositionException($"Unexpected Source index: {index}", this.GetGroupPath());
            return "Dial Parameter";
        }

        /// <summary>
        /// Each template is stored and immediately stepped to the initial step value. The set skips
        /// duplicates, yet StepTo still runs again for a repeated template.
        /// </summary>
        void IControlSource.RegisterControlledParameters(IEnumerable<ControlledParameterTemplate> controlledTemplates)
        {
            foreach (var controlledParameter in controlledTemplates)
            {
                controlledParameters.Add(controlledParameter);
                controlledParameter.StepTo(InitialStepValue.GetStepValue());
            }
        }

        /// <summary>
        /// Without this, links from an earlier registration would stay in the set and be stepped
        /// again.
        /// </summary>
        void IControlSource.CleanupLinks()
        {
            controlledParameters.Clear();
        }

        /// <summary>
        /// Each parameter is finalized with the stored output step value before it writes its
        /// outputs into the script context.
        /// </summary>
        void IControlSource.PopulateScriptContext(GlobalRuntimeContext scriptContext)
        {
            foreach (var controlledParameter in controlledParameters)
            {
                controlledParameter.FinalizeParameters(outputStepValue);
                controlledParameter.PopulateScriptContextOutputs(scriptContext);
            }
        }

        /// <summary>
        /// HashSet iteration order is not guaranteed, so parameters are not visited in registration
        /// order.
        /// </summary>
        private readonly HashSet<ControlledParameterTemplate> controlledParameters = new HashSet<ControlledParameterTemplate>();
        private double outputStepValue;
        #endregion
    }
}
