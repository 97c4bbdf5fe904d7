/*
 * Opens Unity scenes for the Pod dial task, the microphone test, the Pod calibration view and the
 * stimulus visualization, presses their buttons and checks what they show, play, log and save.
 * Field reads a component's fields by name through reflection, Load loads a scene and finds its
 * panel, and ReadLog gathers JSON lines from the log files under DataFolder. Several tests also
 * check the installed runner's Advanced count once their screen is finished.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using LightJson;
using LightJson.Serialization;
using RALNOFEN.Parameters;
using RALNOFEN.Parameters.Algorithms;
using RALNOFEN.Parameters.Algorithms.FixedCollection;
using RALNOFEN.Scripting;
using Stimuli;
using Stimuli.Dial;
using Stimuli.Pod;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityStandIn;
using Xunit;
using Object = UnityEngine.Object;

namespace Games.Tests
{
    // The Pod dial task, the microphone test, the Pod calibration view and the visualization, each from its entry
    public class PodAndAudioTests : StandInTestBase
    {
        /// <summary>
        /// This is a field initializer, and xUnit builds one instance per test, so each test
        /// installs its own runner.
        /// </summary>
        private readonly RecordingRunner runner = RecordingRunner.Install();

        private static T Field<T>(object owner, string name)
        {
            // The binding flags reach public and non-public instance fields, but not private
            // fields declared on a base class. A wrong name makes GetField return null and
            // GetValue throw, and a wrong T fails the cast.
            return (T)owner.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(owner);
        }

        private List<JsonObject> ReadLog(string pattern)
        {
            // Searches every subfolder, joins the lines of all matching files and skips blank
            // ones; every other line must parse as a JSON object.
            return Directory.GetFiles(DataFolder, pattern, SearchOption.AllDirectories)
                .SelectMany(f => File.ReadAllLines(f).Where(l => l.Trim().Length > 0).Select(l => JsonReader.Parse(l).AsJsonObject))
                .ToList();
        }

        // The panel's scene from the start's table
        private static T Load<T>(string sceneName) where T : Component
        {
            Program.RegisterScenes();
            SceneManager.LoadScene(sceneName);
            // One frame runs after LoadScene before the panel is looked up; FindObjectOfType
            // returns null if the scene has none.
            Engine.Step();
            return Object.FindObjectOfType<T>();
        }

        [Fact]
        public void PodDialTaskCollectsTheDialledStepOfEachTrial()
        {
            // A fixed seed makes any random choice in the task repeat between runs, but the test
            // still reads the start steps from the dial instead of assuming them.
            RandomSeed.Set(7);
            var engine = Load<PodDialTaskEngine>("PodDialTaskScene");

            var stage = new PodDialTaskStageInfo();
            ((IPropertyGroup)stage).InitializeProperties();
            ((IPropertyGroup)stage).BuildPartialPropertyGroup();
            stage.StageLabel = "Dial";
            stage.TitleText = "Make it comfortable";
            stage.IncreaseText = "Louder";
            stage.DecreaseText = "Softer";
            stage.AdjustmentType = AdjustmentType.Volume;
            stage.Constant = 1000;
            stage.Minimum = 40;
            stage.Maximum = 80;
            stage.StepRange = 20;
            stage.RotationsPerStep = 0.05;
            stage.InterTrialDuration = 500;
            stage.InterStimulusDuration = new FixedInterStimulusDuration { Duration = 250 };
            stage.InitialStepValue = new FixedStepValue { Value = 0 };
            stage.Algorithm = new FixedCollectionAlgorithm { Trials = 2 };

            engine.BeginTask(stage, new GlobalRuntimeContext());
            Engine.Step();
            Assert.Equal("Make it comfortable", Field<Text>(engine, "titleText").text);
            Assert.Equal("Louder", Field<Text>(engine, "increaseText").text);

            var dial = Field<TaskDial>(engine, "taskDial");
            var right = Field<RotatorButton>(engine, "rotateRightButton").GetComponent<Button>();
            var left = Field<RotatorButton>(engine, "rotateLeftButton").GetComponent<Button>();
            var submit = Field<Button>(engine, "submitButton");

            // Trial 1: three steps up from where the dial starts
            Engine.RunFor(0.6f);
            // Read only after the wait, once the trial has put the dial at its start step.
            int start1 = dial.GetCurrentStep();
            for (int i = 0; i < 3; i++)
            {
                right.onClick.Invoke();
                Engine.Step();
            }
            // The dial stops at step 19, so a start of 17 gives 19, not 20.
            int chosen1 = Math.Min(start1 + 3, 19);
            Assert.Equal(chosen1, dial.GetCurrentStep());
            // The Pod's gain follows the dial: 0 at the top of the range
            int level1 = (int)((80 - 40f) * (chosen1 / 19f) + 40);
            // Worked example: step 19 gives level 80 and gain 0; step 10 gives 40 * 10 / 19 + 40 =
            // 61.05, which is cast to 61, so the gain is -19.
            Assert.Equal(level1 - 80, PodManager.PodStream().LeftPreAmpGain);
            submit.onClick.Invoke();
            // Submitting locks the button until the next trial, which the check after the wait
            // confirms.
            Assert.False(submit.interactable);

            // Trial 2: two steps down
            Engine.RunFor(0.6f);
            Assert.True(submit.interactable);
            int start2 = dial.GetCurrentStep();
            left.onClick.Invoke();
            Engine.Step();
            left.onClick.Invoke();
            Engine.Step();
            // The dial stops at step 0, so a start of 1 gives 0.
            int chosen2 = Math.Max(start2 - 2, 0);
            submit.onClick.Invoke();

            var algorithm = Field<IResponseCollectionAlgorithm>(engine, "algorithm");
            Engine.RunFor(0.6f);
            Assert.True(algorithm.IsDone());
            // The output is the mean of the two chosen steps, checked to six decimals; steps 19
            // and 3 give 11.
            Assert.Equal((chosen1 + chosen2) / 2.0, algorithm.GetOutputStepValue(), 6);
            // The runner's Advanced count shows the task moved on once after its last trial.
            Assert.Equal(1, runner.Advanced);

            List<JsonObject> trials = ReadLog("*PodDialTask*").Where(e => e.ContainsKey("Trial")).ToList();
            Assert.Equal(new[] { 0, 1 }, trials.Select(t => t["Trial"].AsInteger));
            // Each trial's first presentation step is the dial's start step, read before any
            // click.
            Assert.Equal(start1, trials[0]["PresentationSteps"].AsJsonArray[0].AsInteger);
            Assert.Equal(start2, trials[1]["PresentationSteps"].AsJsonArray[0].AsInteger);
            Assert.All(trials, t => Assert.Equal("Volume", t["Adjustment Type"].AsString));
            // Each trial logs the level the participant dialled, not the random level it started at
            Assert.Equal(level1, trials[0]["Value"].AsInteger);
            Assert.Equal((int)((80 - 40f) * (chosen2 / 19f) + 40), trials[1]["Value"].AsInteger);

            // The battery log holds one entry that mentions this stage's type name.
            List<JsonObject> controlled = ReadLog("*_Battery_*").Where(e => e.ToString().Contains("PodDialTaskStageInfo")).ToList();
            Assert.Single(controlled);
            // Any collected error fails the test, and all of them are listed as the message.
            Assert.True(Errors.Count == 0, string.Join("\n", Errors));
        }
            [Fact]
        public void AudioTestRecordsFromTheMicrophoneThenPlaysItBack()
        {
            var panel = Load<TestAudioPanelUI>("TestAudioScene");

            var stage = new TestAudioStageInfo();
            ((IPropertyGroup)stage).InitializeProperties();
            stage.RecordTime = 1;
            // TestAudio starts the panel on this stage, and the step lets it fill in its texts.
            panel.TestAudio(stage, new GlobalRuntimeContext());
            Engine.Step();

            Assert.Equal("Audio Testing", Field<Text>(panel, "titleText").text);
            Assert.Equal(Microphone.devices[0], Field<TMPro.TMP_Text>(panel, "microphoneNameDisplay").text);

            var record = Field<Button>(panel, "recordButton");
            var recordLabel = record.GetComponentInChildren<Text>();
            record.onClick.Invoke();
            // The button is locked as recording starts; after the first wait it is enabled again
            // and labelled Recording.
            Assert.False(record.interactable);
            Assert.True(Microphone.IsRecording(Microphone.devices[0]));

            Engine.RunFor(0.6f);
            Assert.Equal("Recording", recordLabel.text);
            Assert.True(record.interactable);

            // The recording stops by itself after the stage's record time
            Engine.RunFor(0.6f);
            // The two 0.6 waits add up to 1.2, which is past the stage's record time of 1.
            Assert.False(Microphone.IsRecording(Microphone.devices[0]));
            Assert.Equal("Playback", recordLabel.text);

            // A second click plays the recording back and sets the label back to Record.
            record.onClick.Invoke();
            var source = Field<AudioSource>(panel, "audioSource");
            Assert.Equal(44100, source.clip.samples);
            Assert.True(source.isPlaying);
            Assert.Equal("Record", recordLabel.text);

            Field<Button>(panel, "continueButton").onClick.Invoke();
            Assert.Equal(1, runner.Advanced);
            Assert.True(Errors.Count == 0, string.Join("\n", Errors));
        }
            [Fact]
        public void PodCalibrationViewShowsTheLevelsOfTheChosenSourceAndFrequency()
        {
            var panel = Load<Pod.ViewPodCalibrationPanel>("PodViewCalibrationScene");
            panel.Initialize(null);

            // Four points: pure tone at two frequencies, one of them at two gains, and one
            // broadband point.
            var profile = new RALNOFEN.Audio.Audiometry.CalibrationProfile { CalibrationDate = new DateTime(2024, 5, 1, 10, 0, 0) };
            profile.Points.Add(new RALNOFEN.Audio.Audiometry.CalibrationPoint { Source = Pod.FrequencySource.PureTone, Frequency = 2000, Gain = 0, LevelSPL = 70, MeasuredSPL = 70.4 });
            profile.Points.Add(new RALNOFEN.Audio.Audiometry.CalibrationPoint { Source = Pod.FrequencySource.PureTone, Frequency = 1000, Gain = 0, LevelSPL = 70, MeasuredSPL = 73.5 });
            profile.Points.Add(new RALNOFEN.Audio.Audiometry.CalibrationPoint { Source = Pod.FrequencySource.PureTone, Frequency = 1000, Gain = -10, LevelSPL = 60, MeasuredSPL = 60.5 });
            profile.Points.Add(new RALNOFEN.Audio.Audiometry.CalibrationPoint { Source = Pod.FrequencySource.Broadband, Frequency = 0, Gain = -5, LevelSPL = 65, MeasuredSPL = 65.2 });
            panel.ViewSingleCalibration(profile);
            Engine.Step();

            // The calibration date is shown as year-month-day and hour:minute.
            Assert.Equal("2024-05-01 10:00", Field<Text>(panel, "calibrationDateText").text);
            var types = Field<Dropdown>(panel, "typeDropdown");
            var frequencies = Field<Dropdown>(panel, "frequencyDropdown");
            Assert.Equal(new[] { "Pure Tone", "Narrowband", "Broadband", "Oscillator" }, types.options.Select(o => o.text));
            // The chosen type's frequencies are listed in rising order, even though 2000 was added
            // first.
            Assert.Equal(new[] { "1000 Hz", "2000 Hz" }, frequencies.options.Select(o => o.text));

            // Reads the gain, level and measured texts from the first three children of each
            // active row; inactive rows are left out.
            string[][] Rows() => Field<List<GameObject>>(panel, "tableRowObjects").Where(r => r.activeSelf)
                .Select(r => Enumerable.Range(0, 3).Select(i => r.transform.GetChild(i).GetComponent<Text>().text).ToArray()).ToArray();
            Assert.Equal(new[] { new[] { "-10.0 dB", "60.0", "60.5" }, new[] { "0.0 dB", "70.0", "73.5" } }, Rows());
            var largestError = Field<Text>(panel, "largestErrorText");
            // The largest error is the biggest gap between measured and level: 73.5 - 70 = 3.5
            // beats 60.5 - 60 = 0.5, and 3.5 shows red.
            Assert.Equal("3.5 dB", largestError.text);
            Assert.Equal(Color.red, largestError.color);

            // The table updates as soon as the value is set, with no frame stepped. Index 1 is
            // 2000 Hz, whose one point is 0.4 off and shows green.
            frequencies.value = 1;
            Assert.Equal(new[] { new[] { "0.0 dB", "70.0", "70.4" } }, Rows());
            Assert.Equal("0.4 dB", largestError.text);
            Assert.Equal(Color.green, largestError.color);

            // Index 2 is Broadband. Its one point, at frequency 0, gives a single frequency entry
            // labelled Broadband.
            types.value = 2;
            Assert.Equal(new[] { "Broadband" }, frequencies.options.Select(o => o.text));
            Assert.Equal(new[] { new[] { "-5.0 dB", "65.0", "65.2" } }, Rows());

            // Index 1 has no points in the profile, so there is one n/a entry and the table is
            // empty.
            types.value = 1;
            Assert.Equal(new[] { "n/a" }, frequencies.options.Select(o => o.text));
            Assert.Empty(Rows());
            Assert.True(Errors.Count == 0, string.Join("\n", Errors));
        }

        [Fact]
        public void VisualizationShowsPlaysAndSavesTheStimuliOfAnAssessment()
        {
            var menu = StartMenu();
            var assessment = new AssessmentInfo();
            ((IPropertyGroup)assessment).InitializeProperties();
            assessment.Name = "Four Interval";
            assessment.TaskType = TaskType._4I2C;
            menu.InitiateVisualization(assessment, new GlobalRuntimeContext());
            Engine.Run(10);

            var panel = Object.FindObjectOfType<VisualizationPanelUI>();
            Assert.Equal("Four Interval", Field<Text>(panel, "visualizationTitle").text);
            // The widget area holds exactly one plot, and its name includes the first interval and
            // its Left side.
            var plot = Assert.Single(Field<GameObject>(panel, "visualizationWidgetArea").transform.Cast<Transform>());
            Assert.Contains("interval 1 (Left)", plot.name);

            var play = Field<Button>(panel, "playButton");
            Assert.True(play.interactable);
            play.onClick.Invoke();
            Assert.True(Field<RALNOFEN.Audio.RALNOFENClipPlayer>(panel, "clipPlayer").IsPlaying);

            Field<Button>(panel, "saveWavButton").onClick.Invoke();
            // File names are sorted because Directory.GetFiles returns them in no set order. This
            // assessment saves a Standard file and a Target file, both named after it.
            string[] wavs = Directory.GetFiles(Path.Combine(DataFolder, "Stimuli"), "*.wav", SearchOption.AllDirectories)
                .Select(Path.GetFileName).OrderBy(n => n).ToArray();
            Assert.Equal(new[] { "Four Interval_Standard.wav", "Four Interval_Target.wav" }, wavs);

            var correct = Field<Button>(panel, "simulateCorrectButton");
            Assert.True(correct.interactable);
            // The simulate button stays locked for one frame while the trial runs, then unlocks
            // with the trial count at 2.
            correct.onClick.Invoke();
            Assert.False(correct.interactable);
            Engine.Step();
            Assert.True(correct.interactable);
            Assert.Equal(2, Field<int>(panel, "trialNum"));

            Field<Button>(panel, "closeButton").onClick.Invoke();
            Assert.Equal(1, runner.Advanced);
            Assert.True(Errors.Count == 0, string.Join("\n", Errors));
        }

        [Fact]
        public void VisualizationSavesTheOneIntervalOfATargetOnlyTask()
        {
            var menu = StartMenu();
            var assessment = new AssessmentInfo();
            ((IPropertyGroup)assessment).InitializeProperties();
            assessment.Name = "Digits";
            assessment.TaskType = TaskType.DigitSequence;
            menu.InitiateVisualization(assessment, new GlobalRuntimeContext());
            Engine.Run(10);

            var panel = Object.FindObjectOfType<VisualizationPanelUI>();
            Field<Button>(panel, "saveWavButton").onClick.Invoke();
            // A target-only task saves one file named after the assessment alone, with no Standard
            // or Target part.
            string[] wavs = Directory.GetFiles(Path.Combine(DataFolder, "Stimuli"), "*.wav", SearchOption.AllDirectories)
                .Select(Path.GetFileName).ToArray();
            Assert.Equal(new[] { "Digits.wav" }, wavs);
        }
    }
}
