/*
 * Runs the countermanding task through the congruency panel's view elements, with a countermanding
 * controller but a plain congruency config. The config is built from the inherited baseStageInfo
 * when it holds countermanding stage info, and from fixed defaults otherwise. Target, non-target
 * and mixed phases each get their own phase switches, and mixed rounds are counted separately per
 * side and per target kind. BeginTask stores logging metadata before the shared EFMat start and
 * the quit panel.
 */
using RALNOFEN.Scripting;
using EFMat;
using EFMatCountermanding;
using EFMatCongruency;
using Stimuli;
using UnityEngine;

public class EFMatCountermandingTaskModePanel : EFMatCongruencyTaskModePanel
{
    protected override EFMatGeneralTaskController CreateController()
    {
        // Configure's result is cast with as, so this returns null if it is not a countermanding
        // controller.
        return new EFMatCountermandingController().Configure(new EFMatCongruencyTaskControllerConfig
        {
            viewElements = controllerViewElements,
            taskConfg = CreateTaskConfig()
        }) as EFMatCountermandingController;
    }

    private EFMatCongruencyTaskConfig CreateTaskConfig()
    {
        // Null or any other stage type fails the pattern match and falls through to
        // CreateDefaultTaskConfig.
        if (baseStageInfo is EFMatCountermandingTaskStageInfo countermandingTaskInfo)
        {
            // Phase switches and round counts copy the stage info. The timing block fills
            // response, ITI and feedback times, each cast to float, and does not assign
            // stimDisplayTime. Shapes stimuli, cueTime 0.5, 1 practice and 16 assessment rounds
            // per stimulus, jitter on and skipEndScreen are fixed whatever the stage says.
            return new EFMatCongruencyTaskConfig
            {
                taskOnly = countermandingTaskInfo.TaskOnly,
                enableTargetTutorial = countermandingTaskInfo.EnableTargetTutorial,
                enableTargetPractice = countermandingTaskInfo.EnableTargetPractice,
                enableTargetRemedial = countermandingTaskInfo.EnableTargetRemedial,            
                enableTargetAssessment = countermandingTaskInfo.EnableTargetAssessment,
                enableNonTargetTutorial = countermandingTaskInfo.EnableNonTargetTutorial,
                enableNonTargetPractice = countermandingTaskInfo.EnableNonTargetPractice,
                enableNonTargetRemedial = countermandingTaskInfo.EnableNonTargetRemedial,            
                enableNonTargetAssessment = countermandingTaskInfo.EnableNonTargetAssessment,
                enableMixedTutorial = countermandingTaskInfo.EnableMixedTutorial,
                enableMixedPractice = countermandingTaskInfo.EnableMixedPractice,
                enableMixedRemedial = countermandingTaskInfo.EnableMixedRemedial,
                LoggingMeta = _loggingMeta,
                stimType = EFMatCongruencyDatasetItem.StimType.Shapes,
                TimingConfig = new EFMatCongruencyTimingConfig
                {
                    responseTime = (float)countermandingTaskInfo.ResponseTime,
                    itiTime = (float)countermandingTaskInfo.ITITime,
                    feedbackTime = (float)countermandingTaskInfo.FeedbackTime,
                },
                cueTime = 0.5f,
                practiceRoundsPerStim = 1,
                assessmentRoundsPerStim = 16,
                usingJitter = true,
                skipEndScreen = true,
                numPracticeMinCorrect = countermandingTaskInfo.NumPracticeMinCorrect,
                numMixedPracticeMinCorrect = countermandingTaskInfo.NumMixedPracticeMinCorrect,
                numPracticeRoundsEachSide = countermandingTaskInfo.NumPracticeRoundsEachSide,
                numTrainingRoundsEachSide = countermandingTaskInfo.NumTrainingRoundsEachSide,
                numMixedPracticeLeftTargetRounds = countermandingTaskInfo.NumMixedPracticeLeftTargetRounds,
                numMixedPracticeRightTargetRounds = countermandingTaskInfo.NumMixedPracticeRightTargetRounds,
                numMixedPracticeLeftNonTargetRounds = countermandingTaskInfo.NumMixedPracticeLeftNonTargetRounds,
                numMixedPracticeRightNonTargetRounds = countermandingTaskInfo.NumMixedPracticeRightNonTargetRounds,
                numMixedLeftTargetRounds = countermandingTaskInfo.NumMixedLeftTargetRounds,
                numMixedRightTargetRounds = countermandingTaskInfo.NumMixedRightTargetRounds,
                numMixedLeftNonTargetRounds = countermandingTaskInfo.NumMixedLeftNonTargetRounds,
                numMixedRightNonTargetRounds = countermandingTaskInfo.NumMixedRightNonTargetRounds,
            };
        }
        return CreateDefaultTaskConfig();
    }

    private EFMatCongruencyTaskConfig CreateDefaultTaskConfig()
    {
        // Fallback with every phase enabled. Its timing block sets stimulus display, response and
        // feedback times but not itiTime, the reverse of the stage-info path for those two fields.
        // Mixed assessment uses 12 rounds for each of the four side and target combinations, 48 in
        // all. Mixed practice uses 1 each, 4 in all.
        return new EFMatCongruencyTaskConfig
        {
            taskOnly = false,
            enableTargetTutorial = true,
            enableTargetPractice = true,
            enableTargetRemedial = true,            
            enableTargetAssessment = true,
            enableNonTargetTutorial = true,
            enableNonTargetPractice = true,
            enableNonTargetRemedial = true,            
            enableNonTargetAssessment = true,
            enableMixedTutorial = true,
            enableMixedPractice = true,
            enableMixedRemedial = true,
            LoggingMeta = _loggingMeta,
            stimType = EFMatCongruencyDatasetItem.StimType.Shapes,
            TimingConfig = new EFMatCongruencyTimingConfig
            {
                stimDisplayTime = 1.0f,
                responseTime = 15.0f,
                feedbackTime = 1.5f,
            },
            cueTime = 0.5f,
            practiceRoundsPerStim = 1,
            assessmentRoundsPerStim = 16,
            usingJitter = true,
            skipEndScreen = true,
            numPracticeMinCorrect = 2,
            numMixedPracticeMinCorrect = 3,
            numPracticeRoundsEachSide = 2,
            numTrainingRoundsEachSide = 6,
            numMixedPracticeLeftTargetRounds = 1,
            numMixedPracticeRightTargetRounds = 1,
            numMixedPracticeLeftNonTargetRounds = 1,
            numMixedPracticeRightNonTargetRounds = 1,
            numMixedLeftTargetRounds = 12,
            numMixedRightTargetRounds = 12,
            numMixedLeftNonTargetRounds = 12,
            numMixedRightNonTargetRounds = 12
        };       
    }

    /// <summary>
    /// The parameter shadows the inherited baseStageInfo field that CreateTaskConfig reads.
    /// </summary>
    public void BeginTask(EFMatCountermandingTaskStageInfo baseStageInfo, GlobalRuntimeContext scriptContext)
    {
        Debug.Log("[EFMatCountermandingTaskModePanel] BeginTask\n");

        // Assigned before BeginEFMatTask, so a config built from that call onward carries this
        // stage's serialized stage and scripting context.
        _loggingMeta = new EFMatLoggingMeta
        {
            serializedBatteryStageInfo = baseStageInfo.Serialize(),
            serializedScriptingContext = scriptContext.Serialize()
        };

        BeginEFMatTask(baseStageInfo, scriptContext);
        // The quit panel is offered only after the task has been started.
        ShowQuitPanel();
    }
}
