/*
 * Defines the settings object for a Landolt C task and the interchangeable components it is built
 * from. LandoltCTask holds one selectable component for each timing and stimulus setting. The
 * concrete types allowed for each are listed in its AppendSelection attribute. It hands those
 * settings to the task runner through ILandoltCTask, whose members call the selected component
 * each time they are read. The colour, size and response-scheme classes here are some of those
 * components: fixed ones return a stored value, the randomized colour draws from Randomizer when
 * InitiatePhase is called, and controlled ones return GetValue from their base class. Static
 * choice-list methods supply the dropdown entries that the EnumDropdownDisplay attributes name by
 * string.
 */
using RALNOFEN.Parameters;
using RALNOFEN.Parameters.Algorithms;
using RALNOFEN.Parameters.Algorithms.FixedPresentation;
using RALNOFEN.Parameters.Algorithms.SimpleStaircase;
using RALNOFEN.Parameters.Algorithms.StagedStaircase;
using RALNOFEN.Parameters.Algorithms.Progressive;
using RALNOFEN.Parameters.Algorithms.ConstantStimulus;
using RALNOFEN.Parameters.Algorithms.AdaptiveScan;
using RALNOFEN.Parameters.Algorithms.Scripted;
using RALNOFEN.Parameters.Algorithms.BlockwiseStaircase;
using System.Collections.Generic;
using UnityEngine;

namespace Stimuli.PL.LandoltC
{
    /// <summary>
    /// Colour is encoded as a signed number: -1.0 for dark and 1.0 for light, the same encoding
    /// RandomizedStimulusColor returns.
    /// </summary>
    [PropertyChoiceTitle("Fixed", "", ChoiceRenderingModifier.Default)]
    [BoolDisplay("IsLight", "Light", true)]
    public class FixedStimulusColor : StimulusPropertyGroup, IStimulusColor
    {
        [DisplayInputField("IsLight")]
        public bool IsLight { get; set; }

        /// <summary>
        /// Explicit interface implementation, so GetColor is reachable only through an
        /// IStimulusColor reference, which is how LandoltCTask reads it.
        /// </summary>
        double IStimulusColor.GetColor()
        {
            if (!IsLight)
            {
                return -1.0;
            }
            return 1.0;
        }
    }

    [EnumDropdownDisplay("GenerationFrequency", "Generation Frequency", (int)GenerationPhase.Task, "GenFreq23")]
    public class RandomizedStimulusColor : RandomizingStimulusPropertyGroup, IStimulusColor
    {
        /// <summary>
        /// Current draw; it stays false, so GetColor gives -1.0, until InitiatePhase first picks a
        /// value.
        /// </summary>
        private bool isLight;
        [DisplayInputField("GenerationFrequency")]
        public GenerationPhase GenerationFrequency { get; set; }

        /// <summary>
        /// Decides whether to redraw the colour when a generation phase starts.
        /// </summary>
        public override void InitiatePhase(GenerationPhase phase)
        {
            switch (phase)
            {
                // MonitorTaskAndTrial redraws every time, whatever GenerationFrequency is set to.
                case GenerationPhase.MonitorTaskAndTrial:
                    isLight = Randomizer.NextDouble() <= 0.5;
                    break;
                case GenerationPhase.Task:
                    // Since phase is Task in this branch, the comparison only tests whether
                    // GenerationFrequency is Task; with any other setting the colour is kept.
                    if (phase != GenerationFrequency)
                    {
                        break;
                    }
                    // A draw at or below 0.5 picks light, otherwise dark.
                    isLight = Randomizer.NextDouble() <= 0.5;
                    break;
                // Trial and StimulusPresentation leave the current colour unchanged.
                case GenerationPhase.Trial:
                    break;
                case GenerationPhase.StimulusPresentation:
                    break;
                // Any other value is logged and ignored, so the previous colour stays.
                default:
                    Debug.LogError($"Unexpected GenerationPhase value: {phase}");
                    break;
            }
        }

        double IStimulusColor.GetColor()
        {
            if (!isLight)
            {
                return -1.0;
            }
            return 1.0;
        }
    }

    /// <summary>
    /// Size in degrees, held in SimpleValueStore's Value, with an editor default of 0.5 and an
    /// allowed range of 0 to 1000.
    /// </summary>
    [DoubleFieldDisplay("Value", "Size", 0.5f, 0, 1000, "degrees")]
    public class FixedStimulusSize : SimpleValueStore<double>, IStimulusSize
    {
        double IStimulusSize.GetStimulusSize()
        {
            return Value;
        }
    }

    /// <summary>
    /// Editor defaults are bounds of 0.25 to 0.75 degrees, a central value of 0.5, a roving radius
    /// of 0.25 and a radial factor of 2. The size read comes from DoubleValue in
    /// RandomizingDoubleProperty.
    /// </summary>
    [EnumDropdownDisplay("GenerationFrequency", "Generation Frequency", (int)GenerationPhase.Task, "GenFreq23")]
    [DoubleFieldDisplay("LowerBound", "Size Lower Bound", 0.25f, 0, 1000, "degrees")]
    [DoubleFieldDisplay("UpperBound", "Size Upper Bound", 0.75f, 0, 1000, "degrees")]
    [DoubleFieldDisplay("CentralValue", "Size Central Value", 0.5f, 0, 1000, "degrees")]
    [DoubleFieldDisplay("RovingRadius", "Size Roving Radius", 0.25f, 0, 6, "degrees")]
    [DoubleFieldDisplay("RovingRadialFactor", "Size Roving Radial Factor", 2.0f, 1, 100000, "")]
    public class RovingStimulusSize : RandomizingDoubleProperty, IStimulusSize
    {
        double IStimulusSize.GetStimulusSize()
        {
            return DoubleValue;
        }
    }
    
    /// <summary>
    /// Editor defaults are a base of 0.5 degrees, Min 0, Max 2 and a base step of 0.025 degrees.
    /// The size read is whatever GetValue from ControlledSimpleDoubleProperty returns.
    /// </summary>
    [DoubleFieldDisplay("BaseValue", "Base Size", 0.5f, 0, 1000, "degrees")]
    [DoubleFieldDisplay("ConvergenceValue", "Convergence Size", 0.0f, 0, 1000, "degrees")]
    [DoubleFieldDisplay("Min", "Minimum Size", 0.0f, 0, 1000, "degrees")]
    [DoubleFieldDisplay("Max", "Maximum Size", 2.0f, 0, 1000, "degrees")]
    [DoubleFieldDisplay("BaseMajorFactor", "Base Major Factor", 2.0f, 1, 100000, "")]
    [DoubleFieldDisplay("StepsToMajorFactor", "Steps To Major Factor", 10f, 1, 10000, "")]
    [DoubleFieldDisplay("BaseStepSize", "Base Step Size", 0.025, 0, 1000, "degrees")]
    public class ControlledStimulusSize : ControlledSimpleDoubleProperty, IStimulusSize
    {
        double IStimulusSize.GetStimulusSize()
        {
            return GetValue();
        }
    }

    /// <summary>
    /// Attribute defaults are Cross fixation, Landolt C response, stimulus visual feedback,
    /// counting auditory feedback and hidden response buttons. The last string argument of each
    /// dropdown names the static method below that lists its choices.
    /// </summary>
    [PropertyChoiceTitle("Landolt C Task", "LandoltCTask", ChoiceRenderingModifier.Default)]
    [EnumDropdownDisplay("FixationType", "Fixation Type", (int)FixationType.Cross, "FixationTypeChoices")]
    [EnumDropdownDisplay("ResponseType", "Response Type", (int)ResponseType.LandoltC, "ResponseTypeChoices")]
    [EnumDropdownDisplay("VisualFeedbackType", "Visual Feedback", (int)VisualFeedbackType.Stimulus, "VisualFeedbackTypeChoices")]
    [EnumDropdownDisplay("AuditoryFeedbackType", "Auditory Feedback", (int)AuditoryFeedbackType.Counting, "AuditoryFeedbackTypeChoices")]
    [BoolDisplay("AlwaysShowResponseButtons", "Always Show Response Buttons", false)]
    public class LandoltCTask : StimulusPropertyGroup, IPLTaskConfiguration, ILandoltCTask
    {
        [DisplayInputField("FixationType")]
        public FixationType FixationType { get; set; }
        [DisplayInputField("ResponseType")]
        public ResponseType ResponseType { get; set; }
        [DisplayInputField("VisualFeedbackType")]
        public VisualFeedbackType VisualFeedbackType { get; set; }
        [DisplayInputField("AuditoryFeedbackType")]
        public AuditoryFeedbackType AuditoryFeedbackType { get; set; }
        [DisplayInputField("AlwaysShowResponseButtons")]
        public bool AlwaysShowResponseButtons { get; set; }
        /// <summary>
        /// Each AppendSelection lists the concrete types the editor may assign to the property. The
        /// three blank durations share one list, which includes DisabledBlankDuration, and are told
        /// apart by their PropertyGroupTitle.
        /// </summary>
        [AppendSelection(new[] { typeof(FixedFixationDuration), typeof(RovingFixationDuration), typeof(ControlledFixationDuration) })]
        public IFixationDuration FixationDuration { get; set; }
        [AppendSelection(new[] { typeof(FixedBlankDuration), typeof(DisabledBlankDuration), typeof(RovingBlankDuration), typeof(ControlledBlankDuration) })]
        [PropertyGroupTitle("Post-Fixation Blank", "")]
        public IBlankDuration PostFixationBlankDuration { get; set; }
        [AppendSelection(new[] { typeof(FixedPresentationDuration), typeof(RovingPresentationDuration), typeof(ControlledPresentationDuration) })]
        public IPresentationDuration PresentationDuration { get; set; }
        [AppendSelection(new[] { typeof(FixedBlankDuration), typeof(DisabledBlankDuration), typeof(RovingBlankDuration), typeof(ControlledBlankDuration) })]
        [PropertyGroupTitle("Post-Presentation Blank", "")]
        public IBlankDuration PostPresentationBlankDuration { get; set; }
        [AppendSelection(new[] { typeof(FixedResponseWindowDuration), typeof(RovingResponseWindowDuration), typeof(ControlledResponseWindowDuration) })]
        public IResponseWindowDuration ResponseWindowDuration { get; set; }
        [AppendSelection(new[] { typeof(FixedBlankDuration), typeof(DisabledBlankDuration), typeof(RovingBlankDuration), typeof(ControlledBlankDuration) })]
        [PropertyGroupTitle("Post-Response Blank", "")]
        public IBlankDuration PostResponseBlankDuration { get; set; }
        /// <summary>
        /// Feedback offers a disabled option but no controlled one; the intertrial interval below
        /// offers neither.
        /// </summary>
        [AppendSelection(new[] { typeof(FixedFeedbackDuration), typeof(DisabledFeedbackDuration), typeof(RovingFeedbackDuration) })]
        public IFeedbackDuration FeedbackDuration { get; set; }
        [AppendSelection(new[] {
        typeof(FixedIntertrialInterval), typeof(RovingIntertrialInterval) })]
        public IIntertrialInterval IntertrialInterval { get; set; }
        /// <summary>
        /// Size and contrast each allow fixed, roving or controlled components, while colour allows
        /// only fixed or randomized.
        /// </summary>
        [AppendSelection(new[] { typeof(FixedStimulusSize), typeof(RovingStimulusSize), typeof(ControlledStimulusSize) })]
        public IStimulusSize StimulusSize { get; set; }
        [AppendSelection(new[] { typeof(FixedStimulusContrast), typeof(RovingStimulusContrast), typeof(ControlledStimulusContrast) })]
        public IStimulusContrast StimulusContrast { get; set; }
        [AppendSelection(new[] { typeof(FixedStimulusColor), typeof(RandomizedStimulusColor) })]
        public IStimulusColor StimulusColor { get; set; }
        [AppendSelection(new[] { typeof(NoOrientationDelta), typeof(RovingOrientationDelta) })]
        public IOrientationDelta OrientationDelta { get; set; }
        /// <summary>
        /// The scheme chosen here supplies the int read through ILandoltCTask.GetResponse.
        /// </summary>
        [AppendSelection(new[] { typeof(RandomQuadResponseScheme), typeof(ControlledQuadResponseScheme) })]
        public IQuadResponseScheme QuadResponseScheme { get; set; }

        /// <summary>
        /// The same instance is returned by IPLTaskConfiguration.GetAlgorithm, typed as IAlgorithm,
        /// and by ILandoltCTask.GetAlgorithm, typed as IBinaryOutcomeAlgorithm.
        /// </summary>
        [AppendSelection(new[] {
            typeof(FixedPresentationAlgorithm),
            typeof(SimpleStaircaseAlgorithm),
            typeof(StagedStaircaseAlgorithm),
            typeof(ProgressiveAlgorithm),
            typeof(ConstantStimulusAlgorithm),
            typeof(AdaptiveScanAlgorithm),
            typeof(ScriptedAlgorithm),
            typeof(BlockwiseStaircaseAlgorithm),
            typeof(MultiParamScriptedAlgorithm)
        })]
        public IBinaryOutcomeAlgorithm Algorithm { get; set; }


        /// <summary>
        /// Identifies this configuration to IPLTaskConfiguration consumers as the Landolt C task
        /// type.
        /// </summary>
        PLTaskType IPLTaskConfiguration.GetTaskType()
        {
            return PLTaskType.LandoltCTask;
        }
        IAlgorithm IPLTaskConfiguration.GetAlgorithm()
        {
            return Algorithm;
        }

        /// <summary>
        /// The ILandoltCTask enum and flag members pass the stored settings straight through.
        /// </summary>
        FixationType ILandoltCTask.FixationType => FixationType;
        ResponseType ILandoltCTask.ResponseType => ResponseType;
        VisualFeedbackType ILandoltCTask.VisualFeedbackType => VisualFeedbackType;
        AuditoryFeedbackType ILandoltCTask.AuditoryFeedbackType => AuditoryFeedbackType;
        bool ILandoltCTask.AlwaysShowResponseButtons => AlwaysShowResponseButtons;
        /// <summary>
        /// Duration and stimulus members call the selected component on every read rather than
        /// caching, so the reader gets the component's current value. Each needs a component
        /// assigned, or the read throws NullReferenceException.
        /// </summary>
        double ILandoltCTask.FixationDuration => FixationDuration.GetDuration();
        double ILandoltCTask.PostFixationBlankDuration => PostFixationBlankDuration.GetDuration();
        double ILandoltCTask.PresentationDuration => PresentationDuration.GetDuration();
        double ILandoltCTask.PostPresentationBlankDuration => PostPresentationBlankDuration.GetDuration();
        double ILandoltCTask.ResponseWindowDuration => ResponseWindowDuration.GetDuration();
        double ILandoltCTask.PostResponseBlankDuration => PostResponseBlankDuration.GetDuration();
        double ILandoltCTask.FeedbackDuration => FeedbackDuration.GetDuration();
        double ILandoltCTask.InterTrialInterval => IntertrialInterval.GetDuration();
        double ILandoltCTask.StimulusSize => StimulusSize.GetStimulusSize();
        double ILandoltCTask.StimulusContrast => StimulusContrast.GetContrast();
        double ILandoltCTask.StimulusColor => StimulusColor.GetColor();
        double ILandoltCTask.OrientationDelta => OrientationDelta.GetOrientationDelta();
        /// <summary>
        /// GetResponse is a property despite its name, and each read calls the scheme again, so the
        /// random scheme gives a new draw per read.
        /// </summary>
        int ILandoltCTask.GetResponse => QuadResponseScheme.GetResponse();
        IBinaryOutcomeAlgorithm ILandoltCTask.GetAlgorithm()
        {
            return Algorithm;
        }

        /// <summary>
        /// Dropdown entries pair each enum's int value with its ToString name.
        /// </summary>
        public static List<ValueNamePair> FixationTypeChoices()
        {
            return new List<ValueNamePair>
            {
                new ValueNamePair((int)FixationType.None, FixationType.None.ToString()),
                new ValueNamePair((int)FixationType.Cross, FixationType.Cross.ToString()),
                new ValueNamePair((int)FixationType.Bullseye, FixationType.Bullseye.ToString()),
                new ValueNamePair((int)FixationType.Point, FixationType.Point.ToString()),
                new ValueNamePair((int)FixationType.Target, FixationType.Target.ToString()),
            };
        }

        /// <summary>
        /// LandoltC gets the spaced label "Landolt C" instead of its enum name; the other entries
        /// use ToString.
        /// </summary>
        public static List<ValueNamePair> ResponseTypeChoices()
        {
            return new List<ValueNamePair>
            {
                new ValueNamePair((int)ResponseType.LandoltC, "Landolt C"),
                new ValueNamePair((int)ResponseType.Line, ResponseType.Line.ToString()),
                new ValueNamePair((int)ResponseType.Text, ResponseType.Text.ToString()),
            };
        }

        public static List<ValueNamePair> VisualFeedbackTypeChoices()
        {
            return new List<ValueNamePair>
            {
                new ValueNamePair((int)VisualFeedbackType.None, VisualFeedbackType.None.ToString()),
                new ValueNamePair((int)VisualFeedbackType.Stimulus, VisualFeedbackType.Stimulus.ToString()),
                new ValueNamePair((int)VisualFeedbackType.Color, VisualFeedbackType.Color.ToString()),
                new ValueNamePair((int)VisualFeedbackType.Emoticon, VisualFeedbackType.Emoticon.ToString()),
            };
        }

        public static List<ValueNamePair> AuditoryFeedbackTypeChoices()
        {
            return new List<ValueNamePair>
            {
                new ValueNamePair((int)AuditoryFeedbackType.None, AuditoryFeedbackType.None.ToString()),
                new ValueNamePair((int)AuditoryFeedbackType.Counting, AuditoryFeedbackType.Counting.ToString()),
                new ValueNamePair((int)AuditoryFeedbackType.TwoTone, AuditoryFeedbackType.TwoTone.ToString()),
            };
        }
    }

    [PropertyChoiceTitle("Random", "", ChoiceRenderingModifier.Default)]
    public class RandomQuadResponseScheme : RandomizingStimulusPropertyGroup, IQuadResponseScheme
    {
        public int GetResponse()
        {
            // Next(0, 4) yields 0 to 3 when the upper bound is exclusive, as with System.Random,
            // which matches the 0 to 3 range of ControlledQuadResponseScheme's fields.
            return this.Randomizer.Next(0, 4);
        }
    }

    /// <summary>
    /// Every editor field is bounded to 0 to 3, starting at 0 with a step of 1; GetValue from
    /// ControlledSimpleIntProperty supplies the result.
    /// </summary>
    [PropertyChoiceTitle("Controlled", "", ChoiceRenderingModifier.Colored)]
    [IntFieldDisplay("BaseValue", "Base Value", 0, 0, 3)]
    [IntFieldDisplay("Min", "Minimum", 0, 0, 3)]
    [IntFieldDisplay("Max", "Maximum", 3, 0, 3)]
    [IntFieldDisplay("BaseStepSize", "Step Size", 1, 0, 3)]
    public class ControlledQuadResponseScheme : ControlledSimpleIntProperty, IQuadResponseScheme
    {
        public int GetResponse()
        {
            return GetValue();
        }
    }
}
