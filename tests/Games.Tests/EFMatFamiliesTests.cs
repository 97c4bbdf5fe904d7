/*
 * Some tests build a task's dataset, evaluator or accumulator directly and check the numbers it
 * produces. The stage tests instead start a stage through StartMenu, step the engine with RunUntil
 * until a response control is active, and invoke button clicks the way a child's taps would. They
 * then read the entries caught by the log monitor registered in the constructor. That monitor and
 * the installed RecordingRunner are the state the tests share, and Dispose unregisters the monitor
 * and clears LogManager's logs before the base cleanup.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Algorithm.AdaptiveDifficultyAlgorithm;
using EFMat;
using EFMatCancellation;
using EFMatCorsi;
using EFMatFluency;
using EFMatNumberLine;
using EFMatPasat;
using LightJson;
using RALNOFEN.SequenceType;
using Stimuli;
using TaskPattern;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityStandIn;
using Xunit;
using Object = UnityEngine.Object;

namespace Games.Tests
{
    // The rules of the EFMat Corsi, Cancellation, Fluency, Number Line and PASAT tasks through their own classes, and
    // Corsi (simple and complex), the Corsi distractor and Cancellation run as battery stages from MenuManager on the
    // stand-in engine, answering as a child would and reading the logs they write.
    public class EFMatFamiliesTests : StandInTestBase, IDisposable
    {
        /// <summary>
        /// Every (name, data) pair logged while the monitor is registered, in order; the tests
        /// filter it by log name and by the "Event" field.
        /// </summary>
        private readonly List<(string name, JsonObject data)> logged = new List<(string, JsonObject)>();
        /// <summary>
        /// Handle from RegisterLogMonitor, kept so that Dispose removes this same monitor.
        /// </summary>
        private readonly int monitor;
        /// <summary>
        /// The stage tests treat its Advanced count reaching 1 as the sign that the stage under
        /// test has ended and handed control back.
        /// </summary>
        private readonly RecordingRunner runner = RecordingRunner.Install();

        public EFMatFamiliesTests()
        {
            // The callback runs on each log call, so the assertions see the entries the task wrote
            // while the test was running.
            monitor = LogManager.RegisterLogMonitor((name, data) => logged.Add((name, data)));
        }

        void IDisposable.Dispose()
        {
            // This is an explicit interface implementation, so the Dispose() called at the end is
            // a different, non-interface method, not a recursive call.
            LogManager.UnregisterLogMonitor(monitor);
            LogManager.ClearAllLogs();
            Dispose();
        }

        // ---  Corsi  ---

        private static LivesDifficultyAlgorithm Lives(int lives, int min, int max)
        {
            // The trace in the span test fits these settings: one correct trial raises the span by
            // one, two misses in a row cost a life and lower it by one, and the run ends when the
            // lives are gone.
            return new LivesDifficultyAlgorithm
            {
                NumLives = lives,
                MinimumDifficulty = min,
                MaximumDifficulty = max,
                MinimumCorrectToAdvance = 1,
                NumConsecutiveIncorrectToLoseLife = 2,
                MinCorrectAtMaxDifficultyToStop = 2
            };
        }

        private static string Labels(int[] blocks)
        {
            // Maps each block index to one character: 0 to 8 become '1' to '9' and 9 to 11 become
            // 'A' to 'C', so {0, 9, 2} gives "1A3". An index above 11 throws.
            return new string(blocks.Select(b => "123456789ABC"[b]).ToArray());
        }

        [Fact]
        public void CorsiSpanGrowsAfterEachCorrectTrialAndStopsWhenTheLivesAreSpent()
        {
            // StandardSequences holds the allowed target sequences for each span, keyed by length
            // and written as label strings.
            var sequences = new DefaultSequencesType();
            var dataset = new EFMatCorsiDataset(new EFMatCorsiDatasetConfig
            {
                DifficultyAlgorithm = Lives(2, 2, 10),
                SequenceType = sequences,
                StimType = EFMatCorsiDatasetItem.StimType.SmallGopher
            });

            var spans = new List<int>();
            // The first trial is requested with true. After that, each planned answer is passed as
            // the correctness of the trial just checked.
            List<EFMatCorsiDatasetItem> trial = dataset.NextTrial(true);
            // Each pass checks the trial built from the previous answer before asking for the next
            // one.
            foreach (bool previousCorrect in new[] { true, true, false, false, false })
            {
                int[] target = dataset.Evaluator.GetTargetSequence();
                spans.Add(target.Length);

                // 12 blocks; the target blocks are active and numbered in the order they light up
                Assert.Equal(12, trial.Count);
                // The target must be one of the predefined sequences of its length.
                Assert.Contains(Labels(target), sequences.StandardSequences[target.Length]);
                // On a target block, presentOrder is its position in the target, so the block at
                // target[0] has order 0.
                for (int i = 0; i < target.Length; i++)
                {
                    Assert.Equal(EFMatCorsiDatasetItem.BlockActivityType.Active, trial[target[i]].blockActivityType);
                    Assert.Equal(i, trial[target[i]].presentOrder);
                }
                // Only the non-target blocks carry presentOrder -1: with a span of 3, that is nine
                // of the twelve.
                Assert.Equal(12 - target.Length, trial.Count(item => item.presentOrder == -1));

                trial = dataset.NextTrial(previousCorrect);
            }
            // This is the span after the fifth answer, read without asking for another trial.
            spans.Add(dataset.Evaluator.GetTargetSequence().Length);

            // 2 -> 3 -> 4, two misses in a row cost a life and a block, two more cost the last life
            Assert.Equal(new[] { 2, 3, 4, 4, 3, 3 }, spans);
            // This sixth answer is the second miss in a row since the first life was lost, so the
            // last life goes and NextTrial returns null instead of a trial.
            Assert.Null(dataset.NextTrial(false));
        }

        [Fact]
        public void CorsiAnswerIsCorrectOnlyInTheExactOrder()
        {
            // Only the full answer in the exact target order passes; a reordered or shortened
            // answer fails.
            var evaluator = new EFMatCorsiTrialEvaluator(new[] { 4, 9, 2 });
            Assert.True(evaluator.Evaluate(new[] { 4, 9, 2 }));
            Assert.False(evaluator.Evaluate(new[] { 4, 2, 9 }));
            Assert.False(evaluator.Evaluate(new[] { 4, 9 }));

            // For target 4, 9, 2 the expected tuples are: an exact answer gives (true, 3, 0),
            // swapping the last two gives (false, 1, 2), and a lone 7 gives (false, 0, 0).
            var exact = EFMatCorsiCorrectnessChecker.CheckCorrectness(new List<int> { 4, 9, 2 }, new List<int> { 4, 9, 2 });
            Assert.Equal((true, 3, 0), exact);
            var swapped = EFMatCorsiCorrectnessChecker.CheckCorrectness(new List<int> { 4, 9, 2 }, new List<int> { 4, 2, 9 });
            Assert.Equal((false, 1, 2), swapped);
            var wrong = EFMatCorsiCorrectnessChecker.CheckCorrectness(new List<int> { 4, 9, 2 }, new List<int> { 7 });
            Assert.Equal((false, 0, 0), wrong);
        }

        [Fact]
        public void SimpleCorsiStageRunsUntilItsAlgorithmStopsAndLogsTheSpan()
        {
            // With one life and spans from 2 to 3, the run ends after four trials.
            var stage = Stage<EFMatCorsiTaskStageInfo>();
            stage.TaskOnly = true;
            stage.Sequence = new DefaultSequencesType();
            stage.Algorithm = Lives(1, 2, 3);
            StartMenu().InitiateEFMatCorsiTask(stage, new RALNOFEN.Scripting.GlobalRuntimeContext());
            // Runs the engine so that the stage has built its view elements before
            // FindObjectOfType looks them up.
            Engine.Run(3);
            var elements = Object.FindObjectOfType<EFMatCorsiTaskControllerViewElements>();
            EFMatGeneralTaskController controller = PanelController();
            // the response starts when the blocks become tappable, not when the answer is done
            Assert.True(Engine.RunUntil(() => elements.taskViewElements.responseViewElements.btnDone.gameObject.activeSelf, 2000));
            // Wall-clock time at the moment Done became active; the first logged ResponseStartTime
            // must not be later than this.
            double tappable = RALNOFEN.Utility.Epoch.Time;
            // A real 50 ms pause means that a start time taken when the answer is submitted would
            // be later than the one recorded here, so the check would catch it.
            System.Threading.Thread.Sleep(50);

            // right at 2 and 3 blocks (the longest span), then wrong twice at 3: the only life is spent
            AnswerCorsi(controller, elements, correct: true);
            AnswerCorsi(controller, elements, correct: true);
            AnswerCorsi(controller, elements, correct: false);
            AnswerCorsi(controller, elements, correct: false);
            Assert.True(Engine.RunUntil(() => runner.Advanced == 1, 2000));

            // Only entries whose Event is "Trial" are kept; entries under the same log name may
            // carry other events.
            var trials = logged.Where(l => l.name == "EFMatSimpleCorsiTrial" && l.data["Event"] == "Trial").Select(l => l.data).ToList();
            Assert.Equal(4, trials.Count);
            Assert.Equal(new[] { true, true, false, false }, trials.Select(t => t["PerfectAnswer"].AsBoolean));
            Assert.Equal(trials[0]["TargetSequence"].AsString, trials[0]["ResponseSequence"].AsString);
            Assert.True(trials[0]["ResponseStartTime"].AsNumber <= tappable);

            // Single requires exactly one "Corsi" summary: two hits and two misses for the answers
            // given, and a longest span of 3.
            JsonObject summary = logged.Single(l => l.name == "Corsi").data;
            Assert.Equal(4, summary["TotalTrials"].AsInteger);
            Assert.Equal(3, summary["LongestForwardSequenceLength"].AsInteger);
            Assert.Equal(2, summary["TotalHits"].AsInteger);
            Assert.Equal(2, summary["TotalMisses"].AsInteger);
            Assert.Equal(2, summary["ImperfectTrials"].AsInteger);
            Assert.Equal("SimpleCorsi", summary["CorsiTask"].AsString);
        }

        [Fact]
        public void ComplexCorsiStageRunsADistractorTrialAfterEachBlockAndLogsItsCounts()
        {
            var stage = Stage<EFMatCorsiTaskStageInfo>();
            stage.TaskOnly = true;
            stage.IsComplex = true;
            stage.Sequence = new DefaultSequencesType();
            stage.Algorithm = Lives(1, 2, 3);
            StartMenu().InitiateEFMatCorsiTask(stage, new RALNOFEN.Scripting.GlobalRuntimeContext());
            Engine.Run(3);
            var elements = Object.FindObjectOfType<EFMatComplexCorsiTaskControllerViewElements>();
            // The distractor's response view is reached through the complex view and cast to get
            // its container and its two planet buttons.
            var distractorResponse = (EFMatCorsiDistractor.EFMatCorsiDistractorResponseViewElements)elements.distractorTaskViewElements.taskViewElements.responseViewElements;
            // The simple controller inside the complex one is a private field read by reflection.
            // AnswerCorsi needs it to read the current target sequence.
            var simpleController = (EFMatSimpleCorsiTaskController)typeof(EFMatComplexCorsiTaskController)
                .GetField("_simpleTaskController", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(PanelController());

            // each distractor trial: tap the left planet; the Corsi answers: right, right, wrong, wrong
            int distractorTrials = 0;
            EFMatCorsiResponseViewElements corsiResponse = elements.taskViewElements.responseViewElements;
            // The four Corsi answers in order; the queue must be empty at the end, so every
            // planned answer was used.
            var answers = new Queue<bool>(new[] { true, true, false, false });
            Func<bool> done = () => runner.Advanced == 1;
            // Each pass waits until the stage ends or one of the two responses is showing, then
            // answers whichever is showing. If RunUntil times out, the loop stops and the
            // assertion on done() fails.
            while (!done() && Engine.RunUntil(() => done() || distractorResponse.container.gameObject.activeSelf || corsiResponse.btnDone.gameObject.activeSelf, 3000))
            {
                if (distractorResponse.container.gameObject.activeSelf)
                {
                    distractorTrials++;
                    // Whether the left planet is right does not matter here, because only the
                    // number of distractor trials is checked.
                    distractorResponse.responseA.button.onClick.Invoke();
                    // The container must hide after the tap before the loop looks for the next
                    // response.
                    Assert.True(Engine.RunUntil(() => !distractorResponse.container.gameObject.activeSelf, 100));
                }
                else if (corsiResponse.btnDone.gameObject.activeSelf)
                {
                    AnswerCorsi(simpleController, elements, answers.Dequeue());
                }
            }
            Assert.True(done());
            Assert.Empty(answers);
            // one distractor after each block shown: 2 + 3 + 3 + 3
            Assert.Equal(11, distractorTrials);

            var distractions = logged.Where(l => l.name == "EFMatComplexCorsiDistractionTrial" && l.data["Event"] == "Trial").ToList();
            // Each distractor trial logs one Trial entry, and the summary's hits plus misses, with
            // no unanswered trials, add up to the same 11.
            Assert.Equal(11, distractions.Count);
            JsonObject summary = logged.Single(l => l.name == "Corsi").data;
            Assert.Equal("ComplexCorsi", summary["CorsiTask"].AsString);
            Assert.Equal(4, summary["TotalTrials"].AsInteger);
            Assert.Equal(11, summary["DistractorHits"].AsInteger + summary["DistractorMisses"].AsInteger);
            Assert.Equal(0, summary["DistractorNoResponse"].AsInteger);
        }

        [Fact]
        public void CorsiDistractorStageScoresEachPlanetTap()
        {
            var stage = Stage<EFMatCorsiDistractorTaskStageInfo>();
            // A 5 s response window, and 0.2 s each for feedback, the inter-trial interval and the
            // stimulus display.
            stage.ResponseTime = 5;
            stage.FeedbackTime = stage.ITITime = stage.StimDisplayTime = 0.2;
            StartMenu().InitiateEFMatCorsiDistractorTask(stage, new RALNOFEN.Scripting.GlobalRuntimeContext());
            Engine.Run(3);
            var response = Object.FindObjectOfType<EFMatCorsiDistractor.EFMatCorsiDistractorResponseViewElements>();

            // the side of the signal, the other side, then no answer within the 5 s
            foreach (bool correct in new[] { true, false })
            {
                Assert.True(Engine.RunUntil(() => response.container.gameObject.activeSelf, 1000));
                var dataset = (EFMatCorsiDistractor.EFMatCorsiDistractorDataset)((EFMatCongruency.EFMatCongruencyTaskConfig)PanelController().CurrentTask.Config).dataset;
                // Evaluate(Left) tells whether the left planet is the right answer for the trial
                // now showing.
                bool leftIsCorrect = dataset.Evaluator.Evaluate(EFMatCongruency.EFMatCongruencyDatasetItem.Direction.Left);
                (leftIsCorrect == correct ? response.responseA : response.responseB).button.onClick.Invoke();
                Assert.True(Engine.RunUntil(() => !response.container.gameObject.activeSelf, 100));
            }
            // The third trial gets no tap, so its entry appears only after the response time runs
            // out.
            Assert.True(Engine.RunUntil(() => logged.Count(l => l.name == "EFMatComplexCorsiDistractionTrial" && l.data["Event"] == "Trial") == 3, 1000));

            var trials = logged.Where(l => l.name == "EFMatComplexCorsiDistractionTrial" && l.data["Event"] == "Trial").Select(l => l.data).ToList();
            Assert.Equal(new[] { true, false, false }, trials.Select(t => t["CorrectlyAnswered"].AsBoolean));
            Assert.Equal(new[] { false, false, true }, trials.Select(t => t["TimeOut"].AsBoolean));
            // A running percentage: 1 right of 1 gives 100, 1 of 2 gives 50 and 1 of 3 gives 33,
            // with no decimals kept.
            Assert.Equal(new[] { 100.0, 50.0, 33.0 }, trials.Select(t => t["AccuracyAfterAnswer"].AsNumber));
        }

        // Waits for the blocks to be tappable, taps the target sequence (or its reverse) and presses Done
        private static void AnswerCorsi(EFMatGeneralTaskController controller, EFMatCorsiTaskControllerViewElements elements, bool correct)
        {
            EFMatCorsiResponseViewElements response = elements.taskViewElements.responseViewElements;
            Assert.True(Engine.RunUntil(() => response.btnDone.gameObject.activeSelf, 2000));
            // The target is read from the running task's evaluator, so the taps belong to the
            // trial now on screen.
            int[] target = ((EFMatCorsiTaskConfig)controller.CurrentTask.Config).dataset.Evaluator.GetTargetSequence();
            // Reversing changes the order of the spans used here, so the exact-order check marks
            // the answer wrong.
            IEnumerable<int> taps = correct ? target : target.Reverse();
            foreach (int block in taps)
            {
                // The block indices select the response items directly, in the same 0 to 11
                // numbering as the dataset's trial list.
                response.items[block].button.onClick.Invoke();
            }
            response.btnDone.onClick.Invoke();
            // Done must hide on the click itself, without stepping the engine.
            Assert.False(response.btnDone.gameObject.activeSelf);
        }

        // ---  Cancellation  ---

        [Fact]
        public void CancellationRowScoresHitsMissesAndFalseAlarms()
        {
            // targets at 1, 3 and 6 of a row of 8 dogs (target: image 0) among cats
            bool[] targets = { false, true, false, true, false, false, true, false };
            // The target positions are the indices of the true flags.
            EFMatCancellationDatasetRow row = EFMatCancellationTrialBuilder.BuildTrial(targets, EFMatCancellationTaskConfig.StimType.Dogs);
            Assert.Equal(new[] { 1, 3, 6 }, row.GetTargetSequence().ToArray());
            Assert.All(row.items.Where(item => item.isTarget), item => Assert.Equal(0, item.imageIndex));
            Assert.All(row.items.Where(item => !item.isTarget), item => Assert.InRange(item.imageIndex, 2, 4));

            var evaluator = new EFMatCancellationTrialEvaluator(row.GetStimSequence().ToArray(), row.GetTargetSequence().ToArray());
            // For targets 1, 3 and 6: taps 1 and 6 are hits, 3 is missed and 2 is a false alarm,
            // so the row is not perfect.
            var taps = new[] { 1, 2, 6 };
            Assert.Equal(2, evaluator.GetHits(taps));
            Assert.Equal(1, evaluator.GetMisses(taps));
            Assert.Equal(1, evaluator.GetFalseAlarms(taps));
            Assert.False(evaluator.Evaluate(taps));
            Assert.True(evaluator.Evaluate(new[] { 1, 3, 6 }));
            // With no taps, every target counts as a miss.
            Assert.Equal(3, evaluator.GetMisses(new int[0]));

            // The expected values fit rows of 8: the first row has 8 - 3 targets - 1 false alarm =
            // 4 correct rejections and the second 8 - 3 = 5. Total performance is the 16 slots
            // minus the miss and the false alarm.
            var accumulator = new EFMatCancellationAccumulator();
            accumulator.AddResults(new EFMatCancellationTaskTrialResult { hits = 2, misses = 1, falseAlarms = 1 }, null);
            accumulator.AddResults(new EFMatCancellationTaskTrialResult { hits = 3, perfectAnswer = true }, null);
            var output = (EFMatCancellationAccumulatorOutput)accumulator.Output();
            Assert.Equal(5, output.totalHits);
            Assert.Equal(1, output.totalMisses);
            Assert.Equal(1, output.totalFalseAlarms);
            Assert.Equal(4 + 5, output.totalCorrectRejections);
            Assert.Equal(1, output.totalPerfectRows);
            Assert.Equal(16 - 2, output.totalPerformance);
            Assert.Equal(5 - 1, output.concentrationPerformance);
        }

        [Fact]
        public void CancellationRowsBalanceThreeFourAndFiveTargets()
        {
            // Six rows of 3 to 5 targets that total 24, an average of 4 per row.
            List<EFMatCancellationDatasetRow> rows = new EFMatCancellationTrialBuilder().BuildTrials(6, EFMatCancellationTaskConfig.StimType.DogsAndCats);
            Assert.Equal(6, rows.Count);
            Assert.All(rows, row => Assert.Equal(8, row.items.Count));
            Assert.All(rows, row => Assert.InRange(row.GetTargetSequence().Count, 3, 5));
            Assert.Equal(4 * 6, rows.Sum(row => row.GetTargetSequence().Count));
        }

        [Fact]
        public void CancellationStageTimerEndsTheBlockAfterTheRowInProgress()
        {
            var stage = Stage<EFMatCancellationTaskStageInfo>();
            stage.TaskOnly = true;
            stage.StimSet = EFMatCancellationTaskConfig.StimSetType.DogsAndCats;
            // Both block lengths are set to 5, so whichever block runs lasts 5 s.
            stage.SingleBlockLength = stage.MixedBlockLength = 5;
            stage.TimePerRow = 2;
            stage.ITITime = 0.5;
            StartMenu().InitiateEFMatCancellationTask(stage, new RALNOFEN.Scripting.GlobalRuntimeContext());
            Engine.Run(3);
            var elements = Object.FindObjectOfType<EFMatCancellationTaskControllerViewElements>();

            // no taps: each row of 8 times out after 2 s, 0.5 s apart; the 5 s block ends after the row it is in
            Assert.True(Engine.RunUntil(() => runner.Advanced == 1, 5000));
            // Once the stage has ended, the block's timer no longer reports itself as started.
            Assert.False(elements.taskViewElements.timer.HasBeenStarted);

            var rows = logged.Where(l => l.name == "EFMatCancellationTrial" && l.data["Event"] == "Trial").ToList();
            // Two 2 s rows plus their 0.5 s gaps fill about 5 s, so only two rows are logged.
            Assert.Equal(2, rows.Count);
            JsonObject summary = logged.Single(l => l.name == "Cancellation").data;
            Assert.Equal(2, summary["TotalRowsProcessed"].AsInteger);
            Assert.Equal(0, summary["Hits"].AsInteger);
            Assert.Equal(0, summary["FalseAlarms"].AsInteger);
            // With no taps, each of the 16 slots in the two rows is either a miss or a correct
            // rejection.
            Assert.Equal(16, summary["Misses"].AsInteger + summary["CorrectRejections"].AsInteger);
            Assert.Equal("DogsAndCats", summary["StimSet"].AsString);
        }

        [Fact]
        public void CancellationTutorialLeadsFromItsSplashToThePractice()
        {
            StartMenu().InitiateEFMatCancellationTask(Stage<EFMatCancellationTaskStageInfo>(), new RALNOFEN.Scripting.GlobalRuntimeContext());

            // the splash and the tutorial's pages over the mock rows, continued on the console, lead to the first practice row
            for (int frame = 0; frame < 3000 && !(PanelController()?.CurrentTask is EFMatCancellationPracticeTask); frame++)
            {
                Engine.Step();
                if (Screen().Contains("] Continue")) Click("Continue");
            }
            // Any error logged on the way fails the test, and the errors are listed in the
            // message.
            Assert.True(Errors.Count == 0, string.Join("\n", Errors));
            Assert.IsAssignableFrom<EFMatCancellationPracticeTask>(PanelController().CurrentTask);
            // The first practice row must be drawn with the dog target picture.
            Assert.Matches(@"\(picture .*dog-target", Screen());
        }

        // ---  Fluency  ---

        [Fact]
        public void FluencyAssessmentTimerEndsTheBlockAfterTheProblemInProgress()
        {
            // Registers a scene holding only the Fluency view elements with ten number buttons,
            // one per digit, loads it, and steps once so that it exists.
            Scenes.Register("EFMatFluencyTestScene", typeof(EFMatFluencyTaskControllerViewElements)).Size("numberButtons", 10);
            SceneManager.LoadScene("EFMatFluencyTestScene");
            Engine.Step();
            var elements = Object.FindObjectOfType<EFMatFluencyTaskControllerViewElements>();
            EFMatFluencyResponseViewElements response = elements.taskViewElements.responseViewElements;
            // The buttons start disabled, so their becoming enabled marks the response phase of
            // each problem.
            response.numberButtons.ForEach(b => b.button.enabled = false);

            // The controller is configured by hand instead of through MenuManager, so the end
            // signal is Begin's callback rather than the runner.
            var controller = new EFMatFluencyTaskController();
            controller.Configure(new EFMatFluencyTaskControllerConfig
            {
                viewElements = elements,
                taskConfg = new EFMatFluencyTaskConfig
                {
                    taskOnly = true,
                    showTimer = true,
                    datasetList = EFMatFluencyTaskConfig.FluencyDatasetList.QM,
                    TimingConfig = new EFMatFluencyTimingConfig { StimPrepDuration = 0.1f, CueDuration = 0.2f, ResponseTime = 6f, assessmentTimer = 4 }
                }
            });
            bool done = false;
            controller.Begin(c => done = true);

            // two right answers and a wrong one, then no answer: the 4 s timer runs out during the 6 s problem
            foreach (bool correct in new[] { true, true, false })
            {
                Assert.True(Engine.RunUntil(() => response.numberButtons[0].button.enabled, 2000));
                // The answer is read from the current trial; adding 1 makes it wrong.
                int answer = ((EFMatFluencyItemConfigurator)controller.CurrentTask.ItemConfigurator).Trial.answer + (correct ? 0 : 1);
                foreach (char digit in answer.ToString())
                {
                    // Each digit character picks the button of that digit, so 12 taps button 1 and
                    // then button 2.
                    response.numberButtons[digit - '0'].button.onClick.Invoke();
                }
                response.goButton.button.onClick.Invoke();
            }
            // The assessment timer is still counting after the three answers.
            Assert.True(elements.taskViewElements.timer.HasBeenStarted);
            // The fourth problem gets no answer, and the 4 s timer ends the block before its 6 s
            // response time is over, leaving 0 remaining.
            Assert.True(Engine.RunUntil(() => done, 1000));
            Assert.Equal(0f, elements.taskViewElements.timer.GetRemainingTime());

            var trials = logged.Where(l => l.name == "EFMatFluency" && l.data["Event"] == "Trial").Select(l => l.data).ToList();
            Assert.Equal(4, trials.Count);
            // Trial entries share the EFMatFluency name, so the summary is the entry that has
            // TotalTrials: 2 hits, 1 miss and the unanswered fourth problem.
            JsonObject summary = logged.Single(l => l.name == "EFMatFluency" && l.data.ContainsKey("TotalTrials")).data;
            Assert.Equal(4, summary["TotalTrials"].AsInteger);
            Assert.Equal(2, summary["TotalHits"].AsInteger);
            Assert.Equal(1, summary["TotalMisses"].AsInteger);
            Assert.Equal(1, summary["TotalNoResponse"].AsInteger);
        }

        // ---  Number line  ---

        [Fact]
        public void NumberLinePercentAbsoluteErrorIsScaledToTheLength()
        {
            // Whole-number trials, placed on a line that ends at 1000.
            var dataset = new EFMatNumberLineDataset().CreateTrials(new EFMatNumberLineNumberSetWholeNumbers(), EFMatNumberLineDatasetItem.NumberSetLabel.WholeNumbers);
            var itemConfigurator = new EFMatNumberLineItemConfigurator();
            itemConfigurator.Configure(new EFMatNumberLineItemConfiguratorConfig { dataset = dataset });
            itemConfigurator.trialIndex = 0;
            itemConfigurator.UpdateConfiguration();
            EFMatNumberLineDatasetItem item = itemConfigurator.Trial();
            // percent maps the numerator as (n - 1) / 999: 1 gives 0, 1000 gives 1 and 500 gives
            // 0.4995.
            Assert.Equal((item.numerator - 1) / 999f, item.percent, 5);
            Assert.Equal(1000, itemConfigurator.Stim.numberLineMax);

            var task = new EFMatNumberLineTask { ItemConfigurator = itemConfigurator };
            // on a 0-1000 line, placing 250 where 200 belongs is 5 % off; 0.55 for 1/2 on a 0-1 line is 5 % off too
            Assert.Equal(5f, task.PercentAbsoluteError(250, 200), 3);
            Assert.Equal(10f, task.PercentAbsoluteError(100, 200), 3);

            var fractions = new EFMatNumberLineDataset().CreateTrials(new EFMatNumberLineNumberSetFractions(), EFMatNumberLineDatasetItem.NumberSetLabel.Fractions);
            // Reconfiguring with fractions changes the line to end at 1; the same task object sees
            // this through its ItemConfigurator.
            itemConfigurator.Configure(new EFMatNumberLineItemConfiguratorConfig { dataset = fractions });
            itemConfigurator.UpdateConfiguration();
            Assert.Equal(1, itemConfigurator.Stim.numberLineMax);
            // |0.55 - 0.5| / 1 = 5 %.
            Assert.Equal(5f, task.PercentAbsoluteError(0.55f, 0.5f), 3);
            EFMatNumberLineDatasetItem fraction = itemConfigurator.Trial();
            // For a fraction, percent is its value, so 1/4 would give 0.25.
            Assert.Equal((float)fraction.numerator / fraction.denominator, fraction.percent, 5);
        }

        // ---  PASAT  ---

        [Fact]
        public void PasatEachAnswerIsTheSumOfTheLastTwoNumbers()
        {
            var itemConfigurator = new EFMatPasatItemConfigurator();
            itemConfigurator.Configure(new EFMatPasatItemConfiguratorConfig
            {
                dataset = new EFMatPasatDataset(new EFMatPasatDatasetConfig { minSum = 6, maxSum = 10, numTrials = 30 })
            });

            EFMatPasatDatasetItem previous = null;
            for (int i = 0; i < 30; i++)
            {
                // Setting trialIndex and then calling UpdateConfiguration selects the trial that
                // Trial and StimulusItemConfig report.
                itemConfigurator.trialIndex = i;
                itemConfigurator.UpdateConfiguration();
                EFMatPasatDatasetItem trial = itemConfigurator.Trial;
                if (previous == null)
                {
                    // the first number has nothing to add to
                    Assert.Equal(-1, trial.previousCueNumber);
                }
                else
                {
                    // Each number is added to the one before it: after 4, a 3 gives a sum of 7.
                    // The sum must be within 6 to 10, differ from the previous sum, and come from
                    // two different numbers.
                    Assert.Equal(previous.currentCueNumber, trial.previousCueNumber);
                    Assert.Equal(previous.currentCueNumber + trial.currentCueNumber, trial.sum);
                    Assert.InRange(trial.sum, 6, 10);
                    Assert.NotEqual(previous.sum, trial.sum);
                    Assert.NotEqual(trial.previousCueNumber, trial.currentCueNumber);
                }
                // The stimulus shows the same sum as the trial.
                Assert.Equal(trial.sum, itemConfigurator.StimulusItemConfig.sum);
                previous = trial;
            }
        }
    }
}
