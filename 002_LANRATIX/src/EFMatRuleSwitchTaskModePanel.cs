/*
 * Runs the rule-switch task through the congruency panel's view elements, with a rule-switch
 * controller and a rule-switch config. Color, shape and mixed phases each get tutorial, practice
 * and remedial switches, and color and shape also get an assessment switch. The config adds set
 * counts per block and separate remedial thresholds for single and mixed practice. Values come
 * from rule-switch stage info in the inherited baseStageInfo, else from fixed defaults, and
 * BeginTask stores logging metadata before the shared EFMat start.
 */
using RALNOFEN.Scripting;
using EFMat;
using EFMatRuleSwitch;
using EFMatCongruency;
using Stimuli;
using UnityEngine;

public class EFMatRuleSwitchTaskModePanel : EFMatCongruencyTaskModePanel
{
    protected override EFMatGeneralTaskController CreateController()
    {
        // The as cast makes this return null if Configure yields something other than a
        // rule-switch controller.
        return new EFMatRuleSwitchController().Configure(new EFMatCongruencyTaskControllerConfig
        {
            viewElements = controllerViewElements,
            taskConfg = CreateTaskConfig()
        }) as EFMatRuleSwitchController;
    }

    private EFMatCongruencyTaskConfig CreateTaskConfig()
    {
        // Null or any other stage type fails the pattern match and falls through to the defaults.
        if (baseStageInfo is EFMatRuleSwitchTaskStageInfo switchTaskInfo)
        {
            // The rule-switch config is returned through the congruency config type. All values
            // copy the stage info, including firstAssessment and the three set counts, and the
            // five timing values are cast to float.
            return new EFMatRuleSwitchTaskConfig
            {
                LoggingMeta = _loggingMeta,
                taskOnly = switchTaskInfo.TaskOnly,
                enableColorTutorial = switchTaskInfo.EnableColorTutorial,
                enableColorPractice = switchTaskInfo.EnableColorPractice,
                enableColorRemedial = switchTaskInfo.EnableColorRemedial,
                enableColorAssessment = switchTaskInfo.EnableColorAssessment,
                enableShapeTutorial = switchTaskInfo.EnableShapeTutorial,
                enableShapePractice = switchTaskInfo.EnableShapePractice,
                enableShapeRemedial = switchTaskInfo.EnableShapeRemedial,
                enableShapeAssessment = switchTaskInfo.EnableShapeAssessment,
                enableMixedTutorial = switchTaskInfo.EnableMixedTutorial,
                enableMixedPractice = switchTaskInfo.EnableMixedPractice,
                enableMixedRemedial = switchTaskInfo.EnableMixedRemedial,
                stimType = switchTaskInfo.StimType,
                TimingConfig = new EFMatRuleSwitchTimingConfig
                {
                    responseTime = (float)switchTaskInfo.ResponseTime,
                    feedbackTime = (float)switchTaskInfo.FeedbackTime,
                    itiTime = (float)switchTaskInfo.ITITime,
                    stimDisplayTime = (float)switchTaskInfo.StimDisplayTime,
                    preTaskTime = (float)switchTaskInfo.PreTaskTime,
                },
                firstAssessment = switchTaskInfo.FirstAssessment,
                mixedAssessmentSets = switchTaskInfo.MixedAssessmentSets,
                colorAssessmentSets = switchTaskInfo.ColorAssessmentSets,
                shapeAssessmentSets = switchTaskInfo.ShapeAssessmentSets,
                usingRemedial = switchTaskInfo.UsingRemedial,
                singlePracticeErrorsForRemedial = switchTaskInfo.SinglePracticeErrorsForRemedial,
                mixedPracticeErrorsForRemedial = switchTaskInfo.MixedPracticeErrorsForRemedial,
            };
        }
        return CreateDefaultTaskConfig();
    }

    private EFMatRuleSwitchTaskConfig CreateDefaultTaskConfig()
    {
        // Fallback with every phase enabled and Shapes stimuli. firstAssessment is Shapes, the set
        // counts are 8 mixed, 5 color and 5 shape, and the remedial thresholds are 1 for single
        // practice and 2 for mixed practice.
        return new EFMatRuleSwitchTaskConfig
        {
            LoggingMeta = _loggingMeta,
            taskOnly = false,
            enableColorTutorial = true,
            enableColorPractice = true,
            enableColorRemedial = true,
            enableColorAssessment = true,
            enableShapeTutorial = true,
            enableShapePractice = true,
            enableShapeRemedial = true,
            enableShapeAssessment = true,
            enableMixedTutorial = true,
            enableMixedPractice = true,
            enableMixedRemedial = true,
            stimType = EFMatCongruencyDatasetItem.StimType.Shapes,
            TimingConfig = new EFMatRuleSwitchTimingConfig
            {
                responseTime = 15.0f,
                feedbackTime = 1.5f,
                itiTime = 0.5f,
                stimDisplayTime = 1.0f,
                preTaskTime = 0.5f,
            },
            firstAssessment = EFMatCongruencyDatasetItem.FirstAssessment.Shapes,
            mixedAssessmentSets = 8,
            colorAssessmentSets = 5,
            shapeAssessmentSets = 5,
            usingRemedial = true,
            singlePracticeErrorsForRemedial = 1,
            mixedPracticeErrorsForRemedial = 2,
        };       
    }

    /// <summary>
    /// The parameter shadows the inherited baseStageInfo field that CreateTaskConfig reads.
    /// </summary>
    public void BeginTask(EFMatRuleSwitchTaskStageInfo baseStageInfo, GlobalRuntimeContext scriptContext)
    {
        Debug.Log("[EFMatRuleSwitchTaskModePanel] BeginTask\n");

        // Set before BeginEFMatTask, so a config built from that call onward carries this stage's
        // metadata.
        _loggingMeta = new EFMatLoggingMeta
        {
            serializedBatteryStageInfo = baseStageInfo.Serialize(),
            serializedScriptingContext = scriptContext.Serialize()
        };

        BeginEFMatTask(baseStageInfo, scriptContext);
        ShowQuitPanel();
    }
}
