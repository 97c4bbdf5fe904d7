/*
 * Runs the shared lifecycle of a game stage. Awake finds the UI pieces and wires the tutorial,
 * interstitial and score (or digit self-report) stages into a BaseGameController. PARTInitialize
 * registers one controller-generation context per game key and starts a coroutine per key that
 * builds and solves a match in the background, a few frames at a time. Subclasses supply
 * controller creation, match setup and the _PlayGame coroutine. StartStage either plays the
 * current game type or steps straight past a tutorial entry. A practice timeout can be started,
 * paused and resumed across trials; when it runs out it force-finishes both the stage and the
 * session.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using RALNOFEN.IO;
using RALNOFEN.Scripting;
using RALNOFEN.Storage;
using RALNOFEN.Utility;
using AlriDex.Adapters;
using AlriDex.Utils;
using DG.Tweening;
using E7.Native;
using JetBrains.Annotations;
using Stimuli;
using LANRATIX.ACE.Authentication;
using LANRATIX.ACE.Core;
using LANRATIX.ACE.Core.PlatformSpecifics;
using LANRATIX.ACE.Core.Sounds;
using LANRATIX.ACE.Games.Common;
using LANRATIX.ACE.Services;
using LANRATIX.ACE.Tutorials;
using LANRATIX.ACE.UI;
using LANRATIX.ACE.Users;
using UnityEngine;
using UnityEngine.Events;
using Debug = UnityEngine.Debug;
using Random = UnityEngine.Random;

namespace LANRATIX.ACE.Games.GenericGame
{
    public abstract class BaseGame : GameStage
    {
        /// <summary>
        /// Full practice timeout in seconds, since it is passed to WaitForSeconds; 36000 is ten
        /// hours.
        /// </summary>
        private float _gameTimeout = 36000f;
        /// <summary>
        /// Seconds left on the practice timeout. Awake overwrites the initial value with
        /// _gameTimeout, and PauseTimeOutPractice reduces it by the time already spent.
        /// </summary>
        protected float _gameTimeoutCounter = .1f;
        protected bool HasInitialrials = true;
        protected bool HasStartingWindow = true;

        private bool _correctFinish = true;
        protected string ExtraGamesKey = "";
        public AlriDex.Adapters.ITimeProvider TimeProvider
        {
            get { return timeProvider; }
        }

        /// <summary>
        /// Per-instance setup happens in Awake rather than here, because the scene components it
        /// looks up only exist once Unity has built the object.
        /// </summary>
        protected BaseGame()
        {
            
        }

        [SerializeField]
        private AudioClip _audioClip;

        public UnityEvent OnTrialShowCue;
        public UnityEvent OnTrialStartedEvent;
        public UnityEvent OnTrialResponse;
      

        public UnityEvent OnMatchStartedEvent;
        public UnityEvent OnMatchEndedEvent;
        public bool MatchStarted { get; protected set; }

        public virtual int Streak { get; set; }

        protected StreakDisplayComp streakDisplayComp;

        protected IFixationController fixationSprite;
        protected IGameInstructions confirmDialog;

        protected ITimeProvider timeProvider;

        protected INumberGenerator randomGenerator;
        protected IHandednessSetter handednessSetter;

        
      
		    #region Stages
        
        protected ScoreStage scoreStage;
        protected DigitSelfReport DigitSelfReport;

        protected GameObject practiceIndicator;
        private GameTutorial _gameTutorial;
        protected IProgressDisplay progressDisplay;
        
        protected ScoreTrackerComp ScoreTrackerComp;
        protected int _practiceAttemps;

        protected BaseGameController _baseGameController;
        protected bool _gameTypeCompleted;

        #endregion

        private GameInterstitial _gameInterstitial;

        private GameObject _header;
        private GameObject _content;
        protected bool isPractice;

        private bool _oneTimeSetDone;
        private bool _sessionHandled;
        private bool _canRequestGameGeneration;
        private Dictionary<string, GameCtrlGeneration> _gameGenerationMap;

        /// <summary>
        /// Background-generation record for one game key. It holds the subclass delegates that
        /// create a controller and start a match on it, the stage info, optional parameters, and
        /// the resulting controller once generation succeeds. GameKey identifies the record in the
        /// map, while GameDefKey names the definition to use, so a suffixed extra key can share a
        /// definition with its base key.
        /// </summary>
        protected class GameCtrlGeneration
        {
            public Coroutine Handle;
            public readonly string GameKey;
            public readonly string GameDefKey;
            public readonly System.Func<GameCtrlGeneration, object> CreateController;
            public readonly Action<object, GameCtrlGeneration, bool> StartMatch;
            private BaseGameDefinition _gameDef;
            private object _gameController;
            public Stimuli.GeneralBatteryStageInfo StageInfo { get; private set; }

            public Dictionary<string, object> Parameters;

            public GameCtrlGeneration(string gameKey
                , string gameDefKey
                , Stimuli.GeneralBatteryStageInfo stageInfo
                , System.Func<GameCtrlGeneration, object> createController
                , Action<object, GameCtrlGeneration, bool> startMatch)
            {
                GameKey = gameKey;
                GameDefKey = gameDefKey;
                CreateController = createController;
                StartMatch = startMatch;
                StageInfo = stageInfo;
            }

            /// <summary>
            /// Creates the dictionary on first use. A repeated key makes Dictionary.Add throw.
            /// </summary>
            public void AddParameter(string key, object value)
            {
                if(Parameters == null)
                    Parameters = new Dictionary<string, object>();

                Parameters.Add(key, value);
            }

            public void SetController(object controller)
            {
                _gameController = controller;
            }

            public TGameDefType SetGameDefinition<TGameDefType>(TGameDefType gameDef) where TGameDefType : BaseGameDefinition
            {
                _gameDef = gameDef;
                return gameDef;
            }

            /// <summary>
            /// Returns the stored controller cast to the requested type. It stays null until a
            /// generation run or GetGeneratedGame stores one, and callers use that null to detect
            /// "not generated yet".
            /// </summary>
            public TCtrlType GetController<TCtrlType>()
            {
                return (TCtrlType) _gameController;
            }

            public TGameDefType GetGameDef<TGameDefType>() where TGameDefType : BaseGameDefinition
            {
                return (TGameDefType)_gameDef;
            }
        }

        protected abstract IEnumerator _PlayGame(GameType _gameType);
        protected abstract object GenerateGameCreateCtrl(GameCtrlGeneration Ctx);
        protected abstract void GenerateGameStartMatch(object rawCtrl, GameCtrlGeneration ctx, bool useHeavyRules);
        public abstract void SaveButtonsPositions(Dictionary<string, Vector2Int> positions);
        protected abstract void UpdateSessionFinishStatus();
        protected abstract void UpdateFinishStatus();
        protected abstract void CancelGameModule();

        /// <summary>
        /// The order matters here. The default stages are set up first, and for handheld users aged
        /// 13 or over the score slot is then replaced by DigitSelfReport, which itself forwards to
        /// scoreStage. That makes the flow go report first, then score.
        /// </summary>
        protected override void Awake()
        {
            base.Awake();
            _baseGameController = new BaseGameController();
            streakDisplayComp = gameObject.GetComponentInChildren<StreakDisplayComp>(true);
            fixationSprite = gameObject.GetComponentInChildren<IFixationController>(true);
            confirmDialog = gameObject.GetComponentInChildren<GameInstructions>(true);
            _gameInterstitial = transform.Find("UI Root/GameInterstitial").GetComponent<GameInterstitial>();
            _gameTutorial = transform.Find("UI Root/Tutorial").GetComponent<GameTutorial>();
            scoreStage = gameObject.GetComponentInChildren<ScoreStage>(true);
            progressDisplay = gameObject.GetComponentInChildren<IProgressDisplay>(true);
            practiceIndicator = transform.Find("UI Root/Header/EndPracticeBtn").gameObject;
            handednessSetter = gameObject.GetComponentInChildren<IHandednessSetter>(true);
            // Starts the practice timeout at its full length whatever value the field was declared
            // with.
            _gameTimeoutCounter = _gameTimeout;
            _baseGameController.SetupStages(_gameTutorial, _gameInterstitial,scoreStage);

            if (PlatformInfo.IsHandHeld)
            {
                var user = Context.Get().CurrentUser;
                if (user != null)
                {
                    DigitSelfReport = gameObject.GetComponentInChildren<DigitSelfReport>(true);
                    if(DigitSelfReport!=null && user.Age >= 13)
                    {
                        DigitSelfReport.nextStage = scoreStage;

                        _baseGameController.SetupStages(_gameTutorial, _gameInterstitial, DigitSelfReport);
                    }
                }
               
            }
            

            

            ScoreTrackerComp = gameObject.GetComponentInChildren<ScoreTrackerComp>(true);
            _header = transform.Find("UI Root/Header").gameObject;
            _content = transform.Find("UI Root/Content").gameObject;

            _oneTimeSetDone = false;
            _sessionHandled = false;

            _header.gameObject.SetActive(false);
            _content.gameObject.SetActive(false);
            ScoreTrackerComp.gameObject.SetActive(false);

            timeProvider = new UnityTimeProvider();

            // A smoke test gets the fixed seed 123456, so generated games repeat from run to run.
            // If reading the config throws, an unseeded generator is used instead.
            try
            {
                if (GlobalConfig.Get().IsSmokeTest)
                {
                    randomGenerator = new RandomGenerator(123456);
                }
                else
                {
                    randomGenerator = new RandomGenerator();
                }
            }
            catch(Exception)
            {
                randomGenerator = new RandomGenerator();
            }

            _gameGenerationMap = new Dictionary<string, GameCtrlGeneration>();
            _canRequestGameGeneration = true;

            // When no clip is assigned in the inspector, one clip is chosen at random from
            // Resources/Audio/GameSounds.
            if(_audioClip == null)
            {
                var sounds = Resources.LoadAll("Audio/GameSounds", typeof(AudioClip));
                _audioClip = (AudioClip)sounds[Random.Range(0, sounds.Length)];
            }

            OnTrialStartedEvent = new UnityEvent();
        }

        /// <summary>
        /// Registers all game keys before the generation coroutine starts. That coroutine waits one
        /// frame, so keys added through GenerateGame during the same frame are still generated. The
        /// logout handler added here is removed in OnDestroy.
        /// </summary>
        public virtual void PARTInitialize(GeneralBatteryStageInfo stageInfo, GlobalRuntimeContext scriptContext)
        {
            
            GenerateInitialGames(stageInfo);
            StartCoroutine(GenerateRequestedGamesInParallel());
            CloseSession.OnLogout += CancelGameModule;
        }

        protected override void Start()
        {
            base.Start();

            // Only the press callback does work; the other three slots are given an empty
            // receiver.
            NativeTouch.RegisterCallback(NativeTouchPressed
                , NativeTouchEmptyReceiver
                , NativeTouchEmptyReceiver
                , NativeTouchEmptyReceiver);

            NativeTouch.Start();
        }

        /// <summary>
        /// Pressing Left Alt ends the stage at once, through the same path used by the timeout.
        /// </summary>
        protected override void Update()
        {
            if (UnityEngine.Input.GetKeyDown(KeyCode.LeftAlt)) { Debug.Log("FORCE FINISH"); ForceFinish(); }
            base.Update();
        }

        private void NativeTouchEmptyReceiver(NativeTouchData ntData)
        {
        }

        protected override void OnDestroy()
        {
            CloseSession.OnLogout -= CancelGameModule;
            if (NativeTouch.Started)
            {
                NativeTouch.Stop();
            }

            NativeTouch.ClearCallbacks();

            base.OnDestroy();
        }

        /// <summary>
        /// Builds the key used to look up generated games. In demo mode it returns "DEMO" plus the
        /// extra key, otherwise the enum name plus the extra key. For example, Real with extra "B"
        /// gives "RealB". These match the keys registered in GenerateInitialGames.
        /// </summary>
        public string GetGameKey(GameType _gameType, string Extrakey="")
        {
            string _key = "";
            if (GlobalConfig.DemoMode)
            {
                _key = "DEMO";
            }
            else
            {
                _key = _gameType.ToString();
            }
            return _key + Extrakey;
        }

        /// <summary>
        /// Registers the Initial, StartingWindow, Real and DEMO keys. When ExtraGamesKey is set, it
        /// registers a second copy of each with the suffix appended to GameKey but not to
        /// GameDefKey.
        /// </summary>
        private void GenerateInitialGames(GeneralBatteryStageInfo stageInfo)
        {            
            var keys = new List<string>
            {
                GameType.Initial.ToString()
                , GameType.StartingWindow.ToString()
                , GameType.Real.ToString()
                , "DEMO"
            };
            foreach (string key in keys)
            {
                GenerateGame(new GameCtrlGeneration(key, key, stageInfo
                    , GenerateGameCreateCtrl, GenerateGameStartMatch));                
            }

            if(ExtraGamesKey!="")
            {
                foreach (string key in keys)
                {
                    GenerateGame(new GameCtrlGeneration(key + ExtraGamesKey, key, stageInfo, GenerateGameCreateCtrl, GenerateGameStartMatch));
                }
            }
        }

        /// <summary>
        /// This only reports that generation contexts have been registered, not that their
        /// controllers are ready.
        /// </summary>
        public bool Initialized()
        {
            return _gameGenerationMap.Count != 0;
        }

        /// <summary>
        /// A key that is already in the map makes Dictionary.Add throw, so each key can be
        /// registered only once.
        /// </summary>
        protected void GenerateGame(GameCtrlGeneration gameCtrlGeneration)
        {
            _gameGenerationMap.Add(gameCtrlGeneration.GameKey, gameCtrlGeneration);
        }

        /// <summary>
        /// After a one-frame delay, starts one GenerateRequestedGame coroutine per registered key
        /// and stores its handle on the context.
        /// </summary>
        public IEnumerator GenerateRequestedGamesInParallel()
        {
            yield return null;

            _canRequestGameGeneration = false;

            foreach (var ctx in _gameGenerationMap.Values)
            {
                ctx.Handle = StartCoroutine(GenerateRequestedGame(ctx));
            }
        }

        /// <summary>
        /// Keeps building and starting matches until one succeeds, yielding a frame after each
        /// attempt. Only NodeTestCountExceeded and NodeChildrenExhausted count against the 15
        /// tries; other exceptions retry without counting. On the 15th counted failure, the match
        /// on that attempt's controller is started again with the third argument false, outside the
        /// try, so a failure there ends the coroutine. The result is stored on the context only
        /// after the loop ends.
        /// </summary>
        private IEnumerator GenerateRequestedGame(GameCtrlGeneration gameGenContext)
        {

            var solved = false;
            
            var triesBeforeLightRules = 15; 
            object mockedController;
            do
            {
                mockedController = gameGenContext.CreateController(gameGenContext);

                Stopwatch stopwatch = Stopwatch.StartNew();
                try
                {
                    gameGenContext.StartMatch(mockedController, gameGenContext, true);
                    solved = true;
                }
                catch (Exception e)
                {
                    if (e is NodeTestCountExceeded || e is NodeChildrenExhausted)
                    {
                        if (--triesBeforeLightRules == 0)
                        {
                            gameGenContext.StartMatch(mockedController, gameGenContext, false);
                            solved = true;
                        }
                    }
                }

                stopwatch.Stop();

                yield return null;
            } while (false == solved);

            _gameGenerationMap[gameGenContext.GameKey].SetController(mockedController);
        }

        /// <summary>
        /// Throws for keys that were never registered. If background generation has not finished
        /// yet, it builds a controller on the spot with the third argument false and stores it, so
        /// later calls reuse that controller.
        /// </summary>
        public TControllerType GetGeneratedGame<TControllerType>(string gameKey)
        {
            if (false == _gameGenerationMap.ContainsKey(gameKey))
            {
                throw new Exception("Game with key " + gameKey + " was not requested for generation.");
            }

            var ctx = _gameGenerationMap[gameKey];
            var ctrl = ctx.GetController<TControllerType>();

            if (ctrl == null)
            {
                var mockedController = ctx.CreateController(ctx);
                ctx.StartMatch(mockedController, ctx, false);

                ctx.SetController(mockedController);
                ctrl = ctx.GetController<TControllerType>();
            }

            return ctrl;
        }

        public void RepeatTutorial(bool TimeOut)
        {
            _baseGameController.RepeatTutorial(TimeOut);
        }

        /// <summary>
        /// Handedness is applied only once per instance, from the current user. For a tutorial
        /// entry the next stage is read before FinishSection moves the flow on, so the tutorial
        /// stage is shown, and the interstitial is then set up for the new flow position. For any
        /// other type, the game UI is shown and the subclass's _PlayGame coroutine is started.
        /// </summary>
        public override void StartStage()
			{
				isPractice = _baseGameController.IsPracticeStage();

				BgMusicManager.Get().PlayNewMusic(_audioClip, .4F, true);

				if (!_oneTimeSetDone)
				{
					User user = context.CurrentUser;
					handednessSetter.SetHandedness(user.IsLeftHanded);
                    _oneTimeSetDone = true;
				}

				if (!_baseGameController.IsActualType(GameType.TUTORIAL))
				{
					_header.gameObject.SetActive(true);
					_content.gameObject.SetActive(true);

					confirmDialog.SetMode(isPractice);
					StartCoroutine(_PlayGame(_baseGameController.GetActualGameType()));
					practiceIndicator.SetActive(isPractice);
					nextStage = _baseGameController.GetNextStage();
				}
				else
				{
					nextStage = _baseGameController.GetNextStage();
					gameScene.ContinueToNextStage();
					_baseGameController.FinishSection();
					_baseGameController.SetInterstitialType();
				}
			}

        /// <summary>
        /// Gives the player up to GlobalConfig.ResponseTimeBuffer more time on the shared time
        /// provider, and ends early as soon as playerAnswered returns true.
        /// </summary>
        protected IEnumerator WaitBufferResponseTime(Func<bool> playerAnswered)
        {
            var extraTime = new CountDown(GlobalConfig.Get().ResponseTimeBuffer, timeProvider);

            extraTime.Start();
            yield return new WaitUntil(() => playerAnswered() || extraTime.Finished());
            Debug.Log("GLOBAL CONFIG EXTRATIME " + GlobalConfig.Get().ResponseTimeBuffer);
        }

     /// <summary>
     /// Maps an answer result to a feedback color name. Results not listed here give "none".
     /// </summary>
     protected string GetFeedBackResult(AnswerResult result)
     {
         switch (result)
         {
             case AnswerResult.Correct:
                 return "green";
             

             case AnswerResult.LateAnswer:
                 return "yellow";
             

             case AnswerResult.Unanswered:
             case AnswerResult.Wrong:
             case AnswerResult.lateAnswerBad:
                 return "red";

             default:
                 return "none";
         }
     }
    
     #region HELPERSFORTIMEOUTS
    
        /// <summary>
        /// Does nothing while a timeout coroutine is already running. Otherwise it records the
        /// start time, so that a later pause can subtract the elapsed time, and waits out whatever
        /// is left of _gameTimeoutCounter.
        /// </summary>
        protected void StartRestartTimeOutPractice<T>(BaseGameSession<T> session) where T : BaseGameDefinition
        {
            if (_TimeOutPractice != null)
                return;
            _initialTime = Time.time;
            StopTimeoutCoroutime();
            _TimeOutPractice = StartCoroutine(RestartTimeOutPractices(session));
        }
    
        /// <summary>
        /// Resets the countdown to its full length and cancels any pending timeout.
        /// </summary>
        protected void FinishTimeOutPractices()
        {
            _gameTimeoutCounter = _gameTimeout;
            StopTimeoutCoroutime();
        }
    
        private void StopTimeoutCoroutime()
        {
            if (_TimeOutPractice != null)
            {
                StopCoroutine(_TimeOutPractice);
                _TimeOutPractice = null;
            }
        }
        
        private IEnumerator RestartTimeOutPractices<T>(BaseGameSession<T> session) where T : BaseGameDefinition
        {
            yield return new WaitForSeconds(_gameTimeoutCounter);
            TimeIsOut(session);
        }

        /// <summary>
        /// Saves the time left so the next start resumes from it. For example, with 36000 s
        /// remaining, pausing 100 s after the start leaves 35900 s. It has no effect while no
        /// timeout is running.
        /// </summary>
        protected void PauseTimeOutPractice()
        {
            if (_TimeOutPractice == null)
                return;
            _gameTimeoutCounter -= Time.time - _initialTime;
            StopTimeoutCoroutime();
        }

        /// <summary>
        /// Stops every coroutine before finishing. FinishByTimeOut is set before ForceFinish so
        /// that FinishStage shows the TIMEISOUT interstitial, and FinishStage then clears the flag.
        /// After that the session is marked as timed out and finished.
        /// </summary>
        protected void TimeIsOut<T>(BaseGameSession<T> session) where T : BaseGameDefinition
        {
            _gameTimeoutCounter = _gameTimeout;
            StopAllCoroutines();
            FinishByTimeOut = true;
            ForceFinish();
            session.SetFinishFlag(BaseGameSession<T>.FinishMode.TimeOut);
            FinishSession(session);
            _TimeOutPractice = null;
        }
        
        #endregion

        protected void AddNewTrialToCount(bool correct)
        {
            if(correct)
                _goodTrialsCount++;
        }

        /// <summary>
        /// A timeout shows its own interstitial. Otherwise the controller picks the interstitial
        /// for the current flow position. The stage then hides the game UI, stops its music and
        /// moves the scene to the next stage.
        /// </summary>
        protected override void FinishStage()
			{
				if (!FinishByTimeOut)
				{
					_baseGameController.SetInterstitialType();
				}
				else
				{
					_gameInterstitial.SetInterstitialType(IntersitialType.TIMEISOUT, false);
				}
				FinishByTimeOut = false;
				practiceIndicator.SetActive(false);
				_header.gameObject.SetActive(false);
				_content.gameObject.SetActive(false);
				gameScene.ContinueToNextStage();
				AnalyticsManager.Get().MatchStageEnded(GetType().FullName);
				BgMusicManager.Get().StopPlayingClip(_audioClip);
				_correctFinish = true;
			}

        private float _initialTime;
        
        private Coroutine _TimeOutPractice;
        private bool FinishByTimeOut;

        private float _goodTrialsCount;

        public virtual void PlayGuardianIsOpen()
        {
            _playGuardianOpen = true;
        }

        public virtual void PlayGuardianIsOpenAllCase(bool open)
        {
        }
        
        protected bool _playGuardianOpen;

        #region Override to support debug coroutine

        protected float NGUI_Time;
        protected float NativeTouchTime;
        protected float DifferenceNGUI_NT;

        /// <summary>
        /// Stops all running coroutines, including trials and the timeout, and hides the streak
        /// display at once before finishing the stage.
        /// </summary>
        [UsedImplicitly]
        public virtual void ForceFinish()
        {
            StopAllCoroutines();
            if (streakDisplayComp != null)
            {
                StartCoroutine(streakDisplayComp.HideStreakAfterSeconds(0));
            }
            
            _correctFinish = false;
            
            FinishStage();
        }

        /// <summary>
        /// Records FPS statistics from the parent SceneMainComp, and for practice records whether
        /// it passed. For users aged 13 or over who have a DigitSelfReport, Finish is delayed until
        /// the report comes in; the handler unsubscribes itself so it runs only once.
        /// </summary>
        protected void FinishSession<T>(BaseGameSession<T> session) where T : BaseGameDefinition
        {
            _sessionHandled = true;

            var fpsComp = GetComponentInParent<SceneMainComp>();
            session.SetFpsData(fpsComp.GetCumulativeFpsMean(), fpsComp.GetCumulativeFpsVariance());
            if(isPractice)
                session.SetPracticeIsPass(_baseGameController.PracticeIsPassed());
            var user = Context.Get().CurrentUser;

            if(DigitSelfReport!=null && user.Age >= 13)
            {
                Action<bool> handler = null;
                handler = (bool usedFinger) =>
                {
                    session.SetFingerUsed(usedFinger);
                    StartCoroutine(session.Finish());
                    DigitSelfReport.OnReported -= handler;
                };
                DigitSelfReport.OnReported += handler;
            }
            else
            {
                StartCoroutine(session.Finish());
            }
        }
        
        #endregion
        
        /// <summary>
        /// Passes the native touch timestamp to the debug message display.
        /// </summary>
        protected static void NativeTouchPressed(NativeTouchData ntData)
        {
            ActionButtonDebugMessage.Get().UpdateNativeTouch(ntData.Timestamp);
        }

    }
}
