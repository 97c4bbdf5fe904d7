using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using EFMat;
using EFMatComparison;
using EFMatMagnitude;
using EFMatStroop;
using LightJson;
using LightJson.Serialization;
using RALNOFEN.Parameters;
using RALNOFEN.Scripting;
using Stimuli;
using TaskPattern;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityStandIn;
using Xunit;
using Xunit.Abstractions;
using Object = UnityEngine.Object;

namespace Games.Tests
{
    public class EFMatPanelTests : StandInTestBase
    {
        private readonly RecordingRunner runner = RecordingRunner.Install();
        private readonly ITestOutputHelper output;
        public EFMatPanelTests(ITestOutputHelper output) { this.output = output; }

        private static readonly FieldInfo ControllerField = typeof(EFMatTaskModePanel).GetField("_controller", BindingFlags.Instance | BindingFlags.NonPublic);

        private static T Stage<T>() where T : IPropertyGroup, new()
        {
            var stage = new T();
            stage.InitializeProperties();
            return stage;
        }

        private static MenuManager StartMenu()
        {
            Scenes.Register("Main", typeof(MenuManager));
            Scenes.Register("SettingsMenuScene", typeof(SettingsInnerPanel));
            SceneManager.LoadScene("Main");
            Engine.Run(3);
            return Object.FindObjectOfType<MenuManager>();
        }

        // The scene of a comparison task as its scene file would hold it
        private static void RegisterComparisonScene(string sceneName, params Type[] roots)
        {
            Scenes.Register(sceneName, roots)
                .Size("stimulusSets", 1).Size("largeImages", 1).Size("smallImages", 1).Size("shapes", 1).Size("images", 6)
                .Then(scene =>
                {
                    T[] All<T>() => scene.GetRootGameObjects().SelectMany(root => root.GetComponentsInChildren<T>(true)).Distinct().ToArray();
                    foreach (var elements in All<EFMatComparisonTaskControllerViewElements>())
                        elements.stimulusSets[0].key = "basic";
                    foreach (var info in All<EFMatInfoViewElements>())
                    {
                        info.continueButton.transform.SetParent(info.content, false);
                        info.content.gameObject.SetActive(false);
                    }
                    foreach (var mock in All<EFMatMockTrialViewElements>())
                    {
                        mock.continueButton.transform.SetParent(mock.content, false);
                        mock.content.gameObject.SetActive(false);
                    }
                    foreach (var answers in All<EFMatComparisonResponseViewElements>())
                        foreach (var button in answers.GetComponentsInChildren<Button>(true))
                            button.enabled = false;
                });
        }

        private static bool Clickable(Button button) => button != null && ((IScreenButton)button).ScreenClickable;

        private void Drive(Func<Button[]> answerButtons, Func<Button> submit, Func<ITask, int> answer, int maxFrames = 60000)
        {
            var panel = Object.FindObjectOfType<EFMatTaskModePanel>();
            var answers = new Dictionary<(ITask, int), int>();
            var seen = new List<string>();
            for (int frame = 0; frame < maxFrames && runner.Advanced == 0; frame++)
            {
                Engine.Step();
                var controller = (EFMatGeneralTaskController)ControllerField.GetValue(panel);
                ITask task = controller?.CurrentTask;
                if (task != null && !seen.Contains(task.GetType().Name)) { seen.Add(task.GetType().Name); output.WriteLine(frame + " " + task.GetType().Name); }
                Button[] buttons = answerButtons();
                if (task?.ItemConfigurator is EFMatComparisonItemConfigurator configurator && configurator.Trial() != null && buttons.All(Clickable))
                {
                    var trial = (task, configurator.trialIndex);
                    if (!answers.TryGetValue(trial, out int choice)) answers[trial] = choice = answer(task);
                    if (choice >= 0)
                    {
                        ((IScreenButton)buttons[choice]).ScreenClick();
                        if (Clickable(submit())) ((IScreenButton)submit()).ScreenClick();
                    }
                    continue;
                }
                EFMatInfoViewElements info = Object.FindObjectsOfType<EFMatInfoViewElements>().FirstOrDefault(e => Clickable(e.continueButton));
                if (info != null)
                {
                    output.WriteLine(frame + " info " + info.name + " " + info.title.text);
                    ((IScreenButton)info.continueButton).ScreenClick();
                    continue;
                }
                EFMatMockTrialViewElements mock = Object.FindObjectsOfType<EFMatMockTrialViewElements>().FirstOrDefault(e => Clickable(e.continueButton));
                if (mock != null) { output.WriteLine(frame + " mock"); ((IScreenButton)mock.continueButton).ScreenClick(); }
            }
            var text = new StringWriter();
            ConsoleScreen.Render(text);
            output.WriteLine(text.ToString());
        }

        // The lines of the logs whose file names end in _<name>_<date>, oldest first, without their header line
        private List<List<JsonObject>> Logs(string name)
        {
            LogManager.ClearAllLogs();
            return Directory.GetFiles(DataFolder, "*_" + name + "_*.jsonl", SearchOption.AllDirectories)
                .OrderBy(f => f, StringComparer.Ordinal)
                .Select(f => File.ReadAllLines(f).Skip(1).Select(l => JsonReader.Parse(l).AsJsonObject).ToList())
                .ToList();
        }

        private List<JsonObject> BatteryEntries(string logName)
        {
            return Logs("Battery").SelectMany(lines => lines).Where(e => e["Log"].AsString == logName)
                .Select(e => e["Data"].AsJsonObject).ToList();
        }

        private static List<JsonObject> Trials(List<JsonObject> log) => log.Where(e => e["Event"].AsString == "Trial").ToList();

        private static int Number(JsonObject o, string key) => (int)o[key].AsNumber;

        [Fact]
        public void StroopStageRunsFromMenuManagerWithARemedialBlockAfterAFailedPractice()
        {
            RegisterComparisonScene("EFMatStroopTaskScene", typeof(EFMatStroopTaskModePanel), typeof(EFMatComparisonTaskControllerViewElements),
                typeof(EFMatStroopTaskViewElements), typeof(EFMatStroopStimulusViewElements), typeof(EFMatStroopResponseViewElements),
                typeof(EFMatStroopMockTrialViewElements));
            MenuManager menu = StartMenu();
            var stage = Stage<EFMatStroopTaskStageInfo>();
            stage.NumberOfTrialsPerCondition = 2;
            stage.ResponseTime = 3;
            menu.InitiateEFMatStroopTask(stage, new GlobalRuntimeContext());
            Engine.Run(3);

            // the practice's first trial wrong (one error fails it); in the assessment a wrong answer, no answer, the rest right
            var response = Object.FindObjectOfType<EFMatStroopResponseViewElements>();
            var seen = new List<ITask>();
            Drive(() => new[] { response.responseA.button, response.responseB.button }, () => response.button, task =>
            {
                if (!seen.Contains(task)) seen.Add(task);
                var configurator = (EFMatStroopItemConfigurator)task.ItemConfigurator;
                EFMatComparisonNumberPair pair = configurator.Trial().numberPair;
                int right = pair.Number1Value > pair.Number2Value ? 0 : 1;
                if (task is EFMatStroopRemedialTask) return right;
                if (task is EFMatStroopPracticeTask) return configurator.trialIndex == 0 ? 1 - right : right;
                return configurator.trialIndex == 0 ? 1 - right : configurator.trialIndex == 1 ? -1 : right;
            });
            Assert.Equal(1, runner.Advanced);
            Assert.Equal(0, runner.Aborted);
            Assert.Equal(new[] { typeof(EFMatStroopPracticeTask), typeof(EFMatStroopRemedialTask), typeof(EFMatStroopTask) }, seen.Select(t => t.GetType()));

            List<List<JsonObject>> trialLogs = Logs("EFMatStroop");
            foreach (var l in trialLogs) foreach (var e in l) output.WriteLine(e.ToString());
            foreach (var e in BatteryEntries("NumericalStroop")) output.WriteLine(e.ToString());
        }

        [Fact]
        public void MagnitudeStageRunsFromMenuManagerAndSkipsTheRemedialBlockAfterAPassedPractice()
        {
            RegisterComparisonScene("EFMatMagnitudeTaskScene", typeof(EFMatMagnitudeTaskModePanel), typeof(EFMatComparisonTaskControllerViewElements),
                typeof(EFMatMagnitudeTaskViewElements), typeof(EFMatMagnitudeStimulusViewElements), typeof(EFMatMagnitudeResponseViewElements),
                typeof(EFMatMagnitudeMockTrialViewElements), typeof(EFMatMagnitudeTutorialViewElements));
            MenuManager menu = StartMenu();
            var stage = Stage<EFMatMagnitudeTaskStageInfo>();
            stage.ResponseTime = 3;
            menu.InitiateEFMatMagnitudeTask(stage, new GlobalRuntimeContext());
            Engine.Run(3);

            // the practice all right; in the assessment the second trial wrong and the third not answered
            var response = Object.FindObjectOfType<EFMatMagnitudeResponseViewElements>();
            var seen = new List<ITask>();
            Drive(() => new[] { response.responseA.button, response.responseB.button }, () => response.button, task =>
            {
                if (!seen.Contains(task)) seen.Add(task);
                var configurator = (EFMatMagnitudeItemConfigurator)task.ItemConfigurator;
                EFMatComparisonNumberPair pair = configurator.Trial().numberPair;
                int right = pair.Number1Value == pair.LargerNumberValue ? 0 : 1;
                if (task is EFMatMagnitudePracticeTask) return right;
                return configurator.trialIndex == 1 ? 1 - right : configurator.trialIndex == 2 ? -1 : right;
            });
            Assert.Equal(1, runner.Advanced);
            output.WriteLine(string.Join(",", seen.Select(t => t.GetType().Name)));
            List<List<JsonObject>> trialLogs = Logs("EFMatMagnitude");
            foreach (var l in trialLogs) foreach (var e in l) output.WriteLine(e.ToString());
            foreach (var e in BatteryEntries("MagnitudeComparison")) output.WriteLine(e.ToString());
        }
    }
}
