/*
 * Starts a Corsi task stage and chooses between a complex and a simple controller. Both that
 * choice and the config come from the inherited baseStageInfo when it holds Corsi stage info, and
 * from a fixed default otherwise. BeginTask records the serialized stage and scripting context as
 * logging metadata, then runs the shared EFMat start and shows the quit panel.
 */
using RALNOFEN.Scripting;
using EFMat;
using EFMatCorsi;
using Stimuli;
using UnityEngine;

public class EFMatCorsiTaskModePanel : EFMatTaskModePanel
{
    [SerializeField]
    protected EFMatCorsiTaskControllerViewElements controllerViewElements;

    protected override EFMatGeneralTaskController CreateController()
    {
        // IsComplex and CreateTaskConfig read the same stage info, so the controller type agrees
        // with the config's isComplex flag. With no Corsi stage info, both take the simple path.
        if (this.IsComplex())
        {
            // Each branch casts Configure's result with as, so it yields null if the result is not
            // the expected controller type.
            return new EFMatComplexCorsiTaskController().Configure(new EFMatCorsiTaskControllerConfig
            {
                viewElements = controllerViewElements,
                taskConfg = CreateTaskConfig()
            }) as EFMatComplexCorsiTaskController;
        }
        else
        {
            return new EFMatSimpleCorsiTaskController().Configure(new EFMatCorsiTaskControllerConfig
            {
                viewElements = controllerViewElements,
                taskConfg = CreateTaskConfig()
            }) as EFMatSimpleCorsiTaskController;
        }
    }

    /// <summary>
    /// Returns false for null or non-Corsi stage info, matching isComplex = false in the default
    /// config.
    /// </summary>
    private bool IsComplex()
    {
        if (baseStageInfo is EFMatCorsiTaskStageInfo corsiTaskInfo)
        {
            return corsiTaskInfo.IsComplex;
        }
        return false;
    }

    private EFMatCorsiTaskConfig CreateTaskConfig()
    {
        // Most fields copy the stage info, with its timing values cast to float. The following are
        // fixed here whatever the stage says: stimType, stimDisplayTime, cueTime, betweenCueTime,
        // both slide durations, and numTrials of 3.
        if (baseStageInfo is EFMatCorsiTaskStageInfo corsiTaskInfo)
        {
            return new EFMatCorsiTaskConfig
            {
                taskOnly = corsiTaskInfo.TaskOnly,
                enableTutorial = corsiTaskInfo.EnableTutorial,
                enablePractice = corsiTaskInfo.EnablePractice,
                enableRemedial = corsiTaskInfo.EnableRemedial,
                LoggingMeta = _loggingMeta,
                isComplex = corsiTaskInfo.IsComplex,
                stimType = EFMatCorsiDatasetItem.StimType.SmallGopher,
                TimingConfig = new EFMatCorsiTimingConfig
                {
                    waitAboveTime = (float)corsiTaskInfo.WaitAboveTime,
                    itiDelay = (float)corsiTaskInfo.ITIDelay,
                    selectionTime = (float)corsiTaskInfo.SelectionTime,
                    demoStartDelay = (float)corsiTaskInfo.DemoStartDelay,
                    betweenCueDelay = (float)corsiTaskInfo.BetweenCueDelay,
                    stimDisplayTime = 1.0f,
                    endDemoDelay = (float)corsiTaskInfo.EndDemoDelay,
                    feedbackDuration = (float)corsiTaskInfo.FeedbackDuration,
                    defaultInstructionsTime = (float)corsiTaskInfo.DefaultInstructionsTime,
                    longInstructionsBonusTime = (float)corsiTaskInfo.LongInstructionsBonusTime,
                    distractorTimeLimit = (float)corsiTaskInfo.DistractorTimeLimit,
                },
                betweenCueTime = .5f,
                cueTime = 1.0f,
                slideUpDuration = .33f,
                slideDownDuration = .33f,
                numTrials = 3,
                difficultyAlgorithm = corsiTaskInfo.Algorithm,
                sequencesType = corsiTaskInfo.Sequence,
                usingRemedial = corsiTaskInfo.UsingRemedial,
                practiceErrorsForRemedial = corsiTaskInfo.PracticeErrorsForRemedial
            };
        }
        return CreateDefaultTaskConfig();
    }

    /// <summary>
    /// Fallback when no Corsi stage info is present. Tutorial, practice and remedial are on, the
    /// mode is simple, and the config uses a lives-based difficulty algorithm with default
    /// sequences.
    /// </summary>
    private EFMatCorsiTaskConfig CreateDefaultTaskConfig()
    {
        // The difficulty bounds run from 2 to 10 with 2 lives, and practiceErrorsForRemedial is 1.
        // Without stage info, these literals are the only source of those settings.
        return new EFMatCorsiTaskConfig
        {
            taskOnly = false,
            enableTutorial = true,
            enablePractice = true,
            enableRemedial = true,
            LoggingMeta = _loggingMeta,
            isComplex = false,
            stimType = EFMatCorsiDatasetItem.StimType.SmallGopher,
            TimingConfig = new EFMatCorsiTimingConfig
            {
                waitAboveTime = 1.0f,
                itiDelay = 1.0f,
                selectionTime = 10.0f,
                demoStartDelay = 1.0f,
                betweenCueDelay = 0.5f,
                stimDisplayTime = 1.0f,
                endDemoDelay = 1.0f,
                feedbackDuration = 1.5f,
                defaultInstructionsTime = 5.0f,
                longInstructionsBonusTime = 5.0f,
                distractorTimeLimit = 5.0f,
            },
            cueTime = 1.0f,
            betweenCueTime = .5f,
            slideUpDuration = .33f,
            slideDownDuration = .33f,
            numTrials = 3,
            difficultyAlgorithm = new CorsiLivesAlgorithm
            {
                NumLives = 2,
                MinimumDifficulty = 2,
                MaximumDifficulty = 10,
                MinimumCorrectToAdvance = 1,
                NumConsecutiveIncorrectToLoseLife = 2,
                MinCorrectAtMaxDifficultyToStop = 2
            },
            sequencesType = new DefaultSequences(),
            usingRemedial = true,
            practiceErrorsForRemedial = 1
        };
    }    

    public void BeginTask(EFMatCorsiTaskStageInfo baseStageInfo, GlobalRuntimeContext scriptContext)
    {
        // The parameter shadows the inherited baseStageInfo field that IsComplex and
        // CreateTaskConfig read.
        Debug.Log("[EFMatCorsiTaskModePanel] BeginTask\n");

        // Assigned before BeginEFMatTask, so a config built from that call onward carries this
        // stage's metadata.
        _loggingMeta = new EFMatLoggingMeta
        {
            serializedBatteryStageInfo = baseStageInfo.Serialize(),
            serializedScriptingContext = scriptContext.Serialize()
        };

        BeginEFMatTask(baseStageInfo, scriptContext);
        ShowQuitPanel();
    }
}
