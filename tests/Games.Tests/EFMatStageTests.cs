using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using EFMat;
using EFMatCongruency;
using Algorithm.AdaptiveDifficultyAlgorithm;
using EFMatCancellation;
using EFMatCorsi;
using EFMatCountermanding;
using EFMatFlanker;
using EFMatRuleSwitch;
using RALNOFEN.SequenceType;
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
using Item = EFMatCongruency.EFMatCongruencyDatasetItem;
using Object = UnityEngine.Object;

namespace Games.Tests
{
    // The other EFMat stages as a battery hands them to MenuManager: the task panel in the scene that MenuManager loads
    // runs every block, answered by clicks, until it ends the stage; read back from the battery-log summaries.
    public class EFMatStageTests : StandInTestBase
    {
        private readonly RecordingRunner runner = RecordingRunner.Install();

        // Runs the stage until it ends: when both answer buttons can be clicked, the right one for the trial is clicked;
        // else a shown continue button is clicked
        private void DriveCongruency(Func<Button[]> answerButtons, Func<Item, int> right, int maxFrames = 60000)
        {
            for (int frame = 0; frame < maxFrames && runner.Advanced == 0; frame++)
            {
                Engine.Step();
                ITask task = PanelController()?.CurrentTask;
                Button[] buttons = answerButtons();
                if (task?.ItemConfigurator is EFMatCongruencyItemConfigurator configurator && configurator.Trial() != null && buttons.All(Clickable))
                {
                    ((IScreenButton)buttons[right(configurator.Trial())]).ScreenClick();
                    continue;
                }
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
            Assert.True(runner.Advanced == 1, "the stage did not end");
            Assert.Equal(0, runner.Aborted);
        }

        [Fact]
        public void FlankerStageRunsFromMenuManagerThroughItsBlocks()
        {
            MenuManager menu = StartMenu();
            var stage = Stage<EFMatFlankerTaskStageInfo>();
            stage.AssessmentRoundsPerStim = 2;
            stage.ResponseTime = 2;
            menu.InitiateEFMatFlankerTask(stage, new GlobalRuntimeContext());
            Engine.Run(3);

            var response = Object.FindObjectOfType<EFMatFlankerResponseViewElements>();
            DriveCongruency(() => new[] { response.responseA.button, response.responseB.button }, t => t.direction == Item.Direction.Left ? 0 : 1);

            // practice, then the assessment of 2 rounds of each of the 4 stimuli, all answered right
            List<JsonObject> summaries = BatteryEntries("Flanker");
            Assert.Equal(2, summaries.Count);
            Assert.Equal(8, Number(summaries[1], "TotalTrials"));
            Assert.Equal(8, Number(summaries[1], "TotalHits"));
        }

        [Fact]
        public void CountermandingStageRunsFromMenuManagerThroughItsBlocks()
        {
            MenuManager menu = StartMenu();
            var stage = Stage<EFMatCountermandingTaskStageInfo>();
            stage.NumTrainingRoundsEachSide = 1;
            stage.NumMixedLeftTargetRounds = stage.NumMixedRightTargetRounds = 1;
            stage.NumMixedLeftNonTargetRounds = stage.NumMixedRightNonTargetRounds = 1;
            stage.ResponseTime = 2;
            menu.InitiateEFMatCountermandingTask(stage, new GlobalRuntimeContext());
            Engine.Run(3);

            var response = Object.FindObjectOfType<EFMatCountermandingResponseViewElements>();
            DriveCongruency(() => new[] { response.responseA.button, response.responseB.button },
                t => t.stim == Item.Stim.TargetLeft || t.stim == Item.Stim.NonTargetRight ? 0 : 1);

            // target, non-target and mixed blocks, each a practice and an assessment; the mixed one of 4 trials
            List<JsonObject> summaries = BatteryEntries("EFMatCountermanding");
            Assert.Equal(6, summaries.Count);
            Assert.Equal(4, Number(summaries[5], "TotalTrials"));
            Assert.Equal(4, Number(summaries[5], "TotalHits"));
        }

        [Fact]
        public void RuleSwitchStageRunsFromMenuManagerThroughItsBlocks()
        {
            MenuManager menu = StartMenu();
            var stage = Stage<EFMatRuleSwitchTaskStageInfo>();
            stage.MixedAssessmentSets = 1;
            stage.ColorAssessmentSets = stage.ShapeAssessmentSets = 1;
            stage.ResponseTime = 2;
            menu.InitiateEFMatRuleSwitchTask(stage, new GlobalRuntimeContext());
            Engine.Run(3);

            // button A answers red or square, B blue or round
            var response = Object.FindObjectOfType<EFMatRuleSwitchResponseViewElements>();
            DriveCongruency(() => new[] { response.responseA.button, response.responseB.button }, t => t.problemType == Item.ProblemType.Color
                ? (t.stimColor == Item.StimColor.Red ? 0 : 1)
                : (t.stimShape == Item.StimShape.Square ? 0 : 1));

            // colour, shape and mixed blocks, each a practice and an assessment; the mixed one of 8 trials
            List<JsonObject> summaries = BatteryEntries("RuleSwitch");
            Assert.Equal(6, summaries.Count);
            Assert.Equal(8, Number(summaries[5], "TotalTrials"));
            Assert.Equal(8, Number(summaries[5], "TotalHits"));
        }
            [Fact]
        public void SimpleCorsiStageRunsFromMenuManagerUntilItsAlgorithmStops()
        {
            MenuManager menu = StartMenu();
            var stage = Stage<EFMatCorsiTaskStageInfo>();
            stage.TaskOnly = true;
            stage.Sequence = new DefaultSequencesType();
            stage.Algorithm = new LivesDifficultyAlgorithm
            {
                NumLives = 1, MinimumDifficulty = 2, MaximumDifficulty = 3, MinimumCorrectToAdvance = 1,
                NumConsecutiveIncorrectToLoseLife = 2, MinCorrectAtMaxDifficultyToStop = 2
            };
            menu.InitiateEFMatCorsiTask(stage, new GlobalRuntimeContext());
            Engine.Run(3);

            // every trial: the target blocks tapped in order, then Done
            var response = Object.FindObjectOfType<EFMatCorsiTaskControllerViewElements>().taskViewElements.responseViewElements;
            for (int frame = 0; frame < 60000 && runner.Advanced == 0; frame++)
            {
                Engine.Step();
                if (!response.btnDone.gameObject.activeSelf) continue;
                var controller = PanelController();
                foreach (int block in ((EFMatCorsiTaskConfig)controller.CurrentTask.Config).dataset.Evaluator.GetTargetSequence())
                    response.items[block].button.onClick.Invoke();
                response.btnDone.onClick.Invoke();
            }
            Assert.True(runner.Advanced == 1, "the stage did not end: " + string.Join(",", PanelController()?.CurrentTask?.GetType().Name));
            Assert.Equal(0, runner.Aborted);

            // right at 2 blocks, then twice at 3 (the longest span): the algorithm stops
            JsonObject summary = BatteryEntries("Corsi").Single();
            Assert.Equal(3, Number(summary, "TotalTrials"));
            Assert.Equal(3, Number(summary, "TotalHits"));
            Assert.Equal("SimpleCorsi", summary["CorsiTask"].AsString);
        }
            [Fact]
        public void CancellationStageRunsFromMenuManagerUntilItsBlockTimeIsUp()
        {
            MenuManager menu = StartMenu();
            var stage = Stage<EFMatCancellationTaskStageInfo>();
            stage.TaskOnly = true;
            stage.StimSet = EFMatCancellationTaskConfig.StimSetType.DogsAndCats;
            stage.SingleBlockLength = 5;
            stage.MixedBlockLength = 5;
            stage.TimePerRow = 2;
            stage.ITITime = 0.5;
            menu.InitiateEFMatCancellationTask(stage, new GlobalRuntimeContext());

            // no taps: each row of 8 times out after 2 s; the 5 s block ends after the row it is in
            Assert.True(Engine.RunUntil(() => runner.Advanced == 1, 20000), "the stage did not end");
            Assert.Equal(0, runner.Aborted);
            JsonObject summary = BatteryEntries("Cancellation").Single();
            Assert.Equal(2, Number(summary, "TotalRowsProcessed"));
            Assert.Equal(0, Number(summary, "Hits"));
        }
    }
}
