/*
 * Drives the Stroop and Magnitude comparison stages through MenuManager with scripted answers,
 * then checks the per-block trial logs and battery summaries against counts that follow from those
 * answers. Each test starts the menu, sets a few fields on a stage info, initiates the stage and
 * steps the engine. It then hands DriveEFMatStage the two answer buttons, the static Trial reader
 * and a chooser that picks a button per trial. The seen list is filled inside the chooser, so it
 * records blocks in the order their trials appeared.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using EFMat;
using EFMatComparison;
using EFMatMagnitude;
using EFMatStroop;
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
    // The EFMat "which is more" stages (Stroop, Magnitude) as a battery hands them to MenuManager: the panel in the scene
    // that MenuManager loads runs splash, tutorial, practice, remedial (only after a failed practice) and the assessment,
    // answered by clicks, then ends the stage; read back from the trial logs and battery-log summaries they write.
    public class EFMatPanelTests : StandInTestBase
    {
        /// <summary>
        /// xUnit builds a new test-class instance for each fact, so each test gets its own recorder
        /// of advances and aborts.
        /// </summary>
        private readonly RecordingRunner runner = RecordingRunner.Install();

        /// <summary>
        /// Gives the trial index only while the comparison configurator has a current trial, and
        /// null otherwise (another configurator type, or no trial up), so the drive loop gets no
        /// index from screens without a trial.
        /// </summary>
        private static int? Trial(ITask task) =>
            task.ItemConfigurator is EFMatComparisonItemConfigurator c && c.Trial() != null ? c.trialIndex : null;

        [Fact]
        public void StroopStageRunsFromMenuManagerWithARemedialBlockAfterAFailedPractice()
        {
            MenuManager menu = StartMenu();
            var stage = Stage<EFMatStroopTaskStageInfo>();
            // Two trials for each condition; with three conditions, the assessment log checked
            // below holds 6 trials.
            stage.NumberOfTrialsPerCondition = 2;
            // This is the response window that the unanswered assessment trial (the chooser's -1)
            // has to run out.
            stage.ResponseTime = 3;
            menu.InitiateEFMatStroopTask(stage, new GlobalRuntimeContext());
            Engine.Run(3);

            // the practice's first trial wrong (one error fails it); in the assessment a wrong answer, no answer, the rest right
            var response = Object.FindObjectOfType<EFMatStroopResponseViewElements>();
            var seen = new List<ITask>();
            // The chooser returns an index into the button array (0 for responseA, 1 for
            // responseB), or -1 to leave the trial unanswered; the final argument hands over
            // response.button as well.
            DriveEFMatStage(runner, () => new[] { response.responseA.button, response.responseB.button }, Trial, task =>
            {
                // Only tasks that reached the chooser are listed, so splash and tutorial never
                // appear and the expected order starts at the practice.
                if (!seen.Contains(task)) seen.Add(task);
                var configurator = (EFMatStroopItemConfigurator)task.ItemConfigurator;
                EFMatComparisonNumberPair pair = configurator.Trial().numberPair;
                // The correct side is the larger value: e.g. Number1Value 7 and Number2Value 3
                // give 0 (responseA); 3 and 7 give 1.
                int correctButton = pair.Number1Value > pair.Number2Value ? 0 : 1;
                if (task is EFMatStroopRemedialTask) return correctButton;
                // 1 - correctButton flips 0 and 1 to the wrong side; the practice's trial 0 is the
                // single error that fails it.
                if (task is EFMatStroopPracticeTask) return configurator.trialIndex == 0 ? 1 - correctButton : correctButton;
                // In the assessment, trial 0 is wrong, trial 1 is unanswered and every later trial
                // is right, which gives the 4 hits, 1 miss and 1 no-response of 6 checked below.
                return configurator.trialIndex == 0 ? 1 - correctButton : configurator.trialIndex == 1 ? -1 : correctButton;
            }, () => response.button);
            // The remedial block is answered all right, so the assessment follows it.
            Assert.Equal(new[] { typeof(EFMatStroopPracticeTask), typeof(EFMatStroopRemedialTask), typeof(EFMatStroopTask) }, seen.Select(t => t.GetType()));


            // one trial log and one summary per block; the assessment holds 2 trials of each of the 3 conditions
            List<List<JsonObject>> trialLogs = Logs("EFMatStroop");
            // One log per block in run order: practice, remedial, assessment.
            Assert.Equal(3, trialLogs.Count);
            Assert.False(Trials(trialLogs[0])[0]["AnsweredCorrectly"].AsBoolean);
            List<JsonObject> assessment = Trials(trialLogs[2]);
            Assert.Equal(6, assessment.Count);
            // The assessment's log closes with an End event after its trials.
            Assert.Equal("End", trialLogs[2].Last()["Event"].AsString);
            Assert.Equal(2, assessment.Count(e => e["ProblemType"].AsString == "Congruent"));
            Assert.Equal(2, assessment.Count(e => e["ProblemType"].AsString == "Neutral"));
            Assert.False(assessment[0]["AnsweredCorrectly"].AsBoolean);
            Assert.False(assessment[0]["IsNoResponse"].AsBoolean);
            Assert.False(assessment[1]["AnsweredCorrectly"].AsBoolean);
            Assert.True(assessment[1]["IsNoResponse"].AsBoolean);
            // An unanswered trial logs its reaction time as -1.
            Assert.Equal(-1, assessment[1]["ReactionTime"].AsNumber);
            Assert.All(assessment.Skip(2), e => Assert.True(e["AnsweredCorrectly"].AsBoolean));

            // The summaries are stored under NumericalStroop, one for each of the three blocks.
            List<JsonObject> summaries = BatteryEntries("NumericalStroop");
            Assert.Equal(3, summaries.Count);
            // The practice's one deliberate wrong answer is counted as a miss.
            Assert.Equal(1, Number(summaries[0], "TotalMisses"));
            JsonObject summary = summaries[2];
            Assert.Equal(6, Number(summary, "TotalTrials"));
            Assert.Equal(4, Number(summary, "TotalHits"));
            Assert.Equal(1, Number(summary, "TotalMisses"));
            Assert.Equal(1, Number(summary, "TotalNoResponse"));
            // Per-condition hits, misses and no-responses add up to the 6 trials, so each trial is
            // counted under exactly one of the three conditions.
            Assert.Equal(6, new[] { "Congruent", "Incongruent", "Neutral" }
                .Sum(c => Number(summary, c + "Hits") + Number(summary, c + "Misses") + Number(summary, c + "NoResponse")));
        }

        [Fact]
        public void MagnitudeStageRunsFromMenuManagerAndSkipsTheRemedialBlockAfterAPassedPractice()
        {
            MenuManager menu = StartMenu();
            var stage = Stage<EFMatMagnitudeTaskStageInfo>();
            // The response window that the unanswered assessment trial 2 has to run out.
            stage.ResponseTime = 3;
            menu.InitiateEFMatMagnitudeTask(stage, new GlobalRuntimeContext());
            Engine.Run(3);

            // the practice all right; in the assessment the second trial wrong and the third not answered
            var response = Object.FindObjectOfType<EFMatMagnitudeResponseViewElements>();
            var seen = new List<ITask>();
            DriveEFMatStage(runner, () => new[] { response.responseA.button, response.responseB.button }, Trial, task =>
            {
                if (!seen.Contains(task)) seen.Add(task);
                var configurator = (EFMatMagnitudeItemConfigurator)task.ItemConfigurator;
                EFMatComparisonNumberPair pair = configurator.Trial().numberPair;
                // The correct side is the one whose value equals LargerNumberValue: e.g. pair 9
                // and 4 with LargerNumberValue 9 gives 0.
                int correctButton = pair.Number1Value == pair.LargerNumberValue ? 0 : 1;
                // Every practice answer is right, so no remedial block is run.
                if (task is EFMatMagnitudePracticeTask) return correctButton;
                // Assessment trial 1 is wrong and trial 2 is unanswered; the rest give the 22
                // hits, 1 miss and 1 no-response out of 24 checked below.
                return configurator.trialIndex == 1 ? 1 - correctButton : configurator.trialIndex == 2 ? -1 : correctButton;
            }, () => response.button);
            Assert.Equal(new[] { typeof(EFMatMagnitudePracticeTask), typeof(EFMatMagnitudeTask) }, seen.Select(t => t.GetType()));

            // the practice's two pairs, then the 24 pairs of the whole-number assessment
            List<List<JsonObject>> trialLogs = Logs("EFMatMagnitude");
            // Two logs only, with no remedial block between practice and assessment.
            Assert.Equal(2, trialLogs.Count);
            Assert.Equal(2, Trials(trialLogs[0]).Count);
            List<JsonObject> assessment = Trials(trialLogs[1]);
            Assert.Equal(24, assessment.Count);
            Assert.True(assessment[0]["AnsweredCorrectly"].AsBoolean);
            Assert.False(assessment[1]["AnsweredCorrectly"].AsBoolean);
            Assert.False(assessment[1]["IsNoResponse"].AsBoolean);
            Assert.False(assessment[2]["AnsweredCorrectly"].AsBoolean);
            Assert.True(assessment[2]["IsNoResponse"].AsBoolean);
            Assert.All(assessment.Skip(3), e => Assert.True(e["AnsweredCorrectly"].AsBoolean));

            // The summaries are keyed MagnitudeComparison; the total is read as TotalNoResponses,
            // while the per-condition keys use NoResponse.
            List<JsonObject> summaries = BatteryEntries("MagnitudeComparison");
            Assert.Equal(2, summaries.Count);
            JsonObject summary = summaries[1];
            Assert.Equal(24, Number(summary, "TotalTrials"));
            Assert.Equal(22, Number(summary, "TotalHits"));
            Assert.Equal(1, Number(summary, "TotalMisses"));
            Assert.Equal(1, Number(summary, "TotalNoResponses"));
            // Switch and NonSwitch together account for all 24 assessment trials.
            Assert.Equal(24, new[] { "Switch", "NonSwitch" }
                .Sum(c => Number(summary, c + "Hits") + Number(summary, c + "Misses") + Number(summary, c + "NoResponse")));
        }
    }
}
