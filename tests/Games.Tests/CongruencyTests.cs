/*
 * Checks three layers of the congruency tasks. Generated datasets are tested for their counts and,
 * through MaxRun, for the longest streak of one side, type, rule, shape or colour. Scoring is
 * tested through small Probe subclasses that call EvaluateTrial after the item configurator has
 * been moved to a chosen trial and refreshed with UpdateConfiguration, and accumulators are fed
 * hand-built results after SetTrialData. The whole-task tests fill in a stage, start it from the
 * menu, and let DriveEFMatStage click whichever button a per-test chooser names (or none), then
 * read back the trial logs and battery summaries. The logs held by LogManager are cleared when
 * each test instance is disposed, so entries from one test do not carry into the next.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using EFMat;
using EFMatCongruency;
using EFMatCountermanding;
using EFMatFlanker;
using EFMatRuleSwitch;
using Stimuli;
using LightJson;
using LightJson.Serialization;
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
    // The left/right congruency family (Flanker, Countermanding, Rule Switch): the rules their trial sequences rest on,
    // how their own task classes score a trial, and whole runs of each task from MenuManager on the stand-in engine,
    // answered by clicks, read back from the trial logs and battery-log summaries they write.
    public class CongruencyTests : StandInTestBase, IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance of this class for each test, so each test installs its own
        /// recording runner; the whole-task tests hand it to DriveEFMatStage.
        /// </summary>
        private readonly RecordingRunner runner = RecordingRunner.Install();

        /// <summary>
        /// Tells DriveEFMatStage which trial a task is showing: the configurator's trialIndex, or
        /// null when the task's configurator is not a congruency one or its Trial() gives null, so
        /// only a task with a current trial yields an index.
        /// </summary>
        private static int? Trial(ITask task) =>
            task.ItemConfigurator is EFMatCongruencyItemConfigurator c && c.Trial() != null ? c.trialIndex : null;

        /// <summary>
        /// Logs are cleared before the rest of the teardown runs; the Dispose() below binds to the
        /// inherited member, because an explicit interface method cannot be called by its simple
        /// name, so this method does not call itself.
        /// </summary>
        void IDisposable.Dispose()
        {
            LogManager.ClearAllLogs();
            Dispose();
        }

        // The longest run of neighbours that share a key
        private static int MaxRun<T, K>(IList<T> items, Func<T, K> key)
        {
            // An empty list leaves both counters at zero, so the result is 0.
            int longest = 0, run = 0;
            for (int i = 0; i < items.Count; i++)
            {
                // The run restarts at 1 on the first item and whenever the key changes; for keys
                // L, L, R, R, R the run goes 1, 2, 1, 2, 3 and the result is 3.
                run = i > 0 && EqualityComparer<K>.Default.Equals(key(items[i]), key(items[i - 1])) ? run + 1 : 1;
                longest = Math.Max(longest, run);
            }
            return longest;
        }

        /// <summary>
        /// A side counts as right for both the target and the non-target on that side, and IsTarget
        /// ignores side, so runs of side and runs of type can be measured separately over the same
        /// list.
        /// </summary>
        private static bool IsRight(Item.Stim stim) => stim == Item.Stim.TargetRight || stim == Item.Stim.NonTargetRight;
        private static bool IsTarget(Item.Stim stim) => stim == Item.Stim.TargetLeft || stim == Item.Stim.TargetRight;

        // ---  The enum members other code names  ---

        [Fact]
        public void AliasesNameTheSameValues()
        {
            // Each pair here is one value under two names, so code using either spelling compares
            // equal; ToString is pinned to "Left", so the text form of that value does not depend
            // on which spelling the code uses. TIMEOUT and Invalid are checked to differ from each
            // other and from the two sides.
            Assert.Equal(Item.Direction.Left, Item.Direction.LEFT);
            Assert.Equal(Item.Direction.Right, Item.Direction.RIGHT);
            Assert.Equal("Left", Item.Direction.LEFT.ToString());
            Assert.NotEqual(Item.Direction.Left, Item.Direction.TIMEOUT);
            Assert.NotEqual(Item.Direction.Right, Item.Direction.Invalid);
            Assert.NotEqual(Item.Direction.TIMEOUT, Item.Direction.Invalid);
            Assert.Equal(Item.StimType.Shapes, Item.StimType.Silhouettes);
            Assert.Equal(Item.StimType.CatsAndDogs, Item.StimType.DogCat);
            Assert.Equal(Item.FirstAssessment.Shapes, Item.FirstAssessment.Silhouette);
            Assert.Equal(Item.FirstAssessment.Colors, Item.FirstAssessment.Color);
        }

        // ---  Flanker sequences: balanced, and never four of one side or of one type in a row  ---

        [Theory]
        [InlineData(1)]
        [InlineData(4)]
        [InlineData(16)]
        public void FlankerAssessmentIsBalancedWithNoFourInARow(int roundsPerStim)
        {
            // Each attempt checks a freshly generated dataset, so twenty orderings are checked for
            // each size.
            for (int attempt = 0; attempt < 20; attempt++)
            {
                EFMatFlankerDataset dataset = new EFMatFlankerDatasetMixedAssessment().CreateTrials(roundsPerStim);
                List<Item> trials = dataset.Trials;

                // Two trial types times two directions, each roundsPerStim times: with 4 rounds
                // there are 16 trials, 4 of each type and direction pair.
                Assert.Equal(4 * roundsPerStim, dataset.Count);
                foreach (Item.TrialType type in new[] { Item.TrialType.Congruent, Item.TrialType.Incongruent })
                    foreach (Item.Direction direction in new[] { Item.Direction.Left, Item.Direction.Right })
                        Assert.Equal(roundsPerStim, trials.Count(t => t.trialType == type && t.direction == direction));
                // A run of three is allowed; any run of four or more of one direction or one type
                // fails.
                Assert.True(MaxRun(trials, t => t.direction) <= 3);
                Assert.True(MaxRun(trials, t => t.trialType) <= 3);
            }
        }

        [Fact]
        public void FlankerPracticeGoesCongruentThenIncongruentThenMixed()
        {
            for (int attempt = 0; attempt < 20; attempt++)
            {
                // With 2 rounds per stimulus there are 16 trials: a block of 4 congruent, a block
                // of 4 incongruent, then 8 mixed of which 4 are congruent.
                List<Item> trials = new EFMatFlankerDatasetMixedPractice().CreateTrials(2).Trials;

                Assert.Equal(16, trials.Count);
                Assert.All(trials.Take(4), t => Assert.Equal(Item.TrialType.Congruent, t.trialType));
                Assert.All(trials.Skip(4).Take(4), t => Assert.Equal(Item.TrialType.Incongruent, t.trialType));
                List<Item> mixed = trials.Skip(8).ToList();
                Assert.Equal(4, mixed.Count(t => t.trialType == Item.TrialType.Congruent));
                // Direction runs are measured inside each block, so a streak that crosses a block
                // boundary is not checked here.
                foreach (List<Item> block in new[] { trials.Take(4).ToList(), trials.Skip(4).Take(4).ToList(), mixed })
                    Assert.True(MaxRun(block, t => t.direction) <= 3);
                // Type runs are only checked in the mixed part, since each of the first two blocks
                // is one type throughout and so is a run of four by design.
                Assert.True(MaxRun(mixed, t => t.trialType) <= 3);
            }
        }

        // ---  Countermanding sequences  ---

        [Fact]
        public void CountermandingDatasetsHoldTheAskedCountsOfEachStimulus()
        {
            // The four arguments go to TargetLeft, TargetRight, NonTargetLeft and NonTargetRight
            // in that order; using four different counts makes any swapped argument show up as a
            // wrong count.
            List<Item> mixed = new EFMatCountermandingDatasetMixedAssessment().CreateTrials(12, 11, 10, 9).Trials;
            Assert.Equal(12, mixed.Count(t => t.stim == Item.Stim.TargetLeft));
            Assert.Equal(11, mixed.Count(t => t.stim == Item.Stim.TargetRight));
            Assert.Equal(10, mixed.Count(t => t.stim == Item.Stim.NonTargetLeft));
            Assert.Equal(9, mixed.Count(t => t.stim == Item.Stim.NonTargetRight));

            // With (6, 0) the target assessment holds 12 trials, all targets, 6 of them on the
            // right and so 6 on the left.
            List<Item> targets = new EFMatCountermandingDatasetTargetAssessment().CreateTrials(6, 0).Trials;
            Assert.Equal(12, targets.Count);
            Assert.All(targets, t => Assert.True(IsTarget(t.stim)));
            Assert.Equal(6, targets.Count(t => IsRight(t.stim)));

            // With (0, 2) the non-target practice holds 4 trials, none of them a target.
            List<Item> nonTargets = new EFMatCountermandingDatasetNonTargetPractice().CreateTrials(0, 2).Trials;
            Assert.Equal(4, nonTargets.Count);
            Assert.All(nonTargets, t => Assert.False(IsTarget(t.stim)));
        }

        [Fact]
        public void CountermandingKeepsRunsOfOneSideOrTypeShort()
        {
            // The generator allows three of a side or a type in a row, and only when it runs into a dead end relaxes
            // that to 4, then 6 (about four sequences in five keep to three)
            int withinThree = 0;
            // The bar of 120 in 200 is 60 percent, below the roughly 160 that four in five would
            // give, so ordinary variation between runs does not fail the test while a generator
            // that relaxed most of the time would.
            for (int attempt = 0; attempt < 200; attempt++)
            {
                List<Item> trials = new EFMatCountermandingDatasetMixedAssessment().CreateTrials(12, 12, 12, 12).Trials;
                // Twelve of each of the four stimuli makes 48 trials, and the count holds even for
                // sequences where the run limit was relaxed.
                Assert.Equal(48, trials.Count);
                if (MaxRun(trials, t => IsRight(t.stim)) <= 3 && MaxRun(trials, t => IsTarget(t.stim)) <= 3) withinThree++;
            }
            Assert.True(withinThree >= 120, withinThree + " of 200 sequences kept runs to three");
        }

        // ---  Rule Switch sequences  ---

        [Fact]
        public void RuleSwitchMixedAssessmentHoldsEachKindEquallyWithNoFiveInARow()
        {
            for (int attempt = 0; attempt < 20; attempt++)
            {
                // With these arguments the mixed assessment holds 64 trials: 8 of each of the 8
                // kinds made by 2 rules, 2 shapes and 2 colours.
                EFMatRuleSwitchDataset dataset = new EFMatRuleSwitchDatasetMixedAssessment().CreateTrials(0.5, false, 8, 5, 5, true);
                List<Item> trials = dataset.Trials;

                Assert.Equal(64, dataset.Count);
                // This loop only sees kinds that occur, so a missing kind would pass it; the group
                // count on the next line closes that gap, and 8 groups of 8 account for all 64
                // trials.
                foreach (var kind in trials.GroupBy(t => (t.problemType, t.stimShape, t.stimColor)))
                    Assert.Equal(8, kind.Count());
                Assert.Equal(8, trials.GroupBy(t => (t.problemType, t.stimShape, t.stimColor)).Count());
                // Rule Switch allows runs of four of one rule, shape or colour, one more than
                // Flanker; a run of five fails.
                Assert.True(MaxRun(trials, t => t.problemType) <= 4);
                Assert.True(MaxRun(trials, t => t.stimShape) <= 4);
                Assert.True(MaxRun(trials, t => t.stimColor) <= 4);
            }
        }

        [Fact]
        public void RuleSwitchSingleRuleAssessmentsAskOneRuleOnly()
        {
            // The same arguments as the mixed assessment yield 20 trials in each single-rule
            // assessment.
            List<Item> colors = new EFMatRuleSwitchDatasetColorAssessment().CreateTrials(0.5, false, 8, 5, 5, true).Trials;
            List<Item> shapes = new EFMatRuleSwitchDatasetShapeAssessment().CreateTrials(0.5, false, 8, 5, 5, true).Trials;

            Assert.Equal(20, colors.Count);
            Assert.All(colors, t => Assert.Equal(Item.ProblemType.Color, t.problemType));
            Assert.Equal(20, shapes.Count);
            Assert.All(shapes, t => Assert.Equal(Item.ProblemType.Shape, t.problemType));
            // The rule is fixed in these blocks, so only shape and colour runs are limited.
            foreach (List<Item> trials in new[] { colors, shapes })
            {
                Assert.True(MaxRun(trials, t => t.stimShape) <= 4);
                Assert.True(MaxRun(trials, t => t.stimColor) <= 4);
            }
        }

        // ---  Scoring  ---

        private static ITaskTrialOutput Output(int selected, ITaskResponderOutput responderOutput)
        {
            // Puts the chosen button index in SelectedInt next to the task-specific responder
            // output; the Probe subclasses hand this whole object to EvaluateTrial.
            return new GeneralTaskTrialOutput
            {
                responseOutput = new GeneralTaskResponseOutput { SelectedInt = selected, responderOutput = responderOutput }
            };
        }

        /// <summary>
        /// Exists only so the test can call EvaluateTrial, passing null as its first argument; the
        /// "as" cast yields null for any other result type, so a later property read would then
        /// throw.
        /// </summary>
        private class FlankerProbe : EFMatFlankerTask
        {
            public EFMatFlankerTaskTrialResult Evaluate(ITaskTrialOutput output) => EvaluateTrial(null, output) as EFMatFlankerTaskTrialResult;
        }

        /// <summary>
        /// Points the configurator at the trial and refreshes it so the task scores that trial; a
        /// negative tapped index stands for no answer, with timedOut set and responseTime -1,
        /// otherwise responseTime is 1000. The Answer helpers further down follow the same steps.
        /// </summary>
        private static EFMatFlankerTaskTrialResult FlankerAnswer(FlankerProbe task, int trialIndex, int tapped)
        {
            var configurator = (EFMatFlankerItemConfigurator)task.ItemConfigurator;
            configurator.trialIndex = trialIndex;
            configurator.UpdateConfiguration();
            bool timedOut = tapped < 0;
            return task.Evaluate(Output(tapped, new EFMatFlankerResponderOutput { tappedIndex = tapped, timedOut = timedOut, responseTime = timedOut ? -1 : 1000 }));
        }

        [Fact]
        public void FlankerScoresTheSideOfTheMiddleArrow()
        {
            EFMatFlankerDataset dataset = new EFMatFlankerDatasetMixedAssessment().CreateTrials(1);
            // The configurator gets the dataset through Configure before any trial is picked;
            // FlankerAnswer casts it to EFMatFlankerItemConfigurator, so it must be of that
            // family.
            var task = new FlankerProbe { ItemConfigurator = new EFMatFlankerItemConfiguratorArrows() };
            task.ItemConfigurator.Configure(new EFMatCongruencyItemConfiguratorConfig { dataset = dataset });
            var configurator = (EFMatFlankerItemConfigurator)task.ItemConfigurator;

            for (int i = 0; i < dataset.Count; i++)
            {
                Item trial = dataset.Trials[i];
                // Button 0 answers left and button 1 answers right; the whole-run test below uses
                // the same mapping.
                int correctButton = trial.direction == Item.Direction.Left ? 0 : 1;

                EFMatFlankerTaskTrialResult correctAnswer = FlankerAnswer(task, i, correctButton);
                Assert.True(correctAnswer.isCorrect);
                Assert.Equal(trial.direction, correctAnswer.response);
                // the target points to its side; congruent flankers point the same way, incongruent ones the other way
                Assert.Equal(trial.direction == Item.Direction.Left, configurator.targetConfg.useImagesA);
                Assert.All(configurator.distractorConfigs, d =>
                    Assert.Equal(trial.trialType == Item.TrialType.Congruent, d.useImagesA == configurator.targetConfg.useImagesA));

                // 1 - correctButton swaps 0 and 1, giving the button for the other side.
                Assert.False(FlankerAnswer(task, i, 1 - correctButton).isCorrect);
                // A tapped index of -1 makes a timed-out trial, whose response is recorded as
                // TIMEOUT rather than a side.
                EFMatFlankerTaskTrialResult none = FlankerAnswer(task, i, -1);
                Assert.False(none.isCorrect);
                Assert.True(none.timedOut);
                Assert.Equal(Item.Direction.TIMEOUT, none.response);
            }
        }

        [Fact]
        public void FlankerSwitchTrialIsAChangeOfCongruency()
        {
            EFMatFlankerDataset dataset = new EFMatFlankerDatasetMixedAssessment().CreateTrials(4);
            var task = new FlankerProbe { ItemConfigurator = new EFMatFlankerItemConfiguratorArrows() };
            task.ItemConfigurator.Configure(new EFMatCongruencyItemConfiguratorConfig { dataset = dataset });

            for (int i = 0; i < dataset.Count; i++)
            {
                bool expected = i > 0 && dataset.Trials[i].trialType != dataset.Trials[i - 1].trialType;
                Assert.Equal(expected, FlankerAnswer(task, i, 0).isSwitchTrial);
            }
        }

        [Fact]
        public void FlankerAccumulatorSplitsCongruentAndIncongruentTrials()
        {
            var accumulator = new EFMatFlankerAccumulator();
            // SetTrialData comes before AddResults so the accumulator knows which trial type to
            // file the result under. Reaction time is responseTime minus presentationTime, so a
            // reaction of 400 gives 1400 - 1000 = 400.
            void Add(Item.TrialType type, bool correct, bool timedOut, bool isSwitch, double reaction)
            {
                accumulator.SetTrialData(new Item { trialType = type });
                accumulator.AddResults(new EFMatFlankerTaskTrialResult
                {
                    isCorrect = correct, timedOut = timedOut, isSwitchTrial = isSwitch,
                    presentationTime = 1000, responseTime = timedOut ? -1 : 1000 + reaction
                }, null);
            }
            // Worked totals: the congruent hits take 400 and 600, averaging 500; the three
            // incongruent trials give one hit, one miss and one timeout, so hit accuracy is 1/3;
            // the switch trials are the miss and the timeout, giving 0 switch hits, 1 switch miss
            // and 1 switch no-response.
            Add(Item.TrialType.Congruent, true, false, false, 400);
            Add(Item.TrialType.Congruent, true, false, false, 600);
            Add(Item.TrialType.Incongruent, false, false, true, 700);
            Add(Item.TrialType.Incongruent, true, false, false, 800);
            // A timed-out trial counts as a no-response, not a miss, which is why incongruent
            // misses stay at 1 and 3 of the 5 trials are correct.
            Add(Item.TrialType.Incongruent, false, true, true, 0);

            var output = (EFMatFlankerAccumulatorOutput)accumulator.Output();
            Assert.Equal(5, output.totalTrials);
            Assert.Equal(2, output.totalCongruentHits);
            Assert.Equal(0, output.totalCongruentMisses);
            Assert.Equal(500, output.totalCongruentHitAverageReactionTime, 6);
            Assert.Equal(1, output.totalIncongruentHits);
            Assert.Equal(1, output.totalIncongruentMisses);
            Assert.Equal(1, output.totalIncongruentNoResponses);
            Assert.Equal(1f / 3f, output.totalIncongruentHitAccuracy, 5);
            Assert.Equal(0, output.totalSwitchHits);
            Assert.Equal(1, output.totalSwitchMisses);
            Assert.Equal(1, output.totalSwitchNoResponses);
            Assert.Equal(3, output.totalCorrect);
            Assert.Equal(1, output.totalNoResponse);
        }

        [Fact]
        public void FlankerRemedialNeverReportsAFailedPractice()
        {
            // With zero allowed errors and no trials run, the practice block reports
            // failedPractice while the remedial block with the same config does not.
            var practice = new EFMatFlankerPracticeTask();
            practice.Configure(new EFMatCongruencyTaskConfig { practiceErrorsForRemedial = 0 });
            var remedial = new EFMatFlankerRemedialTask();
            remedial.Configure(new EFMatCongruencyTaskConfig { practiceErrorsForRemedial = 0 });

            Assert.True(((EFMatTaskOutput)practice.TaskOutput()).failedPractice);
            Assert.False(((EFMatTaskOutput)remedial.TaskOutput()).failedPractice);
        }

        private class CountermandingProbe : EFMatCountermandingTask
        {
            public EFMatCountermandingTaskTrialResult Evaluate(ITaskTrialOutput output) => EvaluateTrial(null, output) as EFMatCountermandingTaskTrialResult;
        }

        [Fact]
        public void CountermandingScoresSameSideForTargetsAndOppositeSideForNonTargets()
        {
            // One trial of each stimulus, so FindIndex in Answer finds the only trial of the
            // stimulus asked for.
            EFMatCountermandingDataset dataset = new EFMatCountermandingDatasetMixedAssessment().CreateTrials(1, 1, 1, 1);
            var task = new CountermandingProbe { ItemConfigurator = new EFMatCountermandingItemConfigurator() };
            task.ItemConfigurator.Configure(new EFMatCongruencyItemConfiguratorConfig { dataset = dataset });
            var configurator = (EFMatCountermandingItemConfigurator)task.ItemConfigurator;

            // The countermanding responder output carries no tapped index, so the chosen button
            // reaches scoring only through the SelectedInt that Output sets.
            EFMatCountermandingTaskTrialResult Answer(Item.Stim stim, int tapped)
            {
                configurator.trialIndex = dataset.Trials.FindIndex(t => t.stim == stim);
                configurator.UpdateConfiguration();
                bool timedOut = tapped < 0;
                return task.Evaluate(Output(tapped, new EFMatCountermandingResponderOutput { timedOut = timedOut, responseTime = timedOut ? -1 : 1000 }));
            }

            // Targets are right when answered on their own side and non-targets on the opposite
            // side: TargetLeft takes button 0, NonTargetLeft button 1, NonTargetRight button 0.
            Assert.True(Answer(Item.Stim.TargetLeft, 0).isCorrect);
            Assert.False(Answer(Item.Stim.TargetLeft, 1).isCorrect);
            Assert.True(Answer(Item.Stim.TargetRight, 1).isCorrect);
            Assert.True(Answer(Item.Stim.NonTargetLeft, 1).isCorrect);
            Assert.False(Answer(Item.Stim.NonTargetLeft, 0).isCorrect);
            Assert.True(Answer(Item.Stim.NonTargetRight, 0).isCorrect);
            // The response records the side tapped, not the side of the stimulus: button 1 on a
            // NonTargetLeft trial is Right.
            Assert.Equal(Item.Direction.Right, Answer(Item.Stim.NonTargetLeft, 1).response);

            // no answer is never right, whatever side the alien is on
            foreach (Item.Stim stim in new[] { Item.Stim.TargetLeft, Item.Stim.TargetRight, Item.Stim.NonTargetLeft, Item.Stim.NonTargetRight })
            {
                EFMatCountermandingTaskTrialResult none = Answer(stim, -1);
                Assert.False(none.isCorrect);
                Assert.True(none.timedOut);
                // An unanswered countermanding trial reports Invalid as its response, where
                // Flanker reports TIMEOUT.
                Assert.Equal(Item.Direction.Invalid, none.response);
            }
            // the yellow (target) alien shows image 0 and the blue one image 1, on the side of the stimulus
            configurator.trialIndex = dataset.Trials.FindIndex(t => t.stim == Item.Stim.NonTargetRight);
            configurator.UpdateConfiguration();
            Assert.Equal("non_target", configurator.StimulusConfig.problemType);
            Assert.Equal(1, configurator.StimulusConfig.imagesIndex);
            Assert.False(configurator.StimulusConfig.useImagesA);
        }

        [Fact]
        public void CountermandingAccumulatorCountsTargetsAsCongruentAndNonTargetsAsIncongruent()
        {
            // Every result here is presented at 1000 and answered at 1500, so each answered trial
            // has a reaction time of 500.
            var accumulator = new EFMatCountermandingAccumulator();
            void Add(Item.Stim stim, bool correct, bool timedOut, bool isSwitch)
            {
                accumulator.SetTrialData(new Item { stim = stim });
                accumulator.AddResults(new EFMatCountermandingTaskTrialResult
                {
                    isCorrect = correct, timedOut = timedOut, isSwitchTrial = isSwitch,
                    presentationTime = 1000, responseTime = timedOut ? -1 : 1500
                }, null);
            }
            // Worked totals: the two targets give 1 congruent hit and 1 congruent miss, the two
            // non-targets 1 incongruent hit (also the switch hit) and 1 incongruent no-response,
            // so 2 correct, 1 incorrect, 1 no-response, and both hits average 500.
            Add(Item.Stim.TargetLeft, true, false, false);
            Add(Item.Stim.TargetRight, false, false, false);
            Add(Item.Stim.NonTargetLeft, true, false, true);
            Add(Item.Stim.NonTargetRight, false, true, false);

            var output = (EFMatCountermandingAccumulatorOutput)accumulator.Output();
            Assert.Equal(4, output.totalTrials);
            Assert.Equal(1, output.totalCongruentHits);
            Assert.Equal(1, output.totalCongruentMisses);
            Assert.Equal(1, output.totalIncongruentHits);
            Assert.Equal(1, output.totalIncongruentNoResponses);
            Assert.Equal(1, output.totalSwitchHits);
            Assert.Equal(2, output.totalCorrect);
            Assert.Equal(1, output.totalIncorrect);
            Assert.Equal(1, output.totalNoResponse);
            Assert.Equal(500, output.totalHitAverageReactionTime, 6);
        }

        private class RuleSwitchProbe : EFMatRuleSwitchTask
        {
            public EFMatRuleSwitchTaskTrialResult Evaluate(ITaskTrialOutput output) => EvaluateTrial(null, output) as EFMatRuleSwitchTaskTrialResult;
        }

        [Fact]
        public void RuleSwitchScoresByTheRuleOfTheTrialAndMarksRuleChanges()
        {
            // practice order: shape/square/red, shape/circle/blue, color/circle/red, color/square/blue
            EFMatRuleSwitchDataset dataset = new EFMatRuleSwitchDatasetMixedPractice().CreateTrials(0.5);
            var task = new RuleSwitchProbe { ItemConfigurator = new EFMatRuleSwitchItemConfigurator() };
            // The task and its item configurator are configured separately, each with the same
            // dataset object.
            task.Configure(new EFMatRuleSwitchTaskConfig { TimingConfig = new EFMatRuleSwitchTimingConfig { preTaskTime = 0.5f }, dataset = dataset });
            task.ItemConfigurator.Configure(new EFMatCongruencyItemConfiguratorConfig { dataset = dataset });
            var configurator = (EFMatRuleSwitchItemConfigurator)task.ItemConfigurator;

            // Same steps as FlankerAnswer: pick the trial, refresh, then score, with a negative
            // index meaning no answer.
            EFMatRuleSwitchTaskTrialResult Answer(int trialIndex, int tapped)
            {
                configurator.trialIndex = trialIndex;
                configurator.UpdateConfiguration();
                bool timedOut = tapped < 0;
                return task.Evaluate(Output(tapped, new EFMatRuleSwitchResponderOutput { tappedIndex = tapped, timedOut = timedOut, responseTime = timedOut ? -1 : 1000 }));
            }

            // button A is red and square, button B blue and round
            EFMatRuleSwitchTaskTrialResult first = Answer(0, 0);
            Assert.True(first.isCorrect);
            Assert.False(first.isSwitchTrial);
            Assert.Equal("Shape", configurator.Stim.problemType);
            // A blue circle under the shape rule needs button B, so A is wrong; the rule is the
            // same as before, so this is not a switch.
            EFMatRuleSwitchTaskTrialResult second = Answer(1, 0);
            Assert.False(second.isCorrect);
            Assert.False(second.isSwitchTrial);
            // a red circle under the colour rule is answered by the red square button
            EFMatRuleSwitchTaskTrialResult third = Answer(2, 0);
            Assert.True(third.isCorrect);
            // The rule changes from shape to colour here, so this trial is a switch.
            Assert.True(third.isSwitchTrial);
            Assert.Equal("Color", configurator.Stim.problemType);
            // The response holds the trial's rule together with the shape and colour of the tapped
            // button A: Square and Red.
            Assert.Equal((Item.ProblemType.Color, Item.StimShape.Square, Item.StimColor.Red), third.response);
            // The fourth trial keeps the colour rule, so it is not a switch even though
            // unanswered; button B, the blue one, is right for its blue square.
            EFMatRuleSwitchTaskTrialResult fourth = Answer(3, -1);
            Assert.False(fourth.isCorrect);
            Assert.True(fourth.timedOut);
            Assert.False(fourth.isSwitchTrial);
            Assert.True(Answer(3, 1).isCorrect);
        }

        [Fact]
        public void RuleSwitchPracticeFailsOnTheErrorsItAllows()
        {
            // No trials are run; here neither the single practice allowing 1 and 2 errors nor the
            // remedial allowing none reports a failed practice.
            var single = new EFMatRuleSwitchPracticeSingleTask();
            single.Configure(new EFMatRuleSwitchTaskConfig { singlePracticeErrorsForRemedial = 1, mixedPracticeErrorsForRemedial = 2 });
            var remedial = new EFMatRuleSwitchRemedialTask();
            remedial.Configure(new EFMatRuleSwitchTaskConfig { singlePracticeErrorsForRemedial = 0, mixedPracticeErrorsForRemedial = 0 });

            Assert.False(((EFMatTaskOutput)single.TaskOutput()).failedPractice);
            Assert.False(((EFMatTaskOutput)remedial.TaskOutput()).failedPractice);
        }

        // ---  Whole tasks: every block of a task, run from MenuManager as a battery hands it the stage, answered by clicks  ---

        [Fact]
        public void FlankerRunsEveryBlockAndLogsItsTrialsAndSummaries()
        {
            // PracticeRoundsPerStim of 1 gives 8 practice trials and AssessmentRoundsPerStim of 4
            // gives 16 assessment trials, the counts the log checks below expect.
            var stage = Stage<EFMatFlankerTaskStageInfo>();
            stage.StimType = Item.StimType.Shapes;
            stage.ResponseTime = 2;
            stage.StimDisplayTime = 1;
            stage.FeedbackTime = stage.ITITime = 0.5;
            stage.PracticeRoundsPerStim = 1;
            stage.AssessmentRoundsPerStim = 4;
            stage.UsingJitter = true;
            stage.PracticeErrorsForRemedial = 2;
            // The task is started through the menu as a battery would start it, and the engine is
            // run before the response view is looked up.
            StartMenu().InitiateEFMatFlankerTask(stage, new RALNOFEN.Scripting.GlobalRuntimeContext());
            Engine.Run(3);
            // Looked up once; the button lambda handed to DriveEFMatStage reads its two buttons
            // each time it is called.
            var response = Object.FindObjectOfType<EFMatFlankerResponseViewElements>();

            // practice: the first two trials wrong (so the remedial block runs); assessment: a wrong answer, no answer, the rest right
            var seen = new List<ITask>();
            // The chooser returns button 0 or 1, or -1 to leave the trial unanswered, as the
            // no-response entry logged for assessment trial 1 shows.
            DriveEFMatStage(runner, () => new[] { response.responseA.button, response.responseB.button }, Trial, task =>
            {
                // Each task is added once, in the order first seen, so its index in the list is
                // its block number.
                if (!seen.Contains(task)) seen.Add(task);
                var configurator = (EFMatFlankerItemConfigurator)task.ItemConfigurator;
                int correctButton = configurator.Trial().direction == Item.Direction.Left ? 0 : 1;
                if (task is EFMatFlankerRemedialTask) return correctButton;
                // Two wrong answers in practice reach PracticeErrorsForRemedial of 2, so the
                // remedial block follows, as seen[1] checks.
                if (task is EFMatFlankerPracticeTask) return configurator.trialIndex < 2 ? 1 - correctButton : correctButton;
                // In the assessment, trial 0 is answered wrongly, trial 1 not at all, and every
                // later trial rightly.
                return configurator.trialIndex == 0 ? 1 - correctButton : configurator.trialIndex == 1 ? -1 : correctButton;
            });
            Assert.Equal(3, seen.Count);
            Assert.IsType<EFMatFlankerPracticeTask>(seen[0]);
            Assert.IsType<EFMatFlankerRemedialTask>(seen[1]);
            Assert.IsType<EFMatFlankerTask>(seen[2]);

            // One log list per block in run order, so [2] is the assessment; each list opens with
            // a Start entry and closes with an End entry around its Trial entries.
            List<List<JsonObject>> trialLogs = Logs("EFMatFlanker");
            Assert.Equal(3, trialLogs.Count);
            List<JsonObject> assessment = trialLogs[2].Where(e => e["Event"].AsString == "Trial").ToList();
            Assert.Equal(16, assessment.Count);
            Assert.Equal("Start", trialLogs[2].First()["Event"].AsString);
            Assert.Equal("End", trialLogs[2].Last()["Event"].AsString);
            Assert.False(assessment[0]["IsCorrect"].AsBoolean);
            Assert.True(assessment[1]["IsNoResponse"].AsBoolean);
            Assert.Equal("TIMEOUT", assessment[1]["Response"].AsString);
            // From the third trial on every answer is right, so the logged Response equals the
            // Target and the reaction time is not negative.
            Assert.All(assessment.Skip(2), e => Assert.Equal(e["Target"].AsString, e["Response"].AsString));
            Assert.All(assessment.Skip(2), e => Assert.True(e["ReactionTime"].AsNumber >= 0));
            // The practice block logs its 8 trials.
            Assert.Equal(8, trialLogs[0].Count(e => e["Event"].AsString == "Trial"));

            // Battery summaries are read under "Flanker", while trial logs are read under
            // "EFMatFlanker"; there is one summary per block.
            List<JsonObject> summaries = BatteryEntries("Flanker");
            Assert.Equal(3, summaries.Count);
            JsonObject summary = summaries[2];
            // 14 hits, 1 miss and 1 no-response make the 16 trials; the six congruent and
            // incongruent fields must also sum to 16, so each trial is counted in exactly one of
            // them.
            Assert.Equal(16, Number(summary, "TotalTrials"));
            Assert.Equal(14, Number(summary, "TotalHits"));
            Assert.Equal(1, Number(summary, "TotalMisses"));
            Assert.Equal(1, Number(summary, "TotalNoResponse"));
            Assert.Equal(16, Number(summary, "CongruentHits") + Number(summary, "CongruentMisses") + Number(summary, "CongruentNoResponse")
                + Number(summary, "IncongruentHits") + Number(summary, "IncongruentMisses") + Number(summary, "IncongruentNoResponse"));
            // The practice has 8 - 2 = 6 hits and the remedial block 8, every one of its trials
            // answered rightly.
            Assert.Equal(6, Number(summaries[0], "TotalHits"));
            Assert.Equal(8, Number(summaries[1], "TotalHits"));
        }

        [Fact]
        public void CountermandingRunsEveryBlockAndLogsItsTrialsAndSummaries()
        {
            // The target practice has 2 rounds each side, 4 trials, and needs 3 right; the mixed
            // assessment has 3 of each of four stimuli, 12 trials.
            var stage = Stage<EFMatCountermandingTaskStageInfo>();
            stage.ResponseTime = 2;
            stage.ITITime = stage.FeedbackTime = 0.5;
            stage.NumPracticeMinCorrect = 3;
            stage.NumMixedPracticeMinCorrect = 3;
            stage.NumPracticeRoundsEachSide = 2;
            stage.NumTrainingRoundsEachSide = 3;
            stage.NumMixedPracticeLeftTargetRounds = stage.NumMixedPracticeRightTargetRounds = 1;
            stage.NumMixedPracticeLeftNonTargetRounds = stage.NumMixedPracticeRightNonTargetRounds = 1;
            stage.NumMixedLeftTargetRounds = stage.NumMixedRightTargetRounds = 3;
            stage.NumMixedLeftNonTargetRounds = stage.NumMixedRightNonTargetRounds = 3;
            StartMenu().InitiateEFMatCountermandingTask(stage, new RALNOFEN.Scripting.GlobalRuntimeContext());
            Engine.Run(3);
            var response = Object.FindObjectOfType<EFMatCountermandingResponseViewElements>();

            // the target practice fails (two right of four, three needed), so its remedial block runs; in the mixed assessment the
            // first two trials are not answered and the third is answered wrongly
            var seen = new List<ITask>();
            DriveEFMatStage(runner, () => new[] { response.responseA.button, response.responseB.button }, Trial, task =>
            {
                if (!seen.Contains(task)) seen.Add(task);
                var configurator = (EFMatCountermandingItemConfigurator)task.ItemConfigurator;
                Item.Stim stim = configurator.Trial().stim;
                // Button 0 is right for TargetLeft and NonTargetRight, button 1 for the other two.
                int correctButton = (stim == Item.Stim.TargetLeft || stim == Item.Stim.NonTargetRight) ? 0 : 1;
                // In the first block trials 0 and 1 are wrong, leaving 2 right of 4, below the 3
                // needed, so the remedial block runs.
                if (seen.IndexOf(task) == 0) return configurator.trialIndex < 2 ? 1 - correctButton : correctButton;
                // Every other practice block is answered rightly throughout.
                if (task is EFMatCountermandingPracticeTask) return correctButton;
                // Checking seen.Count == 7 picks out the seventh block, the mixed assessment;
                // without it, every earlier assessment block, which is also the last one seen
                // while it runs, would get the same wrong answers.
                if (seen.IndexOf(task) == seen.Count - 1 && task is EFMatCountermandingTask && seen.Count == 7)
                    return configurator.trialIndex < 2 ? -1 : configurator.trialIndex == 2 ? 1 - correctButton : correctButton;
                return correctButton;
            });
            // target practice, remedial, assessment; non-target practice, assessment; mixed practice, assessment
            Assert.Equal(7, seen.Count);
            Assert.IsType<EFMatCountermandingPracticeSingleTask>(seen[0]);
            Assert.IsType<EFMatCountermandingRemedialTask>(seen[1]);
            Assert.IsType<EFMatCountermandingPracticeMixedTask>(seen[5]);

            List<List<JsonObject>> trialLogs = Logs("EFMatCountermanding");
            Assert.Equal(7, trialLogs.Count);
            // The seventh log is the mixed assessment, with its 12 trials.
            List<JsonObject> mixed = trialLogs[6].Where(e => e["Event"].AsString == "Trial").ToList();
            Assert.Equal(12, mixed.Count);
            Assert.True(mixed[0]["TimedOut"].AsBoolean);
            Assert.False(mixed[0]["IsCorrect"].AsBoolean);
            Assert.False(mixed[1]["IsCorrect"].AsBoolean);
            // An unanswered trial logs its response position as Invalid, matching the Invalid
            // response in the scoring test.
            Assert.Equal("Invalid", mixed[1]["ResponsePos"].AsString);
            Assert.False(mixed[2]["IsCorrect"].AsBoolean);
            Assert.All(mixed.Skip(3), e => Assert.True(e["IsCorrect"].AsBoolean));

            List<JsonObject> summaries = BatteryEntries("EFMatCountermanding");
            Assert.Equal(7, summaries.Count);
            JsonObject summary = summaries[6];
            // 9 hits, 1 miss and 2 no-responses make the 12 trials.
            Assert.Equal(12, Number(summary, "TotalTrials"));
            Assert.Equal(9, Number(summary, "TotalHits"));
            Assert.Equal(1, Number(summary, "TotalMisses"));
            Assert.Equal(2, Number(summary, "TotalNoResponse"));
            Assert.Equal(12, Number(summary, "CongruentHits") + Number(summary, "CongruentMisses") + Number(summary, "CongruentNoResponse")
                + Number(summary, "IncongruentHits") + Number(summary, "IncongruentMisses") + Number(summary, "IncongruentNoResponse"));
            // The failed target practice logs its 2 hits and 2 misses.
            Assert.Equal(2, Number(summaries[0], "TotalHits"));
            Assert.Equal(2, Number(summaries[0], "TotalMisses"));
        }

        [Fact]
        public void RuleSwitchRunsEveryBlockAndLogsItsTrialsAndSummaries()
        {
            // MixedAssessmentSets of 2 gives the 16 mixed assessment trials checked below.
            var stage = Stage<EFMatRuleSwitchTaskStageInfo>();
            stage.StimType = Item.StimType.Shapes;
            stage.ResponseTime = 2;
            stage.FeedbackTime = stage.ITITime = stage.PreTaskTime = 0.5;
            stage.StimDisplayTime = 1;
            stage.FirstAssessment = Item.FirstAssessment.Shapes;
            stage.MixedAssessmentSets = 2;
            stage.ColorAssessmentSets = stage.ShapeAssessmentSets = 1;
            stage.SinglePracticeErrorsForRemedial = 1;
            stage.MixedPracticeErrorsForRemedial = 2;
            StartMenu().InitiateEFMatRuleSwitchTask(stage, new RALNOFEN.Scripting.GlobalRuntimeContext());
            Engine.Run(3);
            var response = Object.FindObjectOfType<EFMatRuleSwitchResponseViewElements>();

            // button A answers red or square, B blue or round; the colour practice gets one wrong answer (so its
            // remedial block runs), and the last (mixed) assessment one wrong answer and one unanswered trial
            var seen = new List<ITask>();
            DriveEFMatStage(runner, () => new[] { response.responseA.button, response.responseB.button }, Trial, task =>
            {
                if (!seen.Contains(task)) seen.Add(task);
                var configurator = (EFMatRuleSwitchItemConfigurator)task.ItemConfigurator;
                Item trial = configurator.Trial();
                // Button A answers red under the colour rule and square under the shape rule;
                // button B answers blue or round.
                int correctButton = trial.problemType == Item.ProblemType.Color
                    ? (trial.stimColor == Item.StimColor.Red ? 0 : 1)
                    : (trial.stimShape == Item.StimShape.Square ? 0 : 1);
                // One wrong answer in the first block reaches SinglePracticeErrorsForRemedial of
                // 1, so its remedial block runs next.
                if (seen.IndexOf(task) == 0) return configurator.trialIndex == 0 ? 1 - correctButton : correctButton;
                // Only the seventh block, the mixed assessment, gets trial 0 wrong and trial 1
                // unanswered.
                if (seen.Count == 7 && seen.IndexOf(task) == 6)
                    return configurator.trialIndex == 0 ? 1 - correctButton : configurator.trialIndex == 1 ? -1 : correctButton;
                return correctButton;
            });
            // colour practice, remedial, assessment; shape practice, assessment; mixed practice, assessment
            Assert.Equal(7, seen.Count);
            Assert.IsType<EFMatRuleSwitchPracticeSingleTask>(seen[0]);
            Assert.IsType<EFMatRuleSwitchRemedialTask>(seen[1]);

            List<List<JsonObject>> trialLogs = Logs("EFMatRuleSwitch");
            Assert.Equal(7, trialLogs.Count);
            List<JsonObject> mixed = trialLogs[6].Where(e => e["Event"].AsString == "Trial").ToList();
            Assert.Equal(16, mixed.Count);
            Assert.False(mixed[0]["IsCorrect"].AsBoolean);
            Assert.True(mixed[1]["IsNoResponse"].AsBoolean);
            Assert.All(mixed.Skip(2), e => Assert.True(e["IsCorrect"].AsBoolean));
            // From the second trial on, IsSwitchTrial is logged true exactly when the rule differs
            // from the previous trial's; the first trial is not checked.
            for (int i = 1; i < mixed.Count; i++)
                Assert.Equal(mixed[i]["ProblemType"].AsString != mixed[i - 1]["ProblemType"].AsString, mixed[i]["IsSwitchTrial"].AsBoolean);

            List<JsonObject> summaries = BatteryEntries("RuleSwitch");
            Assert.Equal(7, summaries.Count);
            JsonObject summary = summaries[6];
            // 14 hits, 1 miss and 1 no-response make the 16 trials.
            Assert.Equal(16, Number(summary, "TotalTrials"));
            Assert.Equal(14, Number(summary, "TotalHits"));
            Assert.Equal(1, Number(summary, "TotalMisses"));
            Assert.Equal(1, Number(summary, "TotalNoResponse"));
            // The colour and shape fields together account for all 16 trials, as do the switch and
            // non-switch fields, so each split counts every trial once.
            Assert.Equal(16, Number(summary, "ColorHits") + Number(summary, "ColorMisses") + Number(summary, "ColorNoResponse")
                + Number(summary, "ShapeHits") + Number(summary, "ShapeMisses") + Number(summary, "ShapeNoResponse"));
            Assert.Equal(16, Number(summary, "SwitchHits") + Number(summary, "SwitchMisses") + Number(summary, "SwitchNoResponse")
                + Number(summary, "NonSwitchHits") + Number(summary, "NonSwitchMisses") + Number(summary, "NonSwitchNoResponse"));
        }
    }
}

