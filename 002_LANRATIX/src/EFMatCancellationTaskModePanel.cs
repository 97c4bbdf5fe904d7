/*
 * Builds and starts the cancellation task from a mode panel. CreateController pairs the serialized
 * view elements with a task config from CreateTaskConfig. When the battery stage info is an
 * EFMatCancellationTaskStageInfo, that config copies its flags, block counts, timing and the
 * logging metadata; otherwise it is a fixed default set. BeginTask stores the serialized stage
 * info and scripting context in _loggingMeta, then hands off to the inherited BeginEFMatTask and
 * shows the quit panel.
 */
using UnityEngine;
using UnityEngine.UI;
using RALNOFEN.Scripting;
using Stimuli;
using EFMat;
using EFMatCancellation;

/// <summary>
/// The panel for controlling assessment tasks.
/// </summary>
public class EFMatCancellationTaskModePanel : EFMatTaskModePanel
{
    /// <summary>
    /// Assigned in the Inspector and passed unchanged into the controller config, so the controller
    /// draws into whatever elements are wired here.
    /// </summary>
    [SerializeField] protected EFMatCancellationTaskControllerViewElements controllerViewElements;
    
    /// <summary>
    /// Configure's result goes through an as-cast, so a result of any other type comes back as null
    /// rather than throwing.
    /// </summary>
    protected override EFMatGeneralTaskController CreateController()
    {
        return new EFMatCancellationTaskController().Configure(new EFMatCancellationTaskControllerConfig()
        {
            viewElements = this.controllerViewElements,
            taskConfig = CreateTaskConfig()
        }) as EFMatCancellationTaskController;
    }

    private EFMatCancellationTaskConfig CreateTaskConfig()
    {
        // The as-cast gives null both when baseStageInfo is unset and when it holds a different
        // stage info type; both cases take the default branch.
        EFMatCancellationTaskStageInfo stageInfo = this.baseStageInfo as EFMatCancellationTaskStageInfo;
        if (stageInfo != null)
        {
            // TimePerRow and ITITime are converted to float for the timing config, while the block
            // lengths pass through as they are. showFeedback is false here just as in the
            // defaults, so stage info can never turn it on.
            return new EFMatCancellationTaskConfig()
            {
                taskOnly = stageInfo.TaskOnly,
                loggingMeta = _loggingMeta,
                enableDogTutorial = stageInfo.EnableDogTutorial,
                enableDogPractice = stageInfo.EnableDogPractice,
                enableDogRemedial = stageInfo.EnableDogRemedial,
                enableDogAssessment = stageInfo.EnableDogAssessment,
                enableCatTutorial = stageInfo.EnableCatTutorial,
                enableCatPractice = stageInfo.EnableCatPractice,
                enableCatRemedial = stageInfo.EnableCatRemedial,
                enableCatAssessment = stageInfo.EnableCatAssessment,
                enableMixedTutorial = stageInfo.EnableMixedTutorial,
                enableMixedPractice = stageInfo.EnableMixedPractice,
                enableMixedRemedial = stageInfo.EnableMixedRemedial,
                enableMixedAssessment = stageInfo.EnableMixedAssessment,
                stimSetType = stageInfo.StimSet,
                EnableInstructions = stageInfo.EnableInstructions,
                ShowScore = stageInfo.ShowScore,
                PracticeBlockAmount = stageInfo.PracticeBlockAmount,
                SingleBlockAmount = stageInfo.SingleBlockAmount,
                MixedBlockAmount = stageInfo.MixedBlockAmount,
                practiceErrorsForRemedial = stageInfo.PracticeErrorsForRemedial,
                TimingConfig = new EFMatCancellationTimingConfig()
                {
                    singleBlockLength = stageInfo.SingleBlockLength,
                    mixedBlockLength = stageInfo.MixedBlockLength,
                    timePerRow = (float)stageInfo.TimePerRow,
                    itiTime = (float)stageInfo.ITITime
                },
                showFeedback = false,
                NumberOfSetsPerBlock = stageInfo.NumOfSetsPerBlock
            };
        }
        else
        {
            return CreateDefaultTaskConfig();
        }
    }

    private EFMatCancellationTaskConfig CreateDefaultTaskConfig()
    {
        // Every tutorial, practice, remedial and assessment phase for dog, cat and mixed blocks is
        // enabled. In the default timing, block length divided by block amount is the same for
        // both kinds: 70 / 10 and 210 / 30 both give 7.
        return new EFMatCancellationTaskConfig()
        {
            taskOnly = false,
            enableDogTutorial = true,
            enableDogPractice = true,
            enableDogRemedial = true,
            enableDogAssessment = true,
            enableCatTutorial = true,
            enableCatPractice = true,
            enableCatRemedial = true,
            enableCatAssessment = true,
            enableMixedTutorial = true,
            enableMixedPractice = true,
            enableMixedRemedial = true,
            enableMixedAssessment = true,
            loggingMeta = _loggingMeta,
            stimSetType = EFMatCancellationTaskConfig.StimSetType.DogsAndCats,
            EnableInstructions = false,
            ShowScore = false,
            PracticeBlockAmount = 3,
            SingleBlockAmount = 10,
            MixedBlockAmount = 30,
            practiceErrorsForRemedial = 2,
            TimingConfig = new EFMatCancellationTimingConfig()
            {
                singleBlockLength = 70,
                mixedBlockLength = 210,
                timePerRow = 6,
                itiTime = 1
            },
            showFeedback = false,
            NumberOfSetsPerBlock = 10
        };
    }
    
    public void BeginTask(EFMatCancellationTaskStageInfo baseStageInfo, GlobalRuntimeContext scriptContext)
    {
        Debug.Log("[EFMatCancellationTaskModePanel] BeginTask\n");
        // _loggingMeta is replaced before BeginEFMatTask runs because CreateTaskConfig copies this
        // field into the config; a config built before this assignment would carry the previous
        // value.
        _loggingMeta = new EFMatLoggingMeta()
        {
            serializedBatteryStageInfo = baseStageInfo.Serialize(),
            serializedScriptingContext = scriptContext.Serialize()
        };
        BeginEFMatTask(baseStageInfo, scriptContext);
        ShowQuitPanel();
    }
}
