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
    [SerializeField] protected EFMatCancellationTaskControllerViewElements controllerViewElements;
    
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
        EFMatCancellationTaskStageInfo taskConfig = this.baseStageInfo as EFMatCancellationTaskStageInfo;
        if (taskConfig != null)
        {
            return new EFMatCancellationTaskConfig()
            {
                taskOnly = taskConfig.TaskOnly,
                loggingMeta = _loggingMeta,
                enableDogTutorial = taskConfig.EnableDogTutorial,
                enableDogPractice = taskConfig.EnableDogPractice,
                enableDogRemedial = taskConfig.EnableDogRemedial,
                enableDogAssessment = taskConfig.EnableDogAssessment,
                enableCatTutorial = taskConfig.EnableCatTutorial,
                enableCatPractice = taskConfig.EnableCatPractice,
                enableCatRemedial = taskConfig.EnableCatRemedial,
                enableCatAssessment = taskConfig.EnableCatAssessment,
                enableMixedTutorial = taskConfig.EnableMixedTutorial,
                enableMixedPractice = taskConfig.EnableMixedPractice,
                enableMixedRemedial = taskConfig.EnableMixedRemedial,
                enableMixedAssessment = taskConfig.EnableMixedAssessment,
                stimSetType = taskConfig.StimSet,
                EnableInstructions = taskConfig.EnableInstructions,
                ShowScore = taskConfig.ShowScore,
                PracticeBlockAmount = taskConfig.PracticeBlockAmount,
                SingleBlockAmount = taskConfig.SingleBlockAmount,
                MixedBlockAmount = taskConfig.MixedBlockAmount,
                practiceErrorsForRemedial = taskConfig.PracticeErrorsForRemedial,
                TimingConfig = new EFMatCancellationTimingConfig()
                {
                    singleBlockLength = taskConfig.SingleBlockLength,
                    mixedBlockLength = taskConfig.MixedBlockLength,
                    timePerRow = (float)taskConfig.TimePerRow,
                    itiTime = (float)taskConfig.ITITime
                },
                showFeedback = false,
                NumberOfSetsPerBlock = taskConfig.NumOfSetsPerBlock
            };
        }
        else
        {
            return CreateDefaultTaskConfig();
        }
    }

    private EFMatCancellationTaskConfig CreateDefaultTaskConfig()
    {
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
        _loggingMeta = new EFMatLoggingMeta()
        {
            serializedBatteryStageInfo = baseStageInfo.Serialize(),
            serializedScriptingContext = scriptContext.Serialize()
        };
        BeginEFMatTask(baseStageInfo, scriptContext);
        ShowQuitPanel();
    }
}
