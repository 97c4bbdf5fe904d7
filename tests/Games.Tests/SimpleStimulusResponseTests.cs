/*
 * Runs the Simple Stimulus Response task from its panel's BeginTask and drives it as a player
 * would. The sample zip is first copied into the download cache, so the stage's URL resolves
 * without a download. Each trial is found by polling the current trial's event log, which is read
 * from the panel's private controller. After the task ends, the JSON-lines logs are read back from
 * the data folder and checked. A last test calls the assessment dataset directly to check how
 * levels and selectors pick trials.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Algorithm.AdaptiveDifficultyAlgorithm;
using Algorithm.IndexSelector;
using LightJson;
using LightJson.Serialization;
using RALNOFEN.Parameters;
using RALNOFEN.Scripting;
using SimpleStimulusResponse.PART;
using SimpleStimulusResponse.Task.Controller;
using SimpleStimulusResponse.Task.DataSource.Dataset;
using SimpleStimulusResponse.Task.Logging.Events;
using SimpleStimulusResponse.Task.Response;
using SimpleStimulusResponse.Task.Stimulus;
using TaskPattern;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityStandIn;
using Xunit;
using Object = UnityEngine.Object;

namespace Games.Tests
{
    // The Simple Stimulus Response task run from its panel's BeginTask on the sample zip, answered by clicks
    public class SimpleStimulusResponseTests : StandInTestBase
    {
        /// <summary>
        /// Runs as a field initializer, so each test instance installs a fresh runner before its
        /// body runs. runner.Advanced then counts only this test's stage endings, and
        /// StandInTestBase.Dispose removes the runner again.
        /// </summary>
        private readonly RecordingRunner runner = RecordingRunner.Install();

        /// <summary>
        /// StartPanel builds the cached copy's path from this URL: DownloadCache, then the host,
        /// then each path segment.
        /// </summary>
        private const string Url = "https://tasks.test/ssr/SimpleStimulusResponseSample.zip";

        /// <summary>
        /// The answer key for the sample's three presentation IDs; the bird is the one logged below
        /// with category "sound".
        /// </summary>
        private static readonly Dictionary<string, string> CorrectLabel = new Dictionary<string, string>
        {
            { "catImage", "Cat" }, { "dogImage", "Dog" }, { "birdSound", "Bird" }
        };

        /// <summary>
        /// Gives "Cat" for every label except "Cat" itself, so the wrong answer to the bird trial
        /// is logged as "Cat".
        /// </summary>
        private static string WrongLabel(string label) => label == "Cat" ? "Dog" : "Cat";

        private SimpleStimulusResponseTaskModePanel StartPanel(SimpleStimulusResponseTaskStageInfo stage)
        {
            // DataFolder is new for each test, so this cache path is empty and File.Copy does not
            // meet an existing file.
            string cached = Path.Combine(DataFolder, "DownloadCache", "tasks.test", "ssr", "SimpleStimulusResponseSample.zip");
            Directory.CreateDirectory(Path.GetDirectoryName(cached));
            File.Copy(Path.Combine(AppContext.BaseDirectory, "Data", "SimpleStimulusResponseSample.zip"), cached);

            Program.RegisterScenes();
            SceneManager.LoadScene("SimpleStimulusResponseScene");
            // Two frames let the loaded scene's objects come up before the panel and DownloadCache
            // are looked up.
            Engine.Run(2);

            var panel = Object.FindObjectOfType<SimpleStimulusResponseTaskModePanel>();
            // BeginTask receives the stage, a fresh script context and the scene's DownloadCache,
            // which holds the copied zip.
            panel.BeginTask(stage, new GlobalRuntimeContext(), Object.FindObjectOfType<DownloadCache>());
            return panel;
        }

        private static SimpleStimulusResponseTaskStageInfo Stage(IAdaptiveDifficultyAlgorithm algorithm)
        {
            // Defaults are set first and then overridden. The in-order selectors make trial order
            // predictable: cat, dog, bird within each level.
            var stage = new SimpleStimulusResponseTaskStageInfo();
            ((IPropertyGroup)stage).InitializeProperties();
            stage.TaskDataURL = Url;
            stage.VersionToUse = "A";
            stage.UsePracticeSet = true;
            stage.UseFeedback = true;
            stage.PracticeFeedbackTime = 0.5;
            stage.AssessmentFeedbackTime = 0.5;
            stage.CueTime = 0.2;
            // 15 s to respond; AnswerNextTrial waits exactly this long when it lets a trial time
            // out.
            stage.TimeToRepsond = 15;
            stage.CanTrialTimeout = true;
            stage.TrialIndexSelector = new InOrderIndexSelector();
            stage.AssetIndexSelector = new InOrderIndexSelector();
            stage.AdaptiveDifficultyAlgorithm = algorithm;
            return stage;
        }

        private static Dictionary<string, ISimpleStimulusResponseEvent> TrialEvents(SimpleStimulusResponseTaskModePanel panel)
        {
            // Reads the panel's private _controller; it is null until the task has built it, so
            // callers poll this method.
            var controller = (GeneralTaskController)typeof(SimpleStimulusResponseTaskModePanel)
                .GetField("_controller", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(panel);
            if (controller == null)
            {
                return null;
            }
            var config = (SimpleStimulusResponseTaskControllerConfig)controller.Config;
            // The event log of the trial in progress, keyed by event name; AnswerNextTrial reads
            // "onset", "selectedLabel" and "presentationID" from it.
            return ((SimpleStimulusResponseEventLogger)config.taskConfig.TrialEventLogger).EventLog;
        }

        // Waits for the next trial's stimulus, then clicks the label chosen for its presentation ID (none: lets it time out);
        // null when the task is over
        private static string AnswerNextTrial(SimpleStimulusResponseTaskModePanel panel, Func<string, string> choose)
        {
            // A trial counts as presented once "onset" is logged and no "selectedLabel" is yet.
            // The second check keeps a trial that was just answered from being taken again.
            bool presented = Engine.RunUntil(() =>
            {
                var events = TrialEvents(panel);
                return events != null && events.ContainsKey("onset") && !events.ContainsKey("selectedLabel");
            }, 1000);
            // The condition never held within the limit, so no further trial came and the task is
            // taken as over.
            if (!presented)
            {
                return null;
            }
            // Runs 0.3 s, longer than the stage's 0.2 s CueTime, before answering.
            Engine.RunFor(0.3f);

            string id = (string)((SimpleStimulusResponseValueEvent)TrialEvents(panel)["presentationID"]).Value;
            string label = choose(id);
            if (label == null)
            {
                // Clicks nothing and runs the stage's full 15 s response time, so the trial ends
                // by timeout.
                Engine.RunFor(15f);
                return id;
            }
            // Single throws unless exactly one active response item shows this label.
            var item = Object.FindObjectsOfType<SimpleStimulusResponseTaskResponseItemViewElements>()
                .Single(i => i.gameObject.activeInHierarchy && i.label.text == label);
            item.button.onClick.Invoke();
            Engine.Run(5);
            return id;
        }

        // The entries of the log files whose names match, file after file in the order of their first entry's Time
        private List<JsonObject> ReadLog(string pattern)
        {
            // Searches every folder under DataFolder and skips blank lines. Files are ordered by
            // the smallest Time among their entries; a file with no Time, or with no entries,
            // sorts last at double.MaxValue.
            return Directory.GetFiles(DataFolder, pattern, SearchOption.AllDirectories)
                .Select(f => File.ReadAllLines(f).Where(l => l.Trim().Length > 0).Select(l => JsonReader.Parse(l).AsJsonObject).ToList())
                .OrderBy(entries => entries.Select(e => e.ContainsKey("Time") ? e["Time"].AsNumber : double.MaxValue).DefaultIfEmpty(double.MaxValue).Min())
                .SelectMany(entries => entries)
                .ToList();
        }

        [Fact]
        public void PracticeAndAssessmentFollowTheLivesAlgorithmAndAreLogged()
        {
            // With MinimumCorrectToAdvance 1 and NumConsecutiveIncorrectToLoseLife 1, every right
            // answer climbs a level and every miss costs a life. With 2 lives, the second miss
            // ends the task.
            var lives = new LivesDifficultyAlgorithm
            {
                NumLives = 2, MinimumDifficulty = 1, MaximumDifficulty = 3, MinimumCorrectToAdvance = 1,
                NumConsecutiveIncorrectToLoseLife = 1, MinCorrectAtMaxDifficultyToStop = 1
            };
            var panel = StartPanel(Stage(lives));

            // Practice: every answer right climbs one level per trial and stops after one right answer at the top
            var practice = new List<string>();
            // Three practice trials take the levels 1, 2 and 3 in turn; the third, right at the
            // top level, stops practice.
            for (int i = 0; i < 3; i++)
            {
                practice.Add(AnswerNextTrial(panel, id => CorrectLabel[id]));
            }
            Assert.True(Errors.Count == 0, string.Join("\n", Errors));
            Assert.Equal(new[] { "catImage", "dogImage", "birdSound" }, practice);

            // Assessment: a first trial left to time out costs a life; right at level 1 climbs to level 2, whose first trial
            // (in order) is the bird; a wrong answer there costs the last life and ends the task
            Assert.Equal("catImage", AnswerNextTrial(panel, id => null));
            Assert.Equal("dogImage", AnswerNextTrial(panel, id => CorrectLabel[id]));
            Assert.Equal("birdSound", AnswerNextTrial(panel, id => WrongLabel(CorrectLabel[id])));
            // After the second lost life no trial is presented, so AnswerNextTrial returns null.
            Assert.Null(AnswerNextTrial(panel, id => CorrectLabel[id]));

            List<JsonObject> general = ReadLog("*SimpleStimulusResponseTask*");
            List<JsonObject> trials = general.Where(e => e.ContainsKey("Event") && e["Event"].AsString == "Trial").ToList();
            // Three practice trials plus three assessment trials.
            Assert.Equal(6, trials.Count);
            Assert.Equal(new[] { "catImage", "dogImage", "birdSound", "catImage", "dogImage", "birdSound" },
                trials.Select(t => t["PresentationID"].AsString));
            // The fourth entry is the timeout and the sixth is the wrong bird answer; every other
            // trial was answered right.
            Assert.Equal(new[] { true, true, true, false, true, false }, trials.Select(t => t["IsCorrect"].AsBoolean));
            // the timeout, with no tap before it in this task, is logged with the first label
            Assert.True(trials[3]["TimedOut"].AsBoolean);
            Assert.Equal("Cat", trials[3]["selectedLabel"].AsString);
            // WrongLabel("Bird") is "Cat", so the wrong bird answer records Cat as both
            // selectedLabel and answer.
            Assert.Equal("Cat", trials[5]["selectedLabel"].AsString);
            Assert.Equal("Cat", trials[5]["answer"].AsString);
            // 3, not 6: the count starts again for the assessment set, whose bird trial is its
            // third.
            Assert.Equal(3, trials[5]["trialNumber"].AsInteger);
            Assert.Equal("Bird", trials[5]["correctLabel(s)"].AsString);
            Assert.Equal("sound", trials[5]["category"].AsString);
            // Two End events, matching the two sets that ran.
            Assert.Equal(2, general.Count(e => e.ContainsKey("Event") && e["Event"].AsString == "End"));
            JsonObject start = general.First(e => e.ContainsKey("Event") && e["Event"].AsString == "Start");
            Assert.Equal("SampleStudy", start["study"].AsString);
            Assert.Equal("Sample version A", start["versionName"].AsString);

            // Battery log entries whose Data holds NumCorrect are the set summaries, practice
            // first.
            List<JsonObject> summaries = ReadLog("*_Battery_*")
                .Where(e => e.ContainsKey("Data") && e["Data"].IsJsonObject && e["Data"].AsJsonObject.ContainsKey("NumCorrect"))
                .Select(e => e["Data"].AsJsonObject).ToList();
            Assert.Equal(2, summaries.Count);
            Assert.Equal(3, summaries[0]["NumCorrect"].AsInteger);
            // Of the three assessment trials, the dog is right and the bird is wrong. The
            // timed-out cat counts in neither NumCorrect nor NumIncorrect.
            Assert.Equal(1, summaries[1]["NumCorrect"].AsInteger);
            Assert.Equal(1, summaries[1]["NumIncorrect"].AsInteger);
            // The task's end hands control back to the battery exactly once.
            Assert.True(Engine.RunUntil(() => runner.Advanced == 1, 200));
            Assert.True(Errors.Count == 0, string.Join("\n", Errors));
        }

        [Fact]
        public void TaskDataMissingFromTheCacheEndsTheStage()
        {
            // No zip is copied into the cache here, so the stage URL finds no task data.
            Program.RegisterScenes();
            SceneManager.LoadScene("SimpleStimulusResponseScene");
            Engine.Run(2);

            var panel = Object.FindObjectOfType<SimpleStimulusResponseTaskModePanel>();
            // Stage(null) leaves the stage without a difficulty algorithm.
            panel.BeginTask(Stage(null), new GlobalRuntimeContext(), Object.FindObjectOfType<DownloadCache>());

            // The stage ends by advancing the battery rather than staying on the loading screen.
            Assert.True(Engine.RunUntil(() => runner.Advanced == 1, 200));
            Assert.DoesNotContain("Loading Task...", Screen());
        }

        private static SimpleStimulusResponseTaskDatasetItem Item(string id, int difficulty)
        {
            return new SimpleStimulusResponseTaskDatasetItem { presentationID = id, difficulty = difficulty };
        }

        [Fact]
        public void DatasetPicksEachLevelsTrialsByItsOwnSelectorAndSkipsEmptyLevels()
        {
            // Seven trials, each naming the level to draw from.
            var fixedTrials = new FixedTrialsDifficultyAlgorithm { Trials = "1 2 2 1 2 1 1" };
            // Each level keeps its own place in the reverse-order selector. Level 1 is a3, a2, a1
            // and level 2 is c2, c1.
            var dataset = new SimpleStimulusResponseTaskAssessmentDataset(new SimpleStimulusResponseDatasetConfig
            {
                AdaptiveDifficultyAlgorithm = fixedTrials,
                ProgressionAlgorithm = new ReverseOrderIndexSelector(),
                // No trial has difficulty 2: difficulty 3 becomes the second level
                DatasetItems = new List<SimpleStimulusResponseTaskDatasetItem>
                {
                    Item("a1", 1), Item("c1", 3), Item("a2", 1), Item("c2", 3), Item("a3", 1)
                }
            });

            var picked = new List<string>();
            // NextTrial returns null once the fixed trial list is used up, which ends the loop.
            for (var item = dataset.NextTrial(true); item != null; item = dataset.NextTrial(true))
            {
                picked.Add(item.presentationID);
            }

            // Level 1 in reverse order a3, a2, a1 and again from the end once used up; level 2 keeps its own place
            Assert.Equal(new[] { "a3", "c2", "c1", "a2", "c2", "a1", "a3" }, picked);
            // All seven listed trials were used.
            Assert.True(fixedTrials.IsDone);
        }
    }
}
