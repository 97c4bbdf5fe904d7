/*
 * Drives whole batteries of stages in the Main scene and checks what they leave behind: the screen
 * text, the values in the battery's runtime context, the battery log file and the logged messages.
 * Each test builds its stages and starts them with RunBattery. It then answers through Answer,
 * which reads the console screen and types button or field numbers as a user would. A ContextProbe
 * placed last records the runtime context if the runner gets that far, so a null context means the
 * battery ended before it. Log texts are gathered by a handler added in the constructor and
 * removed on disposal.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Cognitive.DogsAndMonkeys;
using LightJson;
using LightJson.Serialization;
using RALNOFEN.Parameters;
using RALNOFEN.Scripting;
using Stimuli;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityStandIn;
using Xunit;
using Object = UnityEngine.Object;

namespace Games.Tests
{
    // Batteries run from BatteryManager.RunBattery through MenuManager, answered on the console screen as a user would
    public class BatteryTests : StandInTestBase, IDisposable
    {
        // A last stage that never runs: the runner hands it the battery's runtime context when it asks whether to run it
        private class ContextProbe : BatteryStageInfo
        {
            /// <summary>
            /// Stays null until GetShouldRun is called, so the tests read null as the runner never
            /// reaching this stage.
            /// </summary>
            public GlobalRuntimeContext Context;
            public override string DisplayStageTypeText => "Probe";
            public override string DisplayText => "Probe";
            public override string DisplayName => "Probe";

            public override bool GetShouldRun(GlobalRuntimeContext globalContext)
            {
                // Returning false keeps the probe from running, so it only observes the context,
                // and as the last stage it lets the battery finish.
                Context = globalContext;
                return false;
            }
        }

        /// <summary>
        /// Texts of the messages raised through LogSettings.Logged while this instance is
        /// subscribed; the kind is dropped.
        /// </summary>
        private readonly List<string> logged = new List<string>();

        public BatteryTests()
        {
            // Scenes are registered here so that RunBattery can load Main by name.
            Program.RegisterScenes();
            LogSettings.Logged += OnLogged;
        }

        void IDisposable.Dispose()
        {
            // The handler is removed before the base teardown so messages raised after this test
            // are not added to this instance's list.
            LogSettings.Logged -= OnLogged;
            base.Dispose();
        }

        private void OnLogged(string kind, string text) => logged.Add(text);

        // The window the battery was started from (MenuManager's first) is shown
        private static bool HomeShown() => Object.FindObjectOfType<SettingsInnerPanel>() != null;

        /// <summary>
        /// Loads Main and waits, within a bound of 100, for the home window. It then starts the
        /// battery with the scene's MenuManager and runs the engine 20 more so the first stage is
        /// on screen before the test reads it.
        /// </summary>
        private static void RunBattery(params BatteryStageInfo[] stages)
        {
            SceneManager.LoadScene("Main");
            Assert.True(Engine.RunUntil(HomeShown, 100));
            BatteryManager.RunBattery(new BatteryInfo("Test", "", stages), Object.FindObjectOfType<MenuManager>());
            Engine.Run(20);
        }

        // Types the number of the first button or field at or after the line that holds the label, then the text if any
        private static void Answer(string label, string text = null)
        {
            // If no line holds the label, FindIndex gives -1 and Skip(-1) skips nothing, so the
            // search starts at the top; First throws when no button or field line follows.
            List<string> lines = Screen().Split('\n').ToList();
            string line = lines.Skip(lines.FindIndex(l => l.Contains(label))).First(l => l.StartsWith("[") || l.StartsWith("field "));
            // A button line such as "[4] Continue" gives "4"; a field line such as "field 3: Age"
            // splits on spaces and colons into field, 3, empty, Age and gives "3".
            string number = line.StartsWith("[") ? line.Substring(1, line.IndexOf(']') - 1) : line.Split(' ', ':')[1];
            // "3 34" fills field 3 with 34, while the number alone presses the button; the
            // assertion fails the test if the console rejects the command.
            Assert.True(ConsoleScreen.Handle(text == null ? number : number + " " + text));
            Engine.Run(20);
        }

        private static DogsAndMonkeysStageInfo DogsAndMonkeys(string showScoreKey)
        {
            // Properties are initialised through the explicit IPropertyGroup implementation before
            // the key is set. The tests pass an empty key where no variable should be asked for,
            // and "showScore" where one should.
            var stage = new DogsAndMonkeysStageInfo();
            ((IPropertyGroup)stage).InitializeProperties();
            stage.ShowEndingScoreKey = showScoreKey;
            return stage;
        }

        [Fact]
        public void InstructionsAndInputStoreTheValueAndWriteTheBatteryLog()
        {
            var input = new InputStageInfo("Participant", "Enter the age");
            input.Elements.Add(new InputStageElement("Age", "age", typeof(int)));
            var probe = new ContextProbe();
            // With the probe last, the test can read the context that the input stage wrote.
            RunBattery(new InstructionsStageInfo("Welcome", "Read this first"), input, probe);

            Assert.Contains("Read this first", Screen());
            Answer("continueButton");
            Assert.Contains("Enter the age", Screen());
            Answer("Age", "34");
            Answer("continueButton");

            Assert.True(HomeShown());
            Assert.Equal(34, probe.Context.GetExistingValue<int>("age"));
            // Single fails unless exactly one battery log exists anywhere under the data folder;
            // after its first line is skipped, exactly one entry, the input stage's, must remain.
            string log = Directory.GetFiles(DataFolder, "*_Battery_*.jsonl", SearchOption.AllDirectories).Single();
            JsonObject entry = File.ReadAllLines(log).Skip(1).Select(l => JsonReader.Parse(l).AsJsonObject).Single();
            Assert.Equal("Input", entry["Log"].AsString);
            // The age is held in the context as the int 34 but logged as the text "34".
            Assert.Equal("34", entry["Data"].AsJsonObject["Input"].AsJsonObject["age"].AsString);
        }

        [Fact]
        public void InputOfAListOfNumbersWritesTheNumbersToTheBatteryLog()
        {
            var input = new InputStageInfo("Participant", "Enter the scores");
            input.Elements.Add(new InputStageElement("Scores", "scores", typeof(List<double>)));
            RunBattery(input);

            Answer("Scores", "1,2");
            Answer("continueButton");

            Assert.True(HomeShown());
            string log = Directory.GetFiles(DataFolder, "*_Battery_*.jsonl", SearchOption.AllDirectories).Single();
            JsonObject entry = File.ReadAllLines(log).Skip(1).Select(l => JsonReader.Parse(l).AsJsonObject).Single();
            // The list is logged as the typed text "1,2", not as a JSON array of numbers.
            Assert.Equal("1,2", entry["Data"].AsJsonObject["Input"].AsJsonObject["scores"].AsString);
        }

        [Fact]
        public void StageOfAnAbsentEngineIsPassedOver()
        {
            var probe = new ContextProbe();
            RunBattery(DogsAndMonkeys(""), probe);

            Assert.True(HomeShown());
            // A non-null context shows the runner went past the passed-over stage and on to the
            // probe.
            Assert.NotNull(probe.Context);
            Assert.Contains(logged, l => l.Contains("Dogs and Monkeys engine is not part of this program"));
        }

        [Fact]
        public void BreakCountsDownThenWaitsForContinueOrEndsByItself()
        {
            var probe = new ContextProbe();
            RunBattery(new BreakStageInfo { BreakText = "Rest your eyes", BreakDuration = 7, AllowSkipBreak = true },
                       new BreakStageInfo { BreakText = "Almost done", BreakDuration = 2, AutomaticallyEndBreak = true }, probe);

            // The first break shows its skip button from the start, and its continue button once the time is over
            string screen = Screen();
            Assert.Contains("Rest your eyes", screen);
            Assert.Contains("7 s", screen);
            Assert.Contains("Skip", screen);
            Assert.DoesNotContain("Continue", screen);
            // After its full seven seconds this break is still shown: without automatic ending it
            // waits for Continue.
            Engine.RunFor(7);
            Assert.Contains("Rest your eyes", Screen());
            Answer("Continue");

            // The second shows no button and ends by itself
            screen = Screen();
            Assert.Contains("Almost done", screen);
            // No "[" means no numbered button is on screen at all.
            Assert.DoesNotContain("[", screen);
            // One of its two seconds has passed, so the battery must not be home yet; the RunUntil
            // that follows shows it then ends by itself.
            Engine.RunFor(1);
            Assert.False(HomeShown());
            Assert.True(Engine.RunUntil(HomeShown, 100));
            Assert.NotNull(probe.Context);
        }

        [Fact]
        public void VisualizationWithoutItsAssessmentShowsAnErrorBreak()
        {
            var probe = new ContextProbe();
            RunBattery(new VisualizationStageInfo(), probe);

            Assert.Contains("Missing Assessment", Screen());
            // The error break is left through its Skip button, and the battery still goes on to
            // the probe.
            Answer("Skip");
            Assert.True(HomeShown());
            Assert.NotNull(probe.Context);
        }

        [Fact]
        public void QuitOfAnEFMatStageEndsTheBattery()
        {
            var probe = new ContextProbe();
            RunBattery(Stage<EFMatStroopTaskStageInfo>(), probe);

            Answer("btnQuit");
            Answer("Confirm");

            Assert.True(HomeShown());
            // A null context proves the stage after the quit was never asked whether to run.
            Assert.Null(probe.Context);
        }

        [Fact]
        public void UnsatisfiedVariableGetsAnInputStagePrepended()
        {
            var probe = new ContextProbe();
            RunBattery(DogsAndMonkeys("showScore"), probe);

            Assert.Contains("Unsatisfied Variables", Screen());
            // Only the number is typed, with no text, and the context then holds true for
            // showScore.
            Answer("showScore");
            Answer("continueButton");

            Assert.True(HomeShown());
            Assert.True(probe.Context.GetExistingValue<bool>("showScore"));
        }
    }
}
