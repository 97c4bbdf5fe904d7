/*
 * Runs batteries of test stages through a single shared stage runner. RunBattery, and the wrappers
 * that turn one stage or assessment into a temporary battery, first validate the battery.
 * Validation rejects empty or cyclic batteries and parsing failures, and it collects warning and
 * input stages to run first. The runner is then built and the first stage is started. Every later
 * call (NextBatteryPhase, AdvanceBatteryStage, AbortSubBattery, configuration lookups) works on
 * the static runner field that RunBattery sets, and AbortBattery clears it. Settings counters
 * track the battery number per battery and the run number per stage.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ACT.Utility;
using RALNOFEN.Metrics;
using RALNOFEN.Parameters;
using RALNOFEN.Reports;
using RALNOFEN.Scripting;
using RALNOFEN.Scripting.Members;
using RALNOFEN.Settings;
using RALNOFEN.UI.Dialogs;
using RALNOFEN.Users;
using RALNOFEN.Utility;
using JetBrains.Annotations;
using Stimuli;
using Stimuli.PL;
using Study;
using UnityEngine;

using Task = System.Threading.Tasks.Task;

public static class BatteryManager
{
  /// <summary>
  /// The one active runner, shared by every method. It is null before any battery starts and after
  /// AbortBattery. While null, HasConfiguration returns false and GetConfiguration returns
  /// defaults, but NextBatteryPhase and AbortSubBattery dereference it directly.
  /// </summary>
  private static IBatteryStageRunner batteryStageRunner;

  /// <summary>
  /// When info is null, verification is skipped and createBatteryRunnerOverride must be supplied,
  /// since it alone builds the runner in that case.
  /// </summary>
  public async static Task RunBattery(BatteryInfo info, MenuManager menuManager, Func<GlobalRuntimeContext, MenuManager, IBatteryStageRunner> createBatteryRunnerOverride = null)
  {
    List<BatteryStageInfo> additionalPrependedStages = null;
    if (info != null)
    {
      // Preprocess and verify the battery
      if (!PreprocessAndVerifyBattery(info, out additionalPrependedStages))
      {
        // Returning here, before PushCurrentWindowState, leaves the menu untouched; the verifier
        // has already shown the reason.
        return;
      }
    }
    // Pushed so the no-rendered-stages dialog below can pop back to this window state.
    menuManager.PushCurrentWindowState();
    var enableFullscreen = BaseSettingsMenu.GetSettingBool("EnableFullscreenInBatteries");
    if (WindowManager.Instance != null)
      WindowManager.Instance.DesiredFullscreen = enableFullscreen;

    var batteryName = info == null ? "Custom" : info.Name;
    // A new report is started for each run, keyed on user, battery name ("Custom" when info is
    // null) and start time.
    UserAdapter.currentReport = new ReportElement(PlayerData.UserName, batteryName, DateTime.Now);

    var context = new GlobalRuntimeContext();
    if (info != null)
    {
      // Normal Battery Handling
      var battery = (additionalPrependedStages != null && additionalPrependedStages.Count != 0)
        ? additionalPrependedStages.Concat(info.Stages)
        : info.Stages;

      // Stages gathered during verification run ahead of the battery's own. For example, a volume
      // warning plus a three-stage battery gives the runner four stages.
      batteryStageRunner = new StandardBatteryStageRunner(battery, context, menuManager);
    }
    else
    {
      batteryStageRunner = createBatteryRunnerOverride(context, menuManager);
    }
    LogManager.ClearBatteryLogs();

    // Update the Battery Number
    SettingsMenu.BatteryNumber++;

    // Reset the Run Number
    SettingsMenu.RunNumber = -1;

    // Persists the incremented battery number and the run number of -1. The increment in
    // NextBatteryPhase then makes the first stage run 0.
    PlayerData.Save();

    // A false result means the runner had no stage to render; the dialog's callback restores the
    // pushed window state.
    if (!await NextBatteryPhase())
    {
      ModalDialog.ShowSimpleModal(ModalDialog.Mode.Alert, "Invalid Battery",
        "You cannot run a Battery with no rendered stages.",r => { menuManager.PopWindowState(); });
    }

  }

  public static Task RunBreak(MessageSessionElement messageSessionElement, MenuManager menuManager)
  {
    // Wraps one break stage in a throwaway battery so it goes through the same verification,
    // report and runner as a full battery; preventSkip is inverted into AllowSkipBreak.
    var battery = new BatteryInfo("Temp Break Battery", new BreakStageInfo
    {
      BreakDuration = (int) messageSessionElement.timeLimit,
      BreakText = messageSessionElement.message,
      AutomaticallyEndBreak = messageSessionElement.autoProgress,
      AllowSkipBreak = !messageSessionElement.preventSkip
    });

    return RunBattery(battery, menuManager);
  }

  public static Task RunTestBatteryStage(IEnumerable<BatteryStageInfo> stageInfo, MenuManager menuManager)
  {
    // If stageInfo is empty, verification stops this with the no-stages alert.
    var battery = new BatteryInfo("Test Battery", "", stageInfo);

    return RunBattery(battery, menuManager);
  }

  public static Task RunTestAssessment(AssessmentInfo assessment, MenuManager menuManager)
  {
    var battery = new BatteryInfo("Assessment Test Battery", new LocalAssessmentStageInfo(assessment));

    return RunBattery(battery, menuManager);
  }

  public static Task RunTestPLAssessment(PLAssessmentInfo assessment, MenuManager menuManager)
  {
    var battery = new BatteryInfo("PLAssessment Test Battery", new LocalPLAssessmentStageInfo(assessment));

    return RunBattery(battery, menuManager);
  }

  public static Task RunTestControlledAssessment(ControlledStageInfo stageInfo, MenuManager menuManager)
  {
    var battery = new BatteryInfo("Controlled Test Battery", stageInfo);

    return RunBattery(battery, menuManager);
  }

  public static Task VisualizeAssessment(AssessmentInfo assessment, MenuManager menuManager)
  {
    var battery = new BatteryInfo("Visualization Test Battery", new VisualizationStageInfo(assessment));

    return RunBattery(battery, menuManager);
  }

  /// <summary>
  /// Preprocesses &amp; verifies the readiness of a battery.  Ironically this is almost most of this class.
  /// </summary>
  /// <param name="batteryInfo">the battery to preprocess and verify</param>
  /// <param name="additionalPrependedStages">any additional stages that need to be prepended to the battery (like warnings)</param>
  /// <returns>false if the battery is not okay to run</returns>
  public static bool PreprocessAndVerifyBattery(BatteryInfo batteryInfo, out List<BatteryStageInfo> additionalPrependedStages)
  {
    // Assigned before any early return, so callers always receive a non-null list, even when false
    // is returned.
    additionalPrependedStages = new List<BatteryStageInfo>();
    if (batteryInfo.StageCount == 0)
    {
      ModalDialog.ShowSimpleModal(ModalDialog.Mode.Alert, "Invalid Battery", "This battery cannot run as it has no stages.");
      return false;
    }

    // Verify that there are no circular subbattery loops
    if (!VerifyBattery(batteryInfo, new HashSet<BatteryInfo>()))
    {
      ModalDialog.ShowSimpleModal(ModalDialog.Mode.Alert, "Battery Loop Error", "There appears to be a circular loop of subbatteries in this battery.  Execution will never end.");
      return false;
    }

    var inputRectifier = new InputRectificationContainer();
    // Because out passes this local by reference, the helper's writes land here before any
    // exception. The catch blocks below can therefore name the stage whose rectifier update threw.
    // Exception types not caught here propagate to the caller.
    var lastDisplayName = "";
    try
    {
      ProcessAndVerifyBatteryHelper(batteryInfo.Stages, inputRectifier, out lastDisplayName);
    }

    catch (KeyEmptyException kee)
    {
      ModalDialog.ShowSimpleModal(ModalDialog.Mode.Alert, "Parsing Error",
        $"Parsing assessment stage \"{lastDisplayName}\" failed because a non-optional parameter in {kee.keyPath} was left blank.");
      return false;
    }

    catch (RALNOFEN.Parameters.Exceptions.KeyMismatchException mie)
    {
      ModalDialog.ShowSimpleModal(ModalDialog.Mode.Alert, "Parsing Error",
        $"Parsing assessment stage \"{lastDisplayName}\" failed on parameter \"{mie.keyName}\" at \"{mie.keyPath}\" with Error: {mie.Message}.");
      return false;
    }

    catch (ScriptParsingException spe)
    {
      ModalDialog.ShowSimpleModal(ModalDialog.Mode.Alert, "Parsing Error",
        $"Parsing assessment stage \"{lastDisplayName}\" failed on " +
        $"line {spe.line} column {spe.column} with error: {spe.Message}.");
      return false;
    }

    // Is the volume too low?
    if (PlayerData.GetBool("RequireMaxVolume", true) && NativeMethods.GetVolume() < 1.0f)
    {
      additionalPrependedStages.Add(
        new InstructionsStageInfo("Volume Warning",
          "The volume is not currently set to maximum.\n" +
          "PART is intended to be run at maximum volume.  Please set the volume to 100% before proceeding."));
    }

    // Is there a requirement for a level regulation?
    if (RequiresLevelRegulation(batteryInfo))
    {
      additionalPrependedStages.Add(
        new InstructionsStageInfo("Level Regulation Warning",
          "Some stimuli being run did not have any level regulation set.\n" +
          "This has been added at 50 dB SPL"));
    }

    // Are any state variables unknown?
    if (inputRectifier.unsatisfiedVariables.Count != 0)
    {
      var unknownVariableCollector = new InputStageInfo("Unsatisfied Variables", "Enter the following values");
      unknownVariableCollector.HandleUnsatisfiedVariables(inputRectifier);
      additionalPrependedStages.Add(unknownVariableCollector);
    }

    return true;
  }

  /// <summary>
  /// Recurses into static and conditional subbatteries before updating the rectifier for the
  /// containing stage. The recursion terminates only because VerifyBattery has already excluded
  /// cycles. The same out variable is threaded through, so it always holds the last stage reached.
  /// </summary>
  private static void ProcessAndVerifyBatteryHelper(IEnumerable<BatteryStageInfo> batteryStages, InputRectificationContainer rectifier, out string lastDisplayName)
  {
    lastDisplayName = "";
    // NOTE: You have to reverse the battery stages since the StateVarRectifier starts with the last stage
    //  Otherwise you might end up with an input variableStep that doesn't have the last variables.
    foreach (var batteryStage in batteryStages.Reverse())
    {
      // Handle Static subbatteries
      if (batteryStage is SubBatteryStageInfo subBatteryStage)
      {
        if (subBatteryStage.GetBattery() != null)
          ProcessAndVerifyBatteryHelper(subBatteryStage.GetBattery().Stages, rectifier, out lastDisplayName);
      }
      // Handle Conditional subbatteries
      else if (batteryStage is ConditionalSubBatteryStageInfo conditionalSubBatteryStage)
      {
        if (conditionalSubBatteryStage.GetBattery() != null)
          ProcessAndVerifyBatteryHelper(conditionalSubBatteryStage.GetBattery().Stages, rectifier, out lastDisplayName);
      }
      lastDisplayName = batteryStage.DisplayText;
      batteryStage.UpdateStateVarRectifier(rectifier);
    }
  }

  /// <summary>
  /// Increments the run number once per stage attempt, including a final attempt that returns
  /// false.
  /// </summary>
  public static System.Threading.Tasks.Task<bool> NextBatteryPhase()
  {
    // Update Run Number
    SettingsMenu.RunNumber++;

    return batteryStageRunner.RunNextStage();
  }

  public static bool HasConfiguration<T>() where T : class, IBatteryStageConfiguration
  {
    return batteryStageRunner?.HasConfiguration<T>() ?? false;
  }

  /// <summary>
  /// Returns the runner's configuration when one exists. Otherwise it returns a new default
  /// instance with properties initialized; that instance is not stored, so changes to it are not
  /// kept between calls.
  /// </summary>
  public static T GetConfiguration<T>() where T : class, IBatteryStageConfiguration, new()
  {
    T configuration = batteryStageRunner?.GetConfiguration<T>();
    if (configuration == null)
    {
      configuration = new T();
      configuration.InitializeProperties();
    }
    return configuration;
  }

  /// <summary>
  /// Depth-first cycle check in which parents holds only the current path, because each battery is
  /// removed again on the way back up. A battery that contains B twice passes, but A containing B
  /// containing A fails, because Add returns false the second time A is reached.
  /// </summary>
  private static bool VerifyBattery(BatteryInfo battery, HashSet<BatteryInfo> parents)
  {
    if (parents.Add(battery) == false)
    {
      return false;
    }
    foreach (var stage in battery.Stages)
    {
      if (stage is SubBatteryStageInfo subBatteryStageInfo)
      {
        var subBattery = subBatteryStageInfo.GetBattery();
        if (subBattery != null && !VerifyBattery(subBattery, parents))
        {
          return false;
        }
      }
      else if (stage is ConditionalSubBatteryStageInfo conditionalSubBatteryStageInfo)
      {
        var subBattery = conditionalSubBatteryStageInfo.GetBattery();
        if (subBattery != null && !VerifyBattery(subBattery, parents))
        {
          return false;
        }
      }
    }
    parents.Remove(battery);
    return true;
  }

  /// <summary>
  /// Returns true at the first local, shared or visualization assessment stage whose assessment
  /// lacks level regulation, searching subbatteries depth-first. Stages with a null assessment or
  /// of other types are skipped.
  /// </summary>
  private static bool RequiresLevelRegulation(BatteryInfo batteryInfo)
  {
    foreach (var battery in batteryInfo.Stages)
    {
      if (battery is SubBatteryStageInfo subBattery)
      {
        if (subBattery.GetBattery() != null)
        {
          if (RequiresLevelRegulation(subBattery.GetBattery()))
            return true;
        }
      }
      else if (battery is ConditionalSubBatteryStageInfo conditionalBatteryStage)
      {
        if (conditionalBatteryStage.GetBattery() != null)
        {
          if (RequiresLevelRegulation(conditionalBatteryStage.GetBattery()))
            return true;
        }
      }
      else if (battery is LocalAssessmentStageInfo localAssessmentStage)
      {
        if (localAssessmentStage.AssessmentInfo != null && !localAssessmentStage.AssessmentInfo.HasLevelRegulation())
          return true;
      }
      else if (battery is SharedAssessmentStageInfo sharedAssessmentStage)
      {
        if (sharedAssessmentStage.GetAssessment() != null && !sharedAssessmentStage.GetAssessment().HasLevelRegulation())
          return true;
      }
      else if (battery is VisualizationStageInfo visualizationStageInfo)
      {
        if (visualizationStageInfo.AssessmentInfo != null && !visualizationStageInfo.AssessmentInfo.HasLevelRegulation())
          return true;
      }
    }

    return false;
  }

  /// <summary>
  /// Because it is async void, callers cannot await it or catch its exceptions. When no further
  /// stage runs, the whole battery is aborted.
  /// </summary>
  public async static void AdvanceBatteryStage()
  {
    if (!await NextBatteryPhase())
      AbortBattery();
  }

  /// <summary>
  /// The field is cleared before awaiting Abort. Code running during the abort therefore sees no
  /// active runner, and configuration lookups fall back to defaults.
  /// </summary>
  public async static void AbortBattery()
  {
    LogManager.ClearBatteryLogs();

    var currentBatteryStageRunner = batteryStageRunner;
    batteryStageRunner = null;
    await currentBatteryStageRunner.Abort();
  }

  /// <summary>
  /// Pops the runner's current sub-battery and then advances. If nothing follows,
  /// AdvanceBatteryStage aborts the whole battery.
  /// </summary>
  public static void AbortSubBattery()
  {
    batteryStageRunner.PopSubBattery();
    AdvanceBatteryStage();
  }
}
