// Stands for the absent Knowledge Builders game (its panel KBModePanel): see AbsentPanels.cs.
using AbsentParts;
using Stimuli;

namespace KnowledgeBuilder
{
    public class KBModePanel : AbsentEngine
    {
        public void BeginTask(KBStageInfo stageInfo, DownloadCache downloadCache) => EndStage("The Knowledge Builders game");
    }
}
