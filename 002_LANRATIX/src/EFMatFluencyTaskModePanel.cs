/*
 * Runs the fluency task as a battery stage. BeginTask stores logging metadata and hands off to the
 * base panel, and CreateController builds the controller from a task config taken from the stage
 * info or from fixed defaults. BeginController then either starts the controller at once or first
 * shows the hand picker. The picked hand overwrites the keypad type on the shared config and on
 * the pad size adjuster before the controller begins. Both paths remove the panel canvas's
 * GraphicRaycaster before starting.
 */
using RALNOFEN.Scripting;
using DG.Tweening;
using EFMat;
using LightJson;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Assertions;
using Stimuli;

using EFMatFluency;
using TaskPattern;

public class EFMatFluencyTaskModePanel : EFMatTaskModePanel
{
    [SerializeField] protected EFMatFluencyTaskControllerViewElements controllerViewElements;
    [SerializeField] private EFMatFluencyHandPicker _handPicker;
    [SerializeField] private TrialNumberPadSizeAdjuster _trialNumberPadSizeAdjuster;
    [SerializeField] private Canvas _modePanelCanvas;

    /// <summary>
    /// Set only from stage info; on the default-config path it keeps whatever value it already had.
    /// </summary>
    private bool _shouldPresentKeypadTypePicker;
    /// <summary>
    /// Kept so HandPicked can change the keypad type on the same object CreateTaskConfig returned
    /// for the controller config.
    /// </summary>
    private EFMatFluencyTaskConfig _usingTaskConfig;

    protected override EFMatGeneralTaskController CreateController()
    {
        return new EFMatFluencyTaskController().Configure(
            new EFMatFluencyTaskControllerConfig
            {
                viewElements = controllerViewElements,
                taskConfg = CreateTaskConfig()
            }
        ) as EFMatFluencyTaskController;
    }

    private EFMatFluencyTaskConfig CreateTaskConfig()
    {
        var sInfo = baseStageInfo as EFMatFluencyTaskStageInfo;

        _usingTaskConfig = null;
        // A stage info of another type, or none, makes the as-cast yield null and falls back to
        // fixed defaults, leaving the picker flag and pad adjuster untouched.
        if (sInfo == null)
        {
            _usingTaskConfig = CreateDefaultTaskConfig();
            return _usingTaskConfig;
        }

        _shouldPresentKeypadTypePicker = sInfo.PresentKeypadTypePicker;
        _trialNumberPadSizeAdjuster.keypadType = sInfo.KeypadType;

        // Timing values are narrowed to float, assessmentTimer is passed unconverted, and
        // FixedDataset is cast to FluencyDatasetList by numeric value.
        _usingTaskConfig = new EFMatFluencyTaskConfig
        {
            taskOnly = sInfo.TaskOnly,
            enableTutorial = sInfo.EnableTutorial,
            enablePractice = sInfo.EnablePractice,
            enableRemedial = sInfo.EnableRemedial,
            enableAssessment = sInfo.EnableAssessment,
            LoggingMeta = _loggingMeta,
            TimingConfig = new EFMatFluencyTimingConfig
            {
                StimPrepDuration = (float)sInfo.StimPrepDuration,
                CueDuration = (float)sInfo.CueDuration,
                ResponseTime = (float)sInfo.ResponseTime,
                PracticeResponseHighlightTime = (float)sInfo.PracticeResponseHighlightTime,
                assessmentTimer = sInfo.AssessmentTimer,
                feedbackTime = (float)sInfo.FeedbackTime
            },
            usingRemedial = sInfo.UsingRemedial,
            practiceErrorsForRemedial = sInfo.PracticeErrorsForRemedial,
            numTrialsPerPracticeBlock = sInfo.NumPracticeTrials,
            numTrialsPerBlock = sInfo.NumAssessmentTrials,
            randomSetFirst = sInfo.RandomSetFirst,
            durationPerSet = sInfo.DurationPerSet,
            keypadType = sInfo.KeypadType,
            showTimer = sInfo.ShowTimer,
            datasetList = (EFMatFluencyTaskConfig.FluencyDatasetList)sInfo.FixedDataset
        };

        return _usingTaskConfig;
    }

    /// <summary>
    /// Defaults are 6 practice and 21 assessment trials, a 30 s response time, a timer of 180 and
    /// dataset list MAX; enableAssessment and keypadType keep their field defaults.
    /// </summary>
    private EFMatFluencyTaskConfig CreateDefaultTaskConfig()
    {
        return new EFMatFluencyTaskConfig
        {
            taskOnly = false,
            enableTutorial = true,
            enablePractice = true,
            enableRemedial = true,
            LoggingMeta = _loggingMeta,
            TimingConfig = new EFMatFluencyTimingConfig
            {
                StimPrepDuration = 1f,
                CueDuration = 3f,
                ResponseTime = 30f,
                PracticeResponseHighlightTime = 0.5f,
                assessmentTimer = 180
            },
            usingRemedial = true,
            practiceErrorsForRemedial = 1,
            numTrialsPerPracticeBlock = 6,
            numTrialsPerBlock = 21,
            showTimer = true,
            datasetList = EFMatFluencyTaskConfig.FluencyDatasetList.MAX
        };
    }

    //Logic to run the EFmat task and return to the battery when finished
    public void BeginTask(EFMatFluencyTaskStageInfo baseStageInfo, GlobalRuntimeContext scriptContext)
    {
        Debug.Log("[EFMatFluencyTaskModePanel] BeginTask\n");
        // Must be set before the controller is created, because CreateTaskConfig copies
        // _loggingMeta into whichever config it builds.
        _loggingMeta = new EFMatLoggingMeta
        {
            serializedBatteryStageInfo = baseStageInfo.Serialize(),
            serializedScriptingContext = scriptContext.Serialize()
        };
        BeginEFMatTask(baseStageInfo, scriptContext);
    }

    protected override void BeginController()
    {
        Debug.Log($"should present hand picker: {_shouldPresentKeypadTypePicker}\n");
        // Without the picker, the stage's keypad type stands and the controller starts
        // immediately.
        if (!_shouldPresentKeypadTypePicker)
        {
            DoControllerBegin();
            return;
        }

        Debug.Log("presenting hand picker\n");
        _handPicker.Present();
        // The picker stays visible until a tap reaches HandPicked, which dismisses it and then
        // starts the controller.
        _handPicker.HandPicked += HandPicked;
    }

    private void HandPicked(EFMatFluencyTaskConfig.KeypadType keypadType)
    {
        _handPicker.Dismiss();
        // Overrides the stage's keypad type on both the config and the pad size adjuster, so both
        // follow the tapped hand.
        _usingTaskConfig.keypadType = keypadType;
        _trialNumberPadSizeAdjuster.keypadType = keypadType;
        DoControllerBegin();
    }

    private void DoControllerBegin()
    {
        // Removing the raycaster stops the panel canvas from taking pointer raycasts from here on;
        // Begin reports completion through ControllerDone.
        Destroy(_modePanelCanvas.GetComponent<GraphicRaycaster>());
        _controller.Begin(ControllerDone, null);
    }
}
