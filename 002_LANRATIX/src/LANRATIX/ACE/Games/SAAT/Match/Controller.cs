/*
 * Runs one SAAT match: it builds the trial list, starts each trial with its response window and
 * inter-trial interval, and scores each finished trial. StartMatch stores the sustained flag
 * before calling the base. For every trial, StartTrial, the player's answer and FinishTrial then
 * run in that order. CheckAnswer picks the result from whether the window has finished and whether
 * the trial is a target. Outside practice, UpdateTimeMetrics moves CurrentStepFactor down after
 * correct target trials and up after misses.
 */
using System;
using System.Collections.Generic;
using AlriDex.Utils;
using JetBrains.Annotations;
using LANRATIX.ACE.Core;
using LANRATIX.ACE.Games.GenericGame;
using UnityEngine;
using LANRATIX.ACE.Games.SAAT.Sustained;
using AlriDex.Adapters;

namespace LANRATIX.ACE.Games.SAAT.Match {
    public class Controller : BaseController<Trial,TrialDef,GameDef> {
        private bool _isSustained;
        public Controller(ITimeProvider timeProvider, INumberGenerator numberGenerator, bool impulsive) : base(timeProvider,numberGenerator) {
        }

        public Controller() : base() {
        }

        public override int TrialCount {
            get { return GameDef.trialCount; }
        }

        /// <summary>
        /// The sustained flag is stored before base.StartMatch so that GenerateTrials, which passes
        /// it to TrialsGeneration, sees this match's mode if trials are built during the base call.
        /// </summary>
        public void StartMatch(GameDef gameDef, bool isPractice, bool isSustained, bool useHeavyPseudoRandomRules = true) {
            _isSustained = isSustained;
            
            base.StartMatch(gameDef, isPractice, useHeavyPseudoRandomRules);
        }

        public override Trial StartTrial()
        {
            // Written before base.StartTrial. GetTestTypeData returns this one shared object for
            // every trial definition, so anything that reads it while the trial is created sees
            // the configured window.
            _currentTestTypeData.CurrentResponseWindow = GameDef.responseWindowInterval;
            Trial trial = base.StartTrial();
            trial.ITI = GameDef.InterTrialIntervalSec;
            if (_isPractice && trial.TrialDef.isTarget == false) { //During practice, players get extra time to withhold their response for NoTarget
                trial.ResponseWindowCountdown = new CountDown(GameDef.noGoPracticeResponseWindowInterval, _timeProvider);
            }

            StartWaitForAnswer();
            return trial;
        }

        public override TestTypeData GetTestTypeData(TrialDef trialDef)
        {
            return _currentTestTypeData;
        }

        /// <summary>
        /// Draws without replacement from a pool of five offsets and refills the pool when it is
        /// empty. With InterTrialIntervalVariationSec 0.2 the pool is 0, 0.2, 0.4, 0.6 and 0.8.
        /// Each call removes the value it draws, so five calls return every offset once before the
        /// pool refills. The list is changed in place, so callers must keep passing the same list.
        /// </summary>
        public static float NextRandomInterval(GameDef gameDef, ref IList<float> intervals, INumberGenerator numberGenerator) {
            if (intervals.Count == 0) {
                for (int i = 0; i < 5; ++i) {
                    intervals.Add(gameDef.InterTrialIntervalVariationSec * i);
                }
            }

            int index = numberGenerator.Range(0,intervals.Count);
            float ret = intervals[index];
            intervals.RemoveAt(index);
            return ret;
        }

        /// <summary>
        /// Clears CurrentTrial first, then scores the trial. Response time is measured from trial
        /// start on the fixed-time clock, but it is stored only when the player answered.
        /// </summary>
        public override void FinishTrial() {
            Trial trial = CurrentTrial;
            CurrentTrial = null;
            int responseTime = trial.TimeFromBegining(_timeProvider.FixedTimeMs);
            if (trial.PlayerAnswered()) {
                trial.ResponseTime = responseTime;
                AddResponseTime(trial.ResponseTime);
            }

            AnswerResult result = CheckAnswer(trial);

            // Adaptive timing updates only in real matches, so practice results never move the
            // step factor.
            if (!_isPractice) {
                // Correct times recorded always as 0s at top trial deactivation script before this gets called. Therefore simply planting 
                // a check for if lateAnswerBad always set correct to wrong. May need more robust checks for better handling of the edge case scenarios.
                if (trial.Result == AnswerResult.lateAnswerBad) {
                    result = AnswerResult.Wrong;
                }

                UpdateTimeMetrics(trial, responseTime, result);
            }
            trial.Result = result;

            TrialsDone++;

            // Only correct target trials extend the streak. A correct withheld no-target leaves
            // the streak unchanged, and any other result resets it to 0.
            if (trial.Result == AnswerResult.Correct) {
                if (trial.TrialDef.isTarget) {
                    Streak++;
                }
            }
            else {
                Streak = 0;
            }
        }

        private static float GenerateRandomIti(GameDef gameDef, INumberGenerator randomGenerator, ref IList<float> intervals) {
            float add = NextRandomInterval(gameDef, ref intervals, randomGenerator);
            return (gameDef.InterTrialIntervalSec + add);
        }

        [Pure]
        public override TrialDef[] GenerateTrials(GameDef gameDef, INumberGenerator randomGenerator, bool useHeavyPseudoRandomRules)
        {
            TrialsGeneration generator = new TrialsGeneration(useHeavyPseudoRandomRules);
            return generator.GenerateTrials(gameDef, _isSustained, randomGenerator, true).ToArray();
        }

        [Pure]
        protected override AnswerResult CheckAnswer(BaseTrial<TrialDef> trial)
        {
            AnswerResult result;
            // If the window has finished, a target is Correct when answered and Unanswered
            // otherwise, and a no-target is always Correct. If the window has not finished,
            // IsCorrect compares whether the player pressed with the target flag.
            if (trial.ResponseWindowCountdown.Finished(_isPractice))
            {
                if (trial.TrialDef.isTarget)
                {
                    result = trial.PlayerAnswered() ? AnswerResult.Correct : AnswerResult.Unanswered;
                }
                else
                {
                    result = AnswerResult.Correct;
                }
            }
            else
            {
                result = trial.IsCorrect() ? AnswerResult.Correct : AnswerResult.Wrong;
            }
            return result;
        }

        /// <summary>
        /// Consecutive correct targets keep lowering the factor, and a miss first clears a negative
        /// factor before raising it. With correctStepFactor 10 and incorrectStepFactor 30, two
        /// correct targets give -10 then -20, and a following wrong answer gives 0 + 30 = 30. A
        /// correct no-target leaves the factor as it is, and any result outside the four handled
        /// ones throws.
        /// </summary>
        void UpdateTimeMetrics(Trial trial, int responseTime, AnswerResult result)
        {
            bool isTarget = trial.TrialDef.isTarget;
            bool isCorrect = AnswerResult.Correct == result;

            switch(result) {
                case AnswerResult.Correct:
                    
                    if (isTarget)
                    {
                        if (CurrentStepFactor > 0) {
                            CurrentStepFactor = 0;
                        }
                        CurrentStepFactor -= GameDef.correctStepFactor;
                    }

                    break;

                case AnswerResult.Unanswered:
                case AnswerResult.LateAnswer:
                case AnswerResult.Wrong:
                    if (CurrentStepFactor < 0) {
                        CurrentStepFactor = 0;
                    }
                    CurrentStepFactor += GameDef.incorrectStepFactor;
                    break;
                default:
                    throw new ArgumentOutOfRangeException("result", result, null);
            }

            // Correct no-target trials skip the response-window step.
            if (isTarget || !isCorrect)
            {
                CurrentResponseWindow += CurrentStepFactor;
                CurrentResponseWindow = Math.Max(GameDef.minimumResponseTimeWindow, CurrentResponseWindow);
                CurrentResponseWindow = GameDef.responseWindowInterval;
            }
        }
    }
}
