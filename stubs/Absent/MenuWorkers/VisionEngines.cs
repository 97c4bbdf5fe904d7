// Stands for the absent Vision task engines (Gabor contour task and tutorial): see AbsentPanels.cs.
using AbsentParts;
using RALNOFEN.Scripting;
using Stimuli;

namespace Vision
{
    public class GaborContourTaskEngine : AbsentEngine
    {
        public void BeginTask(GaborContourTaskStageInfo stageInfo, GlobalRuntimeContext scriptContext) => EndStage("The Gabor contour task engine");
    }

    public class GaborContourTutorialEngine : AbsentEngine
    {
        public void BeginTask(GaborContourTutorialStageInfo stageInfo, GlobalRuntimeContext scriptContext) => EndStage("The Gabor contour tutorial");
    }
}
