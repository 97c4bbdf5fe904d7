/*
 * Runs ACT word list and question stages as a battery built from JSON, through
 * BatteryManager.RunBattery and the Main scene's MenuManager. Clicks go through the console
 * screen: each button is found through a private field of its engine, then its number is taken
 * from the screen's private s_Buttons list. Waiting is done on the wall clock, because the engines
 * time their steps on it. The battery counts as ended when the settings panel goes away and then
 * comes back. Each test then reads the one battery log file and checks its entries and the script
 * variables set by the question engine.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using ACT.Question;
using ACT.WordList;
using LightJson;
using LightJson.Serialization;
using RALNOFEN.IO;
using RALNOFEN.MonoUtility;
using RALNOFEN.Scripting;
using RALNOFEN.Users;
using Stimuli;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityStandIn;
using Xunit;
using Object = UnityEngine.Object;

namespace Games.Tests
{
    // The ACT word list and question stages, run as battery stages that MenuManager hands to their engines
    public class WordListAndQuestionTests : StandInTestBase
    {
        /// <summary>
        /// Set by the frame handler that RunBattery adds; read by Until and ContinueUntilEnded.
        /// </summary>
        private bool batteryEnded;

        // Loads the first scene and runs the battery through MenuManager, as the start does
        private void RunBattery(string json)
        {
            Program.RegisterScenes();
            // The JSON's Stages array is the battery's stages, in order.
            var battery = new BatteryInfo(JsonReader.Parse(json).AsJsonObject, BatteryFolder.Standard);
            SceneManager.LoadScene("Main");
            // The settings panel marks the main menu as shown; the battery is started only after
            // it appears.
            Assert.True(Engine.RunUntil(() => Object.FindObjectOfType<SettingsInnerPanel>() != null, 200));
            // The end is noted only after the panel has first gone away. Without this order, the
            // menu that is already showing would count as the battery's end.
            bool left = false;
            Engine.FrameTick += () =>
            {
                if (Object.FindObjectOfType<SettingsInnerPanel>() == null) left = true;
                else if (left) batteryEnded = true;
            };
            // The returned task is not awaited; it is only checked not to have faulted at once.
            // The stages then run as later frames are stepped.
            var run = BatteryManager.RunBattery(battery, Object.FindObjectOfType<MenuManager>());
            Assert.False(run.IsFaulted, run.Exception?.ToString());
        }

        // Runs frames (the engines time their steps on the wall clock) until the condition holds
        private static void Until(Func<bool> condition, double seconds = 10)
        {
            var clock = Stopwatch.StartNew();
            // Checks the condition before each step, so a condition that already holds runs no
            // frame.
            while (!condition())
            {
                if (clock.Elapsed.TotalSeconds > seconds)
                {
                    // On timeout the test fails and its message holds the rendered screen, which
                    // shows where the run stopped.
                    var screen = new StringWriter();
                    ConsoleScreen.Render(screen);
                    Assert.Fail("timed out; the screen:\n" + screen);
                }
                Engine.Step();
                // A short sleep between frames lets wall-clock time pass for the engines' timed
                // steps.
                Thread.Sleep(2);
            }
        }

        private static T Find<T>() where T : Component
        {
            // Waits up to the default 10 s, then looks the component up again for the return
            // value.
            Until(() => Object.FindObjectOfType<T>() != null);
            return Object.FindObjectOfType<T>();
        }

        /// <summary>
        /// Reads a private Button field by name from the engine's runtime type.
        /// </summary>
        private static Button ButtonOf(Component engine, string field) =>
            (Button)engine.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(engine);

        /// <summary>
        /// Requires the button to be active in the hierarchy and interactable.
        /// </summary>
        private static bool Shown(Button b) => b != null && b.gameObject.activeInHierarchy && b.interactable;

        // Clicks a shown button through the console screen, as a person would
        private static void Click(Button button) => Click(() => button);

        private static void Click(Func<Button> find)
        {
            // s_Buttons is the console screen's list of the buttons shown at its last render.
            var shown = (System.Collections.IList)typeof(ConsoleScreen).GetField("s_Buttons", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
            Until(() =>
            {
                // Rendering refreshes s_Buttons before each check. find runs again each time, so a
                // button that is rebuilt or shown later is still found.
                ConsoleScreen.Render(TextWriter.Null);
                return Shown(find()) && shown.Contains(find());
            });
            // The screen numbers its buttons from 1, so the list index plus one is what a player
            // types.
            int number = shown.IndexOf(find()) + 1;
            Assert.True(ConsoleScreen.Handle(number.ToString()));
        }

        private static JsonObject[] BatteryLog()
        {
            LogManager.ClearAllLogs();
            // Single: the user's permanent log folder must hold exactly one battery file.
            string file = Directory.GetFiles(LogDirectories.UserPermanentDirectory(PlayerData.LoggingName), "*Battery*").Single();
            // FileShare.ReadWrite lets the file open even while another handle still has it open
            // for writing.
            using (var stream = new FileStream(file, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            using (var reader = new StreamReader(stream))
                return reader.ReadToEnd().Split('\n').Where(l => l.Trim().Length > 0).Select(l => (JsonObject)JsonReader.Parse(l)).ToArray();
        }

        // The script variables that the battery runner handed, through MenuManager, to the question engine
        private static GlobalRuntimeContext ScriptContext(QuestionTaskEngine engine) =>
            (GlobalRuntimeContext)typeof(QuestionTaskEngine).GetField("scriptContext", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(engine);

        /// <summary>
        /// The Data of the last entry written under this log name.
        /// </summary>
        private static JsonObject Entry(string log) => (JsonObject)BatteryLog().Last(e => (string)e["Log"] == log)["Data"];

        [Fact]
        public void InstructionsShowWordsAndRecognitionRunAsBatteryStages()
        {
            // The show-words stage has AutoProgress, so only the instructions' continue button and
            // the four recognition answers need clicks.
            RunBattery(@"{""Name"":""WL"",""Stages"":[
                {""Type"":""WordListInstructions"",""Instructions"":""Remember the words."",""Timeout"":0},
                {""Type"":""WordListShowWords"",""WordOrder"":""Custom"",""WordShowTime"":10,""WordBlankTime"":0,""AutoProgress"":true,
                 ""Words"":[{""Word"":""apple""},{""Word"":""pear""}]},
                {""Type"":""WordListRecognition"",""WordOrder"":""Custom"",""Words"":[{""Word"":""apple"",""IsCorrect"":true},
                 {""Word"":""tree"",""IsCorrect"":false},{""Word"":""pear"",""IsCorrect"":true},{""Word"":""stone"",""IsCorrect"":false}]}]}");
            Click(() => ButtonOf(Find<WordListTaskEngine>(), "continueButton"));
            // apple yes is a hit, tree yes a false alarm, pear no a miss and stone no a correct
            // rejection. Two of the four answers are right: the hit and the correct rejection.
            foreach (var answer in new[] { "yesButton", "yesButton", "noButton", "noButton" })
                Click(() => ButtonOf(Find<WordListTaskEngine>(), answer));
            Until(() => batteryEnded);

            Assert.Equal("Remember the words.", (string)((JsonObject)Entry("WordListInstructions")["Parameters"])["Instructions"]);
            Assert.Equal(new[] { "apple", "pear" }, ((JsonArray)Entry("WordListShowWords")["WordList"]).Select(w => (string)w.AsJsonObject["Word"]));
            var summary = (JsonObject)Entry("WordListRecognition")["Summary"];
            Assert.Equal(4, (int)summary["NumAnswers"]);
            Assert.Equal(2, (int)summary["NumCorrectAnswers"]);
            Assert.Equal(1, (int)summary["NumCorrectYesAnswers"]);   // hit
            Assert.Equal(1, (int)summary["NumIncorrectYesAnswers"]); // false alarm
            Assert.Equal(1, (int)summary["NumIncorrectNoAnswers"]);  // miss
            Assert.Equal(1, (int)summary["NumCorrectNoAnswers"]);    // correct rejection
        }

        [Fact]
        public void RecallRecordsAnOggFile()
        {
            RunBattery(@"{""Name"":""WL"",""Stages"":[{""Type"":""WordListRecall"",""TitleText"":""Recall"",""InstructionsText"":""Say the words"",
                ""ShowDoneButtonDelay"":0,""RecallTimeLimit"":90,""CountdownType"":{""Type"":""NoCountdown""}}]}");
            // Waits for the recall stage's engine before its continue button is read.
            var engine = Find<WordListTaskEngine>();
            // Lets 50 ms of wall-clock time pass before the click.
            Thread.Sleep(50);
            Click(ButtonOf(engine, "continueButton"));
            Until(() => batteryEnded);

            var summary = (JsonObject)Entry("Recording")["Summary"];
            // RecordingFilename is relative to the user's permanent log folder.
            string file = Path.Combine(LogDirectories.UserPermanentDirectory(PlayerData.LoggingName), (string)summary["RecordingFilename"]);
            Assert.EndsWith(".ogg", file);
            Assert.True(File.Exists(file) && new FileInfo(file).Length > 0);
        }

        [Fact]
        public void SingleQuestionChecksTheAnswer()
        {
            RunBattery(@"{""Name"":""Q"",""Stages"":[{""Type"":""QuestionSingle"",""TitleText"":""Quiz"",""QuestionText"":""Pick B"",
                ""Answers"":[{""AnswerTitle"":""A"",""AnswerText"":""Alpha""},{""AnswerTitle"":""B"",""AnswerText"":""Beta""}],
                ""AnswerCheckType"":{""Type"":""CorrectAnswerCheck"",""CorrectAnswerTitle"":""B""},""AnswerVariable"":""Choice"",""QuestionVariable"":""Asked""}]}");
            var engine = Find<QuestionTaskEngine>();
            // Matches the shown answer panel by its child text, Alpha, whose title is A while the
            // correct title is B.
            Func<QuestionnaireAnswerPanel> answerAlpha = () => Object.FindObjectsOfType<QuestionnaireAnswerPanel>()
                .FirstOrDefault(p => p.gameObject.activeInHierarchy && p.GetComponentInChildren<Text>().text == "Alpha");
            Until(() => answerAlpha() != null);
            var alpha = answerAlpha();
            // Picks the answer first; continue then submits it.
            Click(alpha.GetComponentInChildren<Button>());
            Click(ButtonOf(engine, "continueButton"));
            // the wrong mark is shown on the chosen answer before the stage ends
            Until(() => alpha.GetComponentsInChildren<RawImage>().Any(i => i.name == "IncorrectImage"));
            Until(() => batteryEnded);

            var answer = (JsonObject)((JsonArray)Entry("Questionnaire")["Answers"])[0];
            Assert.Equal("A", (string)answer["AnswerTitle"]);
            Assert.False((bool)answer["IsCorrect"]);
            // AnswerVariable Choice receives the chosen answer's title, and QuestionVariable Asked
            // receives the question text.
            Assert.Equal("A", ScriptContext(engine).GetRawValue("Choice"));
            Assert.Equal("Pick B", ScriptContext(engine).GetRawValue("Asked"));
        }

        [Fact]
        public void MultiQuestionAsksEachQuestionInTurn()
        {
            RunBattery(@"{""Name"":""Q"",""Stages"":[{""Type"":""QuestionMulti"",""TitleText"":""Mood"",""GridLayout"":false,""QuestionsVariable"":""Qs"",""AnswersVariable"":""As"",""QuestionsAndAnswers"":[
                {""Type"":""Question"",""QuestionTitle"":""Q1"",""QuestionText"":""Slept well?""},
                {""Type"":""Question"",""QuestionTitle"":""Q2"",""QuestionText"":""Hungry?""},
                {""Type"":""Answer"",""AnswerTitle"":""Y"",""AnswerText"":""Yes""},{""Type"":""Answer"",""AnswerTitle"":""N"",""AnswerText"":""No""}]}]}");
            var engine = Find<QuestionTaskEngine>();
            // One answer then continue for each question, in turn: Yes for Q1 and No for Q2.
            foreach (var pick in new[] { "Yes", "No" })
            {
                // The answer panel is found afresh at each poll by its text; null until that
                // answer is shown.
                Click(() => Object.FindObjectsOfType<QuestionnaireAnswerPanel>().FirstOrDefault(p => p.text.text == pick)?.GetComponent<Button>());
                Click(() => ButtonOf(engine, "continueButton"));
            }
            Until(() => batteryEnded);

            var answers = (JsonArray)Entry("Questionnaire")["Answers"];
            Assert.Equal(new[] { "Y", "N" }, answers.Select(a => (string)a.AsJsonObject["AnswerTitle"]));
            Assert.Equal("Hungry?", (string)answers[1].AsJsonObject["QuestionText"]);
            // Qs holds the question texts, and As holds the answer texts rather than the titles
            // that the log records.
            Assert.Equal(new[] { "Slept well?", "Hungry?" }, (System.Collections.Generic.List<string>)ScriptContext(engine).GetRawValue("Qs"));
            Assert.Equal(new[] { "Yes", "No" }, (System.Collections.Generic.List<string>)ScriptContext(engine).GetRawValue("As"));
        }

        // Clicks continue each time it shows, until the battery ends
        private void ContinueUntilEnded()
        {
            // The engine is looked up once; its continue button is read again at each poll.
            var engine = Find<WordListTaskEngine>();
            Until(() =>
            {
                ConsoleScreen.Render(TextWriter.Null);
                var shown = (System.Collections.IList)typeof(ConsoleScreen).GetField("s_Buttons", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
                var next = ButtonOf(engine, "continueButton");
                // Clicks at most once per poll, and only while the battery runs and the button is
                // both shown and listed on the screen.
                if (!batteryEnded && Shown(next) && shown.Contains(next))
                    ConsoleScreen.Handle((shown.IndexOf(next) + 1).ToString());
                // The limit here is 30 s rather than Until's 10 s default.
                return batteryEnded;
            }, 30);
        }

        [Fact]
        public void WordPairTrainingThenRecallPlayTheLibraryPairsAndRecordEachAnswer()
        {
            // All gaps are set to 0 and Immediate runs recall with no pauses, so both stages run
            // to the end with no clicks.
            RunBattery(@"{""Name"":""WP"",""Stages"":[
                {""Type"":""WordListWordPair"",""WordPairOrder"":""Order1"",""TimeBetweenWordsMS"":0,""TimeBetweenPairsMS"":0},
                {""Type"":""WordListWordPairRecall"",""WordPairOrder"":""Order1"",""PlaybackSilenceTime"":0,""RecordTime"":0,
                 ""BetweenPairsBehavior"":{""Type"":""Immediate""}}]}");
            Until(() => batteryEnded, 60);

            var pairs = (JsonArray)Entry("WordPairTraining")["WordPairs"];
            // Order1 trains 8 pairs, starting with table–lamp.
            Assert.Equal(8, pairs.Count);
            Assert.Equal("table", (string)pairs[0].AsJsonObject["Word1"]);
            Assert.Equal("lamp", (string)pairs[0].AsJsonObject["Word2"]);
            var recall = ((JsonArray)Entry("WordPairRecall")["Recordings"]).Select(r => r.AsJsonObject).ToArray();
            // Order1 recalls pair 3 first: music, answered by wagon
            Assert.Equal("music", (string)recall.First(r => (string)r["Type"] == "Play")["Word"]);
            Assert.Equal("wagon", (string)recall.First(r => (string)r["Type"] == "Record")["ExpectedWord"]);
            // One Record entry for each of the 8 pairs.
            Assert.Equal(8, recall.Count(r => (string)r["Type"] == "Record"));
            Assert.All(recall.Where(r => (string)r["Type"] == "Record"), r => Assert.EndsWith(".ogg", (string)r["Name"]));
        }

        [Fact]
        public void PlayAudioPlaysTheStoryThenRecordsTheAnswer()
        {
            RunBattery(@"{""Name"":""PA"",""Stages"":[{""Type"":""WordListPlayAudio"",""MinimumRecordingTime"":0,""MaximumRecordingTime"":90,
                ""AudioType"":{""Type"":""Story""},""CountdownType"":{""Type"":""NoCountdown""}}]}");
            // Continue is clicked each time it shows: to start, and to end the recording.
            ContinueUntilEnded();

            var entry = Entry("VerbalQuestion");
            Assert.EndsWith(".ogg", (string)entry["RecordingName"]);
            // The recording ends no earlier than it starts.
            Assert.True((double)entry["RecordingEndTime"] >= (double)entry["RecordingStartTime"]);
        }

        [Fact]
        public void PlayAudioWithAnEmptyCountdownRecordsTheAnswer()
        {
            // A Countdown with empty text and rate 1 must still lead to a recording.
            RunBattery(@"{""Name"":""PA"",""Stages"":[{""Type"":""WordListPlayAudio"",""MinimumRecordingTime"":0,""MaximumRecordingTime"":90,
                ""AudioType"":{""Type"":""Story""},""CountdownType"":{""Type"":""Countdown"",""CountdownText"":"""",""CountdownRate"":1}}]}");
            ContinueUntilEnded();

            Assert.EndsWith(".ogg", (string)Entry("VerbalQuestion")["RecordingName"]);
        }

        [Fact]
        public void BostonImagesRecordTheNamingOfEachPicture()
        {
            // The ContinueButton end type makes each picture wait for continue, which
            // ContinueUntilEnded clicks.
            RunBattery(@"{""Name"":""BN"",""Stages"":[{""Type"":""WordListBostonImages"",""ImageSet"":""Set1"",""UseNewImages"":false,
                ""MinRecordTime"":0,""IntertrialInterval"":0,""NextButtonText"":""Next"",""EndTrialType"":{""Type"":""ContinueButton""}}]}");
            ContinueUntilEnded();

            var recordings = ((JsonArray)Entry("ImagesRecall")["Recordings"]).Select(r => r.AsJsonObject).ToArray();
            // Set1 has 15 pictures, from tree to dominoes, each with its own recording.
            Assert.Equal(15, recordings.Length);
            Assert.Equal("tree", (string)recordings[0]["Image"]);
            Assert.Equal("dominoes", (string)recordings[14]["Image"]);
            Assert.All(recordings, r => Assert.EndsWith(".ogg", (string)r["RecordingName"]));
        }

        [Fact]
        public void MultipleChoiceAsksTheQuestionsOfTheCachedFile()
        {
            // The cache path mirrors the stage's WordsJsonURL: DownloadCache, then the host
            // act.example, then mc and questions.json.
            string file = Path.Combine(Application.persistentDataPath, "DownloadCache", "act.example", "mc", "questions.json");
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            // Written before the battery starts, so the stage finds the file in the cache.
            File.WriteAllText(file, @"{""words"":[{""prompt"":""Opposite of hot"",""correct"":""cold"",""choices"":[""warm"",""cold"",""wet""]},
                {""prompt"":""A fruit"",""correct"":""pear"",""choices"":[""stone"",""pear""]}]}");
            RunBattery(@"{""Name"":""MC"",""Stages"":[{""Type"":""WordListMultipleChoice"",""TitleText"":""Quiz"",
                ""WordsJsonURL"":""https://act.example/mc/questions.json"",""Practice"":false}]}");
            // cold is the first prompt's correct choice; stone is wrong for the second, whose
            // answer is pear.
            foreach (var pick in new[] { "cold", "stone" })
            {
                // The answer buttons come from the engine's private answerButtons array and are
                // matched by their shown text. A var pattern always matches, so this only names
                // the engine that Find returned.
                Click(() => Find<WordListTaskEngine>() is var engine
                    ? ((Button[])engine.GetType().GetField("answerButtons", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(engine))
                        .FirstOrDefault(b => b.gameObject.activeInHierarchy && b.GetComponentInChildren<Text>().text == pick)
                    : null);
                Click(() => ButtonOf(Find<WordListTaskEngine>(), "continueButton"));
            }
            Until(() => batteryEnded);

            var entry = Entry("WordListMultipleChoice");
            // Two answers, one correct: the same count as the picks above.
            Assert.Equal(2, (int)entry["NumAnswers"]);
            Assert.Equal(1, (int)entry["NumCorrect"]);
            var answered = ((JsonArray)entry["Answered"]).Select(a => a.AsJsonObject).ToArray();
            Assert.Equal("Opposite of hot", (string)answered[0]["Prompt"]);
            Assert.Equal("stone", (string)answered[1]["Answer"]);
            Assert.False((bool)answered[1]["IsCorrect"]);
        }

        [Fact]
        public void MultiQuestionGridTakesAnAnswerInEachRow()
        {
            RunBattery(@"{""Name"":""Q"",""Stages"":[{""Type"":""QuestionMulti"",""TitleText"":""Mood"",""GridLayout"":true,""AnswersVariable"":""As"",""QuestionsAndAnswers"":[
                {""Type"":""Question"",""QuestionTitle"":""Q1"",""QuestionText"":""Slept well?""},
                {""Type"":""Question"",""QuestionTitle"":""Q2"",""QuestionText"":""Hungry?""},
                {""Type"":""Answer"",""AnswerTitle"":""Y"",""AnswerText"":""Yes""},{""Type"":""Answer"",""AnswerTitle"":""N"",""AnswerText"":""No""}]}]}");
            var engine = Find<QuestionTaskEngine>();
            // One list of button objects for each grid row, that is, one row for each question.
            var grid = (System.Collections.Generic.List<System.Collections.Generic.List<GameObject>>)typeof(QuestionTaskEngine)
                .GetField("multiAnswerButtonObjects", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(engine);
            // row 1 answers N, row 2 answers Y; each grid button shows its answer's title
            Func<int, string, Button> cell = (row, title) => row < grid.Count
                ? grid[row].FirstOrDefault(b => b.GetComponentInChildren<Text>().text == title)?.GetComponent<Button>() : null;
            Click(() => cell(0, "N"));
            Click(() => cell(1, "Y"));
            // grid[1][0] is row 2's Y button, Y being the first answer listed. Its circle image is
            // active after the click.
            Assert.Contains(grid[1][0].GetComponentsInChildren<Image>(), i => i.name == "CircleImage" && i.gameObject.activeInHierarchy);
            Click(() => ButtonOf(engine, "continueButton"));
            Until(() => batteryEnded);

            var answers = (JsonArray)Entry("Questionnaire")["Answers"];
            Assert.Equal(new[] { "N", "Y" }, answers.Select(a => (string)a.AsJsonObject["AnswerTitle"]));
            Assert.Equal("Slept well?", (string)answers[0].AsJsonObject["QuestionText"]);
            // As holds answer texts in row order, while the log holds the titles N and Y.
            Assert.Equal(new[] { "No", "Yes" }, (System.Collections.Generic.List<string>)ScriptContext(engine).GetRawValue("As"));
        }

        [Fact]
        public void EachWordOrderChoiceReadsBack()
        {
            // Each offered word-order choice must parse to an enum value whose name is the same
            // string.
            foreach (string choice in WordListShowWordsStageInfo.GetWordOrderChoices())
                Assert.Equal(choice, Serialization.SerializationManager.ParseWordOrderType(choice).ToString());
            foreach (string choice in WordListRecognitionStageInfo.GetWordOrderChoices())
                Assert.Equal(choice, Serialization.SerializationManager.ParseRecognitionWordOrderType(choice).ToString());
            // An empty string parses to Order1.
            Assert.Equal(WordOrderType.Order1, Serialization.SerializationManager.ParseWordOrderType(""));
            Assert.NotEmpty(WordListPicker.GetWordList(WordOrderType.Order2));
            // Every word in the Order2 list must be a fixed word.
            Assert.All(WordListPicker.GetWordList(WordOrderType.Order2), w => Assert.True(WordListPicker.IsFixedWord(w)));
        }
    }
}
