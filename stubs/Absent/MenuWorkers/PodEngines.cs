// Stands for the absent Pod engines and screens (Pod yes/no, open interval and custom selection tasks, Pod initialization,
// ambient noise monitoring): see AbsentPanels.cs.
using AbsentParts;
using RALNOFEN.Scripting;
using Stimuli;
using Stimuli.Pod;

namespace Pod
{
    public class PodYesNoTaskEngine : AbsentEngine
    {
        /// <summary>
        /// Every Pod engine and screen here ignores its stage info and context and contacts no
        /// device, while the real ones would run their step before the stage ends.
        /// </summary>
        public void BeginTask(PodYesNoStageInfo stageInfo, GlobalRuntimeContext scriptContext) => EndStage("The Pod yes/no task engine");
    }

    public class PodOpenIntervalTaskEngine : AbsentEngine
    {
        public void BeginTask(PodOpenIntervalStageInfo stageInfo, GlobalRuntimeContext scriptContext) => EndStage("The Pod open interval task engine");
    }

    public class PodCustomSelectionTaskEngine : AbsentEngine
    {
        public void BeginTask(PodCustomSelectionStageInfo stageInfo, GlobalRuntimeContext scriptContext) => EndStage("The Pod custom selection task engine");
    }

    public class PodInitializationPanelUI : AbsentEngine
    {
        public void StartPodInitialization(PodInitializationStageInfo stageInfo, GlobalRuntimeContext scriptContext) => EndStage("The Pod initialization");
    }

    public class AmbientNoiseMonitorPanelUI : AbsentEngine
    {
        public void ShowAmbientNoiseMonitoring(AmbientNoiseStageInfo stageInfo, GlobalRuntimeContext scriptContext) => EndStage("The ambient noise monitoring");
    }
}
