// Stands for the absent Cognitive task engines (Matrix Reasoning, Dogs and Monkeys, Corsi Blocks): see AbsentPanels.cs.
using AbsentParts;
using RALNOFEN.Scripting;
using Stimuli;

namespace Cognitive.MatrixReasoning
{
    public class MatrixReasoningEngine : AbsentEngine
    {
        /// <summary>
        /// The stage info and context are ignored and no item is shown, unlike the real engine,
        /// which would run the task.
        /// </summary>
        public void PrepareMRAssessment(MatrixReasoningStageInfo stageInfo, GlobalRuntimeContext scriptContext) => EndStage("The Matrix Reasoning engine");
    }
}

namespace Cognitive.DogsAndMonkeys
{
    public class DogsAndMonkeysEngine : AbsentEngine
    {
        public void PrepareAssessment(DogsAndMonkeysStageInfo stageInfo, GlobalRuntimeContext scriptContext) => EndStage("The Dogs and Monkeys engine");
    }
}

namespace Cognitive.CorsiBlocks
{
    public class NeoCorsiBlocksEngine : AbsentEngine
    {
        public void PrepareAssessment(CorsiBlocksStageInfo stageInfo, GlobalRuntimeContext scriptContext) => EndStage("The Corsi Blocks engine");
    }
}
