/*
 * Drives a Unity task-switch game: PARTInitialize demands a SunAndMoonStageInfo and starts the
 * base game, and _PlayGame shows instructions and waits for confirmation. After that, _Play runs
 * the trial loop: a cue hint, the stimulus, a wait for an answer, timeout or guardian, then
 * FinishTrial, session recording and scoring. The left button answers OrangeSun and the right
 * answers PurpleMoon. _controller is set in OnMatchStarted and cleared at match end or on
 * ForceFinish. A practice match's median response time seeds the starting window of the next
 * actual match.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using LANRATIX.ACE.Core;
using LANRATIX.ACE.Games.Common;
using LANRATIX.ACE.Games.GenericGame;
using LANRATIX.ACE.Users;
using AlriDex.Utils;
using LANRATIX.ACE.Games.TaskSwitch2.Match;
using LANRATIX.ACE.UI;
using Stimuli;
using RALNOFEN.Scripting;
using LANRATIX.ACE.Core.PlatformSpecifics;

namespace LANRATIX.ACE.Games.TaskSwitch2
{
	public class TaskSwitch2Game
		: BaseGame
	{
		[SerializeField]
		BasicButton _leftButton;
		[SerializeField]
		BasicButton _rightButton;

		StimulusContainer _stimulusContainer;
		const string InstructionsPractice = "TaskSwitch2_InstructionDescriptionPractice";
		const string InstructionsPracticeOnTouch = "TaskSwitch2_InstructionDescriptionPractice.onTouch";
		const string InstructionActual = "TaskSwitch2_InstructionDescription";
		private Session _session;
		private Controller _controller;
		private DateTime _trialTapCountDateTime;
		private SunAndMoonStageInfo stageInfo;
		private GlobalRuntimeContext scriptContext;
		private int _meanPracticeRT;

		bool _forceFinishTrialWrong;
		private int _trialTapCount = -1;
		private float _trialTapCountTime = -1;


		/// <summary>
		/// Invoked once the game finishes, with a fixed game name, the practice flag and the
		/// serialized stage info and script context.
		/// </summary>
		public static Action<string, bool, LightJson.JsonObject, LightJson.JsonObject> OnGameFinish;


		/// <summary>
		/// Returns -1 while no match is running.
		/// </summary>
		public override int Streak { get { return _controller == null ? -1 : _controller.Streak; } }


		public override void PlayGuardianIsOpen()
		{
			base.PlayGuardianIsOpen();
			// A trial interrupted by the guardian is requeued at the end; the trial loop also
			// marks the interrupted attempt wrong.
			if (_controller.CurrentTrial != null) // during a trial
			{
				_controller.AddCurrentTrialToTheEnd();
			}
		}
		public override void ForceFinish ()
		{
			// A trial in progress is finished and recorded before base teardown, so the session
			// keeps it.
			if( _controller.CurrentTrial != null )
			{
				var trial = _controller.CurrentTrial;
				_controller.FinishTrial();
				OnTrialEnded(trial, _controller, _controller.GameDef);
			}
			base.ForceFinish();

			fixationSprite.SetVisible(false);
			_stimulusContainer.Clear();
			// Clearing the controller makes Streak return -1 and stops the match from being
			// treated as running.
			_controller = null;

			_leftButton.Pressed -= OnLeftButtonPressed;
			_rightButton.Pressed -= OnRightButtonPressed;
		}

		public override void PARTInitialize(GeneralBatteryStageInfo stageInfo, GlobalRuntimeContext scriptContext)
		{
			SunAndMoonStageInfo sunAndMoonStageInfo = stageInfo as SunAndMoonStageInfo;
			if(sunAndMoonStageInfo == null)
			{
				throw new ArgumentException("Expected SunAndMoonStageInfo but got " + stageInfo.GetType().Name);
			}
			this.stageInfo = sunAndMoonStageInfo;

			this.scriptContext = scriptContext;

			base.PARTInitialize(stageInfo, scriptContext);
			// The practice flag comes from the stage info and is passed straight into StartGame.
			isPractice = sunAndMoonStageInfo.EnablePractice;
			_baseGameController.StartGame(false, isPractice);
			scoreStage.StarsCalculator = new StarsCalculator();
			_stimulusContainer = GetComponentInChildren<StimulusContainer>(true);
		}



		#region Game flow

		protected override System.Object GenerateGameCreateCtrl(GameCtrlGeneration Ctx)
		{
			return new Controller(timeProvider, randomGenerator);
		}

		protected override void GenerateGameStartMatch(System.Object rawCtrl, GameCtrlGeneration ctx, bool useHeavyRules)
		{
			// Reuses the GameDef cached under this key, or creates one and stores it.
			var gameDef = ctx.GetGameDef<GameDef>() ??
				ctx.SetGameDefinition(new GameDef( ctx.GameDefKey, (BatteryStageInfo)ctx.StageInfo) );

			gameDef.Load();
			gameDef.TrialsUsingAllRules = useHeavyRules;
			((Controller)rawCtrl).StartMatch( gameDef , isPractice , useHeavyRules);
		}

		override protected IEnumerator _PlayGame(GameType gameType)
		{
			var user = context.CurrentUser;
			var controller = GetGeneratedGame<Controller>(GetGameKey(gameType));

			_gameTypeCompleted = false;
			OnGameStarted(user, controller);

			// The Initial game type opens with the color-only instruction; other types show
			// practice or actual instructions, with touch variants on handheld devices.
			string practiceMessage = PlatformInfo.IsHandHeld ? InstructionsPracticeOnTouch : InstructionsPractice;

			if (gameType == GameType.Initial)
				confirmDialog.Open("TaskSwitch2_InstructionDescriptionColor");
			else
			{
				string messageKey = isPractice ? practiceMessage : (PlatformInfo.IsHandHeld ? "TaskSwitch2_InstructionDescription.onTouch" : InstructionActual);
				confirmDialog.Open(messageKey);
			}
			yield return StartCoroutine(confirmDialog.Wait());

			// Declining leaves the coroutine without running the match or OnGameFinished, so
			// _gameTypeCompleted stays false.
			if (!confirmDialog.Confirmed())
			{
				yield break;
			}

			yield return StartCoroutine(_Play(controller));
			_gameTypeCompleted = true;
			OnGameFinished(user);
		}
		public override void SaveButtonsPositions(Dictionary<string, Vector2Int> positions)
		{
			if (_session != null)
				_session.SetButtonsPosition(positions);
		}


		void OnGameStarted (User user, Controller controller)
		{
			GameDef gameDef = controller.GameDef;

			fixationSprite.SetVisible(false);
			_stimulusContainer.Clear();

			_leftButton.Pressed += OnLeftButtonPressed;
			_rightButton.Pressed += OnRightButtonPressed;

			_session = new Session();
			_session.Setup(user, gameDef, context.FbBasePath);
			_session.Start();

			ScoreTrackerComp.gameObject.SetActive(true);
			progressDisplay.Progress = 0.0f;
		}

		void OnGameFinished (User user)
		{
			UpdateFinishStatus();
			FinishSession(_session);

			scoreStage.Score = ScoreTrackerComp.TotalScore;

			_leftButton.Pressed -= OnLeftButtonPressed;
			_rightButton.Pressed -= OnRightButtonPressed;

			ScoreTrackerComp.gameObject.SetActive(false);
			FinishStage();

			OnGameFinish?.Invoke("AceSunAndMoon", isPractice, stageInfo.Serialize(), scriptContext.Serialize());
		}

		private IEnumerator _Play(Controller controller)
		{
			var gameDef = controller.GameDef;
			// Only for a non-practice match after a practice one; for example, a practice median
			// of 650 ms plus a minStartResponseWI of 150 gives an 800 ms starting window.
			if(_meanPracticeRT > 0 && !isPractice)
			{
				controller.SetStartingResponseTimeWindow(_meanPracticeRT + gameDef.minStartResponseWI);
			}
			controller.StartMatch(gameDef, isPractice);

			OnMatchStarted(controller);
			yield return new WaitForSeconds(gameDef.InterTrialIntervalSec);
			_baseGameController.StartCountGoodTrials(controller.Trials.Length);

			int trialCounter = 0;
			while (controller.HasMoreTrials())
			{

                // In the Initial type, tutorials pause the match when TrialsDone reaches
                // OnlyColorTrials and again at OnlyColorTrials plus OnlyShapeTrials. With 4 and 4,
                // the shape instruction comes before trial 5 and the combined one before trial 9.
                if (_baseGameController.GetActualGameType() == GameType.Initial)
                {   
                    if (_controller.TrialsDone == _controller.GameDef.OnlyColorTrials)
                    {         
                        yield return StartCoroutine(TutorialWithinMatch("TaskSwitch2_InstructionDescriptionShape", gameDef.InterTrialIntervalSec));     
                    }
                    if (_controller.TrialsDone == _controller.GameDef.OnlyColorTrials + _controller.GameDef.OnlyShapeTrials)
                    {
                        yield return StartCoroutine(TutorialWithinMatch("TaskSwitch2_InstructionDescriptionBoth", gameDef.InterTrialIntervalSec));
                    }
                }
  

				var trial = _controller.StartTrial();
				yield return StartCoroutine(OnTrialStarted(gameDef, trial));

				// Set when the guardian opened during the hint; the answer wait is skipped and the
				// trial finishes at once.
				if (!_forceFinishTrialWrong)
				{
					if (isPractice)
					{
						StartRestartTimeOutPractice(_session);
					}

					// If the window runs out with no answer and no guardian, a buffer period still
					// accepts a late press.
					yield return new WaitUntil(() => trial.PlayerAnswered() || 
												 trial.ResponseWindowCountdown.Finished(isPractice) || 
												 _playGuardianOpen);

					if (!trial.PlayerAnswered() && !_playGuardianOpen)
					{
						yield return WaitBufferResponseTime(() => trial.PlayerAnswered());
					}
				}
				controller.FinishTrial();
				OnTrialResponse.Invoke();
				// A guardian interruption forces this attempt to Wrong and resets the streak; the
				// flag is cleared so the next trial starts normally.
				if (_playGuardianOpen)
				{
					trial.Result = AnswerResult.Wrong;
					_playGuardianOpen = false;
					_controller.ResetStreak();
				}

				ActionButtonDebugMessage.Get().UpdateMeanFPS("TaskSwitch", trialCounter);
				trialCounter++;

				OnTrialEnded(trial, _controller, gameDef);

				_baseGameController.AddNewTrialToCount(trial.Result == AnswerResult.Correct);


                // Both values are in seconds: the feedback display time plus this trial's
                // inter-trial interval.
                yield return new WaitForSeconds(gameDef.TrialResultIntervalSec + trial.ITI);
				if (_playGuardianOpen)
				{
					_playGuardianOpen = false;
				}
			}
			_baseGameController.FinishSection();
			OnMatchEnded (controller);
		}

		private IEnumerator TutorialWithinMatch(string messageKey, float outTime)
		{
		    // The buttons are hidden and the match-ended event fires, so the tutorial dialog acts
		    // as a pause; both are undone after confirmation and outTime.
		    _rightButton.gameObject.SetActive(false);
            _leftButton.gameObject.SetActive(false);

            OnMatchEndedEvent.Invoke();
            confirmDialog.Open(messageKey);
            yield return StartCoroutine(confirmDialog.Wait());
			yield return new WaitForSeconds(outTime);
			_rightButton.gameObject.SetActive(true);
            _leftButton.gameObject.SetActive(true);

            OnMatchStartedEvent.Invoke();
        }

		void OnMatchStarted (Controller controller)
		{
			progressDisplay.Progress = 0.0f;
			// The trial loop, the button handlers and ForceFinish all use this field from here on.
			_controller = controller;
			ScoreTrackerComp.Begin(controller.TrialCount);
			_rightButton.gameObject.SetActive(true);
			_leftButton.gameObject.SetActive(true);
			_playGuardianOpen = false;
			_stimulusContainer.Clear();
			_trialTapCount = 0;

			MatchStarted=true;
			OnMatchStartedEvent.Invoke ();
		}

		IEnumerator OnTrialStarted(GameDef gameDef, Trial trial)
		{
			// restart time for nativetouch
			LANRATIX.ACE.Core.SceneMainCompManager.Inst().GetComponentInActiveScenes<LANRATIX.ACE.Core.SceneMainComp>().ReStart(0);
			
			ActionButtonDebugMessage.Get().ResetFPSMean();
			_forceFinishTrialWrong = false;
			UI_StatsManager.Get.ShowMessage("Trial started");


			_session.SetTrialStartDate();
			_stimulusContainer.DisplayHint( trial.TrialDef.testType );
			OnTrialShowCue.Invoke();
			// Polled once per frame against the injected time provider.
			CountDown hintCountDown = new CountDown(gameDef.HintIntervalSec, timeProvider);
			hintCountDown.Start();
			do
			{
				yield return null;
			}
			while (!hintCountDown.Finished());
			// A guardian opened during the hint means the stimulus is never shown and no answer
			// wait starts.
			if (_playGuardianOpen)
			{
				_forceFinishTrialWrong = true;
			}
			else
			{
				_stimulusContainer.DisplayStimulus(trial.TrialDef);
				_controller.StartWaitForAnswer();
			}

			OnTrialStartedEvent.Invoke ();
		}

		void OnTrialEnded(Trial trial, Controller controller , GameDef gameDef)
		{
			AnswerResult result = trial.Result;
			// A bad late answer is scored as Wrong but recorded as LateAnswer.
			if (trial.Result == AnswerResult.lateAnswerBad)
			{
				result = AnswerResult.Wrong;
				trial.Result = AnswerResult.LateAnswer;
			}
			// When answered, the finish time is the moment of recording rather than the press;
			// otherwise "NoResponse" is written instead.
			DateTime responseWindowFinish = new DateTime();
			if (trial.PlayerAnswered())
				responseWindowFinish = DateTime.UtcNow;

			_session.RecordTrial( (int)trial.ResponseWindowCountdown.DurationMs,
									trial.ResponseTime,
									trial.TrialDef,
									trial.PlayerAnswer,
									_trialTapCount,
									(int)(trial.ITI * 1000), //in ms
									trial.ResponseWindowCountdown.DurationMs + GlobalConfig.Get().ResponseTimeBuffer,
									trial.ResponseWindowCountdown.ResponseWindowStart.ToString(),
									trial.PlayerAnswered()? responseWindowFinish.ToString():"NoResponse",
									GetFeedBackResult(trial.Result),
									trial.PlayerAnswered(),
									_session.GetTrialStartDate().ToString()
								);

			// Scored with the adjusted result, so a bad late answer counts as wrong; the tap
			// counters reset for the next trial.
			ScoreTrackerComp.UpdateScore(result, trial.ResponseTime, true, Streak);
			_trialTapCount = 0;
			_trialTapCountTime = 0;

			_stimulusContainer.Clear();
			fixationSprite.SendFeedback(result, gameDef.TrialResultIntervalSec);
			progressDisplay.Progress = (float)controller.TrialsDone / controller.TotalTrials;
		}

		void OnMatchEnded(Controller controller)
		{
			OnMatchEndedEvent.Invoke ();

			_rightButton.gameObject.SetActive(false);
			_leftButton.gameObject.SetActive(false);

			StartCoroutine(streakDisplayComp.HideStreakAfterSeconds(0));
			// Kept for the next match's starting response window.
			if(isPractice )
				_meanPracticeRT = controller.GetLastMedianResponseTime();
			// Clearing the controller makes Streak return -1 until the next match starts.
			_controller = null;
		}

		#endregion
		#region Raw inputs
		void OnLeftButtonPressed(IBasicButton basicButton)
		{
			UI_StatsManager.Get.ShowMessage("Left button pressed");
			// The first press of a trial (tap count 0, or -1 before any match) logs timer data;
			// later presses log extra-tap times instead.
			if( _trialTapCount <= 0)
			{
				var nGUI = ActionButtonDebugMessage.Get();
				nGUI.UpdateNGUItime(Time.fixedTime);
				_session.AddTimerData(nGUI.NGUITime, nGUI.NativeTouchTime, nGUI.DifferenceNGUI_NT);
			}
			else
			{
				var nGUI = ActionButtonDebugMessage.Get();
				nGUI.UpdateNGUItime(Time.fixedTime);
				_trialTapCountTime = nGUI.NGUITime;
				_trialTapCountDateTime = DateTime.Now;
				_session.AddExtraTapTimerData(_trialTapCountTime,  _trialTapCountDateTime);
			}
			_trialTapCount++;

			if (isPractice)
				FinishTimeOutPractices();
			// Answer may throw InvalidOperationException; it is swallowed here, so rejected
			// presses are ignored without breaking the handler.
			try
			{
				_controller.Answer(SymbolResponse.OrangeSun);
			}
			catch (InvalidOperationException)
			{
			}
		}

		void OnRightButtonPressed(IBasicButton basicButton)
		{
			UI_StatsManager.Get.ShowMessage("Right button pressed");
		
			if( _trialTapCount <= 0)
			{
				var nGUI = ActionButtonDebugMessage.Get();
				nGUI.UpdateNGUItime(Time.fixedTime);
				_session.AddTimerData(nGUI.NGUITime, nGUI.NativeTouchTime, nGUI.DifferenceNGUI_NT);
			}
			else
			{
				var nGUI = ActionButtonDebugMessage.Get();
				nGUI.UpdateNGUItime(Time.fixedTime);
				_trialTapCountTime = nGUI.NGUITime;
				_trialTapCountDateTime = DateTime.Now;
				_session.AddExtraTapTimerData(_trialTapCountTime,  _trialTapCountDateTime);
			}
			_trialTapCount++;

			if (isPractice)
				FinishTimeOutPractices();

			try
			{
				// Mirrors the left handler but answers PurpleMoon.
				_controller.Answer(SymbolResponse.PurpleMoon);
			}
			catch (InvalidOperationException)
			{
			}
		}
		#endregion
		#region Session update
		protected override void CancelGameModule()
		{
			UpdateSessionFinishStatus();
			// The session is finished only if a match is still running.
			if (_controller != null)
			{
				FinishSession(_session);
			}
		}
		protected override void UpdateSessionFinishStatus()
		{
			if (_controller != null)
				UpdateFinishStatus();
		}
		
		protected override void UpdateFinishStatus()
		{
			// set the session state
			Session.FinishMode finishMode = _gameTypeCompleted ? Session.FinishMode.RealComplete : Session.FinishMode.GameTypeNoComplete;

			_session.SetFinishFlag( finishMode);
		}

		#endregion
	}
}
