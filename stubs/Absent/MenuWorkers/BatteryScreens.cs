// Stands for the absent battery screens (report, survey, sound level warning): see AbsentPanels.cs.
// Each ends its stage; the sound level check itself is absent, so it never asks for the warning.
using AbsentParts;
using RALNOFEN.Scripting;
using Stimuli;
using UnityEngine;

public class ReportPanelUI : AbsentEngine
{
    public void ShowReport(ReportStageInfo reportStageInfo, GlobalRuntimeContext scriptContext) => EndStage("The report screen");
}

public class SurveyPanelUI : AbsentEngine
{
    public void StartSurvey(SurveyStageInfo surveyStageInfo, GlobalRuntimeContext scriptContext) => EndStage("The survey screen");
}

public class SoundLevelDialog : AbsentEngine
{
    public static bool ShouldShow => false;

    public void Show() => EndStage("The sound level warning");
}
