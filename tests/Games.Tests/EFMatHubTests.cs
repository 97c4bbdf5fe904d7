using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using EFMat;
using EFMatFluency;
using LightJson;
using RALNOFEN.Scripting;
using Stimuli;
using TaskPattern;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityStandIn;
using Xunit;
using Object = UnityEngine.Object;

namespace Games.Tests
{
    // The EFMat hub as a battery hands it to MenuManager: its picker shows task islands; picking the Fluency island loads
    // that task's scene beside the hub through the router, the task runs routed, and when it ends its scene is unloaded
    // and the picker comes back, the hub stage still running.
    public class EFMatHubTests : StandInTestBase
    {
        private readonly RecordingRunner runner = RecordingRunner.Install();

        [Fact]
        public void PickingTheFluencyIslandRunsFluencyAndReturnsToThePicker()
        {
            // This registers the scenes, including Main, before Main is loaded.
            Program.RegisterScenes();
            SceneManager.LoadScene("Main");
            Engine.Run(3);
            var menu = Object.FindObjectOfType<MenuManager>();
            var stage = new EFMatHubTaskStageInfo();
            menu.InitiateEFMatHubTask(stage, new GlobalRuntimeContext());
            Engine.Run(3);

            // the picker shows both islands; the user taps the Fluency one
            var pickerElements = Object.FindObjectOfType<EFMatHubPickerViewElements>();
            Assert.True(pickerElements.container.gameObject.activeInHierarchy);
            // Index 1 is the Fluency island and index 0 is the other island.
            EFMatTaskIslandViewElements fluencyIsland = pickerElements.islandsViewElements[1];
            Assert.True(Clickable(fluencyIsland.button));
            ((IScreenButton)fluencyIsland.button).ScreenClick();
            Engine.Run(3);

            // the picker is gone with its islands and Fluency runs routed in its own scene beside the hub
            Assert.False(pickerElements.container.gameObject.activeInHierarchy);
            Assert.False(Clickable(pickerElements.islandsViewElements[0].button));
            Assert.True(SceneManager.GetSceneByName("EFMatFluencyTaskScene").isLoaded);
            var panel = Object.FindObjectOfType<EFMatFluencyTaskModePanel>();
            Assert.NotNull(panel);
            Assert.NotNull(panel.Router);
            var controller = PanelController();
            // The end of the task goes through the router, not through MenuManager.
            Assert.True(controller.RouterHandlesTaskDone());

            // the user goes through Fluency: continues past each screen and, after thinking, types the right answer to each problem
            var answered = new HashSet<(ITask, int)>();
            var shownAt = new Dictionary<(ITask, int), float>();
            var seen = new List<ITask>();
            Scene fluencyScene = SceneManager.GetSceneByName("EFMatFluencyTaskScene");
            // The loop stops as soon as the Fluency scene is unloaded, with 100000 frames as the
            // limit.
            for (int frame = 0; frame < 100000 && fluencyScene.isLoaded; frame++)
            {
                Engine.Step();
                // The scene can be unloaded during the step itself.
                if (!fluencyScene.isLoaded) break;
                ITask task = controller.CurrentTask;
                if (task != null && !seen.Contains(task)) seen.Add(task);
                var responses = fluencyScene.GetRootGameObjects().SelectMany(r => r.GetComponentsInChildren<EFMatFluencyResponseViewElements>(true))
                    .Where(r => r.numberButtons.Count == 10 && Clickable(r.numberButtons[0].button)).ToList();
                if (task?.ItemConfigurator is EFMatFluencyItemConfigurator configurator && configurator.Trial != null && responses.Count > 0)
                {
                    // a child takes a few seconds to work out each problem
                    if (!shownAt.TryGetValue((task, configurator.trialIndex), out float shown)) shownAt[(task, configurator.trialIndex)] = shown = Time.time;
                    // except the assessment's third problem, which the child lets time out
                    if (task.GetType() == typeof(EFMatFluencyTask) && configurator.trialIndex == 2) continue;
                    // Add lets each trial be answered only once, after 3 s of game time.
                    if (Time.time - shown >= 3f && answered.Add((task, configurator.trialIndex)))
                    {
                        foreach (char digit in configurator.Trial.answer.ToString())
                            ((IScreenButton)responses[0].numberButtons[digit - '0'].button).ScreenClick();
                        if (Clickable(responses[0].goButton.button)) ((IScreenButton)responses[0].goButton.button).ScreenClick();
                    }
                    // While a problem is shown, no continue button is clicked.
                    continue;
                }
                // the screens' continue buttons (a scene of blank objects shows them all; those no screen listens to do nothing)
                foreach (Button next in fluencyScene.GetRootGameObjects().SelectMany(r => r.GetComponentsInChildren<Button>(true))
                    .Where(b => b.name == "continueButton" && Clickable(b)).ToList())
                    ((IScreenButton)next).ScreenClick();
            }

            // the Fluency scene is unloaded, the picker is back with its islands, and the hub stage goes on
            Engine.Run(3);
            Assert.False(SceneManager.GetSceneByName("EFMatFluencyTaskScene").isLoaded);
            Assert.Null(Object.FindObjectOfType<EFMatFluencyTaskModePanel>());
            Assert.True(pickerElements.container.gameObject.activeInHierarchy);
            Assert.True(Clickable(fluencyIsland.button));
            // all right in the practice: no remedial block, then the timed assessment ran to its end
            Assert.Equal(new[] { typeof(EFMatSplashTask), typeof(EFMatFluencyTutorialTask), typeof(EFMatFluencyPracticeTask), typeof(EFMatFluencyTask) },
                seen.Select(t => t.GetType()));
            Assert.Contains(answered, a => a.Item1 is EFMatFluencyTask);
            // the timed-out problem logs no answer, not the one typed for the problem before it
            List<JsonObject> assessment = Trials(Logs("EFMatFluency").Last());
            Assert.True(assessment[1]["CorrectlyAnswered"].AsBoolean);
            Assert.True(assessment[2]["TimedOut"].AsBoolean);
            // A timed-out Fluency problem logs -1 as its Response.
            Assert.Equal(-1, assessment[2]["Response"].AsInteger);
            // No advance and no abort means the hub stage is still running.
            Assert.Equal(0, runner.Advanced);
            Assert.Equal(0, runner.Aborted);
        }
    }
}
