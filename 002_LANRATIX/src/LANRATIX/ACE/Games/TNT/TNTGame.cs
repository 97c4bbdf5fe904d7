/*
 * Runs a three-part tap and trace task: a discrimination stage where the player presses a button
 * on target cues, a drawing stage where figures are traced, and a multitask stage that runs both
 * at once. _PlayGame picks the stage order from isPractice. Each stage opens an instruction dialog
 * with a voiceover, waits for confirmation, and then starts coroutines. In the multitask stage the
 * discrimination coroutine runs alongside the drawing loop, and a DrawingFinishFlag ends the
 * drawing once that coroutine completes. _discriminationCtrl is set when a discrimination run
 * starts and cleared when it ends, while _session collects every recorded trial from OnGameStarted
 * until the session is finished.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using RALNOFEN.Scripting;
using AlriDex.Utils;
using I2.Loc;
using JetBrains.Annotations;
using LightJson;
using LANRATIX.ACE.Core;
using LANRATIX.ACE.Core.PlatformSpecifics;
using LANRATIX.ACE.Core.Sounds;
using LANRATIX.ACE.Core.UI;
using LANRATIX.ACE.Core.Utils;
using LANRATIX.ACE.Games.Common;
using LANRATIX.ACE.Games.GenericGame;
using LANRATIX.ACE.Games.TNT.Discrimination;
using LANRATIX.ACE.Games.TNT.Drawing;
using LANRATIX.ACE.Score;
using LANRATIX.ACE.UI;
using LANRATIX.ACE.Users;
using UnityEngine;
using UnityEngine.Events;
using Controller = LANRATIX.ACE.Games.TNT.Discrimination.Controller;
using Trial = LANRATIX.ACE.Games.TNT.Discrimination.Trial;

namespace LANRATIX.ACE.Games.TNT {
    /// <summary>
    /// Fills in BaseGame's hooks: controller creation, match start, the play coroutine, forced
    /// finish, cancel and finish status, all built on fields inherited from BaseGame such as
    /// isPractice, _session timing and the score tracker.
    /// </summary>
    public class TNTGame : BaseGame {
        #region Variables

        /// <summary>
        /// The on-screen response button. Pressed is subscribed in OnDiscriminationStarted and
        /// unsubscribed in OnDiscriminationEnded and ForceFinish, so presses only count while a
        /// discrimination run is active.
        /// </summary>
        [SerializeField] private UI.BasicButton _discriminationButton;
        [SerializeField] private Discrimination.CuesContainer _cuesContainer;
        /// <summary>
        /// Copied from gameDef.InterTrialIntervalSec in OnGameStarted and used as the duration of
        /// _delayCounter.
        /// </summary>
        private float _delayAfterNextClic;

        /// <summary>
        /// -1 after ResetTapCount and 0 after a trial is recorded. The press handler logs first-tap
        /// timer data while the value is 0 or below and extra-tap timing when it is 1. It is only
        /// incremented by presses that pass the delay check.
        /// </summary>
        private int _trialTapCount = -1;
        private float _trialTapCountTime = -1f;
        /// <summary>
        /// Press debounce: after an accepted press, further presses are dropped until this
        /// countdown finishes.
        /// </summary>
        private CountDown _delayCounter;
        private DrawingsContainer _drawingsContainer;
        private GameDef _gameDef;
        private Controller _discriminationCtrl;
        private DrawingRecorder _drawingRecorder;
        /// <summary>
        /// Localization term templates. AssignInstructionsKeys fills each {0} once with "_Left" or
        /// "_Right". For a right-handed user, the discrimination templates get "_Right" and the
        /// drawing and both templates get "_Left". The exception is
        /// InstructionForBothOnPracticeTouch, which gets the dominant suffix.
        /// </summary>
        private string InstructionForDiscriminationPractice = "TNT_InstructionsDescriptionDiscriminationPractice{0}";
        private string InstructionForDrawingPractice = "TNT_InstructionsDescriptionDrawingPractice{0}";
        private string InstructionForBothPractice = "TNT_InstructionsDescriptionBothPractice{0}";
        /// <summary>
        /// Has no placeholder. _PlayGame copies it into both both-practice fields on non-initial
        /// practice runs where the additional criteria were not passed.
        /// </summary>
        private string InstructionForBothPractice2 = "TNT_InstructionsDescriptionBothPractice2";
        private string InstructionForDiscrimination = "TNT_InstructionsDescriptionDiscrimination{0}";
        private string InstructionForDrawing = "TNT_InstructionsDescriptionDrawing{0}";
        private string InstructionForBoth = "TNT_InstructionsDescriptionBoth{0}";
        private string InstructionForDiscriminationPracticeOnTouch = "TNT_InstructionsDescriptionDiscriminationPractice{0}.onTouch";
        private string InstructionForBothOnPracticeTouch = "TNT_InstructionsDescriptionBothPractice{0}.onTouch";
        
        /// <summary>
        /// True only while PlayMultitaskStage is between its confirmed dialog and the end of its
        /// drawing loop.
        /// </summary>
        private bool _multitask = false;
        public UnityEvent OnDrawingStartedEvent;
        public UnityEvent OnDrawingEndedEvent;
        /// <summary>
        /// Stays -1 until a practice discrimination run ends and stores the controller's last
        /// median response time. Non-practice runs pass it to SetStartingResponseTimeWindow, so -1
        /// is passed if no practice run finished on this instance.
        /// </summary>
        private int _meanPracticeRT = -1;
        /// <summary>
        /// Reports -1 whenever no discrimination run is active, because _discriminationCtrl is null
        /// between runs.
        /// </summary>
        public override int Streak => _discriminationCtrl?.Streak ?? -1;

        private TNTSession _session;

        private Stimuli.TriangleTraceStageInfo stageInfo;
        private GlobalRuntimeContext scriptContext;
        /// <summary>
        /// Per-stage scores. _stpDrawing and _mtpDrawing receive the summed inverse tracing error
        /// at the end of _PlayDrawing. The discrimination pair is read in OnGameFinished.
        /// </summary>
        private float _stpDiscrimination, _stpDrawing, _mtpDiscrimination, _mtpDrawing;
        private DateTime _trialTapCountDateTime;
        private Stages _stage;
        private string _cue;
        /// <summary>
        /// Sent as tapCount with every recorded discrimination trial.
        /// </summary>
        private int interTrialTapCount;
        /// <summary>
        /// Raised once at the end of OnGameFinished with the game key, the practice flag, the
        /// serialized stage info and the serialized script context.
        /// </summary>
        public static Action<string, bool, JsonObject, JsonObject> OnGameFinish;

        #endregion

        #region Session Control

        /// <summary>
        /// Plays the guardian is open.
        /// </summary>
        public override void PlayGuardianIsOpen() {
            // When the guardian opens during a trial, that trial is handed back to the controller
            // through AddCurrentTrialToTheEnd. This only happens when both the controller and its
            // current trial exist.
            base.PlayGuardianIsOpen();
            if (_discriminationCtrl != null && _discriminationCtrl.CurrentTrial != null) {
                _discriminationCtrl.AddCurrentTrialToTheEnd();
            }
        }

        /// <summary>
        /// Forwards every guardian state change to the drawing container, whether it opens or
        /// closes. This is skipped before PARTInitialize has located the container.
        /// </summary>
        public override void PlayGuardianIsOpenAllCase(bool open) {
           if (_drawingsContainer != null) { 
               _drawingsContainer.PlayGuardianState(open);
           }
        }


        public override void ForceFinish() {
            // An in-progress trial is closed and recorded before teardown. It is captured into a
            // local before FinishTrial, so the record step gets that same trial object whatever
            // FinishTrial does to CurrentTrial.
            if (_discriminationCtrl != null && _discriminationCtrl.CurrentTrial != null) {
                var trial = _discriminationCtrl.CurrentTrial;
                _discriminationCtrl.FinishTrial();
                OnDiscriminationTrialEnded(_stage, trial, _cue, _discriminationCtrl, _discriminationCtrl.GameDef);
            }

            base.ForceFinish();

            // Stops the discrimination, drawing and counter coroutines first, so none of them can
            // run on against the recorder and controller fields that are nulled below.
            StopAllCoroutines();
            _drawingsContainer.ClearDrawings();
            // The recorder is detached from point events only when the event has subscribers. The
            // recorder is then dropped, and a later _PlayDrawing creates a new one.
            if (_drawingsContainer.OnNewPoint != null) {
                _drawingsContainer.OnNewPoint -= _drawingRecorder.AddDataPoint;
            }

            _drawingRecorder = null;
            fixationSprite.SetVisible(false);
            _discriminationButton.Pressed -= OnDiscriminationButtonPressed;

            _cuesContainer.ClearCues(true);
            _discriminationCtrl = null;
            _discriminationButton.SetVisible(false);
        }


        /// <summary>
        /// Initializes the game for the given stage
        /// </summary>
        public override void PARTInitialize(Stimuli.GeneralBatteryStageInfo stageInfo, GlobalRuntimeContext scriptContext) {
            // Precondition: only TriangleTraceStageInfo is accepted. Any other stage info throws
            // an ArgumentException that names the actual type.
            if (!(stageInfo is Stimuli.TriangleTraceStageInfo triTracInfo)) {
                throw new ArgumentException("Expected TriangleTraceStageInfo but got " + stageInfo.GetType().Name);
            }

            // Both objects are kept so OnGameFinished can serialize them into OnGameFinish.
            this.stageInfo = triTracInfo;
            this.scriptContext = scriptContext;
            base.PARTInitialize(stageInfo, scriptContext);

            // isPractice drives the stage order, the instruction keys, the response-time seeding
            // and the trace timeout everywhere else in the class.
            this.isPractice = triTracInfo.EnablePractice;
            this._baseGameController.StartGame(false, triTracInfo.EnablePractice);
            scoreStage.StarsCalculator = new StarsCalculator();
            // Finds the drawing container by scene path, including inactive children. _PlayGame,
            // ForceFinish and the drawing loop all use _drawingsContainer, so this must run before
            // them.
            var stimulusContainer = transform.Find("UI Root/Content/StimulusContainer");
            _drawingsContainer = stimulusContainer.GetComponentInChildren<DrawingsContainer>(true);
        }

        private void Start() {
            // The instruction keys depend on handedness, so they are filled only once a current
            // user exists.
            StartCoroutine(AssignInstructionsKeys());
        }

        private IEnumerator AssignInstructionsKeys() {
            // Polls every frame until Context has a current user. The rest of the coroutine runs
            // only after that.
            yield return new WaitUntil(() => Context.Get().CurrentUser!=null);
            var dominant = Context.Get().CurrentUser.IsLeftHanded ? "_Left" : "_Right";
            var nondominant = Context.Get().CurrentUser.IsLeftHanded ? "_Right" : "_Left";

            // Each template is formatted in place. After the first pass no {0} remains, so a
            // second pass would leave the strings unchanged.
            InstructionForDiscriminationPractice = string.Format(InstructionForDiscriminationPractice,dominant);
            InstructionForDrawingPractice = string.Format(InstructionForDrawingPractice,nondominant);
            InstructionForBothPractice = string.Format(InstructionForBothPractice,nondominant);
            InstructionForDiscrimination = string.Format(InstructionForDiscrimination,dominant);
            InstructionForDrawing = string.Format(InstructionForDrawing,nondominant);
            InstructionForBoth = string.Format(InstructionForBoth,nondominant);
            InstructionForDiscriminationPracticeOnTouch = string.Format(InstructionForDiscriminationPracticeOnTouch,dominant);
            InstructionForBothOnPracticeTouch = string.Format(InstructionForBothOnPracticeTouch,dominant);
            
        }

        #endregion

        #region Generation Coroutines

        /// <summary>
        /// Each generated game gets its own Controller that shares this game's time provider and
        /// random generator.
        /// </summary>
        protected override object GenerateGameCreateCtrl(GameCtrlGeneration Ctx) {
            //Create a new instance of the controller
            return new Controller(timeProvider, randomGenerator);
        }

        protected override void GenerateGameStartMatch(object rawCtrl, GameCtrlGeneration ctx, bool useHeavyRules) {
            // Reuses the game definition cached under the context's key, or creates and registers
            // a new one. It is loaded before StartMatch reads it.
            var gameDef = ctx.GetGameDef<GameDef>() ?? ctx.SetGameDefinition(new GameDef(ctx.GameDefKey,(Stimuli.BatteryStageInfo)ctx.StageInfo));
            gameDef.Load();
            ((BaseController<Trial, TrialDef, GameDef>)(Controller) rawCtrl).StartMatch(gameDef, isPractice, true);
        }

        /// <summary>
        /// Main Function for game controlling
        /// </summary>
        /// <returns></returns>
        protected override IEnumerator _PlayGame(GameType gameType) {
            // Plays the stages in order, then finishes the section and the session. The two figure
            // sets and the two error averages are created here and handed to the stage coroutines.
            var user = context.CurrentUser;

            // Cleared at the start and set only after every stage has returned. UpdateFinishStatus
            // reads it to choose between finished and Aborted.
            _gameTypeCompleted = false;

            // Generate random stimuli sets
            int[] figuresSet1;
            int[] figuresSet2;
            // Splits all figure indices into two disjoint random sets. Set 1 feeds the multitask
            // drawing and set 2 feeds the drawing-only stage.
            GenerateFigureSets(out figuresSet1, out figuresSet2, _drawingsContainer.FigureDefs.Length, randomGenerator);

            var dominantHand = LocalizationManager.GetTermTranslation(user.IsLeftHanded ? "General_Left" : "General_Right");
            var nonDominantHand = LocalizationManager.GetTermTranslation(user.IsLeftHanded ? "General_Right" : "General_Left");
            // A left-handed user gets the F key term, and a right-handed user gets the J key term.
            // The result fills the placeholder in the discrimination and multitask dialogs.
            var dominantKey = LocalizationManager.GetTermTranslation(user.IsLeftHanded ? "General_KeyF" : "General_KeyJ");

            // Setup the right instructions text
            var textDrawingInstruction = isPractice ? InstructionForDrawingPractice : InstructionForDrawing;

            // Fetches the controller pre-built by GenerateGameCreateCtrl and
            // GenerateGameStartMatch under this game type's key. Its definition becomes the shared
            // _gameDef.
            var discriminationCtrl = GetGeneratedGame<Controller>(GetGameKey(gameType,""));
            _gameDef = discriminationCtrl.GameDef;
            OnGameStarted(user, discriminationCtrl);

            var absErrorAvgBoth = new Average();
            var absErrorAvgTraceOnly = new Average();
            // In practice, six zero samples are preloaded into the multitask error average. They
            // pull down the mean error logged at the end of that drawing stage and raise its
            // sample count by six.
            if (isPractice) {
                for (int i = 0; i < 6; i++) {
                    absErrorAvgBoth.AddSample(0);
                }
                // On a non-initial practice run, failing the controller's additional criteria
                // swaps both multitask practice instructions to the second text. This must happen
                // before PlayMultitaskStage reads those fields.
                if (gameType != GameType.Initial) {
                    if(!_baseGameController.AditionalCriteriaPassed()){
                        this.InstructionForBothPractice=this.InstructionForBothPractice2;
                        this.InstructionForBothOnPracticeTouch=this.InstructionForBothPractice2;
                    }
                }
            }
            int totalTrials = GetTotalTrialsForMatch(discriminationCtrl);
            // The score tracker is sized with the target-weighted trial total from
            // GetTotalTrialsForMatch.
            ScoreTrackerComp.Begin(totalTrials);
             
            // Practice order is discrimination, drawing, multitask. The test order is
            // discrimination, multitask, drawing. A stage whose trial count is zero is skipped.
            int[] matchOrder = (isPractice) 
                ? new int[] { 0, 1, 2 }
                : new int[] { 0, 2, 1 };
            foreach (var matchStage in matchOrder) {
                switch (matchStage) { 
                    case 0:
                        // DISCRIMINATION STAGE, ONLY DISCRIMINATION
                        if (_gameDef.tapTrialCount > 0) {
                            yield return StartCoroutine(PlayDiscriminationStage(discriminationCtrl, discriminationCtrl.GameDef, dominantHand, dominantKey));
                        }
                        break;
                    case 1:
                        // DRAWING STAGE, ONLY DRAWING
                        if (_gameDef.traceTrialCount > 0) {
                            yield return StartCoroutine(PlayTraceStage(figuresSet2, absErrorAvgBoth, absErrorAvgTraceOnly, textDrawingInstruction, nonDominantHand));
                        }
                        break;
                    case 2:
                        // MULTITASK STAGE, CONCURRENT DISCRIMINATION AND DRAWING
                        if (_gameDef.tntTrialCount > 0) {
                            yield return StartCoroutine(PlayMultitaskStage(discriminationCtrl, discriminationCtrl.GameDef, figuresSet1, absErrorAvgBoth, dominantHand, nonDominantHand, dominantKey, false));
                        }
                        break;
                }
            }

            // Set before FinishSection and OnGameFinished, so the UpdateFinishStatus call inside
            // OnGameFinished reports the run as finished rather than aborted.
            _gameTypeCompleted = true;
            _baseGameController.FinishSection();
            OnGameFinished(user);
        }

        #endregion

        #region Battery Methods

        public override void SaveButtonsPositions(Dictionary<string, Vector2Int> positions) {
            // Does nothing if no session has been created yet.
            _session?.SetButtonsPosition(positions);
        }

        #endregion

        #region Session flow

        /// <summary>
        /// Helper function to count how many trials we expect, this matches the old implementation
        /// </summary>
        /// <returns>Count trials.</returns>
        /// <param name="controller">Controller.</param>
        private int GetTotalTrialsForMatch(Controller controller) {
            // Counts the targets from both discrimination stages plus every trace trial. For
            // example, tapTrialCount 40, percentage 0.25, traceTrialCount 5 and tntTrialCount 40
            // give ceil(10) + 5 + ceil(10) = 25.
            int drawingOnlyTrialCount = 0;
            int multitaskTrialCount = 0;
            int discriminationOnlyTrialCount = Mathf.CeilToInt(controller.GameDef.tapTrialCount * controller.GameDef.percentageOfTargetCues);
            
            drawingOnlyTrialCount = controller.GameDef.traceTrialCount;
            
            multitaskTrialCount = Mathf.CeilToInt(controller.GameDef.tntTrialCount * controller.GameDef.percentageOfTargetCues);
            
            

            return discriminationOnlyTrialCount + drawingOnlyTrialCount + multitaskTrialCount;
        }

        /// <summary>
        /// Plays the trace stage.
        /// Plays only the tracing task
        /// </summary>
        /// <returns>The trace stage.</returns>
        /// <param name="figuresSet2">Figures set2.</param>
        /// <param name="absErrorAvgBoth">Abs error avg both.</param>
        /// <param name="absErrorAvgTraceOnly">Abs error avg trace only.</param>
        /// <param name="textDrawingInstruction">Text drawing instruction.</param>
        /// <param name="nonDominantHand">Non dominant hand.</param>
        private IEnumerator PlayTraceStage(int[] figuresSet2, Average absErrorAvgBoth, Average absErrorAvgTraceOnly, string textDrawingInstruction, string nonDominantHand) { 
             
            // The same term key is used both as the dialog text and as the voiceover clip name.
            confirmDialog.Open(textDrawingInstruction, null);
            var isLeft = Context.Get().CurrentUser.IsLeftHanded;

            var spec = transform.Find("UI Root/InstructionsDialog").GetComponent<VoiceoverSpec>();
            spec.AudioClipName = textDrawingInstruction;
            spec.Play();
            yield return StartCoroutine(confirmDialog.Wait());
            // Cancelling the dialog ends this stage without any drawing, and _PlayGame moves on to
            // the next stage.
            if (!confirmDialog.Confirmed()) {
                yield break;
            }
            // This counter decides when tracing ends. It stops after traceTrialCount samples reach
            // absErrorAvgTraceOnly, or outside practice after 8 seconds per trial. For example, 5
            // trials give a 40 second limit.
            var timerCoroutine = StartCoroutine(_TraceTrialsCounter(_gameDef.traceTrialCount, absErrorAvgTraceOnly, 8.0f));
            
            var finishFlag = new DrawingFinishFlag();
            // The flag flips when the counter coroutine completes. The drawing loop below polls it
            // to stop.
            StartCoroutine(finishFlag._Start(timerCoroutine));
            _drawingsContainer.SetupFigureCounter(_gameDef.traceTrialCount, false);
            yield return StartCoroutine(_PlayDrawing(Stages.DrawingOnly, figuresSet2, absErrorAvgTraceOnly, finishFlag, false));
        }

        private IEnumerator PlayMultitaskStage(Controller discriminationCtrl, GameDef gameDef, int[] figuresSet1, Average absErrorAvgBoth, string dominantHand, string nonDominantHand, string DominantKey, bool countGoodTrials)
        {
            _multitask = true;
            // Handheld devices get the touch variant of the multitask practice text. Outside
            // practice, InstructionForBoth is used for both the dialog and the voiceover.
            var instruction = PlatformInfo.IsHandHeld ? InstructionForBothOnPracticeTouch : InstructionForBothPractice;
            confirmDialog.Open(isPractice ? instruction : InstructionForBoth, new[] { DominantKey });
            var dominant = Context.Get().CurrentUser.IsLeftHanded ? "_Left" : "_Right";

            var spec = transform.Find("UI Root/InstructionsDialog").GetComponent<VoiceoverSpec>();
            spec.AudioClipName = isPractice ? instruction :InstructionForBoth;
            spec.Play();
            yield return StartCoroutine(confirmDialog.Wait());
            if (!confirmDialog.Confirmed()) {
                yield break;
            }
            // When countGoodTrials is true, good-trial counting also tracks a "trace" condition
            // that _PlayDrawing reports. _PlayGame passes false here.
            if(countGoodTrials)
                _baseGameController.StartCountGoodTrials(discriminationCtrl.Trials.Length,new[] { "trace" });
            else
                _baseGameController.StartCountGoodTrials(discriminationCtrl.Trials.Length);
            // Discrimination runs concurrently with the drawing. Its completion flips the finish
            // flag, which ends the drawing loop, so the drawing lasts as long as the
            // discrimination trials.
            var discriminationCoroutine = StartCoroutine(_PlayDiscrimination(discriminationCtrl, Stages.DiscriminationDrawing, gameDef, false));
            _drawingsContainer.SetupFigureCounter(0, true);
            var finishFlag = new DrawingFinishFlag();
            StartCoroutine(finishFlag._Start(discriminationCoroutine));
            yield return StartCoroutine(_PlayDrawing(Stages.DiscriminationDrawing, figuresSet1, absErrorAvgBoth, finishFlag, countGoodTrials));
            _multitask = false;
        }

        private IEnumerator PlayDiscriminationStage(Controller discriminationCtrl, GameDef gameDef, string dominantHand, string dominantKey) {
            // The dialog and the voiceover keys differ in one case. Outside practice on handheld
            // devices, the dialog text gets ".onTouch" appended, while the voiceover keeps the
            // base discrimination key.
            var instruction = PlatformInfo.IsHandHeld ? InstructionForDiscriminationPracticeOnTouch : InstructionForDiscriminationPractice;

            var instructions = isPractice ? instruction : InstructionForDiscrimination;
            var instructions2 = isPractice 
                ? instruction
                : PlatformInfo.IsHandHeld ? InstructionForDiscrimination + ".onTouch" : InstructionForDiscrimination;
            DebugX.Log(instructions2);
            confirmDialog.Open(instructions2, new[] { dominantKey });
            var dominant = Context.Get().CurrentUser.IsLeftHanded ? "_Left" : "_Right";
            
                
            
            var spec = transform.Find("UI Root/InstructionsDialog").GetComponent<VoiceoverSpec>();
            spec.AudioClipName = instructions;
            spec.Play();
            yield return StartCoroutine(confirmDialog.Wait());
            if (!confirmDialog.Confirmed()) {
                yield break;
            }
            // The button is shown before waiting one frame. Good-trial counting starts after that
            // frame and before the trials.
            _discriminationButton.SetVisible(true);
            yield return null;
            _baseGameController.StartCountGoodTrials(discriminationCtrl.Trials.Length);
            // tapOnly is true only for this discrimination-only stage. The multitask stage passes
            // false.
            yield return StartCoroutine(_PlayDiscrimination(discriminationCtrl, Stages.DiscriminationOnly, gameDef, true));
        }

        private void OnGameStarted(User user, Controller controller) {
            var gameDef = controller.GameDef;

            // Setup Delay Counter
            _delayAfterNextClic = gameDef.InterTrialIntervalSec;
            // The delay counter is rebuilt per game from the definition's inter-trial interval.
            // The button handler uses it as a debounce.
            _delayCounter = new CountDown(_delayAfterNextClic, timeProvider);

            // Setup Session and Start 
            _session = new TNTSession();
            _session.Setup(user, gameDef, context.FbBasePath);
            _session.Start();

            // Reset Score
            ScoreTrackerComp.gameObject.SetActive(true);
        }

        private void OnGameFinished(User user) {
            // The finish flag is set before FinishSession, so the saved session carries the
            // completed or aborted status.
            UpdateFinishStatus();
            this.FinishSession(_session);
            scoreStage.Score = ScoreTrackerComp.TotalScore;

            // Percentage drop from single-task to multitask discrimination. For example, 500 and
            // 400 give (100 / 500) × 100 = 20. Here it only appears in the log line below.
            var TNT_GameScore = ((_stpDiscrimination - _mtpDiscrimination) / _stpDiscrimination) * 100f;
            ScoreTrackerComp.gameObject.SetActive(false);

            Debug.LogFormat(
                "Final Score: {4}\nScore components:\n" +
                "_stpDiscrimination - Single: {0}, Multi: {1}\nDrawing - Single: {2}, Multi: {3}\n",
                _stpDiscrimination, _mtpDiscrimination, _stpDrawing, _mtpDrawing, TNT_GameScore);
            FinishStage();
            // The game key literal plus serialized stage info and script context go to the static
            // listeners after FinishStage.
            OnGameFinish?.Invoke("AceTriangleTrace", isPractice, stageInfo.Serialize(), scriptContext.Serialize());
        }
        #endregion

        #region Drawing Methods

        [Pure]
        private static void GenerateFigureSets(out int[] figuresSet1, out int[] figuresSet2, int figureCount, INumberGenerator numberGenerator) {
            figuresSet1 = new int[(int)Math.Ceiling(figureCount * 0.5f)];
            figuresSet2 = new int[(int)Math.Floor(figureCount * 0.5f)];

            var intArr = Enumerable.Range(0, figureCount).ToArray();
            intArr.Shuffle(numberGenerator);

            Array.Copy(intArr, 0, figuresSet1, 0, figuresSet1.Length);
            Array.Copy(intArr, figuresSet1.Length, figuresSet2, 0, figuresSet2.Length);
        }

        /// <summary>
        /// Tags recorded trials, and in _PlayDrawing picks which score field receives the result.
        /// </summary>
        public enum Stages {
            DiscriminationOnly,
            DiscriminationDrawing,
            DrawingOnly
        }

        /// <summary>
        /// Bridges a coroutine's end into a pollable bool. IsFinished turns true once the awaited
        /// coroutine completes. WaitUntil cannot wait on a second coroutine directly, so the
        /// drawing loop polls this instead.
        /// </summary>
        private class DrawingFinishFlag {
            public bool IsFinished = false;

            public IEnumerator _Start(Coroutine handleToWaitFor) {
                IsFinished = false;
                yield return handleToWaitFor;
                IsFinished = true;
            }
        }

        /// <summary>
        /// Plays the drawing.
        /// </summary>
        /// <returns>The drawing.</returns>
        /// <param name="stage">Stage.</param>
        /// <param name="figureIndexSet">Figure index set.</param>
        /// <param name="absErrorAvg">Abs error avg.</param>
        /// <param name="finishFlag">Finish flag.</param>
        /// <param name="countGoodTrials">Count good trials</param>
        private IEnumerator _PlayDrawing(Stages stage, int[] figureIndexSet, Average absErrorAvg, DrawingFinishFlag finishFlag, bool countGoodTrials) {
            
            // Clear all previous cues and drawings
            _cuesContainer.ClearCues(true);
            // Traces figures one after another until the finish flag is set. It scores each
            // completed figure and records its samples, then stores the summed score in the
            // stage's score field. setIndex walks figureIndexSet cyclically.
            int setIndex = 0;
            // A new recorder per stage, subscribed to point events here and unsubscribed after the
            // loop. ForceFinish also removes it.
            _drawingRecorder = new DrawingRecorder(timeProvider);
            _drawingsContainer.OnNewPoint += _drawingRecorder.AddDataPoint;
            var score = 0f;
            progressDisplay.Progress = 0;

            MatchStarted = true;
            OnDrawingStartedEvent.Invoke();
            
            do // until finish flag is set by the discrimination coroutine
            {
                // new trial, new figure set
                _drawingsContainer.AllowDrawingForFigure(figureIndexSet[setIndex]);
                // Each pass enables exactly one figure and starts tracing and recording. In
                // drawing-only mode SceneMainComp is restarted per figure, while in multitask mode
                // that happens per discrimination trial instead.
                _drawingsContainer.BeginTracing();
                _drawingRecorder.Start();
                if (stage == Stages.DrawingOnly) {
                    SceneMainCompManager.Inst().GetComponentInActiveScenes<SceneMainComp>().ReStart();
                }

                // Resumes when the player stops tracing or when the controlling coroutine has
                // finished.
                yield return new WaitUntil(() => !_drawingsContainer.IsTracing || finishFlag.IsFinished);
                
                
                
                // Only figures completed before the flag flips are scored. A figure interrupted by
                // the end of the stage is cleared without being recorded. A trial record is
                // written only when the recorder holds samples, and it uses the last sample's time
                // as its duration.
                if(!finishFlag.IsFinished){
                    var sampleAbsError = _drawingRecorder.CalculateMeanAbsError();
                    absErrorAvg.AddSample(sampleAbsError);
                    
                    if (_drawingRecorder.samples.Count > 0) {
                        _session.RecordDrawingTrial(stage, _drawingRecorder.samples.Last().time, _drawingsContainer.CurrentFigure.name, _drawingRecorder.samples.ToArray());
                    }
                    // Lower error scores higher. A mean absolute error of 4 adds 0.25.
                    score += (1 / sampleAbsError);
                    ScoreTrackerComp.UpdateScore(AnswerResult.Correct, 0, true, 1, false);
                    // Cycles through the set. With three figures the order is 0, 1, 2, 0, so
                    // figures repeat when there are more trials than figures.
                    setIndex = (++setIndex % figureIndexSet.Length);
                    yield return new WaitForSeconds(1.0f);
                }
                // The "trace" condition counts a figure whose tracing has stopped. It is only
                // counted when countGoodTrials is on.
                if(!_drawingsContainer.IsTracing & countGoodTrials){
                    _baseGameController.AddGoodCondition("trace");
                }
                // Recorder and canvas are cleared every pass, so each figure's error and samples
                // stand alone.
                _drawingRecorder.Clear();
                _drawingsContainer.ClearDrawings();
            } while (!finishFlag.IsFinished);
            OnDrawingEndedEvent.Invoke();
            // Clean up                    
            _drawingsContainer.ClearDrawings();
            _drawingsContainer.OnNewPoint -= _drawingRecorder.AddDataPoint;
            // Only the two drawing stages are valid here. DiscriminationOnly throws.
            switch (stage) {
                case Stages.DiscriminationDrawing:
                    _mtpDrawing = score;
                    break;
                case Stages.DrawingOnly:
                    // Only Drawing
                    _stpDrawing = score;
                    break;
                default:
                    throw new ArgumentOutOfRangeException(nameof(stage), stage, null);
            }

            DebugX.LogFormat(
                "Score: In average the mean absolute error was {0} for {1} shapes",
                absErrorAvg.value, absErrorAvg.count);
            
        }

        #endregion


        #region Discrimination Methods

        private IEnumerator _PlayDiscrimination(Controller discriminationCtrl, Stages stage, GameDef gameDef, bool tapOnly) {
            // Starts with RT based on the mean RT from practice
            if(!isPractice){
                discriminationCtrl.SetStartingResponseTimeWindow(_meanPracticeRT);
            }
            discriminationCtrl.StartMatch(gameDef: gameDef, isPractice:isPractice,tapOnly:tapOnly);
            MatchStarted = true;
            // This sets _discriminationCtrl, which the trial loop below uses instead of the
            // parameter, so it must run before the loop.
            OnDiscriminationStarted(discriminationCtrl);

            yield return new WaitForSeconds(gameDef.InterTrialIntervalSec);  

            int trialCounter = 0;
            // One iteration per trial: draw cues, wait for an answer, a timeout or the guardian,
            // then record, give feedback, pause and count.
            while (_discriminationCtrl.HasMoreTrials()) {
                var trial = _discriminationCtrl.StartTrial();
                // During practice, timeout prompts are paused on non-target trials and restarted
                // on target trials, so only missed targets can raise them.
                if (isPractice && !trial.IsTarget())
                {
                    PauseTimeOutPractice();
                }
                var cue = OnDiscriminationTrialStarted(trial);
                _cue = cue;
                if (isPractice && trial.IsTarget())
                {
                    StartRestartTimeOutPractice(_session);
                }
                
                // A running press-delay countdown is reset at each trial start.
                if (_delayCounter.Started()) {
                    _delayCounter.Reset();
                }

                // Evaluated every frame. The trial ends on an answer, on expiry of the response
                // window, or when the guardian opens. The expiry check gets true only for practice
                // targets.
                yield return new WaitUntil(() => {
                    if (trial.PlayerAnswered()) {
                        return true;
                    }

                    if (trial.ResponseWindowCountdown.Finished(isPractice && trial.IsTarget())) {
                        return true;
                    }
                        
                    return _playGuardianOpen;
                });
                if (trial.PlayerAnswered()) {
                    Debug.Log("Player answered");
                }else {
                    Debug.Log("Time is over!");
                }
                
                // A target that timed out without an answer gets an extra buffered wait for a late
                // press, unless the guardian interrupted it.
                if (trial.IsTarget() && !trial.PlayerAnswered() && !_playGuardianOpen) {
                    yield return WaitBufferResponseTime(()=>trial.PlayerAnswered());
                }
                _discriminationCtrl.FinishTrial();
                OnTrialResponse.Invoke();
                // A trial interrupted by the guardian is scored as wrong, with the streak and tap
                // count reset, before it is recorded.
                if (_playGuardianOpen) {
                    trial.Result = AnswerResult.Wrong;
                    _playGuardianOpen = false;
                    _discriminationCtrl.ResetStreak();
                    ResetTapCount();
                }

                //Show on debug mean mean FPS
                ActionButtonDebugMessage.Get().UpdateMeanFPS("TNT", trialCounter++);

                //Finish the current trial
                OnDiscriminationTrialEnded(stage, trial, cue, _discriminationCtrl, gameDef);
                ResetTapCount();
                
                // Feedback time plus the trial's own inter-trial interval. The guardian flag is
                // cleared after this pause as well.
                yield return new WaitForSeconds(gameDef.TrialResultIntervalSec+trial.ITI);
                if (_playGuardianOpen) {
                    _playGuardianOpen = false;
                }

                // Good-trial counting sees only whether the final result was Correct.
                _baseGameController.AddNewTrialToCount(trial.Result==AnswerResult.Correct);
            }

            // Runs once the controller has no trials left. It clears _discriminationCtrl, which
            // also ends a concurrent drawing loop through its finish flag.
            OnDiscriminationEnded(stage, _discriminationCtrl);
        }

        private void OnDiscriminationStarted(Controller discriminationCtrl) {
            // Init events
            _discriminationCtrl = discriminationCtrl;
            _drawingsContainer.ClearDrawings();
            _cuesContainer.ClearCues(true);

            _discriminationButton.SetVisible(true);
            progressDisplay.Progress = 0f;
            _playGuardianOpen = false;
            // Subscribed once per run and paired with the unsubscribe in OnDiscriminationEnded.
            // The tap count is set to 0 and then immediately reset to -1.
            _discriminationButton.Pressed += OnDiscriminationButtonPressed;
            _trialTapCount = 0;
            ResetTapCount();

            OnMatchStartedEvent.Invoke();
        }

        private string OnDiscriminationTrialStarted(Trial trial) {
            SceneMainCompManager.Inst().GetComponentInActiveScenes<SceneMainComp>().ReStart();
            ActionButtonDebugMessage.Get().ResetFPSMean();
            UI_StatsManager.Get.ShowMessage("Disc. started");
            _session.SetTrialStartDate();
            
            OnTrialShowCue.Invoke();
            OnTrialStartedEvent.Invoke();
            // The cue layout depends on the trial's test type and the shared random generator. The
            // returned cue string is stored with the trial record.
            return _cuesContainer.DrawCuesArray(trial.TrialDef.testType, randomGenerator);
        }

        private void OnDiscriminationTrialEnded(Stages stage, Trial trial, string cue, Controller controller, GameDef gameDef) {
            // Stays default when no answer was given. Otherwise it takes the time at recording
            // rather than the exact press time. The response field is written as "NoResponse" when
            // there was no answer.
            DateTime TargetResponseTime = new DateTime();
            if (trial.PlayerAnswered()) {
                TargetResponseTime = DateTime.UtcNow;
            }
            // The response-time cap adds the global buffer to the window. For example, 1500 ms
            // plus a 200 ms buffer gives 1700. The ITI is converted from seconds to milliseconds,
            // so 1.2 becomes 1200.
            _session.RecordDiscriminationTrial(stage,
                trial.IsTarget(),
                (int) trial.ResponseWindowCountdown.DurationMs,
                (trial.PlayerAnswer == PlayerAnswer.Answered),
                trial.ResponseTime,
                trial.TrialDef.testType,
                cue, tapCount: this.interTrialTapCount, interTimeInterval: (int)(trial.ITI*1000),maxResponseTime:trial.ResponseWindowCountdown.DurationMs+GlobalConfig.Get().ResponseTimeBuffer, responseWindowStartDateTime:trial.ResponseWindowCountdown.ResponseWindowStart.ToString(), responseDateTime:(trial.PlayerAnswered()?TargetResponseTime.ToString():"NoResponse"), feedbackResult:this.GetFeedBackResult(trial.Result), wasResponseRecorded:trial.PlayerAnswered(), trialStartDateTime: _session.GetTrialStartDate().ToString());
            // Streak comes from the still-assigned controller, so this must run before
            // OnDiscriminationEnded clears it.
            ScoreTrackerComp.UpdateScore(trial.Result, trial.ResponseTime, trial.IsTarget(), Streak, true);
            _trialTapCount = 0;
            _trialTapCountTime = 0;
            //Clean up control
            _cuesContainer.ClearCues(false);

            fixationSprite.SendFeedback(trial.Result, gameDef.TrialResultIntervalSec);

            // Fraction of trials done. For example, 12 of 40 gives 0.3.
            progressDisplay.Progress = (float) controller.TrialsDone / controller.TotalTrials;
        }

        private void OnDiscriminationEnded(Stages stage, Controller controller) {
            OnMatchEndedEvent.Invoke();
            _discriminationButton.Pressed -= OnDiscriminationButtonPressed;
            _discriminationButton.SetVisible(false);
            StartCoroutine(streakDisplayComp.HideStreakAfterSeconds(0.0f));
            // The practice median is read before the controller reference is cleared below. Later
            // test runs seed their response windows with it.
            if (isPractice) {
                _meanPracticeRT =_discriminationCtrl.GetLastMedianResponseTime();
            }

            //Clean up control
            _discriminationCtrl = null;
        }
        #endregion
        
        private void OnDiscriminationButtonPressed(IBasicButton basicButton) {
            // A press while the guardian is open resets the tap count before the first-tap logging
            // check.
            if (_playGuardianOpen) {
                ResetTapCount();
            }
            UI_StatsManager.Get.ShowMessage("Button pressed");
            // The first press in a trial logs touch timing. The second press logs the extra-tap
            // time and its UTC date. Later presses log nothing.
            if(_trialTapCount <= 0) {
                var NGUI_nt = ActionButtonDebugMessage.Get();
                NGUI_nt.UpdateNGUItime(Time.fixedTime);
                _session.AddTimerData(NGUI_nt.NGUITime, NGUI_nt.NativeTouchTime, NGUI_nt.DifferenceNGUI_NT);
            }
            if(_trialTapCount == 1) {
                var NGUI_nt = ActionButtonDebugMessage.Get();
                NGUI_nt.UpdateNGUItime(Time.fixedTime);
                _trialTapCountTime = NGUI_nt.NGUITime;
                _trialTapCountDateTime = DateTime.UtcNow;
                _session.AddExtraTapTimerData(_trialTapCountTime, _trialTapCountDateTime);
            }
            // The first press ever starts the delay countdown. A later press is accepted only if
            // the countdown finished, which restarts it. Otherwise the press is dropped and not
            // counted.
            if (_delayCounter.Started()) {
                if (_delayCounter.Finished(false)) {
                    _delayCounter.Reset();
                    _delayCounter.Start();
                }
                else {
                    UI_StatsManager.Get.ShowMessage("Delay not finished");
                    return;
                }
            } else {
                _delayCounter.Start();
            }
            _trialTapCount++;
            if (isPractice)
            {
                FinishTimeOutPractices();
            }
            // An answer the controller rejects with InvalidOperationException is ignored. The
            // press still counts toward the tap count.
            try {
                _discriminationCtrl.Answer(PlayerAnswer.Answered);
                OnTrialResponse.Invoke();
            }
            catch(InvalidOperationException) {}
            
        }
        
        private IEnumerator _TraceTrialsCounter(float maxTrials, Average absErrorAvg, float timeout) {
            // Practice runs get a -1 duration and pass true to Finished, while test runs allow
            // timeout seconds per trial. Progress is the sample count over maxTrials, and it
            // reaches 1 when either end condition is met.
            var safeTimeout = isPractice ? -1f : (timeout * maxTrials);
            
            CountDown countDown = new CountDown(safeTimeout,timeProvider);
            Debug.LogFormat("Timeout for tracing {0}", countDown.TimeLeft());
            countDown.Start();
            
            yield return new WaitWhile(()=>{
                UpdateProgress(absErrorAvg.count/maxTrials);
                return (absErrorAvg.count < maxTrials) && !countDown.Finished(isPractice);
            });
            
            UpdateProgress(1.0f);
        }

        protected override void CancelGameModule()
        {
            // The session is finished on cancel if a discrimination run is active or if the
            // session already holds a sessionNumber value.
            UpdateSessionFinishStatus();
            var overwrite = false;
            if(_session != null){
                overwrite = _session.GetSessionDataValue("sessionNumber") != null;
            }
            if(_discriminationCtrl != null || overwrite)
                this.FinishSession(_session);
        }

        protected override void UpdateSessionFinishStatus()
        {
            // The finish flag is only updated while a discrimination run is active.
            if(_discriminationCtrl != null)
                UpdateFinishStatus();
        }

        protected override void UpdateFinishStatus()
        {
            // Completed games are marked Given_for_finished and everything else Aborted. This
            // depends on _gameTypeCompleted, which is set only after every stage returns.
            BaseGameSession<GameDef>.FinishMode finished_status = _gameTypeCompleted ? BaseGameSession<GameDef>.FinishMode.Given_for_finished : BaseGameSession<GameDef>.FinishMode.Aborted;

            _session.SetFinishFlag(finished_status);
        }

        protected void ResetTapCount() {
            // -1 passes the press handler's first-tap check like 0 does, so the next accepted
            // press still logs first-tap timing.
            _trialTapCount = -1;
        }
    }
}
