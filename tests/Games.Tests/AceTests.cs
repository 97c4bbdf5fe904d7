using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using LANRATIX.ACE;
using LANRATIX.ACE.Core;
using LANRATIX.ACE.Core.AdvancedCoroutine;
using LANRATIX.ACE.Core.FirebaseSyncBuffer;
using LANRATIX.ACE.Core.Sounds;
using LANRATIX.ACE.Games;
using LANRATIX.ACE.Games.Common;
using LANRATIX.ACE.Games.GenericGame;
using LANRATIX.ACE.Games.SAAT;
using LANRATIX.ACE.Games.TaskSwitch2;
using LANRATIX.ACE.Games.TNT;
using LANRATIX.ACE.Games.TNT.Drawing;
using LANRATIX.ACE.Introduction;
using LANRATIX.ACE.Modularization;
using LANRATIX.ACE.UI;
using RALNOFEN.Scripting;
using Stimuli;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityStandIn;
using Xunit;
using GamesMap = LANRATIX.ACE.GamesMap;
using Object = UnityEngine.Object;

namespace Games.Tests
{
    public class AceTests : StandInTestBase
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so this reset runs before every test and
        /// clears state that the static singletons would otherwise carry from one test to the next.
        /// </summary>
        public AceTests()
        {
            FirebaseStandIn.Reset();
            Context.Get().CurrentUser = null;
            GlobalConfig.Get().Reload();
        }

        // The component on the object of that name, active or not
        private static T Find<T>(string name) where T : Component =>
            Engine.AllGameObjects.Where(o => o.name == name).Select(o => o.GetComponent<T>()).First(c => c != null);

        private static void Click(Component button) => ((IScreenButton)button).ScreenClick();

        /// <summary>
        /// Reads the sessions stored under the user's key and asserts there is exactly one, so a
        /// test that stored two sessions fails here.
        /// </summary>
        private static Dictionary<string, object> OnlySession(string userKey)
        {
            var sessions = FirebaseStandIn.Get("appdata.example", "versions/standard__131Fke6K/sessions/" + userKey) as Dictionary<string, object>;
            Assert.NotNull(sessions);
            return (Dictionary<string, object>)Assert.Single(sessions.Values);
        }

        // Loads the game's scene and hands it the stage as MenuManager does once the scene is loaded. The smoke-test
        // configuration gives the games a fixed random seed.
        private static T StartGame<T>(string scene, GeneralBatteryStageInfo stageInfo) where T : BaseGame
        {
            // Smoke-test mode is switched on only by writing the config to PlayerPrefs and then
            // reloading it; the reload has to follow the write.
            PlayerPrefs.SetString("GlobalConfig", "{\"smokeTest\":true}");
            GlobalConfig.Get().Reload();
            AceScenes.RegisterGames();
            var load = SceneManager.LoadSceneAsync(scene, LoadSceneMode.Additive);
            // The scene loads additively and asynchronously, so frames are stepped until the load
            // is done, within a limit of 10; the test fails if the load does not finish.
            Assert.True(Engine.RunUntil(() => load.isDone, 10));
            // The true argument also searches inactive children, so the game component is found
            // even while its object is inactive.
            var game = SceneManager.GetSceneByName(scene).GetRootGameObjects().Select(r => r.GetComponentInChildren<T>(true)).First(g => g != null);
            game.PARTInitialize(stageInfo, new GlobalRuntimeContext());
            return game;
        }

        // Plays as a person would: goes through the tutorial, the interstitials and the instructions, and answers the trials.
        private static void Play(Func<bool> done, Func<bool> answer, int maxFrames)
        {
            for (int frame = 0; frame < maxFrames; frame++)
            {
                // done is checked right after each step, so no button is clicked and no answer is
                // given once the end has been reached.
                Engine.Step();
                if (done()) return;
                // ArrowBtn is tried before ContinueBtn, and the break limits it to one button
                // click per frame.
                foreach (var name in new[] { "ArrowBtn", "ContinueBtn" })
                {
                    var button = Object.FindObjectsOfType<UIButton>().FirstOrDefault(b => b.name == name && Clickable(b));
                    if (button != null) { Click(button); break; }
                }
                // answer runs every frame; its result is ignored here, because each callback keeps
                // its own state about the stimulus it has answered.
                answer();
            }
            Assert.True(done(), "the game did not reach its end");
        }

        [Fact]
        public void SunAndMoonPlaysItsTrialsAndRecordsTheSession()
        {
            StandaloneGameManager.currentTaskType = ACETaskType.SunAndMoonTask;
            var game = StartGame<TaskSwitch2Game>("TaskSwitch2",
                new SunAndMoonStageInfo { EnablePractice = false, NumberOfTrials = 8, SwitchRatio = 0.5, HintIntervalMs = 200 });
            // answered latches for each stimulus: it is set on the click and cleared once the
            // stimulus line leaves the screen, so each stimulus gets exactly one click.
            bool answered = false;
            int answers = 0;
            Play(() => Find<ScoreStage>("ScoreStage").isActiveAndEnabled, () =>
            {
                // As a player on the console: the stimulus is a picture line, its rule the hint above it
                string screen = Screen();
                // Group 1 captures the glyph's shape and group 2 its color code, both read from
                // the console's picture line.
                Match stimulus = Regex.Match(screen, @"^\(picture (sun|moon)-glyph #(\w+)\)", RegexOptions.Multiline);
                if (!stimulus.Success) { answered = false; return false; }
                if (answered) return false;
                Assert.DoesNotContain("FPS", screen);
                // Shape: the sun is answered with the sun button; color: orange is answered with the sun button
                bool sunAnswer = screen.Contains("Hint_Shape") ? stimulus.Groups[1].Value == "sun" : stimulus.Groups[2].Value == "FE9405";
                Click(sunAnswer ? "Sun" : "Moon");
                answered = true;
                answers++;
                return true;
            }, 5000);
            // The extra frames let the session push and the score stage settle before the checks.
            Engine.Run(10);

            // All eight trials answered right, the session pushed through the sync buffer, the score stage shown
            Assert.Equal(8, answers);
            var session = OnlySession(Context.Get().CurrentUser.Key);
            Assert.Equal("TASK_SWITCH_V2", session["gameType"]);
            Assert.Equal("Real", session["Key"]);
            Assert.Equal("RealComplete", session["FinishStatus"]);
            var details = ((List<object>)session["details"]).Cast<Dictionary<string, object>>().ToList();
            Assert.Equal(8, details.Count);
            // Each trial's tapCount of 1 shows that one click per stimulus was recorded as exactly
            // one tap.
            Assert.All(details, d => Assert.Equal(1L, d["tapCount"]));
            // Its log holds its eight trials, and the stand-alone manager keeps none of them for the next game's log
            Assert.Equal(8, Assert.Single(Logs("AceSunAndMoon")).Count);
            Assert.Empty(StandaloneGameManager._Instance.currentGameData);
            Assert.True(Find<ScoreStage>("ScoreStage").isActiveAndEnabled);
            Assert.True(game.GetComponentInChildren<ScoreTrackerComp>(true).TotalScore > 0);
        }

        [Fact]
        public void UfoTapsForTheTargetsOnlyAndRecordsTheSession()
        {
            StandaloneGameManager.currentTaskType = ACETaskType.UFOTask;
            // A TargetFrequency of 0.8 over 10 trials gives the 8 targets that the asserts below
            // expect.
            var game = StartGame<SAATGame>("SAAT", new UFOStageInfo { EnablePractice = false, NumberOfTrials = 10, TargetFrequency = 0.8 });
            var target = Find<UISprite>("_topSymbolSprite");
            var fire = Find<BasicButton>("Fire");
            bool answered = false;
            int taps = 0;
            Play(() => Find<ScoreStage>("ScoreStage").isActiveAndEnabled, () =>
            {
                // Fire is clicked once each time _topSymbolSprite becomes visible; the asserts
                // below require this to happen on the 8 target trials and on no others.
                if (!target.gameObject.activeInHierarchy) { answered = false; return false; }
                if (answered) return false;
                Click(fire);
                answered = true;
                taps++;
                return true;
            }, 5000);
            Engine.Run(10);

            var session = OnlySession(Context.Get().CurrentUser.Key);
            Assert.Equal("SAAT_IMPULSIVE", session["gameType"]);
            var details = ((List<object>)session["details"]).Cast<Dictionary<string, object>>().ToList();
            Assert.Equal(10, details.Count);
            Assert.Equal(8, details.Count(d => (bool)d["isTarget"]));
            Assert.Equal(8, taps);
            // buttonPressed equal to isTarget on every trial means each target was tapped and no
            // no-go trial was.
            Assert.All(details, d => Assert.Equal(d["isTarget"], d["buttonPressed"]));
        }

        [Fact]
        public void ALeftSwipeTurnsTheTutorialToItsNextPage()
        {
            StandaloneGameManager.currentTaskType = ACETaskType.UFOTask;
            StartGame<SAATGame>("SAAT", new UFOStageInfo { EnablePractice = false, NumberOfTrials = 10, TargetFrequency = 0.8 });
            var next = Find<SequenceButton>("ArrowBtn");
            var back = Find<SequenceButton>("BackwardArrowBtn");
            // Waits until both arrows are clickable, which puts the tutorial on a page that has
            // back and forward navigation, within a limit of 500.
            Assert.True(Engine.RunUntil(() => Clickable(next) && Clickable(back), 500));
            Engine.Run(2);
            Assert.Contains("Tutorial_1", Screen());

            // The player swipes to the left across the screen, as NGUI reports a drag
            UICamera.onDragStart(next.gameObject);
            // A drag of -250 on x, started on the forward arrow's object, is the leftward swipe
            // that should show the next page.
            UICamera.onDrag(next.gameObject, new Vector2(-250, 0));
            Engine.Run(5);

            Assert.Contains("Tutorial_2", Screen());
            Assert.DoesNotContain("Tutorial_1", Screen());
        }

        [Fact]
        public void TriangleTraceTapsTheTargetCuesWhileTracingAndRecordsTheSession()
        {
            StandaloneGameManager.currentTaskType = ACETaskType.TriangleTraceTask;
            // Four tap-only trials, four trials that combine tapping and tracing, and one
            // trace-only figure; a PercentageOfTargetCues of 0.5 gives 2 targets in each tapping
            // stage.
            var game = StartGame<TNTGame>("TNT", new TriangleTraceStageInfo
            {
                EnablePractice = false, TapTrialCount = 4, TntTrialCount = 4, TraceTrialCount = 1, PercentageOfTargetCues = 0.5, PercentageOfHclCues = 0.25
            });
            var tap = Find<BasicButton>("Tap");
            var drawings = Find<DrawingsContainer>("DrawingsContainer");
            bool answered = false, pressed = false;
            int taps = 0;
            Play(() => Find<ScoreStage>("ScoreStage").isActiveAndEnabled, () =>
            {
                // Traces the figure along its path, as the drawing tester does
                if (drawings.IsTracing)
                {
                    // The press is simulated once at the start of each tracing phase and a drag on
                    // every traced frame; pressed is reset when tracing stops, so the next figure
                    // starts with a fresh press.
                    if (!pressed) drawings.SimulationOnPress();
                    pressed = true;
                    drawings.SimulationOnDrag("Root/UI Root/Content/StimulusContainer");
                }
                else pressed = false;

                // A target cue counts as shown when any active sprite in the scene is named
                // circleGreen.
                bool targetShown = Engine.AllGameObjects.Any(o => o.activeInHierarchy && o.GetComponent<UISprite>() != null
                                                                  && o.GetComponent<UISprite>().spriteName == "circleGreen");
                if (!targetShown) { answered = false; return false; }
                // The tap button can be unclickable while a cue is showing, so the click waits,
                // and answered stays false until a click goes through.
                if (answered || !Clickable(tap)) return false;
                Click(tap);
                answered = true;
                taps++;
                return true;
            }, 8000);
            Engine.Run(10);

            var session = OnlySession(Context.Get().CurrentUser.Key);
            Assert.Equal("TNT", session["gameType"]);
            var details = (Dictionary<string, object>)session["details"];
            List<Dictionary<string, object>> Trials(string stage, string task) =>
                ((List<object>)((Dictionary<string, object>)details[stage])[task]).Cast<Dictionary<string, object>>().ToList();
            var tapOnly = Trials("discriminationOnlyStage", "discrimination");
            var both = Trials("discriminationAndTraceStage", "discrimination");
            Assert.Equal(4, tapOnly.Count);
            Assert.Equal(4, both.Count);
            // Half the cues of each stage are targets; a tap answers each target and no other cue
            Assert.All(new[] { tapOnly, both }, stage => Assert.Equal(2, stage.Count(t => (bool)t["isValidCue"])));
            Assert.All(tapOnly.Concat(both), t => Assert.Equal(t["isValidCue"], t["buttonPressed"]));
            // At least the four target cues, two for each tapping stage, were tapped.
            Assert.True(taps >= 4);
            // The figures traced while tapping and the one traced alone are recorded with their points
            Assert.NotEmpty(Trials("discriminationAndTraceStage", "trace"));
            var traced = Assert.Single(Trials("traceOnlyStage", "trace"));
            Assert.NotEmpty((List<object>)traced["samples"]);
            // Each instructions dialog opened with its labels' fonts
            Assert.True(Errors.Count == 0, string.Join("\n", Errors));
        }

        // The longest run of items that hold the condition
        private static int MaxRun<T>(IEnumerable<T> items, Func<T, bool> condition)
        {
            // For example, conditions true, true, false, true give runs of 1, 2, 0 and 1, and the
            // result is 2.
            int best = 0, run = 0;
            foreach (var item in items)
            {
                run = condition(item) ? run + 1 : 0;
                best = Math.Max(best, run);
            }
            return best;
        }

        // The longest run of items with equal keys
        private static int MaxRunOfEquals<T>(IList<T> items, Func<T, object> key) =>
            items.Count == 0 ? 0 : Enumerable.Range(0, items.Count).Max(i => MaxRun(items.Skip(i), t => Equals(key(t), key(items[i]))));

        [Fact]
        public void EachGameGeneratesItsTrialsByItsRules()
        {
            // One clock serves every controller, and each controller gets its own generator with
            // the same seed.
            var clock = new AlriDex.Adapters.UnityTimeProvider();
            // Five seeds make every rule below hold across several shuffles, not just one.
            for (int seed = 1; seed <= 5; seed++)
            {
                // Sun and Moon: the color-only trials, then the shape-only ones, then the mixed ones, in which no answer, rule
                // or stimulus repeats more than allowed
                var sunAndMoon = new LANRATIX.ACE.Games.TaskSwitch2.Match.Controller(clock, new RandomGenerator(seed));
                // 30 mixed trials plus 4 color-only and 3 shape-only trials give the 37 trials
                // asserted.
                sunAndMoon.StartMatch(new LANRATIX.ACE.Games.TaskSwitch2.GameDef("Real",
                    new SunAndMoonStageInfo { NumberOfTrials = 30, NumberOfColorOnlyTrials = 4, NumberOfShapeOnlyTrials = 3 }), false);
                var trials = sunAndMoon.Trials;
                Assert.Equal(37, trials.Length);
                Assert.All(trials.Take(4), t => Assert.Equal(LANRATIX.ACE.Games.TaskSwitch2.Match.TestType.Color, t.testType));
                Assert.All(trials.Skip(4).Take(3), t => Assert.Equal(LANRATIX.ACE.Games.TaskSwitch2.Match.TestType.Shape, t.testType));
                var mixed = trials.Skip(7).ToList();
                Assert.Contains(mixed, t => t.testType == LANRATIX.ACE.Games.TaskSwitch2.Match.TestType.Color);
                Assert.Contains(mixed, t => t.testType == LANRATIX.ACE.Games.TaskSwitch2.Match.TestType.Shape);
                // In the mixed trials the answer is OrangeSun exactly when the rule's feature
                // matches: a sun under the shape rule, orange under the color rule.
                Assert.All(mixed, t => Assert.Equal(t.testType == LANRATIX.ACE.Games.TaskSwitch2.Match.TestType.Shape
                    ? (t.shape == LANRATIX.ACE.Games.TaskSwitch2.Match.Shapes.Sun) : (t.color == LANRATIX.ACE.Games.TaskSwitch2.Match.Colors.Orange),
                    t.answer == LANRATIX.ACE.Games.TaskSwitch2.Match.SymbolResponse.OrangeSun));
                // No answer and no rule may repeat more than 3 times in a row, and no shape and
                // color pair more than twice in a row.
                Assert.True(MaxRunOfEquals(mixed, t => t.answer) <= 3);
                Assert.True(MaxRunOfEquals(mixed, t => t.testType) <= 3);
                Assert.True(MaxRunOfEquals(mixed, t => (t.shape, t.color)) <= 2);

                // UFO: the no-go trials spread evenly over the blocks of ten trials, never more than three in a row
                var ufo = new LANRATIX.ACE.Games.SAAT.Match.Controller(clock, new RandomGenerator(seed), true);
                // A TargetFrequency of 0.8 over 30 trials gives 24 targets and 6 no-go trials,
                // that is 2 no-go trials in each block of ten.
                ufo.StartMatch(new LANRATIX.ACE.Games.SAAT.GameDef("Real", new UFOStageInfo { NumberOfTrials = 30, TargetFrequency = 0.8 }), false, false);
                var ufoTrials = ufo.Trials;
                Assert.Equal(30, ufoTrials.Length);
                Assert.Equal(24, ufoTrials.Count(t => t.isTarget));
                for (int block = 0; block < 3; block++)
                    Assert.Equal(2, ufoTrials.Skip(block * 10).Take(10).Count(t => !t.isTarget));
                Assert.True(MaxRun(ufoTrials, t => !t.isTarget) <= 3);

                // Triangle Trace: the share of target cues and of high-conflict lures, the rest low-conflict lures
                var tnt = new LANRATIX.ACE.Games.TNT.Discrimination.Controller(clock, new RandomGenerator(seed));
                tnt.StartMatch(new LANRATIX.ACE.Games.TNT.GameDef("Real",
                    new TriangleTraceStageInfo { TapTrialCount = 30, TntTrialCount = 20, PercentageOfTargetCues = 0.5, PercentageOfHclCues = 0.2 }), false, true);
                var cues = tnt.Trials.Select(t => t.testType).ToList();
                Assert.Equal(30, cues.Count);
                Assert.Equal(15, cues.Count(c => c == LANRATIX.ACE.Games.TNT.Discrimination.TestType.Target));
                Assert.Equal(6, cues.Count(c => c == LANRATIX.ACE.Games.TNT.Discrimination.TestType.HCL));
                Assert.Equal(9, cues.Count(c => c == LANRATIX.ACE.Games.TNT.Discrimination.TestType.LCL));
                // Starting again with the last flag false takes the trial count from
                // TntTrialCount, 20, instead of TapTrialCount.
                tnt.StartMatch(tnt.GameDef, false, false);
                Assert.Equal(20, tnt.Trials.Length);
            }
        }

        [Fact]
        public void GlobalConfigLocksTheGamesToPlayInOrderAndKeepsTheAdminsOrder()
        {
            var config = GlobalConfig.Get();
            // Without a saved order all three games are active, CurrentUnlockedGame is 3, and TNT
            // is open.
            Assert.Equal(new[] { "TaskSwitch2", "SAAT", "TNT" }, config.ActiveGames);
            Assert.Equal(3, config.CurrentUnlockedGame);
            Assert.False(config.IsGameLocked("TNT"));

            // The first two games open one after the other; the rest once they were played in this playthrough
            var user = new LANRATIX.ACE.Users.User("player");
            Context.Get().CurrentUser = user;
            // SetPlayInOrderUntil(2) limits a fresh playthrough to the first game; a score in one
            // game opens the next.
            config.SetPlayInOrderUntil(2);
            Assert.Equal(1, config.CurrentUnlockedGame);
            Assert.False(config.IsGameLocked("TaskSwitch2"));
            Assert.True(config.IsGameLocked("SAAT"));
            Assert.True(config.IsGameLocked("TNT"));
            // A score in TaskSwitch2 raises the unlocked count to 2, but TNT stays locked until
            // SAAT has a score as well.
            user.SetScoreForGame("TaskSwitch2", 100);
            Assert.Equal(2, config.CurrentUnlockedGame);
            Assert.True(config.IsGameLocked("TNT"));
            user.SetScoreForGame("SAAT", 100);
            Assert.False(config.IsGameLocked("TNT"));
            // Ending the playthrough sets the unlocked count back to 1.
            user.MarkCurrentPlaythroughAsEnded(true);
            Assert.Equal(1, config.CurrentUnlockedGame);

            // The admin's order and switches are kept in the device's preferences
            config.RecalculateLockedGames(new List<string> { "TNT", "TaskSwitch2", "SAAT" });
            config.SetGameActive("SAAT", false);
            config.Reload();
            Assert.Equal(new[] { "TNT", "TaskSwitch2" }, config.ActiveGames);
            Assert.False(config.IsGameActive("SAAT"));
            Assert.True(config.IsGameLocked("SAAT"));
            Assert.False(config.IsGameLocked("TNT"));
            Assert.True(config.IsGameLocked("TaskSwitch2"));
        }

        [Fact]
        public void TheSyncBufferKeepsWhatFailedToSendAndReplaysIt()
        {
            var manager = new GameObject("FirebaseSyncBuffer").AddComponent<SyncBufferManager>();
            // With AutoSync off, a sync runs only when the test calls TryToSyncWithServer.
            manager.AutoSync = false;
            Engine.Run(2);
            var sessions = Context.Get().FbBasePath.Child("sessions").Child("player");
            var data = new Dictionary<string, object> { { "prefsKey", "session-1" }, { "gameType", "TNT" }, { "FinishStatus", "Given_for_finished" } };

            FirebaseStandIn.FailNext = 1;
            var push = manager.Push(sessions, data);
            Assert.True(Engine.RunUntil(() => !manager.PerformingPushAction, 100));
            Assert.Null(FirebaseStandIn.Get("appdata.example", "versions/standard__131Fke6K/sessions/player"));
            // BufferIsEmpty is read only after the UpdateBuffer coroutine has run.
            manager.StartCoroutine(manager.UpdateBuffer());
            Engine.Run(5);
            Assert.False(manager.BufferIsEmpty);

            var sync = manager.TryToSyncWithServer();
            Assert.True(Engine.RunUntil(() => sync.Value == SyncBufferManager.SyncResults.Successful, 200));
            // The replayed record is stored under its prefsKey value, session-1, and prefsKey
            // itself is not part of the record.
            var stored = (Dictionary<string, object>)FirebaseStandIn.Get("appdata.example", "versions/standard__131Fke6K/sessions/player/session-1");
            Assert.Equal("TNT", stored["gameType"]);
            Assert.False(stored.ContainsKey("prefsKey"));
            manager.StartCoroutine(manager.UpdateBuffer());
            Engine.Run(5);
            Assert.True(manager.BufferIsEmpty);
            // With the buffer emptied, a second sync reports NothingToSync.
            var again = manager.TryToSyncWithServer();
            Assert.True(Engine.RunUntil(() => again.Value == SyncBufferManager.SyncResults.NothingToSync, 100));
        }

        [Fact]
        public void AnIncompleteModuleWithoutAKeyIsBufferedUnderTheServersKeySoItsReplayUpdatesTheSameRecord()
        {
            var manager = new GameObject("FirebaseSyncBuffer").AddComponent<SyncBufferManager>();
            manager.AutoSync = false;
            Engine.Run(2);
            var sessions = Context.Get().FbBasePath.Child("sessions").Child("player");
            // This session has no prefsKey; after the push and a sync, the single record asserted
            // below shows that the replay updated the server's record instead of adding a second
            // one.
            manager.Push(sessions, new Dictionary<string, object> { { "gameType", "TNT" }, { "FinishStatus", "Incomplete" } });
            Assert.True(Engine.RunUntil(() => !manager.PerformingPushAction, 100));

            var sync = manager.TryToSyncWithServer();
            Assert.True(Engine.RunUntil(() => sync.Value == SyncBufferManager.SyncResults.Successful, 200));
            var records = (Dictionary<string, object>)FirebaseStandIn.Get("appdata.example", "versions/standard__131Fke6K/sessions/player");
            Assert.Single(records);
        }

        [Fact]
        public void TheSyncBufferReplaysSeveralSessionsAndKeepsTheOneThatFails()
        {
            var manager = new GameObject("FirebaseSyncBuffer").AddComponent<SyncBufferManager>();
            manager.AutoSync = false;
            Engine.Run(2);
            var sessions = Context.Get().FbBasePath.Child("sessions").Child("player");
            foreach (var key in new[] { "session-1", "session-2", "session-3" })
            {
                // Every push is made to fail, and the wait ends only after that failure has been
                // used, so all three sessions end up in the buffer.
                FirebaseStandIn.FailNext = 1;
                manager.Push(sessions, new Dictionary<string, object> { { "prefsKey", key }, { "gameType", "TNT" }, { "FinishStatus", "Given_for_finished" } });
                Assert.True(Engine.RunUntil(() => FirebaseStandIn.FailNext == 0 && !manager.PerformingPushAction, 100));
            }
            Func<string, object> stored = key => FirebaseStandIn.Get("appdata.example", "versions/standard__131Fke6K/sessions/player/" + key);

            // The replay sends the first and the third session; the second fails and stays in the buffer for the next sync
            manager.TryToSyncWithServer();
            Assert.True(Engine.RunUntil(() => stored("session-1") != null, 100));
            // Arming one failure only after session-1 has arrived makes the send that follows it
            // fail.
            FirebaseStandIn.FailNext = 1;
            Assert.True(Engine.RunUntil(() => stored("session-3") != null, 100));
            Engine.Run(10);
            Assert.Null(stored("session-2"));
            var again = manager.TryToSyncWithServer();
            Assert.True(Engine.RunUntil(() => again.Value == SyncBufferManager.SyncResults.Successful, 200));
            Assert.NotNull(stored("session-2"));
        }

        [Fact]
        public void CancellingTheLogOutAfterPressingCloseTwiceLetsTheTimeRunOn()
        {
            AceScenes.RegisterApp();
            Context.Get().CurrentUser = new LANRATIX.ACE.Users.User("ada");
            SceneManager.LoadScene("GamesMap");
            Engine.Run(10);
            // The close button is pressed twice and the log-out then cancelled; a timeScale of 1
            // shows the game clock was not left paused.
            Click(Find<UIButton>("ClosesessionBtn"));
            Engine.Run(2);
            Click(Find<UIButton>("ClosesessionBtn"));
            Engine.Run(2);
            Click(Find<UIButton>("CancelBtn"));
            Engine.Run(2);
            Assert.Equal(1f, Time.timeScale);
        }

        [Fact]
        public void TheAppRoutesLogsInTakesTheDemographicsAndLogsOut()
        {
            AceScenes.RegisterApp();
            // The participant record is stored before the app starts, so "ada" exists on the
            // server for the log-in.
            FirebaseStandIn.Set("appdata.example", "versions/standard__131Fke6K/participants/ada",
                new Dictionary<string, object> { { "username", "ada" }, { "createdAt", 1700000000L }, { "updatedAt", 1700000000L } });
            SceneManager.LoadScene("RootScene");
            Assert.True(Engine.RunUntil(() => SceneManager.GetActiveScene().name == "EngageAuthentication", 200));
            Engine.Run(5);
            var username = Find<UIInput>("Username");
            var submit = Find<UIButton>("LoginBtn");

            // A user the server does not hold is refused
            username.value = "nobody";
            Click(submit);
            Engine.Run(20);
            Assert.Null(Context.Get().CurrentUser);
            Assert.Equal("Auth_ErrorUserNotFound", Find<I2.Loc.Localize>("ErrorMessage").Term);

            // One it holds logs in and, lacking the demographics, goes to the introduction
            username.value = "Ada";
            Click(submit);
            Assert.True(Engine.RunUntil(() => SceneManager.GetActiveScene().name == "Introduction", 200));
            Assert.Equal("ada", Context.Get().CurrentUser.Key);
            // The sequence takes a next step a second after the last one at the soonest
            Engine.Run(60);
            Click(Find<UIButton>("FemaleBtn"));
            Engine.Run(70);
            Find<UIInput>("AgeInput").value = "34";
            Click(Find<UIButton>("SubmitBtn"));
            Engine.Run(70);
            Click(Find<UIButton>("LeftBtn"));
            Engine.Run(70);
            Click(Find<UIButton>("ContinueBtn"));
            Assert.True(Engine.RunUntil(() => SceneManager.GetActiveScene().name == "GamesMap", 200));
            var stored = (Dictionary<string, object>)FirebaseStandIn.Get("appdata.example", "versions/standard__131Fke6K/participants/ada");
            Assert.Equal("FEMALE", stored["gender"]);
            Assert.Equal(34L, stored["age"]);
            Assert.Equal("LEFT", stored["handedness"]);

            // The games map lights a light for each game the user may open
            Engine.Run(10);
            // Three lights for the three games that the default configuration leaves open.
            Assert.Equal(3, Find<UIWidget>("Lights").transform.childCount);

            // The local admin's toggles set the device's configuration
            var admin = AceScenes.BuildAdmin(Find<UIWidget>("Background").transform);
            admin.gameObject.SetActive(true);
            Engine.Run(20);
            Find<UIToggle>("DemoToggle").value = true;
            Find<UIToggle>("StatsToggle").value = true;
            Engine.Run(10);
            Assert.True(GlobalConfig.DemoMode);
            Assert.True(GlobalConfig.ActiveStats);
            Find<UIToggle>("DemoToggle").value = false;
            Engine.Run(10);
            Assert.False(GlobalConfig.DemoMode);
            Object.Destroy(admin.gameObject);

            // The app boots again into the stored user's games map
            Engine.Reset();
            AceScenes.RegisterApp();
            AceScenes.SetField(Context.Get(), "_currentUser", null);
            PlayerPrefsStore.Reload();
            SceneManager.LoadScene("RootScene");
            Assert.True(Engine.RunUntil(() => SceneManager.GetActiveScene().name == "GamesMap", 300));
            Assert.Equal("FEMALE", Context.Get().CurrentUser.Gender);

            // Closing the session forgets the user and goes back to the log-in
            Engine.Run(10);
            Click(Find<UIButton>("ClosesessionBtn"));
            Engine.Run(2);
            // Log-out clears the current user and routes back to EngageAuthentication.
            Click(Find<UIButton>("LogoutBtn"));
            Assert.True(Engine.RunUntil(() => SceneManager.GetActiveScene().name == "EngageAuthentication", 300));
            Assert.Null(Context.Get().CurrentUser);
        }
    }
}
