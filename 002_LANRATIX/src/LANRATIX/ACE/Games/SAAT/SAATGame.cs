/*
 * Runs the SAAT task on screen: it prepares the controller and game definition for sustained or
 * impulsive mode, shows the instructions, plays the trials in a coroutine and logs each one to a
 * Session. _PlayGame opens the dialog and, once it is confirmed, runs _PlayHand. _PlayHand loops
 * through StartTrial, a brief cue, a wait for a press, the window's end or the guardian, then
 * FinishTrial, OnTrialEnded and the inter-trial wait. Button presses reach the controller through
 * OnButtonPressed, using the _controller set in OnMatchStarted. A practice match leaves its median
 * response time in _meanPracticeRT, which widens the starting window of the next real match.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using AlriDex.Utils;
using DG.Tweening;
using LightJson;
using Stimuli;
using LANRATIX.ACE.Core;
using LANRATIX.ACE.Core.PlatformSpecifics;
using LANRATIX.ACE.Core.Scenes.Main;
using LANRATIX.ACE.Core.Sounds;
using LANRATIX.ACE.Games.Common;
using LANRATIX.ACE.Games.GenericGame;
using LANRATIX.ACE.Games.SAAT.Match;
using LANRATIX.ACE.Games.SAAT.Sustained;
using LANRATIX.ACE.UI;
using LANRATIX.ACE.Utilities;
using LANRATIX.ACE.Utilities.Timers;
using UnityEngine;
using Controller = LANRATIX.ACE.Games.SAAT.Match.Controller;

namespace LANRATIX.ACE.Games.SAAT {
    /// <summary>
    /// Game Controller for the SAAT Task
    /// </summary>
    public class SAATGame : BaseGame {
        #region References
        [SerializeField] private BasicButton _actionButton = null;
        [SerializeField] private UISprite _topSymbolSprite = null;
        [SerializeField] private UISprite _bottomSymbolSprite = null;
        #endregion

        [Header("RTL Description")] [SerializeField]
        private int maxCharactersInRTL;

        [SerializeField] private bool _impulsive;

        public static Action<string, bool, JsonObject, JsonObject> OnGameFinish;

        /// <summary>
        /// Returns -1 when no match controller is set, so callers can tell "no match" apart from a
        /// streak of 0.
        /// </summary>
        public override int Streak {
            get {
                if (_controller != null)
                    return _controller.Streak;
                else
                    return -1;
            }
        }

        /// <summary>
        /// A trial still in progress is finished and recorded before the base shutdown so its
        /// result is kept. The UI is then hidden and the press handler removed.
        /// </summary>
        public override void ForceFinish() {
            if (_controller.CurrentTrial != null) {
                Trial trial = _controller.CurrentTrial;
                _controller.FinishTrial();
                OnTrialEnded(trial, _controller, _controller.GameDef);
            }

            base.ForceFinish();

            _actionButton.gameObject.SetActive(false);
            _topSymbolSprite.gameObject.SetActive(false);
            _bottomSymbolSprite.gameObject.SetActive(false);
            fixationSprite.SetVisible(false);
            _actionButton.Pressed -= OnButtonPressed;
            _controller = null;
        }

        /// <summary>
        /// An interrupted trial is queued again at the end so it is played later.
        /// </summary>
        public override void PlayGuardianIsOpen() {
            base.PlayGuardianIsOpen();
            if (_controller.CurrentTrial != null) _controller.AddCurrentTrialToTheEnd();
        }

        //////////////////////////////////////////////////////////////////////////////////////////
        // Game Implementation
        //////////////////////////////////////////////////////////////////////////////////////////

        #region Members
        private string InstructionsInitial = "SAAT_InstructionInitial{0}";
        /// <summary>
        /// The OnTouch keys are used on handheld devices and carry no hand placeholder. The {0} in
        /// the neighbouring keys is filled with _Left or _Right in OpenDialog.
        /// </summary>
        private const string InstructionsInitialOnTouch = "SAAT_InstructionInitial.onTouch";

        private string InstructionsSustainedReal = "SAAT_InstructionSustainedReal{0}";
        private const string InstructionsSustainedRealOnTouch = "SAAT_InstructionSustainedReal.onTouch";

        private string InstructionsImpulsivePractice = "SAAT_InstructionImpulsivePractice{0}";
        private const string InstructionsImpulsivePracticeOnTouch = "SAAT_InstructionImpulsivePractice.onTouch";

        private string InstructionsImpulsiveReal = "SAAT_InstructionImpulsiveReal{0}";
        private const string InstructionsImpulsiveRealOnTouch = "SAAT_InstructionImpulsiveReal.onTouch";

        private Session _session = null;
        private Controller _controller = null;
        private GameDef _gameDef = null;
        private DateTime _trialTapCountDateTime;
        /// <summary>
        /// Counts presses made while one press was already counted since the last reset or trial
        /// end. It is only incremented, so the value sent with each recorded trial is a running
        /// total.
        /// </summary>
        private int interTrialTapCount = 0;
        /// <summary>
        /// Holds -1 after ResetTapCount and 0 after OnTrialEnded. OnButtonPressed logs timer data
        /// on a press at 0 or less and logs extra-tap data on a press at 1.
        /// </summary>
        private int _trialTapCount = -1;
        private float _trialTapCountTime = -1;
        /// <summary>
        /// Stays -1 until a practice match ends, and ApplyMeanRT uses it only when it is positive.
        /// </summary>
        private int _meanPracticeRT = -1;
        private bool _resetMeanRTs;
        /// <summary>
        /// Number of finished practice games: 0 selects the initial instructions, and any other
        /// value selects the impulsive-practice ones.
        /// </summary>
        private int practicesPlayed;

        private UFOStageInfo stageInfo;
        private RALNOFEN.Scripting.GlobalRuntimeContext scriptContext;
        #endregion

        /// <summary>
        /// Rejects stage info that is not a UFOStageInfo with ArgumentException. The parsed info
        /// and script context are kept for the OnGameFinish event, and practice mode is read from
        /// the stage before the base game controller starts.
        /// </summary>
        public override void PARTInitialize(GeneralBatteryStageInfo stageInfo, RALNOFEN.Scripting.GlobalRuntimeContext scriptContext) {
            UFOStageInfo parsedStageInfo = stageInfo as UFOStageInfo;

            if (parsedStageInfo == null) {
                throw new ArgumentException("Expected UFOStageInfo but got " + stageInfo.GetType().Name);
            }

            this.stageInfo = parsedStageInfo;
            this.scriptContext = scriptContext;

            base.PARTInitialize(stageInfo, scriptContext);

            isPractice = parsedStageInfo.EnablePractice;
            _baseGameController.StartGame(false, isPractice);
            // Star thresholds differ by mode; see StarsCalculator.
            scoreStage.StarsCalculator = new StarsCalculator(_impulsive);
        }

        protected override object GenerateGameCreateCtrl(GameCtrlGeneration Ctx) {
            return new Controller(timeProvider, randomGenerator, _impulsive);
        }

        /// <summary>
        /// Sustained mode reads a Sustained.GameDef, which loads from its own path, while impulsive
        /// mode uses the base GameDef built from the stage info. An existing definition in the
        /// context is reused; otherwise a new one is registered. The definition is loaded before
        /// the rules flag is set and before the match starts, and the sustained flag passed on is
        /// the inverse of _impulsive.
        /// </summary>
        protected override void GenerateGameStartMatch(object rawCtrl, GameCtrlGeneration ctx, bool useHeavyRules) {
            GameDef gameDef;
            if (!_impulsive) {
                gameDef = ctx.GetGameDef<LANRATIX.ACE.Games.SAAT.Sustained.GameDef>();
                
                if (gameDef == null) {
                    gameDef = ctx.SetGameDefinition<LANRATIX.ACE.Games.SAAT.Sustained.GameDef>(new LANRATIX.ACE.Games.SAAT.Sustained.GameDef(ctx.GameDefKey));
                }
            } else {
                gameDef = ctx.GetGameDef<GameDef>() ?? ctx.SetGameDefinition<GameDef>(new GameDef(ctx.GameDefKey, ctx.StageInfo));
            }
            gameDef.Load();

            gameDef.TrialsUsingAllRules = useHeavyRules;

            ((Controller)rawCtrl).StartMatch(gameDef, isPractice, !_impulsive, useHeavyRules);
        }

        protected override IEnumerator _PlayGame(GameType gameType) {
            LANRATIX.ACE.Users.User user = context.CurrentUser;

            _resetMeanRTs = true;
            _gameTypeCompleted = false;

            // Only non-Initial game types play a match; the Initial type is marked completed at
            // once. Generated sustained games are looked up with the -s key suffix.
            if (gameType != GameType.Initial) {
                string sufix = _impulsive ? "" : "-s";
                Controller controller = GetGeneratedGame<Controller>(GetGameKey(gameType, sufix));
                OnGameStarted(user, controller.GameDef);

                // Inform the user that it is time to get ready
                OpenDialog(gameType == GameType.Initial, user.IsLeftHanded, !_impulsive);
                yield return StartCoroutine(confirmDialog.Wait());

                //if we cancel the game
                if (!confirmDialog.Confirmed())
                    yield break;

                //We do not call the Session.Finish because we want to finish the session when the level ends.
                yield return StartCoroutine(_PlayHand(controller));
            }

            _gameTypeCompleted = true;
            OnGameFinished(user);
        }

        public override void SaveButtonsPositions(Dictionary<string, Vector2Int> positions) {
            if (_session != null)
                _session.SetButtonsPosition(positions);
        }

        #region Game workflow

        /// <summary>
        /// Picks the instruction term. In practice it uses the initial instructions for the first
        /// practice game and the impulsive-practice ones after that. Outside practice it uses the
        /// real instructions for the sustained or impulsive mode. Handheld devices get the OnTouch
        /// variants. The translated text is formatted with the General_KeyF or General_KeyJ term,
        /// chosen by handedness.
        /// </summary>
        private void OpenDialog(bool initialTrial, bool isLeftHanded, bool sustained) {
            string hand = Context.Get().CurrentUser.IsLeftHanded ? "_Left" : "_Right";
            InstructionsInitial = string.Format(InstructionsInitial, hand);
            InstructionsSustainedReal = string.Format(InstructionsSustainedReal, hand);
            InstructionsImpulsivePractice = string.Format(InstructionsImpulsivePractice, hand);
            InstructionsImpulsiveReal = string.Format(InstructionsImpulsiveReal, hand);

            var instruction = "";

            if(practicesPlayed == 0) {
                instruction = PlatformInfo.IsHandHeld ? InstructionsInitialOnTouch : InstructionsInitial;
            }
            else {
                instruction = PlatformInfo.IsHandHeld ? InstructionsImpulsivePracticeOnTouch : InstructionsImpulsivePractice;
            }



            var nextInstuction = sustained ? (PlatformInfo.IsHandHeld ? InstructionsSustainedRealOnTouch : InstructionsSustainedReal) : (PlatformInfo.IsHandHeld ? InstructionsImpulsiveRealOnTouch : InstructionsImpulsiveReal);

            Debug.Log(String.Format("Practice instruction: {0} || Real Instruction: {1}", instruction, nextInstuction));

            // In practice, initialTrial forces the initial instructions no matter how many
            // practice games were played.
            var msgInstructions = I2.Loc.LocalizationManager.GetTermTranslation(isPractice ? (initialTrial ? (PlatformInfo.IsHandHeld ? InstructionsInitialOnTouch : InstructionsInitial) : instruction) : nextInstuction, false, 0, true, false, null, null, true);
            var msgGeneralHand = I2.Loc.LocalizationManager.GetTermTranslation(isLeftHanded ? "General_Left.onTouch" : "General_Right.onTouch", false, 0, true, false, null, null, true);
            var msgGeneralKey = I2.Loc.LocalizationManager.GetTermTranslation(isLeftHanded ? "General_KeyF" : "General_KeyJ", false, 0, true, false, null, null, true);
            var msg = String.Format(msgInstructions, msgGeneralKey);
            confirmDialog.Open(msg);

            // The voiceover is given the chosen practice or real term key as its clip name.
            VoiceoverSpec vs = transform.Find("UI Root/InstructionsDialog").GetComponent<VoiceoverSpec>();
            string clip = isPractice ? instruction : nextInstuction; 
            vs.AudioClipName = clip;
            vs.Play();
        }

        /// <summary>
        /// Hides the cue sprites and the button until the match starts, and subscribes the press
        /// handler, which OnGameFinished and ForceFinish remove. A session that already exists is
        /// set up again with New false, which keeps its details list. Otherwise a new session is
        /// created with trial count 0 and a fresh list.
        /// </summary>
        private void OnGameStarted(LANRATIX.ACE.Users.User user, GameDef gameDef) {
            _actionButton.gameObject.SetActive(false);
            _topSymbolSprite.gameObject.SetActive(false);
            _bottomSymbolSprite.gameObject.SetActive(false);
            fixationSprite.SetVisible(false);

            _actionButton.Pressed += OnButtonPressed;

            if (_session != null) {
                // Setup the same session, with the same file ID.
                _session.Setup(user, gameDef, context.FbBasePath, false);
            }
            else {
                // Setup Brand New session now.
                _session = new Session(_impulsive);
                _session.SetTrialCount(0);
                _session.Setup(user, gameDef, context.FbBasePath, true);
            }
            _session.Start();

            ScoreTrackerComp.gameObject.SetActive(true);
            progressDisplay.Progress = 0;
        }

        /// <summary>
        /// The finish status is set before the session is finished so the stored flag reflects
        /// whether the game type completed. The session is then dropped so the next game creates a
        /// new one. OnGameFinish reports the practice flag along with the serialized stage info and
        /// script context.
        /// </summary>
        private void OnGameFinished(LANRATIX.ACE.Users.User user) {
            UpdateFinishStatus();
            if (isPractice) {
                practicesPlayed += 1;
            }

            FinishSession(_session);
            scoreStage.Score = ScoreTrackerComp.TotalScore;
            ScoreTrackerComp.gameObject.SetActive(false);
            _actionButton.Pressed -= OnButtonPressed;

            _session = null;

            FinishStage();

            OnGameFinish?.Invoke("AceUfo", isPractice, stageInfo.Serialize(), scriptContext.Serialize());
        }

        #endregion

        #region Play hand

        /// <summary>
        /// Applies the practice median, then restarts the match with heavy pseudo-random rules off.
        /// OnMatchStarted then stores the controller in _controller, which the trial loop and the
        /// button handler use.
        /// </summary>
        private IEnumerator _PlayHand(Controller controller) {
            GameDef gameDef = controller.GameDef;

            ApplyMeanRT(controller);

            controller.StartMatch(controller.GameDef, isPractice, !_impulsive, false);

            OnMatchStarted(controller);

            yield return new WaitForSeconds(2.0f);

            // Good trials are counted separately for Target and NoTarget, starting after the
            // two-second lead-in.
            _baseGameController.StartCountGoodTrials(gameDef.trialCount, new string[] { "Target", "NoTarget" });

            int trialCounter = 0;

            // Test trials loop
            while (_controller.HasMoreTrials()) {
                float playerDelta = Time.fixedTime;

                Trial trial = _controller.StartTrial();

                OnTrialStarted(trial, gameDef);

                if (isPractice) {
                    if (trial.TrialDef.isTarget) {
                        this.StartRestartTimeOutPractice(_session);
                    }
                    else {
                        PauseTimeOutPractice();
                    }
                }

                // Resumes on a press, at the end of the response window, or when the guardian
                // opens. Finished receives true only for practice target trials.
                yield return new WaitUntil(() => trial.PlayerAnswered() || trial.ResponseWindowCountdown.Finished(isPractice && trial.TrialDef.isTarget) || _playGuardianOpen);

                if (trial.PlayerAnswered()) {
                    float result = Time.fixedTime - playerDelta;
                }

                if (!isPractice) {
                    long elapsedTime = (long)trial.ResponseWindowCountdown.TimeLeft();
                }

                OnTrialResponse.Invoke();

                _controller.FinishTrial();
                // FinishTrial has already scored the trial. An open guardian then overrides the
                // result with Wrong, clears the streak and the tap count, and lowers the guardian
                // flag.
                if (_playGuardianOpen) {
                    trial.Result = AnswerResult.Wrong;
                    _playGuardianOpen = false;
                    _controller.ResetStreak();
                    ResetTapCount();
                }
                ActionButtonDebugMessage.Get().UpdateMeanFPS("SAAT", trialCounter);
                trialCounter++;

                // The trial is logged and scored before the inter-trial wait, but the
                // Target/NoTarget count is updated only after the wait.
                OnTrialEnded(trial, _controller, gameDef);
                ResetTapCount();     
                yield return new WaitForSeconds(trial.ITI);
                // Clears a guardian opened during the wait so it cannot end and fail the next
                // trial.
                if (_playGuardianOpen) _playGuardianOpen = false;

                _baseGameController.AddNewTrialToCount(trial.Result == AnswerResult.Correct, (trial.TrialDef.isTarget ? "Target" : "NoTarget"));
            }

            _baseGameController.FinishSection();
            OnMatchEnded(_controller);
        }

        /// <summary>
        /// Applies only to real matches that follow a practice with a positive median. With a
        /// median of 450 ms and minStartResponseWI 200, the starting window becomes 650.
        /// </summary>
        private void ApplyMeanRT(Controller controller) {
            if (!isPractice && _meanPracticeRT > 0) {
                controller.SetStartingResponseTimeWindow(_meanPracticeRT + controller.GameDef.minStartResponseWI);
            }
        }

        /// <summary>
        /// The score tracker expects trialCount × targetFrequency target trials, truncated: 50
        /// trials at 0.25 give 12.
        /// </summary>
        private void OnMatchStarted(Controller controller) {
            progressDisplay.Progress = 0;
            this._controller = controller;

            ScoreTrackerComp.Begin((int)(controller.GameDef.trialCount * controller.GameDef.targetFrequency));
            if (isPractice && _resetMeanRTs) {
                _resetMeanRTs = false;
            }

            // A new match starts with the guardian flag cleared and taps reset to -1. The button
            // is enabled while both cue sprites stay hidden.
            _playGuardianOpen = false;
            ResetTapCount();

            _actionButton.gameObject.SetActive(true);
            _topSymbolSprite.gameObject.SetActive(false);
            _bottomSymbolSprite.gameObject.SetActive(false);
            
            MatchStarted = true;
            OnMatchStartedEvent.Invoke();
        }

        /// <summary>
        /// Restarts the main scene and marks the trial start in the session. It then shows the top
        /// sprite for a target and the bottom one for a no-target, and HideCue removes it after 0.1
        /// s.
        /// </summary>
        private void OnTrialStarted(Trial trial, GameDef gameDef) {
            var sceneMain = SceneMainCompManager.Inst().GetComponentInActiveScenes<SceneMainComp>();
            sceneMain.ReStart(0);
            ActionButtonDebugMessage.Get().ResetFPSMean();
            _session.SetTrialStartDate();

            if (trial.TrialDef.isTarget) {
                _topSymbolSprite.gameObject.SetActive(true);
            }
            else {
                _bottomSymbolSprite.gameObject.SetActive(true);
            }

            Invoke("HideCue", 0.1f);
            OnTrialShowCue.Invoke();
            OnTrialStartedEvent.Invoke();
        }

        private void HideCue() {
            _topSymbolSprite.gameObject.SetActive(false);
            _bottomSymbolSprite.gameObject.SetActive(false);
        }

        /// <summary>
        /// A coroutine variant that takes milliseconds, checks real time on each fixed update and
        /// hides both sprites once the span has passed; 100 gives 0.1 s.
        /// </summary>
        private IEnumerator HideCue(float miliseconds) {
            miliseconds *= 0.001f;

            float startingTime = Time.realtimeSinceStartup;
            while(Time.realtimeSinceStartup - startingTime < miliseconds) {
                yield return new WaitForFixedUpdate();
            }
            _topSymbolSprite.gameObject.SetActive(false);
            _bottomSymbolSprite.gameObject.SetActive(false);
        }



        /// <summary>
        /// The response timestamp is taken when this runs, after the wait, not at the press, and
        /// unanswered trials log NoResponse. The inter-trial interval is logged in whole
        /// milliseconds, so 1.25 s becomes 1250. The maximum response time adds the global response
        /// buffer to the window length.
        /// </summary>
        private void OnTrialEnded(Trial trial, Controller controller, GameDef gameDef) {
            DateTime mouseDownDateTime;
            mouseDownDateTime = new DateTime();

            if (trial.PlayerAnswered()) {
                mouseDownDateTime = DateTime.UtcNow;
            }

            _session.RecordTrial(
              trial.ResponseTime,
              (int)(trial.ResponseWindowCountdown.DurationMs),
              trial.TrialDef.isTarget,
              trial.PlayerAnswered(),
              interTrialTapCount,
              (int)(trial.ITI * 1000),
              (trial.ResponseWindowCountdown.DurationMs + GlobalConfig.Get().ResponseTimeBuffer),
              trial.ResponseWindowCountdown.ResponseWindowStart.ToString(),
              trial.PlayerAnswered() ? mouseDownDateTime.ToString() : "NoResponse",
              GetFeedBackResult(trial.Result),
              trial.PlayerAnswered(),
              _session.GetTrialStartDate().ToString()
            );

            ScoreTrackerComp.UpdateScore(trial.Result, trial.ResponseTime, trial.TrialDef.isTarget, Streak, true);
            // Zeroes tap tracking so the first press during the inter-trial wait is again logged
            // as a first tap.
            _trialTapCount = 0;
            _trialTapCountTime = 0;

            _topSymbolSprite.gameObject.SetActive(false);
            _bottomSymbolSprite.gameObject.SetActive(false);

            // The float cast avoids integer division: 15 of 60 trials done gives 0.25.
            progressDisplay.Progress = (float)controller.TrialsDone / controller.TotalTrials;
        }

        /// <summary>
        /// Only a practice match stores its median response time, which sets the next match's
        /// starting window.
        /// </summary>
        private void OnMatchEnded(Controller controller) {
            OnMatchEndedEvent.Invoke();
            _actionButton.gameObject.SetActive(false);

            StartCoroutine(streakDisplayComp.HideStreakAfterSeconds(0f));
            
            if (isPractice) {
                _meanPracticeRT = controller.GetLastMedianResponseTime();
            }

            _controller = null;
        }

        /// <summary>
        /// Logs touch timing on the first press after a reset or trial end and extra-tap timing on
        /// the second press, then forwards the press as an answer. Presses while the guardian is
        /// open first reset the counter, so they count as a first tap. An InvalidOperationException
        /// from Answer is swallowed, so a refused answer raises no error.
        /// </summary>
        private void OnButtonPressed(IBasicButton basicButton) {
            if (_playGuardianOpen)
                ResetTapCount();

            if (_trialTapCount <= 0) {
                ActionButtonDebugMessage instance = ActionButtonDebugMessage.Get();
                instance.UpdateNGUItime(Time.fixedTime);
                _session.AddTimerData(instance.NGUITime, instance.NativeTouchTime, instance.DifferenceNGUI_NT);
            }
            if (_trialTapCount == 1) {
                ActionButtonDebugMessage instance = ActionButtonDebugMessage.Get();
                instance.UpdateNGUItime(Time.fixedTime);
                _trialTapCountTime = instance.NGUITime;
                _trialTapCountDateTime = DateTime.UtcNow;
                _session.AddExtraTapTimerData(_trialTapCountTime, _trialTapCountDateTime);
                interTrialTapCount++;
            }
            _trialTapCount += 1;

            if (isPractice) {
                FinishTimeOutPractices();
            }

            try {
                _controller.Answer(PlayerAnswer.Answered);
            }
            catch (InvalidOperationException) {
            }
        }
        #endregion

        #region BaseGameSection
        /// <summary>
        /// The session is finished only while a match controller is set.
        /// </summary>
        protected override void CancelGameModule() {
            UpdateSessionFinishStatus();
            if (_controller != null) {
                FinishSession(_session);
            }
        }

        protected override void UpdateSessionFinishStatus() {
            if (_controller != null) {
                UpdateFinishStatus();
            }
        }

        /// <summary>
        /// The status is AllGamePlayed once _PlayGame completes and GameNotStarted otherwise. It
        /// writes to _session, which must be set.
        /// </summary>
        protected override void UpdateFinishStatus() {
            BaseGameSession<GameDef>.FinishMode status = _gameTypeCompleted ? BaseGameSession<GameDef>.FinishMode.AllGamePlayed : BaseGameSession<GameDef>.FinishMode.GameNotStarted;
            _session.SetFinishFlag(status);
        }
        #endregion

        #region Tap counters
        protected void ResetTapCount() {
            _trialTapCount = -1;
        }
        #endregion
    }

    /// <summary>
    /// On handheld devices the localized key switches to the platform-specific one. The text is
    /// then formatted with the General_KeyF or General_KeyJ term for left- or right-handed users.
    /// </summary>
    public class SAATInstructionsDialog : BaseComponent {
        [SerializeField] private UILocalizeFormated _localizedFormated;
        UILocalizeByPlatform _localizeByPlatform;

        protected override void Start() {
            _localizedFormated = GetComponent<UILocalizeFormated>();
            _localizeByPlatform = GetComponent<UILocalizeByPlatform>();
            AdaptToUserHand();
        }

        public void AdaptToUserHand() {
            var user = Context.Get().CurrentUser;

            if (PlatformInfo.IsHandHeld) {
                _localizedFormated.key = _localizeByPlatform.Key;
            }
            
            DebugX.Log("Formatted Key: " + _localizedFormated.key);
            _localizedFormated.Format(user.IsLeftHanded ?
                I2.Loc.LocalizationManager.GetTermTranslation("General_KeyF", true, 0, true, false, null, null, true) :
                I2.Loc.LocalizationManager.GetTermTranslation("General_KeyJ", true, 0, true, false, null, null, true));
        }
    }

    /// <summary>
    /// A per-game log whose name depends on the mode. Each recorded trial becomes a dictionary in
    /// the "details" list, which Setup registers in SessionData.
    /// </summary>
    public class Session : BaseGameSession<GameDef> {
        List<Dictionary<string, object>> _detailsData;
        private readonly bool _impulsive;

        public static Action<Dictionary<string, object>> OnTrialFinish;

        protected override string GameName() {
            if (!_impulsive) {
                return "SAAT_SUSTAINED";
            }
            else {
                return "SAAT_IMPULSIVE";
            }
        }

        public Session(bool impulsive) {
            _impulsive = impulsive;
        }

        public override void Setup(LANRATIX.ACE.Users.User user, GameDef gameDef, SimpleFirebaseUnity.Firebase firebase) {
            base.Setup(user, gameDef, firebase);
            _detailsData = new List<Dictionary<string, object>>();
            SessionData.Add("details", _detailsData);
        }

        /// <summary>
        /// With New false the existing details list is kept, so trials from the earlier setup stay
        /// in the log.
        /// </summary>
        public void Setup(LANRATIX.ACE.Users.User user, GameDef gameDef, SimpleFirebaseUnity.Firebase firebase, bool New) {
            base.Setup(user, gameDef, firebase);

            if (New)
                _detailsData = new List<Dictionary<string, object>>();

            SessionData.Add("details", _detailsData);
        }

        public void RecordTrial(int responseTime, int responseWindow, bool isTarget, bool buttonPressed, int tapCount, int interTimeInterval,
            float maxResponseTime, string responseWindowStartDateTime, string responseDateTime, string feedbackResult, bool wasResponseRecorded, string trialStartDateTime) {
            var detail = new Dictionary<string, object> {
            {"responseTime", responseTime},
            {"responseWindow", responseWindow},
            {"isTarget", isTarget },
            { "buttonPressed", buttonPressed},
            {"tapCount", tapCount },
            {"interTimeInterval", interTimeInterval }
        };
            // The base adds the standard fields before the entry is stored and published through
            // OnTrialFinish.
            AddStandardTrialData(detail);
            _detailsData.Add(detail);
            OnTrialFinish?.Invoke(detail);
        }

    }

    /// <summary>
    /// Fixed star thresholds, one set per mode, where higher scores are better; the impulsive
    /// thresholds are larger.
    /// </summary>
    public class StarsCalculator : GameStarsCalculator {
        private bool _impulsive;

        public StarsCalculator(bool impulsive)
        {
            _impulsive = impulsive;
        }

        public override void Load()
        {
            if(_impulsive) {
                Values = new Dictionary<string, float[]> {
                { "Default", new float[]{ 75000, 100000, 150000, 300000 } }
            };
            }
            else {
                Values = new Dictionary<string, float[]> {
                { "Default", new float[]{ 10000, 30000, 50000, 80000 } }
            };
            }

            DefaultSection = "Default";
            theHigherTheBetter = true;
        }
    }
}
