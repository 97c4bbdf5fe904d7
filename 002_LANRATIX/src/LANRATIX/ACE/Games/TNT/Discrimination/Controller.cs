/*
 * Runs the discrimination trials of the TNT game on top of BaseController. It generates trials
 * according to TapOnly, starts each trial with a response-window countdown and scores taps and
 * withheld responses. It also adapts the response window as a staircase through the step factor
 * and window kept in _currentTestTypeData.
 */
#region

using System;
using LANRATIX.ACE.Core;
using LANRATIX.ACE.Games.GenericGame;
using AlriDex.Adapters;
using JetBrains.Annotations;
using LANRATIX.ACE.Games.TNT;
using UnityEngine;
using Random = UnityEngine.Random;

#endregion

namespace LANRATIX.ACE.Games.TNT.Discrimination {
public class Controller : BaseController<Trial, TrialDef, GameDef> {
	public bool TapOnly { get; set; }

	public Controller(ITimeProvider timeProvider, INumberGenerator numberGenerator) : base(timeProvider, numberGenerator) {}
	public Controller() : base() {}


	public override int TrialCount => GameDef.trialCount;

	/// <summary>
	/// A correct result on a non-target trial lowers Streak by one.
	/// </summary>
	protected override void UpdatesWithGameResult(BaseTrial<TrialDef> trial) {
		var ourTrial = (Trial)trial;
		
		if(trial.Result == AnswerResult.Correct && !ourTrial.IsTarget()) {
			Streak -= 1;
		}
	}

	/// <summary>
	/// Trials is cleared and TapOnly is stored before base.StartMatch, because GenerateTrials
	/// builds its generator from TapOnly.
	/// </summary>
	public void StartMatch(GameDef gameDef, bool isPractice, bool tapOnly, bool useHeavyRules = true) {
		Trials = null;

		TapOnly = tapOnly;

		base.StartMatch(gameDef, isPractice, useHeavyRules);
	}

	public override Trial StartTrial() {
		// On the first trial the step factor restarts at zero. The window takes
		// _adjustedInitialRTW when it is positive, and resetting that field to -1 means the value
		// is used only once; otherwise the game definition's interval is used.
		if (TrialsDone == 0) {
			_currentTestTypeData.CurrentStepFactor = 0;

			if (_adjustedInitialRTW > 0) {
				_currentTestTypeData.CurrentResponseWindow = _adjustedInitialRTW;
				_adjustedInitialRTW = -1;
			} else {
				_currentTestTypeData.CurrentResponseWindow = GameDef.responseWindowInterval;
			}
		}

		var trial = base.StartTrial();
		trial.SetquestionTimestamp(_timeProvider.FixedTimeMs);
		// Practice trials that are not targets use the fixed practice interval, and every other
		// trial uses the adaptive window.
		trial.ResponseWindowCountdown = new AlriDex.Utils.CountDown(
			_isPractice && Trials[TrialsDone].testType != TestType.Target
				? GameDef.noGoPracticeresponseWindowInterval
				: CurrentResponseWindow,
			_timeProvider);
		trial.ResponseWindowCountdown.Start();

		return trial;
	}

	public override TrialDef[] GenerateTrials(GameDef gameDef, INumberGenerator randomGen, bool useHeavyRules) {
		var generator = new TrialsGeneration(false, TapOnly);
		var trials = generator.GenerateTrials(gameDef, randomGen);
		return trials.ToArray();
	}
	
	protected override AnswerResult CheckAnswer(BaseTrial<TrialDef> trial) {
		if (trial.IsCorrect()) {
			return base.CheckAnswer(trial);
		}

		if (trial.PlayerAnswered()) {
			return AnswerResult.Wrong;
		}
		
		return AnswerResult.Correct;
	}

	/// <summary>
	/// Staircase example with correctStepFactor 10 and incorrectStepFactor 20: starting from 0, a
	/// miss makes the factor 20 and the window grows by 20. A following correct target first resets
	/// the positive factor to 0 and then sets it to -10, shrinking the window by 10. A second
	/// correct target then gives -20, so a change of direction always restarts from zero.
	/// </summary>
	protected override void UpdateTimeMetrics(AnswerResult result) {
		var isTarget = GetTrialByIndex(TrialsDone).testType == TestType.Target;
		var isCorrect = result == AnswerResult.Correct;

		//Calculate stepFactor based on trial
		switch (result) {
			case AnswerResult.Correct:
				if (isTarget) {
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
				throw new ArgumentOutOfRangeException(nameof(result), result, null);
		}

		// A correct non-target trial leaves the window unchanged, and every other outcome shifts
		// it by the step factor, never below minimumResponseTimeWindow.
		if (isTarget || !isCorrect) {
			CurrentResponseWindow += CurrentStepFactor;

			CurrentResponseWindow = Math.Max(GameDef.minimumResponseTimeWindow, CurrentResponseWindow);
		}
	}
}
}
