using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using TaskPattern;
using UnityEngine.UI;
using EFMat;
using LightJson;
using LightJson.Serialization;
using RALNOFEN.Parameters;
using RALNOFEN.Users;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityStandIn;
using Xunit;
using Object = UnityEngine.Object;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Games.Tests
{
    // Each test starts with a fresh stand-in engine and an empty data folder.
    public abstract class StandInTestBase : IDisposable
    {
        /// <summary>
        /// A new folder name per test instance, so no test reads files that another test left
        /// behind.
        /// </summary>
        protected readonly string DataFolder = Path.Combine(Path.GetTempPath(), "games-tests-" + Guid.NewGuid().ToString("N"));

        // The errors and exceptions the program logged during the test
        protected readonly List<string> Errors = new List<string>();

        protected StandInTestBase()
        {
            LogManager.ClearAllLogs();
            // The persistent data path comes from this variable. It is set before the engine reset
            // and the prefs reload that follow, so both start from this test's empty folder.
            Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", DataFolder);
            Engine.Reset();
            PlayerPrefsStore.Reload();
            // The event is static, so the handler is removed in Dispose. Otherwise this instance
            // would keep collecting the errors of later tests.
            LogSettings.Logged += OnLogged;
        }

        private void OnLogged(string kind, string text)
        {
            // Only these two kinds count as failures. Warnings and plain messages are ignored.
            if (kind == "Error" || kind == "Exception")
            {
                Errors.Add(text);
            }
        }

        public void Dispose()
        {
            // Unhooked first, so that messages logged during teardown do not land in Errors.
            LogSettings.Logged -= OnLogged;
            PlayerData.LogOut();
            RecordingRunner.Remove();
            Engine.Reset();
            LogManager.ClearAllLogs();
            // Only IOException is swallowed. If the folder cannot be deleted, it is left behind
            // rather than failing a test that has already run.
            try { Directory.Delete(DataFolder, true); } catch (IOException) { }
        }

        // The start's scenes, its first scene loaded: the MenuManager that a battery hands its stages to
        protected static MenuManager StartMenu()
        {
            Program.RegisterScenes();
            SceneManager.LoadScene("Main");
            // Three frames let the scene's objects start before the menu is looked up. The result
            // is null if no MenuManager exists yet.
            Engine.Run(3);
            return Object.FindObjectOfType<MenuManager>();
        }

        // A stage with its own defaults, as the battery editor makes it
        protected static T Stage<T>() where T : IPropertyGroup, new()
        {
            var stage = new T();
            stage.InitializeProperties();
            return stage;
        }

        // What the console screen shows
        protected static string Screen()
        {
            var text = new StringWriter();
            ConsoleScreen.Render(text);
            return text.ToString();
        }

        // Clicks the button that the screen shows with this label, as a player types its number
        protected static void Click(string label)
        {
            // Multiline makes ^ and $ match at each line. \r? accepts CRLF endings, because $
            // matches only before \n. For the line "[3] Continue", group 1 is "3".
            Match button = Regex.Match(Screen(), @"^\[(\d+)\] " + Regex.Escape(label) + @"\r?$", RegexOptions.Multiline);
            Assert.True(button.Success, "no button '" + label + "' on the screen:\n" + Screen());
            Assert.True(ConsoleScreen.Handle(button.Groups[1].Value));
            // Two frames let the click take effect before the caller looks at the screen.
            Engine.Run(2);
        }

        /// <summary>
        /// The cast throws if the component does not implement IScreenButton.
        /// </summary>
        protected static bool Clickable(Component button) => button != null && ((IScreenButton)button).ScreenClickable;

        // The controller that the shown EFMat task panel runs, if one is shown
        protected static EFMatGeneralTaskController PanelController()
        {
            var panel = Object.FindObjectOfType<EFMatTaskModePanel>();
            // Reads the panel's private field. If it is renamed, GetField returns null and the
            // call throws.
            return panel == null ? null
                : (EFMatGeneralTaskController)typeof(EFMatTaskModePanel).GetField("_controller", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(panel);
        }

        // The lines of the logs whose file names end in _<name>_<date>, oldest first, without their header line
        protected List<List<JsonObject>> Logs(string name)
        {
            LogManager.ClearAllLogs();
            // "*_Battery_*.jsonl" is searched in all subfolders. Ordinal order equals oldest-first
            // only while the date in the name sorts as text. Every line after the header must
            // parse as a JSON object.
            return Directory.GetFiles(DataFolder, "*_" + name + "_*.jsonl", SearchOption.AllDirectories)
                .OrderBy(f => f, StringComparer.Ordinal)
                .Select(f => File.ReadAllLines(f).Skip(1).Select(l => JsonReader.Parse(l).AsJsonObject).ToList())
                .ToList();
        }

        // The battery-log summaries of one log name, oldest first
        protected List<JsonObject> BatteryEntries(string logName)
        {
            return Logs("Battery").SelectMany(lines => lines).Where(e => e["Log"].AsString == logName)
                .Select(e => e["Data"].AsJsonObject).ToList();
        }

        // Runs the shown EFMat stage until it ends: when a trial is shown (trial gives its index, or null) and the answer
        // buttons can be clicked, the trial's answer (0 or 1, or -1 to let it time out), asked once per trial, is clicked
        // (again if the buttons still wait, as a person taps again when nothing happens), then submit if there is one; else
        // a shown page's continue button is clicked
        protected static void DriveEFMatStage(RecordingRunner runner, Func<Button[]> answerButtons, Func<ITask, int?> trial,
            Func<ITask, int> answer, Func<Button> submit = null)
        {
            // Keyed by task and trial index, so answer is asked once per trial and repeated taps
            // reuse the same choice.
            var answers = new Dictionary<(ITask, int), int>();
            // The frame cap ends a stage that never advances, and the assertion below then fails.
            for (int frame = 0; frame < 60000 && runner.Advanced == 0; frame++)
            {
                Engine.Step();
                ITask task = PanelController()?.CurrentTask;
                Button[] buttons = answerButtons();
                int? index = task == null ? null : trial(task);
                // All is true for an empty array, so a trial with no answer buttons counts as
                // clickable.
                if (index != null && buttons.All(Clickable))
                {
                    if (!answers.TryGetValue((task, index.Value), out int choice)) answers[(task, index.Value)] = choice = answer(task);
                    // A negative choice clicks nothing and lets the trial time out.
                    if (choice < 0) continue;
                    ((IScreenButton)buttons[choice]).ScreenClick();
                    if (submit != null && Clickable(submit())) ((IScreenButton)submit()).ScreenClick();
                    continue;
                }
                // Only the exact type counts. Derived view types are not taken as info pages.
                EFMatInfoViewElements info = Object.FindObjectsOfType<EFMatInfoViewElements>()
                    .FirstOrDefault(e => e.GetType() == typeof(EFMatInfoViewElements) && Clickable(e.continueButton));
                if (info != null)
                {
                    ((IScreenButton)info.continueButton).ScreenClick();
                    continue;
                }
                EFMatMockTrialViewElements mock = Object.FindObjectsOfType<EFMatMockTrialViewElements>().FirstOrDefault(e => Clickable(e.continueButton));
                if (mock != null) ((IScreenButton)mock.continueButton).ScreenClick();
            }
            // Exactly one advance and no abort mean the stage ended normally.
            Assert.True(runner.Advanced == 1, "the stage did not end");
            Assert.Equal(0, runner.Aborted);
        }

        protected static List<JsonObject> Trials(List<JsonObject> log) => log.Where(e => e["Event"].AsString == "Trial").ToList();

        /// <summary>
        /// The cast truncates toward zero, so 2.9 reads as 2.
        /// </summary>
        protected static int Number(JsonObject o, string key) => (int)o[key].AsNumber;
    }
}
