using RALNOFEN.Parameters;

namespace Stimuli.Pod
{
    public enum PodStage
    {
        Initialize,
        YesNo,
        OpenInterval,
        CustomSelection
    }

    // A task stage played through the Pod audio device
    public abstract class PodStageInfo : ControlledStageInfo
    {
    }

    // The state of the Pod audio device. The device and its driver are not part of this program: no Pod is ever
    // initialized here.
    public static partial class PodManager
    {
        public static bool Initialized { get; private set; }
    }

    // Connects the Pod before the stages that use it (PodInitializationPanelUI, absent from this program, does it);
    // skipped once the Pod is initialized
    [PropertyChoiceTitle("Initialize Pod", "PodInitialization")]
    [PropertyChoiceInfo("Connects the Pod audio device.")]
    [StringFieldDisplay("StageLabel", "Stage Label", "Initialize Pod")]
    public class PodInitializationStageInfo : GeneralBatteryStageInfo
    {
        public override string DisplayStageTypeText => "Initialize Pod";
        public override string DisplayText => StageLabel;
        public override string DisplayName => StageLabel;
    }

    // The Pod Yes/No and Open Interval tasks: their engines are not part of this program
    [PropertyChoiceTitle("Pod Yes/No Task", "PodYesNoTask")]
    [PropertyChoiceInfo("Pod version of the Yes/No Task")]
    [StringFieldDisplay("StageLabel", "Stage Label", "Pod Yes/No Task")]
    public class PodYesNoStageInfo : GeneralBatteryStageInfo
    {
        public override string DisplayStageTypeText => "Pod Yes/No Task";
        public override string DisplayText => StageLabel;
        public override string DisplayName => StageLabel;
    }

    [PropertyChoiceTitle("Pod Open Interval Task", "PodOpenIntervalTask")]
    [PropertyChoiceInfo("Pod version of the Open Interval Task")]
    [StringFieldDisplay("StageLabel", "Stage Label", "Pod Open Interval Task")]
    public class PodOpenIntervalStageInfo : GeneralBatteryStageInfo
    {
        public override string DisplayStageTypeText => "Pod Open Interval Task";
        public override string DisplayText => StageLabel;
        public override string DisplayName => StageLabel;
    }
}
