// Stands for the absent task engines of the battery app (AVDAT, Reading Speed, Space Race tutorial, D2 cancellation,
// Letter Number Span, Flanker, N-Back, Rule Switch, PASAT+, ER-40): see AbsentPanels.cs.
using AbsentParts;
using RALNOFEN.Scripting;
using Stimuli;

public class AvdatTaskEngine : AbsentEngine
{
    /// <summary>
    /// Every engine in this file ignores its stage info and script context and shows nothing, so a
    /// battery moves straight past these stages, while the real engines would run their task first.
    /// </summary>
    public void BeginTask(AvdatStageInfo stageInfo, GlobalRuntimeContext scriptContext) => EndStage("The AVDAT task engine");
}

public class ReadingSpeedTaskEngine : AbsentEngine
{
    public void BeginTask(ReadingSpeedStageInfo stageInfo, GlobalRuntimeContext scriptContext) => EndStage("The Reading Speed task engine");
}

public class SpaceRaceEngineTutorial : AbsentEngine
{
    public void StartSpaceRaceInstructions(SpaceRaceTutorialStageInfo stageInfo, GlobalRuntimeContext scriptContext) => EndStage("The Space Race tutorial");
}

public class D2Engine : AbsentEngine
{
    public void BeginTask(CancellationTaskStageInfo stageInfo, GlobalRuntimeContext scriptContext) => EndStage("The D2 cancellation task engine");
}

public class LetterNumberSpanEngine : AbsentEngine
{
    public void BeginTask(LetterNumberStageInfo stageInfo, GlobalRuntimeContext scriptContext) => EndStage("The Letter Number Span engine");
}

public class FlankerEngine : AbsentEngine
{
    // The stimuli a Flanker stage can ask for
    public enum StimType
    {
        Arrows,
        CatsAndDogs,
    }

    public void BeginTask(FlankerStageInfo stageInfo, GlobalRuntimeContext scriptContext) => EndStage("The Flanker engine");
}

public class RuleSwitchEngine : AbsentEngine
{
    public void BeginTask(RuleSwitchStageInfo stageInfo, GlobalRuntimeContext scriptContext) => EndStage("The Rule Switch engine");
}

public class PasatPlusEngine : AbsentEngine
{
    public void BeginTask(PasatPlusStageInfo stageInfo, GlobalRuntimeContext scriptContext) => EndStage("The PASAT+ engine");
}

public class ER40Engine : AbsentEngine
{
    public void BeginTask(ER40StageInfo stageInfo, GlobalRuntimeContext scriptContext) => EndStage("The ER-40 engine");
}

namespace Lameback
{
    public class LameBackBase : AbsentEngine
    {
        public void BeginNBackTask(NBackStageInfo stageInfo, GlobalRuntimeContext scriptContext) => EndStage("The N-Back engine");
    }
}
