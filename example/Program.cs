// The start: does what the Unity host does for this program and no more. It registers the scenes (the component types
// each scene's root objects hold, in one table), loads the first scene, hands the battery file to BatteryManager.RunBattery
// as the study protocol would, and runs the frame loop on the console screen.
//   example <battery.json>   runs the battery; ends when the battery has ended (or on "q" or the end of input)
//   example ace              starts the LANRATIX.ACE stand-alone app from its RootScene; ends on "q" or the end of input
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using ACT.Drawing;
using ACT.Question;
using ACT.TrailMaking;
using Cognitive.CorsiBlocks;
using Cognitive.DogsAndMonkeys;
using Cognitive.MatrixReasoning;
using EFMat;
using EFMatComparison;
using EFMatMagnitude;
using EFMatStroop;
using I2.Loc;
using KnowledgeBuilder;
using Lameback;
using LANRATIX.ACE;
using LANRATIX.ACE.Authentication;
using LANRATIX.ACE.Conclusion;
using LANRATIX.ACE.Core.AdvancedCoroutine;
using LANRATIX.ACE.Games;
using LANRATIX.ACE.Games.SAAT;
using LANRATIX.ACE.Games.TaskSwitch2;
using LANRATIX.ACE.Games.TNT;
using LANRATIX.ACE.GamesMap;
using LANRATIX.ACE.Introduction;
using LANRATIX.ACE.NewUser;
using LANRATIX.ACE.UI;
using LightJson.Serialization;
using PL;
using PL.LandoltC;
using PL.Periphery;
using PL.TL;
using Pod;
using RALNOFEN.MonoUtility;
using SR.Databased;
using Stimuli;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityStandIn;
using Vision;
using Object = UnityEngine.Object;

internal static class Program
{
    // Frames the console waits for a screen that does not change before it asks for input anyway
    private const int MaxIdleFrames = 200;

    private static int Main(string[] args)
    {
        if (args.Length != 1)
        {
            Console.Error.WriteLine("usage: example <battery.json> | example ace");
            return 2;
        }

        RegisterScenes();
        return args[0] == "ace" ? RunAce() : RunBattery(args[0]);
    }

    // Scene name -> the component types of its root objects. The battery app's names are those of MenuManager.GetScene.
    private static void RegisterScenes()
    {
        Scenes.Register("Main", typeof(MenuManager));

        Scenes.Register("TitleScene", typeof(TitleScreenUI));
        Scenes.Register("SettingsMenuScene", typeof(SettingsInnerPanel));
        Scenes.Register("BatteryEditorScene", typeof(BatteryCustomizationUI));
        Scenes.Register("AssessmentEditorScene", typeof(AssessmentSettingsUI));
        Scenes.Register("ManageEditorScene", typeof(ManagePanelUI));
        Scenes.Register("ViewReportsScene", typeof(ViewReportsPanelUI));
        // The lockdown page sets the text of the continue button's label
        Scenes.Register("InstructionsScene", typeof(InstructionsPanelUI)).Then(scene => AddLabel(scene, "continueButton", "Continue"));
        Scenes.Register("SoundLevelWarningScene", typeof(SoundLevelDialog));
        Scenes.Register("InputScene", typeof(InputPanelUI));
        Scenes.Register("BreakScene", typeof(BreakPanelUI));
        Scenes.Register("ReportScene", typeof(ReportPanelUI));
        Scenes.Register("PodInitializationScene", typeof(PodInitializationPanelUI));
        Scenes.Register("VisualizationScene", typeof(VisualizationPanelUI));
        Scenes.Register("QAAQTaskScene", typeof(QAAQTaskEngine));
        // "QCCQTaskScene" (WindowState.QCCQTask): nothing routes to it and no code names what it holds
        Scenes.Register("CRMGridTaskScene", typeof(SpatialReleaseEngine));
        Scenes.Register("SwipeTaskScene", typeof(SwipeTaskEngine));
        Scenes.Register("DialTaskScene", typeof(DialTaskEngine));
        Scenes.Register("DichoticSentencesTaskScene", typeof(DichoticSentencesTaskEngine));
        Scenes.Register("DigitSequenceTaskScene", typeof(DigitSequenceEngine));
        Scenes.Register("YesNoTaskScene", typeof(YesNoTaskEngine));
        Scenes.Register("OpenIntervalTaskScene", typeof(OpenIntervalTaskEngine));
        Scenes.Register("CustomSelectionTaskScene", typeof(CustomSelectionTaskEngine));
        Scenes.Register("CorsiTaskScene", typeof(NeoCorsiBlocksEngine));
        Scenes.Register("MatrixReasoningTaskScene", typeof(MatrixReasoningEngine));
        Scenes.Register("DogsAndMonkeysTaskScene", typeof(DogsAndMonkeysEngine));
        Scenes.Register("SurveyScene", typeof(SurveyPanelUI));
        Scenes.Register("WordListScene", typeof(WordListTaskEngine)).Size("answerButtons", 4).Then(BuildWordList);
        Scenes.Register("DrawingScene", typeof(DrawingTaskEngine));
        Scenes.Register("TrailMakingScene", typeof(TrailMakingTaskEngine));
        Scenes.Register("QuestionScene", typeof(QuestionTaskEngine)).Then(BuildQuestion);
        Scenes.Register("PipesScene", typeof(PipesTaskEngine));
        Scenes.Register("AvdatScene", typeof(AvdatTaskEngine));
        Scenes.Register("ReadingSpeedScene", typeof(ReadingSpeedTaskEngine));
        Scenes.Register("SpaceRaceScene", typeof(SpaceRaceEngine));
        Scenes.Register("SpaceRaceTutorialScene", typeof(SpaceRaceEngineTutorial));
        Scenes.Register("D2", typeof(D2Engine));
        Scenes.Register("LetterNumberSpan", typeof(LetterNumberSpanEngine));
        Scenes.Register("Flanker", typeof(FlankerEngine));
        Scenes.Register("nearTransferTask", typeof(LameBackBase));
        Scenes.Register("RuleSwitch", typeof(RuleSwitchEngine));
        Scenes.Register("PLAssessmentEditorScene", typeof(PLAssessmentSettingsUI));
        Scenes.Register("PLABTaskScene", typeof(ABTaskEngine));
        Scenes.Register("PLYesNoTaskScene", typeof(PL.YesNoTaskEngine));
        Scenes.Register("PLPeripheryTaskScene", typeof(PeripheryTaskEngine));
        Scenes.Register("PLTLTaskScene", typeof(TLTaskEngine));
        Scenes.Register("PLLandoltCTaskScene", typeof(LandoltCTaskEngine));
        Scenes.Register("PLLuminanceScene", typeof(LuminanceCalibrationUI));
        Scenes.Register("PodViewCalibrationScene", typeof(ViewPodCalibrationPanel));
        Scenes.Register("PASATPlusScene", typeof(PasatPlusEngine));
        Scenes.Register("EFMatHubTaskScene", typeof(EFMatHubTaskModePanel));
        Scenes.Register("EFMatFlankerTaskScene", typeof(EFMatFlankerTaskModePanel));
        Scenes.Register("EFMatCountermandingTaskScene", typeof(EFMatCountermandingTaskModePanel));
        Scenes.Register("EFMatRuleSwitchTaskScene", typeof(EFMatRuleSwitchTaskModePanel));
        Scenes.Register("EFMatCancellationTaskScene", typeof(EFMatCancellationTaskModePanel));
        ComparisonScene("EFMatMagnitudeTaskScene", typeof(EFMatMagnitudeTaskModePanel), typeof(EFMatComparisonTaskControllerViewElements),
                        typeof(EFMatMagnitudeTaskViewElements), typeof(EFMatMagnitudeStimulusViewElements),
                        typeof(EFMatMagnitudeResponseViewElements), typeof(EFMatMagnitudeMockTrialViewElements),
                        typeof(EFMatMagnitudeTutorialViewElements));
        ComparisonScene("EFMatStroopTaskScene", typeof(EFMatStroopTaskModePanel), typeof(EFMatComparisonTaskControllerViewElements),
                        typeof(EFMatStroopTaskViewElements), typeof(EFMatStroopStimulusViewElements),
                        typeof(EFMatStroopResponseViewElements), typeof(EFMatStroopMockTrialViewElements));
        Scenes.Register("EFMatCorsiTaskScene", typeof(EFMatCorsiTaskModePanel));
        Scenes.Register("EFMatCorsiDistractorTaskScene", typeof(EFMatCorsiDistractorTaskModePanel));
        Scenes.Register("EFMatNumberLineTaskScene", typeof(EFMatNumberLineTaskModePanel));
        Scenes.Register("EFMatPasatTaskScene", typeof(EFMatPasatTaskModePanel));
        Scenes.Register("VisionContourTaskScene", typeof(GaborContourTaskEngine));
        Scenes.Register("VisionContourTutorialScene", typeof(GaborContourTutorialEngine));
        Scenes.Register("ER40Scene", typeof(ER40Engine));
        Scenes.Register("PodYesNoTaskScene", typeof(PodYesNoTaskEngine));
        Scenes.Register("PodOpenIntervalTaskScene", typeof(PodOpenIntervalTaskEngine));
        Scenes.Register("PodCustomSelectionTaskScene", typeof(PodCustomSelectionTaskEngine));
        Scenes.Register("PodAmbientNoiseMonitoringScene", typeof(AmbientNoiseMonitorPanelUI));
        Scenes.Register("ControlledEditorScene", typeof(ControlledSettingsUI));
        // The ACE games' scenes: their hierarchy ("UI Root/...") and a ModePanel for MenuManager are not written here yet
        Scenes.Register("TaskSwitch2", typeof(TaskSwitch2Game));
        Scenes.Register("SAAT", typeof(SAATGame));
        Scenes.Register("TNT", typeof(TNTGame));
        Scenes.Register("KnowledgeBuildersScene", typeof(KBModePanel));

        // The ACE stand-alone app: RootScene waits for its preloading components, then its UserStateRouter picks the scene
        // (so the router does not check on its own). "BRT", "EngageCodeEntry" and "Signup" are named by the code, but
        // nothing in the first commit is what they hold.
        Scenes.Register("RootScene", typeof(RootScene), typeof(PreLoadUser), typeof(CoroutineManagerComp),
                        typeof(DefaultGameDefinitions), typeof(ScoreStarsCalculator))
              .Size("listOfComponentsToWait", 4)
              .Then(scene => SetField(scene.GetMonoBehaviour<UserStateRouter>(), "_checkOnAwake", false));
        Scenes.Register("EngageAuthentication", typeof(UserStateRouter), typeof(LoginForm)).Then(BuildLoginForm);
        Scenes.Register("Introduction", typeof(GenderFormSeqFrame), typeof(AgeFormSeqFrame), typeof(HandednessFormSeqFrame));
        Scenes.Register("WelcomeBack", typeof(WelcomeBack));
        Scenes.Register("GamesMap", typeof(Platform));
        Scenes.Register("Conclusion", typeof(ConclusionScreen), typeof(ConclusionSlidesCtrl));
    }

    // The login form sits under the router it hands the user to; each of its fields sits in a row under a caption and has
    // the error message child it shows errors in, and its button calls LoginForm.Submit with itself, as the scene file wires
    private static void BuildLoginForm(Scene scene)
    {
        var form = scene.GetMonoBehaviour<LoginForm>();
        form.transform.SetParent(scene.GetMonoBehaviour<UserStateRouter>().transform, false);
        foreach (InputHelperComp field in form.GetComponentsInChildren<InputHelperComp>(true))
        {
            GameObject row = NewChild(form.transform, "Row");
            NewChild(row.transform, "Caption").AddComponent<UILabel>().text = field.name == "_passwordField" ? "Password" : "Username";
            field.transform.SetParent(row.transform, false);
            NewChild(field.transform, "ErrorMessage").AddComponent<UILabel>().gameObject.AddComponent<Localize>();
        }
        GameObject submit = NewChild(form.transform, "SubmitButton");
        NewChild(submit.transform, "Label").AddComponent<UILabel>().text = "Log in";
        EventDelegate.Add(submit.AddComponent<UIButton>().onClick, () => form.Submit(submit));
    }

    // A "which is more" scene (Stroop, Magnitude): the panel and its view elements; one stimulus set ("basic"), the image
    // slots; the info and mock-trial pages hold their continue button in their hidden content; the answer sides and the
    // submit button show a label and start disabled (the response elements enable them)
    private static void ComparisonScene(string name, params Type[] roots)
    {
        Scenes.Register(name, roots)
              .Size("stimulusSets", 1).Size("largeImages", 1).Size("smallImages", 1).Size("shapes", 1).Size("images", 6)
              .Then(scene =>
              {
                  T[] All<T>() => scene.GetRootGameObjects().SelectMany(root => root.GetComponentsInChildren<T>(true)).Distinct().ToArray();
                  foreach (EFMatComparisonTaskControllerViewElements elements in All<EFMatComparisonTaskControllerViewElements>())
                      elements.stimulusSets[0].key = "basic";
                  foreach (EFMatInfoViewElements info in All<EFMatInfoViewElements>())
                      Hide(info.content, info.continueButton, "Continue");
                  foreach (EFMatMockTrialViewElements mock in All<EFMatMockTrialViewElements>())
                      Hide(mock.content, mock.continueButton, "Next");
                  foreach (EFMatStroopResponseViewElements answers in All<EFMatStroopResponseViewElements>())
                      Sides(answers.responseA.button, answers.responseB.button);
                  foreach (EFMatMagnitudeResponseViewElements answers in All<EFMatMagnitudeResponseViewElements>())
                      Sides(answers.responseA.button, answers.responseB.button);
                  foreach (EFMatComparisonResponseViewElements answers in All<EFMatComparisonResponseViewElements>())
                  {
                      Label(answers.button, "Submit");
                      foreach (Button button in answers.GetComponentsInChildren<Button>(true))
                          button.enabled = false;
                  }
              });
    }

    private static void Hide(Transform content, Button continueButton, string text)
    {
        Label(continueButton, text);
        continueButton.transform.SetParent(content, false);
        content.gameObject.SetActive(false);
    }

    private static void Sides(Button left, Button right)
    {
        Label(left, "Left side");
        Label(right, "Right side");
    }

    // The word list engine: the tap arrow holds a localized label, the continue button is a localized button, the yes, no
    // and answer buttons show a label, the record status text is localized
    private static void BuildWordList(Scene scene)
    {
        var engine = scene.GetMonoBehaviour<WordListTaskEngine>();
        SetField(engine, "arrowPrefab", Arrow());
        LocalizedLabel(GetField<Button>(engine, "continueButton"), "Continue");
        Label(GetField<Button>(engine, "yesButton"), "YES");
        Label(GetField<Button>(engine, "noButton"), "NO");
        foreach (Button answer in GetField<Button[]>(engine, "answerButtons"))
            Label(answer, "");
        GetField<Text>(engine, "recordStatusText").gameObject.AddComponent<LocalizedText>();
    }

    // The question engine's prefabs: an answer panel is its button and holds its text and the right/wrong marks; the grid's
    // texts and buttons hold a label, and a grid button its selection circle
    private static void BuildQuestion(Scene scene)
    {
        var engine = scene.GetMonoBehaviour<QuestionTaskEngine>();
        SetField(engine, "arrowPrefab", Arrow());
        LocalizedLabel(GetField<Button>(engine, "continueButton"), "Continue");
        GameObject panel = Prefab("AnswerPanel");
        panel.AddComponent<Button>().image = panel.AddComponent<Image>();
        panel.AddComponent<QuestionnaireAnswerPanel>().text = UiChild(panel.transform, "Text").AddComponent<Text>();
        UiChild(panel.transform, "CorrectImage").AddComponent<RawImage>();
        UiChild(panel.transform, "IncorrectImage").AddComponent<RawImage>();
        SetField(engine, "answerPanelPrefab", panel.GetComponent<QuestionnaireAnswerPanel>());
        GameObject answerText = Prefab("GridAnswerText");
        UiChild(answerText.transform, "Text").AddComponent<Text>();
        SetField(engine, "gridAnswerTextPrefab", answerText);
        GameObject questionText = Prefab("GridQuestionText");
        UiChild(questionText.transform, "Text").AddComponent<Text>();
        SetField(engine, "gridQuestionTextPrefab", questionText);
        GameObject gridButton = Prefab("GridAnswerButton");
        gridButton.AddComponent<Button>();
        UiChild(gridButton.transform, "Text").AddComponent<Text>();
        UiChild(gridButton.transform, "CircleImage").AddComponent<Image>();
        SetField(engine, "gridAnswerButtonPrefab", gridButton);
    }

    private static GameObject Arrow()
    {
        GameObject arrow = Prefab("Arrow");
        UiChild(arrow.transform, "Label").AddComponent<Text>().gameObject.AddComponent<LocalizedText>();
        return arrow;
    }

    // A prefab asset: out of the scene, cloned by Instantiate
    private static GameObject Prefab(string name)
    {
        var prefab = new GameObject(name, typeof(RectTransform));
        Engine.MakeAsset(prefab);
        return prefab;
    }

    private static void LocalizedLabel(Button button, string text)
    {
        Label(button, text);
        button.gameObject.AddComponent(typeof(MenuManager).Assembly.GetType("LocalizedButton"));
    }

    private static void Label(Button button, string text)
    {
        UiChild(button.transform, "Label").AddComponent<Text>().text = text;
    }

    private static GameObject UiChild(Transform parent, string name)
    {
        var child = new GameObject(name, typeof(RectTransform));
        child.transform.SetParent(parent, false);
        return child;
    }

    private static GameObject NewChild(Transform parent, string name)
    {
        var child = new GameObject(name);
        child.transform.SetParent(parent, false);
        return child;
    }

    // Sets a serialized field as the scene file holds it
    private static void SetField(Component component, string field, object value)
    {
        component.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(component, value);
    }

    private static T GetField<T>(Component component, string field)
    {
        return (T)component.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(component);
    }

    // Gives the button that the panel's field names a text label, as the scene file's button holds one
    private static void AddLabel(Scene scene, string buttonField, string text)
    {
        Button button = scene.GetRootGameObjects()
                             .SelectMany(root => root.GetComponentsInChildren<Button>(true))
                             .First(b => b.name == buttonField);
        var label = new GameObject("Label", typeof(RectTransform));
        label.transform.SetParent(button.transform, false);
        label.AddComponent<Text>().text = text;
    }

    private static int RunBattery(string batteryFile)
    {
        BatteryInfo battery;
        try
        {
            battery = new BatteryInfo(JsonReader.Parse(File.ReadAllText(batteryFile)).AsJsonObject, BatteryFolder.Standard);
        }
        catch (Exception e)
        {
            Console.Error.WriteLine($"Cannot read the battery \"{batteryFile}\": {e.Message}");
            return 1;
        }

        SceneManager.LoadScene("Main");
        if (!Engine.RunUntil(HomeShown, MaxIdleFrames))
        {
            Console.Error.WriteLine("The first scene did not come up.");
            return 1;
        }

        // The battery has ended when the window it was started from is shown again
        bool left = false, ended = false;
        Engine.FrameTick += () =>
        {
            if (!HomeShown())
            {
                left = true;
            }
            else if (left && !ended)
            {
                ended = true;
                Engine.RequestQuit();
            }
        };

        System.Threading.Tasks.Task run = BatteryManager.RunBattery(battery, Object.FindObjectOfType<MenuManager>());
        if (run.IsFaulted)
        {
            Console.Error.WriteLine(run.Exception.InnerException);
            return 1;
        }

        ConsoleScreen.RunInteractive(Console.In, Console.Out, MaxIdleFrames);
        Engine.Quit();

        Console.WriteLine("----");
        Console.WriteLine(ended ? $"The battery \"{battery.Name}\" has ended." : "Stopped before the battery ended.");
        string logs = Path.Combine(Application.persistentDataPath, "Logs");
        string batteryLog = Directory.Exists(logs)
            ? Directory.GetFiles(logs, "*_Battery_*.jsonl", SearchOption.AllDirectories).OrderBy(File.GetLastWriteTimeUtc).LastOrDefault()
            : null;
        Console.WriteLine($"Logs are under {logs}");
        if (batteryLog != null)
        {
            Console.WriteLine($"Battery log: {batteryLog}");
        }
        return 0;
    }

    // The window that a battery is started from (MenuManager's first window) is active
    private static bool HomeShown()
    {
        return Object.FindObjectOfType<SettingsInnerPanel>() != null;
    }

    private static int RunAce()
    {
        SceneManager.LoadScene("RootScene");
        ConsoleScreen.RunInteractive(Console.In, Console.Out, MaxIdleFrames);
        Engine.Quit();
        return 0;
    }
}
