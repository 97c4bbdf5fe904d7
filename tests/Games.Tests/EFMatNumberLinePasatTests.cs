using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using EFMat;
using EFMatNumberLine;
using EFMatPasat;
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
using Object = UnityEngine.Object;

namespace Games.Tests
{
    // The EFMat Number Line and PASAT stages as a battery hands them to MenuManager, in the scenes the start registers:
    // splash, tutorial, practice, remedial after a failed practice, assessment, answered by a drag and Submit or on the
    // number pad; read back from the trial logs and battery-log summaries they write.
    public class EFMatNumberLinePasatTests : StandInTestBase
    {
        private readonly RecordingRunner runner = RecordingRunner.Install();

        // Runs the stage until it ends: answer(task) is called each frame while the task shows a trial and returns whether it
        // answered; else a shown continue button is clicked. Returns the tasks in the order they ran.
        private List<ITask> Drive(Func<ITask, bool> answer)
        {
            var seen = new List<ITask>();
            // The limit of 60000 frames keeps a stage that never ends from hanging the test.
            for (int frame = 0; frame < 60000 && runner.Advanced == 0; frame++)
            {
                Engine.Step();
                ITask task = PanelController()?.CurrentTask;
                if (task != null && !seen.Contains(task)) seen.Add(task);
                // A frame used for an answer clicks no continue button.
                if (task != null && answer(task)) continue;
                Button next = Object.FindObjectsOfType<Button>().FirstOrDefault(b => b.name == "continueButton" && Clickable(b));
                if (next != null) ((IScreenButton)next).ScreenClick();
            }
            Assert.True(runner.Advanced == 1, "the stage did not end");
            Assert.Equal(0, runner.Aborted);
            return seen;
        }

        [Fact]
        public void NumberLineStageRunsFromMenuManagerAnsweredByADragAndSubmit()
        {
            MenuManager menu = StartMenu();
            var stage = Stage<EFMatNumberLineTaskStageInfo>();
            stage.MarkDisplayTime = 0.2;
            menu.InitiateEFMatNumberLineTask(stage, new GlobalRuntimeContext());
            Engine.Run(3);

            // the number dropped on the line, then Submit: 12 % of the line off in the practice (one error fails it), then on
            // its spot, except the assessment's first number, 8 % off
            var response = Object.FindObjectOfType<EFMatNumberLineTaskControllerViewElements>().taskViewElements.responseViewElements;
            List<ITask> seen = Drive(task =>
            {
                if (!(task.ItemConfigurator is EFMatNumberLineItemConfigurator configurator) || configurator.Trial() == null
                    || !response.container.gameObject.activeInHierarchy) return false;
                // Once the number is placed, Submit becomes clickable and is pressed on a later
                // frame.
                if (Clickable(response.button))
                {
                    ((IScreenButton)response.button).ScreenClick();
                    return true;
                }
                float offset = task.GetType() == typeof(EFMatNumberLinePracticeTask) ? 0.12f
                    : task.GetType() == typeof(EFMatNumberLineTask) && configurator.trialIndex == 0 ? 0.08f : 0f;
                float percent = configurator.Trial().percent;
                // The line runs from x = -5 to 5, and the offset always moves toward the middle so
                // the mark stays on the line. For example, 0.9 - 0.12 = 0.78 gives x = 2.8.
                response.dragAndDropper.transform.position = new Vector3((percent + (percent > 0.5f ? -offset : offset)) * 10 - 5, 0, 0);
                // A null event drops the number where it has been placed.
                response.dragAndDropper.OnEndDrag(null);
                return true;
            });
            Assert.Equal(new[] { typeof(EFMatSplashTask), typeof(EFMatNumberLineTutorialTask), typeof(EFMatNumberLinePracticeTask),
                typeof(EFMatNumberLineRemedialTask), typeof(EFMatNumberLineTask) }, seen.Select(t => t.GetType()));

            List<JsonObject> summaries = BatteryEntries("NumberLine");
            // One summary each for the practice, the remedial block and the assessment.
            Assert.Equal(3, summaries.Count);
            // Every practice answer 12 % off counts as incorrect, while the 8 % one below still
            // counts as correct.
            Assert.Equal(3, Number(summaries[0], "NumIncorrect"));
            JsonObject summary = summaries[2];
            Assert.Equal(22, Number(summary, "TotalTrials"));
            Assert.Equal(22, Number(summary, "NumCorrect"));
            List<JsonObject> assessment = Trials(Logs("EFMatNumberLine").Last());
            Assert.Equal(22, assessment.Count);
            Assert.Equal(8, assessment[0]["PercentageAbsoluteError"].AsNumber, 1);
        }

        [Fact]
        public void PasatStageRunsFromMenuManagerAnsweredOnTheNumberPad()
        {
            MenuManager menu = StartMenu();
            var stage = Stage<EFMatPasatTaskStageInfo>();
            stage.NumPracticeTrials = 3;
            stage.NumAssessmentTrials = 4;
            stage.PracticeErrorsForRemedial = 1;
            stage.StimPrepDuration = 0.2;
            stage.CueDuration = 0.5;
            stage.ResponseTime = 3;
            menu.InitiateEFMatPasatTask(stage, new GlobalRuntimeContext());
            Engine.Run(3);

            // each sum tapped on the pad (the first number of a block has none), except a wrong first sum in the practice (one
            // error fails it), a wrong second sum in the assessment and no tap for its last
            var pad = Object.FindObjectOfType<EFMatPasatTaskControllerViewElements>().taskViewElements.responseViewElements;
            var answered = new HashSet<(ITask, int)>();
            List<ITask> seen = Drive(task =>
            {
                if (!(task.ItemConfigurator is EFMatPasatItemConfigurator configurator) || configurator.Trial == null) return false;
                // Nothing is tapped until the pad can be clicked, and each trial is tapped only
                // once.
                if (!Clickable(pad.buttons[0].button) || !answered.Add((task, configurator.trialIndex))) return true;
                // The assessment's last trial is left to run out with no tap.
                if (task.GetType() == typeof(EFMatPasatTask) && configurator.trialIndex == 3) return true;
                EFMatPasatDatasetItem trial = configurator.Trial;
                Type kind = task.GetType();
                // Index 0 has no sum, so index 1 is the first sum.
                bool wrong = configurator.trialIndex == (kind == typeof(EFMatPasatPracticeTask) ? 1 : kind == typeof(EFMatPasatTask) ? 2 : -1);
                // The wrong sum moves away from minSum so it stays on the pad, whose button 0 is
                // minSum.
                int sum = wrong ? (trial.sum == trial.minSum ? trial.sum + 1 : trial.sum - 1) : trial.sum;
                ((IScreenButton)pad.buttons[sum - trial.minSum].button).ScreenClick();
                return true;
            });
            Assert.Equal(new[] { typeof(EFMatSplashTask), typeof(EFMatPasatTutorialTask), typeof(EFMatPasatPracticeTask),
                typeof(EFMatPasatRemedialTask), typeof(EFMatPasatTask) }, seen.Select(t => t.GetType()));

            List<JsonObject> summaries = BatteryEntries("Pasat");
            Assert.Equal(3, summaries.Count);
            JsonObject summary = summaries[2];
            // The first of the 4 numbers has no sum, so only 3 trials are scored.
            Assert.Equal(3, Number(summary, "TotalTrials"));
            Assert.Equal(1, Number(summary, "TotalHits"));
            Assert.Equal(1, Number(summary, "TotalMisses"));
            Assert.Equal(1, Number(summary, "TotalNoResponse"));
            List<JsonObject> assessment = Trials(Logs("EFMatPasat").Last());
            Assert.Equal(4, assessment.Count);
            Assert.Equal(new[] { true, false, false }, assessment.Skip(1).Select(t => t["CorrectlyAnswered"].AsBoolean));
            // the trial with no tap holds no answer of the trial before it
            Assert.Equal(0, assessment[3]["Response"].AsInteger);
            // each sum is that of the number shown and the one before it
            for (int i = 1; i < 4; i++)
            {
                Assert.Equal(assessment[i - 1]["CurrentCue"].AsInteger, assessment[i]["PreviousNumber"].AsInteger);
                Assert.Equal(assessment[i]["PreviousNumber"].AsInteger + assessment[i]["CurrentCue"].AsInteger, assessment[i]["CorrectSum"].AsInteger);
            }
        }
    }
}
