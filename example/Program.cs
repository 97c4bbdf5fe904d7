// The start: does what the Unity host does for this program and no more. It registers the scenes (the component types
// each scene's root objects hold, in one table), loads the first scene, hands the battery file to BatteryManager.RunBattery
// as the study protocol would, and runs the frame loop on the console screen.
//   example <battery.json>   runs the battery; ends when the battery has ended (or on "q" or the end of input)
//   example ace              starts the LANRATIX.ACE stand-alone app from its RootScene; ends on "q" or the end of input
//   example protocol <protocol file> <protocol key> <user id>
//                            runs the user's study protocol as the missing app class and the user-ID menu would: element
//                            after element from the user's place in it; ends when the session's elements are done or one fails
using System;
using RALNOFEN.Scripting;
using RALNOFEN.IO;
using RALNOFEN.Study;
using RALNOFEN.Users;
using RALNOFEN.Web;
using Serialization;
using Study;
using System.Threading.Tasks;
using LANRATIX.ACE.Modularization;
using LANRATIX.ACE.Games.TNT.Drawing;
using LANRATIX.ACE.Games.GenericGame;
using LANRATIX.ACE.Games.Common;
using LANRATIX.ACE.Core.Sounds;
using LANRATIX.ACE.Core.FirebaseSyncBuffer;
using LANRATIX.ACE.Core;
using System.Collections.Generic;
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
using EFMatCancellation;
using EFMatCongruency;
using EFMatCorsi;
using EFMatCorsiDistractor;
using EFMatCountermanding;
using EFMatFlanker;
using EFMatFluency;
using EFMatRuleSwitch;
using EFMatMagnitude;
using EFMatNumberLine;
using EFMatPasat;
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
using LANRATIX.ACE.Introduction;
using LANRATIX.ACE.NewUser;
using LANRATIX.ACE.UI;
using LightJson.Serialization;
using NumericalStroop;
using PL;
using PL.LandoltC;
using PL.Periphery;
using PL.TL;
using PasatPlusTraining;
using Pod;
using RALNOFEN.MonoUtility;
using SR.Databased;
using SimpleStimulusResponse.PART;
using SimpleStimulusResponse.Task.Stimulus;
using Stimuli;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityStandIn;
using Vision;
using Object = UnityEngine.Object;
using GamesMap = LANRATIX.ACE.GamesMap;

public static class Program
{
    // Frames the console waits for a screen that does not change before it asks for input anyway
    private const int MaxIdleFrames = 200;

    /// <summary>
    /// Exit codes: 0 after a run, 1 when a file cannot be read or the first scene does not come up,
    /// 2 on wrong arguments.
    /// </summary>
    private static int Main(string[] args)
    {
        // The protocol form takes four arguments, so it is tested before the one-argument check.
        if (args.Length == 4 && args[0] == "protocol")
        {
            RegisterScenes();
            return RunProtocol(args[1], args[2], args[3]);
        }
        if (args.Length != 1)
        {
            Console.Error.WriteLine("usage: example <battery.json> | example ace | example protocol <protocol file> <protocol key> <user id>");
            return 2;
        }

        RegisterScenes();
        // Any single argument other than "ace" is read as a battery file path.
        return args[0] == "ace" ? RunAce() : RunBattery(args[0]);
    }

    // Scene name -> the component types of its root objects. The battery app's names are those of MenuManager.GetScene.
    public static void RegisterScenes()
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
        // The break's continue and skip buttons show a label
        Scenes.Register("BreakScene", typeof(BreakPanelUI)).Then(scene =>
        {
            AddLabel(scene, "continueButton", "Continue");
            AddLabel(scene, "skipButton", "Skip");
        });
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
        // The four answerButtons that Size makes are the ones BuildWordList gives a label.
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
        // The calibration table's row: the gain, level and measured level texts
        Scenes.Register("PodViewCalibrationScene", typeof(ViewPodCalibrationPanel))
              .Then(scene =>
              {
                  // Prefab keeps the row out of the scene, so the panel clones it for each row it
                  // shows.
                  GameObject row = Prefab("FreqRow");
                  // Three cells, one for each of the texts named above.
                  for (int i = 0; i < 3; i++)
                      UiChild(row.transform, "Cell" + i).AddComponent<Text>();
                  SetField(scene.GetMonoBehaviour<ViewPodCalibrationPanel>(), "freqRowPrefab", row);
              });
        Scenes.Register("PASATPlusScene", typeof(PasatPlusEngine));
        // The hub's picker holds an island for each task the router loads beside it (the task ID names the task's scene), in its
        // container, which the picker hides while a task runs
        Scenes.Register("EFMatHubTaskScene", typeof(EFMatHubTaskModePanel), typeof(EFMatHubControllerViewElements), typeof(EFMatRouter))
              .Size("islandsViewElements", 2)
              .Then(scene =>
              {
                  EFMatHubPickerViewElements picker = All<EFMatHubPickerViewElements>(scene).First();
                  // Each task ID has a scene registered below under the same name plus "Scene",
                  // e.g. EFMatFlankerTaskScene.
                  picker.islandsViewElements[0].taskID = "EFMatFlankerTask";
                  picker.islandsViewElements[1].taskID = "EFMatFluencyTask";
                  // SetParent with false keeps each moved object's local position, rotation and
                  // scale, here and throughout this file.
                  picker.islandsViewElements.ForEach(island => island.transform.SetParent(picker.container, false));
              });
        Scenes.Register("EFMatFluencyTaskScene", typeof(EFMatFluencyTaskModePanel), typeof(EFMatFluencyTaskControllerViewElements))
              .Size("numberButtons", 10)
              .Then(scene =>
              {
                  foreach (EFMatFluencyResponseViewElements pad in All<EFMatFluencyResponseViewElements>(scene))
                      pad.numberButtons.ForEach(b => b.button.enabled = false);
              });
        // Flanker's set is keyed "arrows"; Countermanding and Rule Switch use "default".
        CongruencyScene("EFMatFlankerTaskScene", "arrows", typeof(EFMatFlankerTaskModePanel), typeof(EFMatCongruencyTaskControllerViewElements),
                        typeof(EFMatCongruencyTaskViewElements), typeof(EFMatFlankerStimulusViewElements),
                        typeof(EFMatFlankerResponseViewElements), typeof(EFMatFlankerMockTrialViewElements));
        CongruencyScene("EFMatCountermandingTaskScene", "default", typeof(EFMatCountermandingTaskModePanel),
                        typeof(EFMatCountermandingTaskControllerViewElements), typeof(EFMatCongruencyTaskViewElements),
                        typeof(EFMatCountermandingStimulusViewElements), typeof(EFMatCountermandingResponseViewElements),
                        typeof(EFMatCountermandingMockTrialViewElements));
        CongruencyScene("EFMatRuleSwitchTaskScene", "default", typeof(EFMatRuleSwitchTaskModePanel), typeof(EFMatCongruencyTaskControllerViewElements),
                        typeof(EFMatCongruencyTaskViewElements), typeof(EFMatRuleSwitchStimulusViewElements),
                        typeof(EFMatRuleSwitchResponseViewElements), typeof(EFMatRuleSwitchMockTrialViewElements));
        Scenes.Register("EFMatCancellationTaskScene", typeof(EFMatCancellationTaskModePanel), typeof(EFMatCancellationTaskControllerViewElements),
                        typeof(EFMatCancellationMockTrialViewElements), typeof(EFMatCancellationInfoAuxViewElements))
              .Size("EFMatCancellationStimulusViewElements.stims", 8).Size("EFMatCancellationResponseViewElements.items", 8)
              .Size("stimulusSets", 1).Size("EFMatCancellationStimulusSet.sprites", 8)
              .Then(scene =>
              {
                  // Index 0 exists because stimulusSets was sized to 1 above.
                  EFMatCancellationTaskControllerViewElements elements = All<EFMatCancellationTaskControllerViewElements>(scene).First();
                  elements.stimulusSets[0].key = "dogsAndCats";
                  HidePages(scene);
                  // the pictures: the dog and the cat to find, then three other dogs and three other cats
                  string[] animals = { "dog-target", "cat-target", "dog-1", "dog-2", "dog-3", "cat-1", "cat-2", "cat-3" };
                  // The same eight names go to the task's set and the mock trial's, so each set's
                  // sprites must be sized to eight, as Size does above.
                  foreach (EFMatCancellationStimulusSet set in new[] { elements.stimulusSets[0], All<EFMatCancellationMockTrialViewElements>(scene).First().stimulusSet })
                      for (int i = 0; i < animals.Length; i++)
                          set.sprites[i].name = animals[i];
                  // the row (the task's, hidden until it is shown, and the mock trial's, in its hidden content): each picture and
                  // each button with its marks in their item's container
                  foreach (EFMatCancellationStimulusItemViewElements stim in All<EFMatCancellationStimulusItemViewElements>(scene))
                      foreach (Component part in new Component[] { stim.image, stim.label })
                          part.transform.SetParent(stim.container, false);
                  foreach (EFMatCancellationResponseItemViewElements item in All<EFMatCancellationResponseItemViewElements>(scene))
                      foreach (Component part in new Component[] { item.button, item.checkmark.transform, item.cross.transform, item.feedback })
                          part.transform.SetParent(item.container, false);
                  EFMatCancellationTaskViewElements task = elements.taskViewElements;
                  foreach (Component part in new Component[] { task.timer, task.stimulusViewElements, task.responseViewElements })
                      part.transform.SetParent(task.container, false);
                  // Hidden after its parts are moved in, so they are hidden with it.
                  task.container.gameObject.SetActive(false);
                  foreach (EFMatCancellationMockTrialViewElements mock in All<EFMatCancellationMockTrialViewElements>(scene))
                  {
                      mock.stimulusViewElements.transform.SetParent(mock.content, false);
                      mock.responseViewElements.transform.SetParent(mock.content, false);
                  }
              });
        ComparisonScene("EFMatMagnitudeTaskScene", typeof(EFMatMagnitudeTaskModePanel), typeof(EFMatComparisonTaskControllerViewElements),
                        typeof(EFMatMagnitudeTaskViewElements), typeof(EFMatMagnitudeStimulusViewElements),
                        typeof(EFMatMagnitudeResponseViewElements), typeof(EFMatMagnitudeMockTrialViewElements),
                        typeof(EFMatMagnitudeTutorialViewElements));
        ComparisonScene("EFMatStroopTaskScene", typeof(EFMatStroopTaskModePanel), typeof(EFMatComparisonTaskControllerViewElements),
                        typeof(EFMatStroopTaskViewElements), typeof(EFMatStroopStimulusViewElements),
                        typeof(EFMatStroopResponseViewElements), typeof(EFMatStroopMockTrialViewElements));
        // Corsi: twelve blocks (UI objects whose sprite slides inside a RectTransform), Done hidden until the blocks can be
        // tapped; the complex mode's distractor (the planets) in the same scene
        Scenes.Register("EFMatCorsiTaskScene", typeof(EFMatCorsiTaskModePanel), typeof(EFMatComplexCorsiTaskControllerViewElements),
                        typeof(EFMatCorsiDistractorStimulusViewElements), typeof(EFMatCorsiDistractorResponseViewElements))
              .Size("stims", 12).Size("items", 12).Size("EFMatCorsiTaskControllerViewElements.stimulusSets", 1).Size("EFMatCorsiStimulusSet.sprites", 5)
              .Size("EFMatCongruencyTaskControllerViewElements.stimulusSets", 1).Size("imagesA", 3).Size("imagesB", 3)
              .Then(scene =>
              {
                  EFMatComplexCorsiTaskControllerViewElements elements = All<EFMatComplexCorsiTaskControllerViewElements>(scene).First();
                  elements.stimulusSets[0].key = "example";
                  // The distractor's key is the one the Corsi distractor scene is registered with
                  // below.
                  elements.distractorTaskViewElements.stimulusSets[0].key = "distractor";
                  // Adding a RectTransform replaces the object's Transform, so the field is
                  // pointed at the new component.
                  foreach (EFMatCorsiStimulusItemViewElements stim in elements.taskViewElements.stimulusViewElements.stims)
                      stim.spriteContainer = stim.spriteContainer.gameObject.AddComponent<RectTransform>();
                  elements.taskViewElements.responseViewElements.btnDone.gameObject.SetActive(false);
                  HidePages(scene);
                  All<EFMatCorsiDistractorResponseViewElements>(scene).First().container.gameObject.SetActive(false);
              });
        CongruencyScene("EFMatCorsiDistractorTaskScene", "distractor", typeof(EFMatCorsiDistractorTaskModePanel),
                        typeof(EFMatCongruencyTaskControllerViewElements), typeof(EFMatCorsiDistractorStimulusViewElements),
                        typeof(EFMatCorsiDistractorResponseViewElements));
        // The number line is a mesh 10 units long; the submit button shows a label and starts disabled (the response view
        // enables it)
        Scenes.Register("EFMatNumberLineTaskScene", typeof(EFMatNumberLineTaskModePanel), typeof(EFMatNumberLineTaskControllerViewElements),
                        typeof(EFMatNumberLineMockTrialViewElements))
              .Then(scene =>
              {
                  HidePages(scene);
                  foreach (EFMatNumberLineResponseViewElements answer in All<EFMatNumberLineResponseViewElements>(scene))
                  {
                      answer.numberLineViewElements.bar.AddComponent<MeshRenderer>();
                      // Scaling x by 10 gives the bar its length of 10 units.
                      answer.numberLineViewElements.bar.transform.localScale = new Vector3(10, 1, 1);
                      Label(answer.button, "Submit");
                      answer.button.enabled = false;
                  }
              });
        // The number pad: 9 keys (the sums 6 to 14), all shown, each button holding its label, disabled until the response view
        // enables them; the mock trial's equation and pad are in its hidden content
        Scenes.Register("EFMatPasatTaskScene", typeof(EFMatPasatTaskModePanel), typeof(EFMatPasatTaskControllerViewElements),
                        typeof(EFMatPasatMockTrialViewElements))
              .Size("buttons", 9)
              .Then(scene =>
              {
                  HidePages(scene);
                  foreach (EFMatPasatResponseViewElements pad in All<EFMatPasatResponseViewElements>(scene))
                  {
                      // displayCount follows the nine buttons that Size made: the sums 6 to 14 are
                      // 14 - 6 + 1 = 9 values.
                      pad.layout.displayCount = pad.buttons.Count;
                      foreach (EFMatPasatResponseItemViewElements key in pad.buttons)
                          key.label.transform.SetParent(key.button.transform, false);
                      // The true argument takes inactive children too, so hidden keys start
                      // disabled as well.
                      foreach (Button button in pad.GetComponentsInChildren<Button>(true))
                          button.enabled = false;
                  }
                  foreach (EFMatPasatMockTrialViewElements mock in All<EFMatPasatMockTrialViewElements>(scene))
                  {
                      mock.stimulusViewElements.transform.SetParent(mock.content, false);
                      mock.responseViewElements.transform.SetParent(mock.content, false);
                  }
              });
        // The screens that nothing in this version routes to, each with its panel's layout (their entry is BeginTask, or
        // TestAudio for the microphone test). The older games' task object lives in the engine's task panel, which hides it.
        Scenes.Register("NumericalStroopScene", typeof(NumericalStroopTaskModePanel)).Then(TaskInTaskPanel<NumericalStroopEngine, NumericalStroopTask>);
        Scenes.Register("MagnitudeComparisonScene", typeof(MagnitudeComparisonTaskModePanel))
              .Then(TaskInTaskPanel<MagnitudeComparisonEngine, EFMatMagnitude.MagnitudeComparisonTask>);
        // The number line panel sits on a canvas; its line runs 1000 units right from its pivot inside its border, its cards
        // are UI and its marks images
        Scenes.Register("NumberLineScene", typeof(NumberLineTaskModePanel))
              .Then(TaskInTaskPanel<NumberLineEngine, NumberLineTask>)
              .Then(scene =>
              {
                  // Root 0 is the panel's object, the only root type this scene registers.
                  scene.GetRootGameObjects()[0].AddComponent<Canvas>();
                  foreach (NumberLineMark mark in All<NumberLineMark>(scene))
                      mark.gameObject.AddComponent<Image>();
                  foreach (NumberLine line in All<NumberLine>(scene))
                  {
                      // The line's RectTransform is 1000 by 20, the same as its border.
                      line.gameObject.AddComponent<RectTransform>().sizeDelta = new Vector2(1000, 20);
                      var border = (RectTransform)line.transform.Find("imageBorderRT");
                      // Centred at 500, the 1000-wide border covers the line's run from 0 to 1000.
                      border.localPosition = new Vector3(500, 0, 0);
                      border.sizeDelta = new Vector2(1000, 20);
                  }
                  foreach (NumberLineCard card in All<NumberLineCard>(scene))
                      card.gameObject.AddComponent<RectTransform>();
              });
        // PASAT+ Training: the equation shows the stimulus's two numbers, each of the ten answer buttons its number on a label
        // inside it; the explanation screen starts hidden
        Scenes.Register("PasatPlusTrainingScene", typeof(PasatPlusTrainingModePanel)).Size("buttons", 10)
              .Then(scene =>
              {
                  PasatPlusStimulusAffordanceElements stimulus = All<PasatPlusStimulusAffordanceElements>(scene).First();
                  // The equation reads its two numbers from the stimulus's own texts.
                  stimulus.equationSequence.numberLeft = stimulus.numberLeft;
                  stimulus.equationSequence.numberRight = stimulus.numberRight;
                  // Hidden until TutorialFeedback.Show activates it.
                  All<TutorialFeedbackViewElements>(scene).First().gameObject.SetActive(false);
                  // The ten buttons are those that Size made for this scene.
                  foreach (Button button in All<PasatPlusResponseAffordanceElements>(scene).First().buttons)
                      UiChild(button.transform, "label").AddComponent<TextMeshProUGUI>();
              });
        Scenes.Register("EFMatPasatPlusTaskScene", typeof(EFMatPasatPlusTaskModePanel));
        // The Simple Stimulus Response panel with the download cache it is handed; the stimulus image keeps its aspect
        Scenes.Register("SimpleStimulusResponseScene", typeof(SimpleStimulusResponseTaskModePanel), typeof(DownloadCache))
              .Size("taskViewElements", 1).Size("responseItems", 3)
              .Then(scene =>
              {
                  foreach (SimpleStimulusResponseTaskStimulusViewElements elements in All<SimpleStimulusResponseTaskStimulusViewElements>(scene))
                      elements.image.gameObject.AddComponent<AspectRatioFitter>();
              });
        // The microphone test: the record button holds its label
        Scenes.Register("TestAudioScene", typeof(TestAudioPanelUI))
              .Then(scene => UiChild(GetField<Button>(scene.GetMonoBehaviour<TestAudioPanelUI>(), "recordButton").transform, "Label").AddComponent<Text>());
        Scenes.Register("PodDialTaskScene", typeof(PodDialTaskEngine));
        Scenes.Register("VisionContourTaskScene", typeof(GaborContourTaskEngine));
        Scenes.Register("VisionContourTutorialScene", typeof(GaborContourTutorialEngine));
        Scenes.Register("ER40Scene", typeof(ER40Engine));
        Scenes.Register("PodYesNoTaskScene", typeof(PodYesNoTaskEngine));
        Scenes.Register("PodOpenIntervalTaskScene", typeof(PodOpenIntervalTaskEngine));
        Scenes.Register("PodCustomSelectionTaskScene", typeof(PodCustomSelectionTaskEngine));
        Scenes.Register("PodAmbientNoiseMonitoringScene", typeof(AmbientNoiseMonitorPanelUI));
        Scenes.Register("ControlledEditorScene", typeof(ControlledSettingsUI));
        // The ACE games' scenes and the stand-alone app's (AceScenes below builds their hierarchy). "BRT", "EngageCodeEntry"
        // and "Signup" are named by the code, but nothing in the first commit is what they hold.
        AceScenes.RegisterGames();
        AceScenes.RegisterApp();
        Scenes.Register("KnowledgeBuildersScene", typeof(KBModePanel));

        Scenes.Register("WelcomeBack", typeof(WelcomeBack));
        Scenes.Register("Conclusion", typeof(ConclusionScreen), typeof(ConclusionSlidesCtrl));
    }

    // A "which is more" scene (Stroop, Magnitude): the panel and its view elements; one stimulus set ("basic"), the image
    // slots; the info and mock-trial pages hold their continue button in their hidden content; the answer sides and the
    // submit button show a label and start disabled (the response elements enable them)
    private static void ComparisonScene(string name, params Type[] roots)
    {
        // Stroop and Magnitude both pass through the loops below; each loop finds only its own
        // view type.
        Scenes.Register(name, roots)
              .Size("stimulusSets", 1).Size("largeImages", 1).Size("smallImages", 1).Size("shapes", 1).Size("images", 6)
              .Then(scene =>
              {
                  // Index 0 is the one set that Size made.
                  foreach (EFMatComparisonTaskControllerViewElements elements in All<EFMatComparisonTaskControllerViewElements>(scene))
                      elements.stimulusSets[0].key = "basic";
                  HidePages(scene);
                  foreach (EFMatStroopResponseViewElements answers in All<EFMatStroopResponseViewElements>(scene))
                      Sides(answers.responseA.button, answers.responseB.button);
                  foreach (EFMatMagnitudeResponseViewElements answers in All<EFMatMagnitudeResponseViewElements>(scene))
                      Sides(answers.responseA.button, answers.responseB.button);
                  foreach (EFMatComparisonResponseViewElements answers in All<EFMatComparisonResponseViewElements>(scene))
                  {
                      // The Submit button is one of the children, so the loop below disables it
                      // with the rest.
                      Label(answers.button, "Submit");
                      foreach (Button button in answers.GetComponentsInChildren<Button>(true))
                          button.enabled = false;
                  }
              });
    }

    // A congruency scene (Flanker, Countermanding, Rule Switch, the Corsi distractor): the panel and its view elements; one
    // stimulus set with images and a shape on each side; the pages as in a comparison scene; the two answer buttons show
    // a label
    private static void CongruencyScene(string name, string stimulusSetKey, params Type[] roots)
    {
        Scenes.Register(name, roots)
              .Size("stimulusSets", 1).Size("imagesA", 3).Size("imagesB", 3).Size("shapesA", 1).Size("shapesB", 1)
              .Then(scene =>
              {
                  foreach (EFMatCongruencyTaskControllerViewElements elements in All<EFMatCongruencyTaskControllerViewElements>(scene))
                      elements.stimulusSets[0].key = stimulusSetKey;
                  HidePages(scene);
                  foreach (EFMatCongruencyResponseViewElements answers in All<EFMatCongruencyResponseViewElements>(scene))
                  {
                      // In child order the first button is the left side and the second the right;
                      // the view must hold at least two.
                      Button[] buttons = answers.GetComponentsInChildren<Button>(true);
                      Sides(buttons[0], buttons[1]);
                      // the planets take taps whenever they are shown; the other answer buttons wait for a trial
                      if (answers is EFMatCorsiDistractorResponseViewElements planets)
                          planets.container.gameObject.SetActive(false);
                      else
                          foreach (Button button in buttons)
                              button.enabled = false;
                  }
              });
    }

    /// <summary>
    /// Moves the first TTask under the child taskPanel of the first TEngine; First throws if either
    /// is absent.
    /// </summary>
    private static void TaskInTaskPanel<TEngine, TTask>(Scene scene) where TEngine : Component where TTask : Component
    {
        All<TTask>(scene).First().transform.SetParent(All<TEngine>(scene).First().transform.Find("taskPanel"), false);
    }

    /// <summary>
    /// Every T under every root, inactive objects included, each listed once.
    /// </summary>
    private static T[] All<T>(Scene scene) => scene.GetRootGameObjects().SelectMany(root => root.GetComponentsInChildren<T>(true)).Distinct().ToArray();

    // The info and mock-trial pages hold their continue button (an info page also its texts) in their content, hidden until
    // the page is shown; the quit panel is hidden until the task panel presents it
    private static void HidePages(Scene scene)
    {
        foreach (QuitPanelViewElements quit in All<QuitPanelViewElements>(scene))
            quit.gameObject.SetActive(false);
        foreach (EFMatInfoViewElements info in All<EFMatInfoViewElements>(scene))
        {
            // The button is labelled before it moves, so its label goes with it into the hidden
            // content.
            Hide(info.content, info.continueButton, "Continue");
            foreach (TMP_Text text in new[] { info.title, info.body, info.tip })
                text.transform.SetParent(info.content, false);
        }
        foreach (EFMatMockTrialViewElements mock in All<EFMatMockTrialViewElements>(scene))
            Hide(mock.content, mock.continueButton, "Next");
    }

    /// <summary>
    /// The content is deactivated last, after the button is inside it.
    /// </summary>
    private static void Hide(Transform content, Button continueButton, string text)
    {
        Label(continueButton, text);
        continueButton.transform.SetParent(content, false);
        content.gameObject.SetActive(false);
    }

    /// <summary>
    /// Labels only; the buttons keep their enabled state.
    /// </summary>
    private static void Sides(Button left, Button right)
    {
        Label(left, "Left side");
        Label(right, "Right side");
    }

    // The word list engine: the tap arrow holds a localized label, the continue button is a localized button, the yes, no
    // and answer buttons show a label, the record status text is localized
    private static void BuildWordList(Scene scene)
    {
        // Fields are found by name: a name the engine does not declare leaves the lookup null, and
        // the call throws.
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
        // The same arrow prefab as the word list's: a label child with a LocalizedText.
        SetField(engine, "arrowPrefab", Arrow());
        LocalizedLabel(GetField<Button>(engine, "continueButton"), "Continue");
        GameObject panel = Prefab("AnswerPanel");
        // The panel's own Image becomes the button's target graphic.
        panel.AddComponent<Button>().image = panel.AddComponent<Image>();
        panel.AddComponent<QuestionnaireAnswerPanel>().text = UiChild(panel.transform, "Text").AddComponent<Text>();
        UiChild(panel.transform, "CorrectImage").AddComponent<RawImage>();
        UiChild(panel.transform, "IncorrectImage").AddComponent<RawImage>();
        // The prefab field takes the QuestionnaireAnswerPanel component, not its object.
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
        // LocalizedButton is looked up by name, with no namespace, in MenuManager's assembly.
        button.gameObject.AddComponent(typeof(MenuManager).Assembly.GetType("LocalizedButton"));
    }

    private static void Label(Button button, string text)
    {
        UiChild(button.transform, "Label").AddComponent<Text>().text = text;
    }

    private static GameObject UiChild(Transform parent, string name)
    {
        // UiChild gives a RectTransform; NewChild below gives a plain Transform.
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
        // A name with no such field makes GetField return null and SetValue throw.
        component.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(component, value);
    }

    private static T GetField<T>(Component component, string field)
    {
        // A private field declared on a base class is not found by this lookup; AceScenes.FieldOf
        // walks the bases for that.
        return (T)component.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(component);
    }

    // Gives the button that the panel's field names a text label, as the scene file's button holds one
    private static void AddLabel(Scene scene, string buttonField, string text)
    {
        // Matched by the button object's name, which must equal the field name; First throws when
        // no button has it.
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
            // Read before any scene loads, so a bad file ends the run with code 1 before anything
            // has started.
            battery = new BatteryInfo(JsonReader.Parse(File.ReadAllText(batteryFile)).AsJsonObject, BatteryFolder.Standard);
        }
        catch (Exception e)
        {
            Console.Error.WriteLine($"Cannot read the battery \"{batteryFile}\": {e.Message}");
            return 1;
        }

        SceneManager.LoadScene("Main");
        // The battery is started from the home window, so that window must be up before
        // RunBattery.
        if (!Engine.RunUntil(HomeShown, MaxIdleFrames))
        {
            Console.Error.WriteLine("The first scene did not come up.");
            return 1;
        }

        // The battery has ended when the window it was started from is shown again
        bool left = false, ended = false;
        // Hooked before the battery starts, so the first frame away from home is seen; ended lets
        // RequestQuit run once.
        Engine.FrameTick += () =>
        {
            if (!HomeShown())
            {
                // left stays true once home has gone away.
                left = true;
            }
            else if (left && !ended)
            {
                ended = true;
                Engine.RequestQuit();
            }
        };

        System.Threading.Tasks.Task run = BatteryManager.RunBattery(battery, Object.FindObjectOfType<MenuManager>());
        // Only a fault raised before RunBattery returns is caught here.
        if (run.IsFaulted)
        {
            // The task wraps the exception, so the inner one is printed.
            Console.Error.WriteLine(run.Exception.InnerException);
            return 1;
        }

        // Returns on "q", at the end of input, or on a requested quit.
        ConsoleScreen.RunInteractive(Console.In, Console.Out, MaxIdleFrames);
        Engine.Quit();

        // ended is set only by the frame handler above.
        Console.WriteLine("----");
        Console.WriteLine(ended ? $"The battery \"{battery.Name}\" has ended." : "Stopped before the battery ended.");
        string logs = Path.Combine(Application.persistentDataPath, LogDirectories.LogsDirectory);
        // The newest battery log by write time in any subfolder; null when the folder is missing
        // or holds none.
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

    // The protocol file is the protocol set named after it; the other JSON files beside it are batteries, but for
    // Switchboard.json, which holds the batteries that the MatML switchboard hands out for each primer battery
    private static int RunProtocol(string protocolFile, string protocolKey, string userName)
    {
        // A full folder makes GetFiles return full paths, which the test below compares with the
        // protocol file's full path.
        string folder = Path.GetDirectoryName(Path.GetFullPath(protocolFile));
        string protocolSet = Path.GetFileNameWithoutExtension(protocolFile);
        try
        {
            // The protocol file is copied to Protocols, where LoadProtocol finds it by set name;
            // every other file but Switchboard.json goes to Batteries, overwriting copies already
            // there.
            foreach (string file in Directory.GetFiles(folder, "*.json"))
            {
                // Each key of Switchboard.json is a primer battery, and its value is the array of
                // battery objects held for it.
                if (Path.GetFileName(file) == "Switchboard.json")
                    foreach (var primer in JsonReader.Parse(File.ReadAllText(file)).AsJsonObject)
                        MatMLSwitchboardStandIn.HoldBatteries(primer.Key, primer.Value.AsJsonArray.Select(b => b.AsJsonObject));
                else
                    File.Copy(file, DataManagement.PathForDataFile(file == Path.GetFullPath(protocolFile) ? "Protocols" : "Batteries", Path.GetFileName(file), true), true);
            }
        }
        catch (Exception e)
        {
            Console.Error.WriteLine($"Cannot read the protocol \"{protocolFile}\" and the files beside it: {e.Message}");
            return 1;
        }

        SceneManager.LoadScene("Main");
        if (!Engine.RunUntil(HomeShown, MaxIdleFrames))
        {
            Console.Error.WriteLine("The first scene did not come up.");
            return 1;
        }

        // The app class registers the specializers; the user-ID menu logs the user in and loads the user's place
        CustomProtocolManager.InitializeProtocolManager();
        PlayerData.AddUser(userName, "");
        PlayerData.LogIn(userName, LogManager.ClearAllLogs);
        BatterySerialization.SetUser(null);
        // Read after LogIn, so these are the logged-in user's saved place.
        ProtocolStatus status = ProtocolManager.TryUpdateProtocol(protocolSet, protocolKey, ProtocolManager.SessionNumber, ProtocolManager.ElementNumber);
        // After a session's last element the saved ElementNumber equals its length, e.g. 3 of 3,
        // so the user moves on to the next session at element 0.
        if (status == ProtocolStatus.ElementExceedsSessionLimit)
        {
            ProtocolManager.SessionNumber++;
            ProtocolManager.ElementNumber = 0;
            status = ProtocolManager.TryUpdateProtocol(protocolSet, protocolKey, ProtocolManager.SessionNumber, ProtocolManager.ElementNumber);
        }
        // Incomplete (no session at that number) passes: the first element call then reports it
        // and quits.
        if (status != ProtocolStatus.Success && status != ProtocolStatus.Incomplete)
        {
            Console.Error.WriteLine($"Cannot load protocol \"{protocolKey}\" of \"{protocolSet}\": {status}");
            return 1;
        }

        // Each element starts once the one before it has ended (its battery left the first window and came back to it)
        Task<ProtocolStatus> element = null;
        string name = null;
        bool left = false;
        Action next = () =>
        {
            // Read before ExecuteNextElement advances it, so the name is that of the element about
            // to start.
            int index = ProtocolManager.nextSessionElementIndex;
            name = ProtocolManager.currentSession != null && index < ProtocolManager.currentSession.sessionElements.Count
                ? $"Session {ProtocolManager.SessionNumber + 1}, element {index + 1} ({ProtocolManager.currentSession.sessionElements[index].Element.ElementType})"
                : $"Session {ProtocolManager.SessionNumber + 1}";
            left = false;
            // Resuming only when the saved session was in progress past its first element.
            element = ProtocolManager.ExecuteNextElement(ProtocolManager.SessionInProgress && index > 0);
        };
        Engine.FrameTick += () =>
        {
            // Gathered every frame, so a departure from home while the element is starting is not
            // missed.
            left |= !HomeShown();
            if (element == null || !element.IsCompleted) return;
            // Every status but Success ends the run, including NoSessionsRemaining once the
            // session's elements are done.
            if (element.IsFaulted || element.Result != ProtocolStatus.Success)
            {
                Exception e = element.Exception?.InnerException;
                // TargetSite and its type may be null, hence the null checks.
                Console.WriteLine(e != null ? $"{name} failed: {e.GetType().Name} in {e.TargetSite?.DeclaringType?.Name}.{e.TargetSite?.Name}" : $"{name}: {element.Result}");
                element = null;
                Engine.RequestQuit();
            }
            else if (left && HomeShown())
            {
                // The element is done: its battery left home and has come back.
                Console.WriteLine($"{name}: done");
                next();
            }
        };
        // The first element starts here; each later one starts from the frame handler.
        next();

        ConsoleScreen.RunInteractive(Console.In, Console.Out, MaxIdleFrames);
        Engine.Quit();
        return 0;
    }

    // The window that a battery is started from (MenuManager's first window) is active
    private static bool HomeShown()
    {
        return Object.FindObjectOfType<SettingsInnerPanel>() != null;
    }

    private static int RunAce()
    {
        // RootScene is registered by AceScenes.RegisterApp.
        SceneManager.LoadScene("RootScene");
        ConsoleScreen.RunInteractive(Console.In, Console.Out, MaxIdleFrames);
        Engine.Quit();
        return 0;
    }
}


// The ACE scenes as the Unity scene files hold them: the objects the code finds by path, the stages linked in order,
// and the app's managers that each scene carries. Fields left empty are filled with blank objects, as Scenes does.
public static class AceScenes
{
    /// <summary>
    /// Every ACE game scene carries these; RootScene carries them too, with CoroutineManagerComp
    /// named once.
    /// </summary>
    public static readonly Type[] Managers =
    {
        typeof(SyncBufferManager), typeof(CoroutineManagerComp), typeof(ActionButtonDebugMessage), typeof(UI_StatsManager),
        typeof(BgMusicManager), typeof(VoiceoverManager), typeof(TouchInputHelper)
    };

    // A game scene of the battery: the managers, the stand-alone manager (its default user, its log), the panel that
    // MenuManager shows, and the GameScene that holds the game.
    private static readonly Type[] GameRoots =
        Managers.Concat(new[] { typeof(StandaloneGameManager), typeof(ACEModePanel), typeof(GameScene) }).ToArray();

    public static void RegisterGames()
    {
        Scenes.Register("TaskSwitch2", GameRoots).Then(BuildDebugPanel).Then(s => BuildGame(s, typeof(TaskSwitch2Game), BuildTaskSwitch2));
        Scenes.Register("SAAT", GameRoots).Then(BuildDebugPanel).Then(s => BuildGame(s, typeof(SAATGame), BuildSAAT));
        Scenes.Register("TNT", GameRoots).Then(BuildDebugPanel).Then(s => BuildGame(s, typeof(TNTGame), BuildTNT));
    }

    // The timing texts of the debug overlay sit in its label panel, which it hides unless the stats are on
    private static void BuildDebugPanel(Scene scene)
    {
        var debug = RootOf(scene, typeof(ActionButtonDebugMessage));
        var panel = Field<GameObject>(debug, "_labelPanel").transform;
        // The texts move under _labelPanel, so hiding the panel hides them.
        foreach (var text in new[] { "_currentTime", "_FPSLabel", "_meanFPSLabel", "_NGUITime", "_nativeTouchPluginTime", "_differenceLabel" })
            Field<Text>(debug, text).transform.SetParent(panel, false);
    }

    // The stand-alone app: RootScene waits for its preloading components and routes; the login form sits under a router;
    // the introduction is a sequence of the three demographic forms and a last frame that routes on; the games map holds the
    // platform with its lights and the close-session button.
    public static void RegisterApp()
    {
        // CoroutineManagerComp is filtered out of Managers because it is already listed, so it is
        // added once.
        Scenes.Register("RootScene", new[] { typeof(RootScene), typeof(PreLoadUser), typeof(CoroutineManagerComp), typeof(DefaultGameDefinitions),
                                             typeof(ScoreStarsCalculator) }.Concat(Managers.Where(m => m != typeof(CoroutineManagerComp))).ToArray())
              .Size("listOfComponentsToWait", 4).Then(BuildDebugPanel);
        Scenes.Register("EngageAuthentication", typeof(UserStateRouter)).Then(BuildLogin);
        Scenes.Register("Introduction", typeof(UserStateRouter)).Then(BuildIntroduction);
        Scenes.Register("GamesMap", typeof(UserStateRouter)).Then(BuildGamesMap);
    }

    /// <summary>
    /// The first root's component of that type; First throws when no root has one.
    /// </summary>
    private static Component RootOf(Scene scene, Type type) =>
        scene.GetRootGameObjects().Select(r => r.GetComponent(type)).First(c => c != null);

    private static InputHelperComp Input(Component owner, string field)
    {
        var input = Field<InputHelperComp>(owner, field);
        // The field's error message: a Localize on a child that also holds a UILabel.
        Add<I2.Loc.Localize>(Child(input.transform, "ErrorMessage"), typeof(UILabel));
        return input;
    }

    private static void BuildLogin(Scene scene)
    {
        var router = RootOf(scene, typeof(UserStateRouter));
        var form = Add<LANRATIX.ACE.Authentication.LoginForm>(Child(router.transform, "LoginForm"));
        Input(form, "_usernameField").name = "Username";
        Input(form, "_passwordField").name = "Password";
        var submit = Button(form.transform, "Log in", null);
        // The handler is added after the button exists, since Submit is handed its object.
        EventDelegate.Add(submit.onClick, () => form.Submit(submit.gameObject));
    }

    private static void BuildIntroduction(Scene scene)
    {
        var router = (UserStateRouter)RootOf(scene, typeof(UserStateRouter));
        // The gender form sits on the sequence and opens its first frame when the scene wakes
        var sequence = Add<DialogSequence>(Child(router.transform, "Sequence"));
        var genderForm = sequence.gameObject.AddComponent<LANRATIX.ACE.Introduction.GenderFormSeqFrame>();
        var gender = Child(sequence.transform, "Gender");
        Add<UIWidget>(gender);
        Button(gender, "Female", genderForm.SubmitFemale);
        Button(gender, "Male", genderForm.SubmitMale);
        Button(gender, "Other", genderForm.SubmitOther);
        var age = Child(sequence.transform, "Age");
        var ageInput = Child(age, "AgeInput");
        Add<I2.Loc.Localize>(Child(ageInput, "ErrorMessage"), typeof(UILabel));
        Add<InputHelperComp>(ageInput);
        var ageForm = Add<LANRATIX.ACE.Introduction.AgeFormSeqFrame>(age, typeof(UIWidget));
        var ageSubmit = Button(age, "Submit", null);
        EventDelegate.Add(ageSubmit.onClick, () => ageForm.Submit(ageSubmit));
        var hand = Child(sequence.transform, "Handedness");
        var handForm = Add<LANRATIX.ACE.Introduction.HandednessFormSeqFrame>(hand, typeof(UIWidget));
        Button(hand, "Right", handForm.SubmitRight);
        Button(hand, "Left", handForm.SubmitLeft);
        var done = Child(sequence.transform, "Done");
        Add<UIWidget>(done);
        Button(done, "Continue", router.CheckUserAndReroute);
    }

    private static void BuildGamesMap(Scene scene)
    {
        var router = RootOf(scene, typeof(UserStateRouter));
        // Set false for this router only; the other scenes' routers keep theirs.
        SetField(router, "_checkOnAwake", false);
        var root = Child(router.transform, "Root");
        var ui = Child(root, "UI Root");
        Add<UIWidget>(Child(ui, "Background")).width = 1000;
        var platformObject = Child(ui, "Platform");
        var lights = Add<UIWidget>(Child(platformObject, "Lights"));
        lights.width = 400;
        lights.height = 200;
        Add<GamesMap.Platform>(platformObject);
        // _lightPrefab was filled by the Add above, so a UIWidget can be added to it here.
        Field<GameObject>(platformObject.GetComponent<GamesMap.Platform>(), "_lightPrefab").AddComponent<UIWidget>();

        // The close-session button and its confirmation popup
        var closeObject = Child(ui, "CloseSession");
        closeObject.gameObject.AddComponent<UIWidget>();
        var close = closeObject.gameObject.AddComponent<LANRATIX.ACE.Authentication.CloseSession>();
        var popup = Add<UIPanel>(Child(closeObject, "ConfirmationPopup"));
        SetField(close, "_ConfirmationPopup", popup);
        SetField(close, "_confirmBtn", Button(popup.transform, "Log out", close.AcceptCloseSessionBtn));
        SetField(close, "_cancelBtn", Button(popup.transform, "Cancel", close.CancelCloseSessionBtn));
        // Every popup button gets a UISprite, inactive ones included.
        foreach (var b in popup.GetComponentsInChildren<UIButton>(true)) b.gameObject.AddComponent<UISprite>();
        SetField(close, "_synchStatusLocalize", Add<I2.Loc.Localize>(Child(popup.transform, "SyncStatus"), typeof(UILabel), typeof(TweenAlpha)));
        SetField(close, "_smallCloseBtn", Button(closeObject, "Close session", close.LogoutButtonPressed).gameObject);
        // Run after the fields are set, so only the ones still empty get blanks.
        FillAll(closeObject);
    }

    // The local admin screen (an overlay that no code of this version opens): its panel list and the user panel's toggles
    public static LANRATIX.ACE.LocalAdmin.AdminMainScreenCtrl BuildAdmin(Transform parent)
    {
        var adminObject = Child(parent, "LocalAdmin");
        // Deactivated before the controller is added, so the screen stays hidden until something
        // shows it.
        adminObject.gameObject.SetActive(false);
        var admin = Add<LANRATIX.ACE.LocalAdmin.AdminMainScreenCtrl>(adminObject);
        // _panelsContainer and _panelButtonList are the blanks that Add made.
        var panels = Field<Transform>(admin, "_panelsContainer");
        var userPanel = Child(panels, "UserInfoPanel");
        var scrolled = Child(userPanel, "Scrolled");
        var demo = Add<UIToggle>(Child(scrolled, "DemoToggle"));
        var stats = Add<UIToggle>(Child(scrolled, "StatsToggle"));
        var fullscreen = Add<UIToggle>(Child(scrolled, "FullscreenToggle"));
        var list = Field<Transform>(admin, "_panelButtonList");
        Child(list, "GamesSettingsList");
        var open = Button(list, "User", null);
        EventDelegate.Add(open.onClick, () => admin.OpenPanel(userPanel.gameObject, open.gameObject));
        EventDelegate.Add(demo.onChange, () => admin.EnableDemoMode(demo));
        EventDelegate.Add(stats.onChange, () => admin.ActiveStats(stats));
        EventDelegate.Add(fullscreen.onChange, () => admin.EnableFullScreenMode(fullscreen));
        return admin;
    }

    // GameScene (with the scene's SceneMainComp) > Root (the game) > UI Root > the stages, header, content and dialogs.
    private static void BuildGame(Scene scene, Type gameType, Action<Component, Transform> buildContent)
    {
        // The GameScene root is found by type, whatever its place among the roots.
        var gameScene = scene.GetRootGameObjects().Select(r => r.GetComponent<GameScene>()).First(c => c != null);
        gameScene.gameObject.AddComponent<SceneMainComp>();
        var root = Child(gameScene.transform, "Root");
        var ui = Child(root, "UI Root");
        var header = Child(ui, "Header");
        Child(header, "EndPracticeBtn");
        var bar = Child(header, "ProgressBar");
        bar.gameObject.AddComponent<UISprite>();
        Add<ProgressIndicator>(Child(bar, "Progress"), typeof(UISprite));
        var content = Child(ui, "Content");
        Add<FixationSpriteComp>(Child(content, "Fixation"), typeof(UISprite));
        var score = Add<ScoreTrackerComp>(Child(content, "ScoreTracker"), typeof(UISprite));
        Add<UILabel>(Child(score.transform, "Label"));
        var streak = Add<StreakDisplayComp>(Child(content, "Streak"), typeof(UILabel), typeof(TweenAlpha));
        streak.GetComponent<UILabel>().ambigiousFont = Add<UIFont>(Child(streak.transform, "Font"));
        Add<HandednessHelper>(Child(content, "Handedness"));

        // The instructions dialog opens when a game shows it; its continue button accepts and closes it
        var dialog = Child(ui, "InstructionsDialog");
        var accept = Add<UIButton>(Child(dialog, "ContinueBtn"));
        Add<UILabel>(Child(accept.transform, "Label"), typeof(I2.Loc.Localize));
        dialog.gameObject.AddComponent<GameInstructions>();
        dialog.gameObject.AddComponent<ConfirmDialog>();
        dialog.gameObject.AddComponent<VoiceoverSpec>();
        SetField(dialog.GetComponent<GUIAcceptCancelComp>(), "_acceptButton", accept);
        SetField(dialog.GetComponent<GUIDescriptionComp>(), "descriptionLabel", Add<UILabel>(Child(dialog, "Description"), typeof(I2.Loc.Localize)));
        // Run after the description and the button are set, so only the fields left empty get
        // blanks.
        FillAll(dialog);
        EventDelegate.Add(accept.onClick, () => dialog.GetComponent<GUIPopup>().Close(false));
        dialog.gameObject.SetActive(false);

        // The stages wait inactive until GameScene starts them
        var interstitial = Add<GameInterstitial>(Child(ui, "GameInterstitial"), typeof(UIWidget));
        foreach (var panel in new[] { "_objectStartInitialTrial", "_RepeatStartingWindowTrials", "_ReadyToTest", "_InstructionsReminder", "_TimeIsOut" })
        {
            var panelObject = Field<GameObject>(interstitial, panel);
            // The title is the field name without its leading underscores: _ReadyToTest gives
            // ReadyToTest.
            Add<UILabel>(Child(panelObject.transform, "Title")).text = panel.TrimStart('_');
            Button(panelObject.transform, "Continue", interstitial.PlayNextStage);
            panelObject.SetActive(false);
        }
        interstitial.gameObject.SetActive(false);

        var tutorialObject = Child(ui, "Tutorial");
        foreach (var arrow in new[] { "ArrowBtn", "BackwardArrowBtn" })
        {
            var button = Child(tutorialObject, arrow);
            Add<UIWidget>(Child(button, "Foreground"));
            Add<UIWidget>(Child(button, "Background"), typeof(TweenAlpha));
            var sequenceButton = Add<SequenceButton>(button);
            // _isNextButton is true for ArrowBtn only.
            SetField(sequenceButton, "_isNextButton", arrow == "ArrowBtn");
        }
        var tutorial = Add<GameTutorial>(tutorialObject);
        // tutorialSequence is the blank that Add filled on the tutorial.
        var sequence = Field<DialogSequence>(tutorial, "tutorialSequence");
        foreach (var frame in new[] { "Tutorial_1", "Tutorial_2" })
            Add<UILabel>(Child(sequence.transform, frame)).text = frame;
        tutorialObject.gameObject.SetActive(false);

        var scoreStage = Add<ScoreStage>(Child(ui, "ScoreStage"));
        Add<UILabel>(Child(scoreStage.transform, "ScoreValue"));
        Add<UILabel>(Child(scoreStage.transform, "ScoreLabel")).text = "Score";
        Add<UILabel>(Child(scoreStage.transform, "MessageP1"), typeof(I2.Loc.Localize));
        var stars = Field<Transform>(scoreStage, "_starsContainer");
        // Five stars, each an Active child with a TweenScale and an AudioSource.
        for (int i = 0; i < 5; i++)
            Add<TweenScale>(Child(Child(stars, "Star" + i), "Active"), typeof(AudioSource));
        Button(scoreStage.transform, "Continue", scoreStage.Continue);
        scoreStage.gameObject.SetActive(false);

        // Added after the stages; buildContent then puts the game's parts into the shared content.
        var game = Add(root, gameType);
        buildContent(game, content);

        // Every label is drawn in a font
        var font = Add<UIFont>(Child(gameScene.transform, "Font"));
        // Done after buildContent, so the game's own labels get the font too.
        foreach (var label in gameScene.GetComponentsInChildren<UILabel>(true))
            label.ambigiousFont = font;

        // The stages in order: the game (which opens with its tutorial), the tutorial, the interstitial; the score ends it.
        SetField(gameScene, "nextGameStage", game);
        tutorial.nextStage = interstitial;
        // The cast requires gameType to be a GameStage.
        interstitial.nextStage = (GameStage)game;
        scoreStage.nextStage = null;
        ((GameStage)game).nextStage = null;
    }

    private static void BuildTaskSwitch2(Component game, Transform content)
    {
        ActionButton(game, "_leftButton", content, "Sun");
        ActionButton(game, "_rightButton", content, "Moon");
        var stimulus = Child(content, "StimulusContainer");
        Add<UISprite>(Child(stimulus, "ShapeIndicator"));
        Add<UILabel>(Child(stimulus, "TypeLabel"), typeof(I2.Loc.Localize));
        Add<StimulusContainer>(stimulus);
    }

    private static void BuildSAAT(Component game, Transform content)
    {
        // The UFO game of the battery is the impulsive one, which reads its stage info
        SetField(game, "_impulsive", true);
        ActionButton(game, "_actionButton", content, "Fire");
        // The cue: the top symbol (a target: fire) or the bottom one (hold fire)
        foreach (var (symbol, sprite) in new[] { ("_topSymbolSprite", "top-symbol"), ("_bottomSymbolSprite", "bottom-symbol") })
        {
            Field<UISprite>(game, symbol).transform.SetParent(content, false);
            Field<UISprite>(game, symbol).spriteName = sprite;
        }
    }

    // The stimulus container holds the drawing area: the figures to trace (sprites whose children are the paths and
    // their vertices), the marker that follows the trace, the figure sprite, counter and feedback.
    private static void BuildTNT(Component game, Transform content)
    {
        ActionButton(game, "_discriminationButton", content, "Tap");
        var stimulus = Child(content, "StimulusContainer");
        var drawings = Child(stimulus, "DrawingsContainer");
        var marker = Add<UIWidget>(Child(drawings, "DrawingMarker"));
        Child(marker.transform, "Direction").localPosition = new Vector3(1, 0, 0);
        var figures = Add<FigureDefList>(Child(drawings, "FigureDefList"));
        foreach (var name in new[] { "triangle", "square" })
        {
            var figure = Add<UISprite>(Child(figures.transform, name));
            figure.height = 100;
            var path = Child(figure.transform, "Path");
            // Each path repeats its first vertex to close: four points for the triangle, five for
            // the square.
            var corners = name == "triangle" ? new[] { (0, 0), (50, 80), (100, 0), (0, 0) } : new[] { (0, 0), (0, 100), (100, 100), (100, 0), (0, 0) };
            foreach (var (x, y) in corners)
                Child(path, "Vertex").localPosition = new Vector3(x, y, 0);
        }
        drawings.gameObject.AddComponent<DrawingsContainer>();
        SetField(drawings.GetComponent<DrawingsContainer>(), "_drawingMarker", marker);
        SetField(drawings.GetComponent<DrawingsContainer>(), "_figureDefList", figures);
        // This line makes the Figure child, so the Find on the next line must come after it.
        SetField(drawings.GetComponent<DrawingsContainer>(), "_appearTween", Add<TweenAlpha>(Child(drawings, "Figure"), typeof(UISprite)));
        SetField(drawings.GetComponent<DrawingsContainer>(), "_figureSprite", drawings.Find("Figure").GetComponent<UISprite>());
        SetField(drawings.GetComponent<DrawingsContainer>(), "_correctFeedbackTweener", Add<TweenScale>(Child(drawings, "CorrectFeedback")));
        // Run after the fields are set, so only the empty ones get blanks.
        FillAll(drawings);

        // The cues: rows of sprites above and at both sides of the drawing area
        var cues = Field<LANRATIX.ACE.Games.TNT.Discrimination.CuesContainer>(game, "_cuesContainer");
        cues.transform.SetParent(content, false);
        // direction becomes the _direction field's enum by number: 0 for the upper row, 1 for both
        // side rows.
        foreach (var (field, width, height, direction) in new[] { ("_upperContainer", 400, 50, 0), ("_leftContainer", 50, 300, 1), ("_rightContainer", 50, 300, 1) })
        {
            var row = Field<UIWidget>(cues, field);
            row.width = width;
            row.height = height;
            row.gameObject.AddComponent<TweenAlpha>();
            var array = Add<LANRATIX.ACE.Games.TNT.Discrimination.CuesArrayComp>(row.transform);
            // FieldOf walks base classes, so the field may be declared on a base of the cues
            // array.
            var directionField = FieldOf(array.GetType(), "_direction");
            directionField.SetValue(array, Enum.ToObject(directionField.FieldType, direction));
        }
    }

    // The game's buttons sit in the content, which shows while a match is played
    private static void ActionButton(Component game, string field, Transform content, string text)
    {
        var button = Field<BasicButton>(game, field);
        button.transform.SetParent(content, false);
        button.name = text;
        Add<UILabel>(Child(button.transform, "Label")).text = text;
    }

    // ----- building blocks -----

    public static Transform Child(Transform parent, string name)
    {
        // A plain Transform, not a RectTransform.
        var go = new GameObject(name);
        go.transform.SetParent(parent, false);
        return go.transform;
    }

    public static T Add<T>(Transform at, params Type[] alongside) where T : Component => (T)Add(at, typeof(T), alongside);

    /// <summary>
    /// The alongside types are added first and only if absent; type is added unless present.
    /// FillAll then fills every component on the object, not only the new one.
    /// </summary>
    public static Component Add(Transform at, Type type, params Type[] alongside)
    {
        foreach (var t in alongside)
            if (at.GetComponent(t) == null) at.gameObject.AddComponent(t);
        var c = at.GetComponent(type) ?? at.gameObject.AddComponent(type);
        FillAll(at);
        return c;
    }

    public static void FillAll(Transform at)
    {
        // Depth starts at 0 for the object's own components.
        foreach (var each in at.GetComponents<Component>()) Fill(each, 0);
    }

    private static UIButton Button(Transform parent, string text, EventDelegate.Callback onClick)
    {
        // The name is the text without spaces, plus Btn: "Log in" gives LoginBtn.
        var button = Add<UIButton>(Child(parent, text.Replace(" ", "") + "Btn"));
        Add<UILabel>(Child(button.transform, "Label")).text = text;
        if (onClick != null) EventDelegate.Add(button.onClick, onClick);
        return button;
    }

    /// <summary>
    /// DeclaredOnly, so walking the bases visits each field once.
    /// </summary>
    private const BindingFlags Declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
    private static readonly Assembly ProgramAssembly = typeof(BaseComponent).Assembly;

    // Null serialized fields declared by the program's own classes get blank objects: a child holding the component,
    // an empty array or list, a new serializable instance (events), a blank asset.
    private static void Fill(object target, int depth)
    {
        // Only levels declared in the program's assembly are filled; engine base classes are left
        // alone.
        for (var t = target.GetType(); t != null && t.Assembly == ProgramAssembly; t = t.BaseType)
            foreach (var f in t.GetFields(Declared))
            {
                // Skips readonly, const and NonSerialized fields and non-public ones without
                // SerializeField: the fields Unity would not serialize.
                if (f.IsInitOnly || f.IsLiteral || f.IsNotSerialized || !(f.IsPublic || f.IsDefined(typeof(SerializeField), true))) continue;
                var value = f.GetValue(target);
                // A destroyed Unity object compares equal to null, so it is replaced too.
                if (value == null || (value is Object o && o == null))
                {
                    value = Make(f.FieldType, f.Name, (target as Component)?.transform, depth);
                    if (value != null) f.SetValue(target, value);
                }
            }
    }

    private static object Make(Type type, string name, Transform owner, int depth)
    {
        if (type == typeof(string)) return "";
        if (type.IsArray) return Array.CreateInstance(type.GetElementType(), 0);
        if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)) return Activator.CreateInstance(type);
        // A GameObject needs an owner; in a plain class instance it stays null.
        if (type == typeof(GameObject)) return owner == null ? null : Child(owner, name).gameObject;
        if (typeof(Component).IsAssignableFrom(type))
        {
            // Past depth 4 nothing more is made, so a component with a field of its own type
            // cannot nest without end.
            if (owner == null || type.IsAbstract || depth > 4 || type == typeof(Component) || type == typeof(MonoBehaviour)) return null;
            var child = Child(owner, name);
            // A Transform field takes the child's own transform instead of a new component.
            var c = typeof(Transform).IsAssignableFrom(type) ? child : child.gameObject.AddComponent(type);
            foreach (var each in child.GetComponents<Component>()) Fill(each, depth + 1);
            return c;
        }
        if (typeof(Object).IsAssignableFrom(type)) return Placeholders.Asset(type, name);
        // A serializable class with a parameterless constructor, public or not; delegates stay
        // null.
        if (type.IsClass && !type.IsAbstract && type.IsSerializable && !typeof(Delegate).IsAssignableFrom(type)
            && type.GetConstructor(Declared, null, Type.EmptyTypes, null) != null)
        {
            var instance = Activator.CreateInstance(type, true);
            // Nested instances of the program's classes are filled too, below depth 4.
            if (type.Assembly == ProgramAssembly && depth < 4) Fill(instance, depth + 1);
            return instance;
        }
        return null;
    }

    public static T Field<T>(object target, string name) => (T)FieldOf(target.GetType(), name).GetValue(target);

    public static void SetField(object target, string name, object value) => FieldOf(target.GetType(), name).SetValue(target, value);

    /// <summary>
    /// Walks the base classes, so a private field declared on a base is found; throws
    /// MissingFieldException when no level has it.
    /// </summary>
    public static FieldInfo FieldOf(Type type, string name)
    {
        for (var t = type; t != null; t = t.BaseType)
        {
            var f = t.GetField(name, Declared);
            if (f != null) return f;
        }
        throw new MissingFieldException(type.Name, name);
    }
}
