// Stands for the absent shell and editor screens of the battery app (settings, title, manage, view reports, luminance
// calibration, and the battery, assessment, PL assessment and controlled stage editors): see AbsentPanels.cs.
// Each takes its calls and shows that it is not part of this program.
using AbsentParts;
using RALNOFEN.MonoUtility;
using Stimuli;
using Stimuli.PL;

public class SettingsInnerPanel : AbsentScreen
{
    public void Initialize(MenuManager menuManager, DownloadCache downloadCache, StatusPanel statusPanel) => ShowNotPresent("The settings menu");
}

public class TitleScreenUI : AbsentScreen
{
    public void Initialize(MenuManager menuManager) => ShowNotPresent("The title screen");
}

public class ManagePanelUI : AbsentScreen
{
    public void Initialize(MenuManager menuManager) => ShowNotPresent("The manage screen");
}

public class ViewReportsPanelUI : AbsentScreen
{
    public void Initialize(MenuManager menuManager) => ShowNotPresent("The reports screen");
}

public class BatteryCustomizationUI : AbsentScreen
{
    public void Initialize(MenuManager menuManager) => ShowNotPresent("The battery editor");

    public void FillSelectedBattery(string batteryName) { }
}

public class AssessmentSettingsUI : AbsentScreen
{
    public void Initialize(MenuManager menuManager) => ShowNotPresent("The assessment editor");

    public void LoadAssessmentInfo(AssessmentInfo assessmentInfo) { }

    public void LoadLocalAssessmentInfo(LocalAssessmentStageInfo localAssessmentStageInfo) { }
}

public class ControlledSettingsUI : AbsentScreen
{
    public void Initialize(MenuManager menuManager) => ShowNotPresent("The controlled stage editor");

    public void LoadControlledStageInfo(ControlledStageInfo controlledStageInfo) { }
}

namespace PL
{
    public class PLAssessmentSettingsUI : AbsentScreen
    {
        public void Initialize(MenuManager menuManager) => ShowNotPresent("The PL assessment editor");

        public void LoadLocalAssessmentInfo(LocalPLAssessmentStageInfo localPLAssessmentStageInfo) { }
    }

    public class LuminanceCalibrationUI : AbsentScreen
    {
        public void Initialize(MenuManager menuManager) => ShowNotPresent("The luminance calibration");
    }
}
