// Stands for the absent ACT task engines (Drawing, Trail Making): see AbsentPanels.cs.
using AbsentParts;
using RALNOFEN.Scripting;

namespace ACT.Drawing
{
    public class DrawingTaskEngine : AbsentEngine
    {
        public void BeginTask(DrawingBaseStageInfo stageInfo, GlobalRuntimeContext scriptContext, DownloadCache downloadCache) => EndStage("The Drawing task engine");
    }
}

namespace ACT.TrailMaking
{
    public class TrailMakingTaskEngine : AbsentEngine
    {
        public void BeginTask(TrailMakingBaseStageInfo stageInfo, GlobalRuntimeContext scriptContext) => EndStage("The Trail Making task engine");
    }
}
