/*
 * Drives the section order of a game: tutorial, optional initial trials, up to three
 * starting-window practice rounds, then the real test and an end marker. StartGame builds the flow
 * list and must run before the other flow methods. FinishSection scores the trials counted since
 * the last check against a pass ratio and moves the flow position on. The owning stage uses
 * GetNextStage and SetInterstitialType to choose what the player sees between sections. Good-trial
 * counters, overall and per condition, feed the pass decision.
 */
using System.Collections.Generic;
using System.Linq;
using RALNOFEN.IO;
using RALNOFEN.Storage;
using RALNOFEN.Utility;
using AlriDex.Utils;
using LANRATIX.ACE.Core;
using LANRATIX.ACE.Core.Sounds;
using UnityEngine;
using Random = UnityEngine.Random;

namespace LANRATIX.ACE.Games.GenericGame
{
    public class BaseGameController
    {
        private GameType _actualGameType;
        private AlriDex.Adapters.ITimeProvider timeProvider;
        private Coroutine _TimeOutPractice;
        private GameStage _tutorialStage;
        private GameStage _scoreReportStage;
        private GameInterstitial _interstitialStage;
        
        private bool _matchApprovedTrialPercentage;
        /// <summary>
        /// Fraction of correct trials needed to pass a section; it can be changed through
        /// ModifyPercentage.
        /// </summary>
        private float _percentageToPass = 0.8f;
        
        private bool _alreadyInitials;
        private bool _alreadFirstAttend;

        private int _totalTrials;
        private int _goodTrialsCounter;
        private int _flowPosition;

        private Dictionary<string, int> _diferentConditionsGoodTrialsCounter = new Dictionary<string, int>();
        private List<GameType> _correctGameFlow;

        public GameType GetNextGameType()
        {
                return  _actualGameType;
        }
        /// <summary>
        /// With both options set, the flow is TUTORIAL, Initial, StartingWindow, StartingWindow,
        /// TUTORIAL, StartingWindow, Real, GAMEENDED; with neither, it is TUTORIAL, Real,
        /// GAMEENDED. The current type is read at _flowPosition, which is 0 on a new instance.
        /// </summary>
        public void StartGame(bool hasInitial,bool hasStarting)
        {
            _alreadyInitials = !hasInitial;
            _correctGameFlow = new List<GameType>();
            _correctGameFlow.Add(GameType.TUTORIAL);
            if(hasInitial)_correctGameFlow.Add(GameType.Initial);
            if (hasStarting)
            {
                _correctGameFlow.Add(GameType.StartingWindow);
                _correctGameFlow.Add(GameType.StartingWindow);
                _correctGameFlow.Add(GameType.TUTORIAL);
                _correctGameFlow.Add(GameType.StartingWindow);
            }
            _correctGameFlow.Add(GameType.Real);
            _correctGameFlow.Add(GameType.GAMEENDED);
            _actualGameType = _correctGameFlow[_flowPosition];
        }

        /// <summary>
        /// Every section is scored, which also resets the good-trial count. A passed starting
        /// window jumps to Count - 2, which is Real. A failed one moves to the next entry, so with
        /// the full flow the player gets at most three starting windows, with a tutorial reminder
        /// before the third. GAMEENDED has no case, so the position stays where it is.
        /// </summary>
        public void FinishSection()
        {
            switch (_correctGameFlow[_flowPosition])
            {
                case GameType.Initial:
                    _alreadyInitials = true;
                    MatchApprovedTrialPercentage();
                    ++_flowPosition;
                    break;
                case GameType.Real:
                    MatchApprovedTrialPercentage();
                    ++_flowPosition;
                    break;
                case GameType.TUTORIAL:
                    MatchApprovedTrialPercentage();
                    ++_flowPosition;
                    break;
                case GameType.StartingWindow:
                    if (MatchApprovedTrialPercentage())
                    {
                        _flowPosition=_correctGameFlow.Count-2;
                    }
                    else
                    {
                        ++_flowPosition;
                    }
                    break;
            }

            _actualGameType = _correctGameFlow[_flowPosition];
        }

        /// <summary>
        /// Practice types and any other type not listed lead to the interstitial.
        /// </summary>
        public GameStage GetNextStage()
        {
            switch (_actualGameType)
            {
                case GameType.TUTORIAL:
                    return _tutorialStage;
                case GameType.Initial:
                case GameType.StartingWindow:
                    return _interstitialStage;
                case GameType.Real:
                    return _scoreReportStage;
                default:
                    return _interstitialStage;
            }
        }
 

        public GameType GetActualGameType()
        {
            return _actualGameType;
        }

        public  bool IsActualType(GameType ToCompare)
        {
            return (_actualGameType==ToCompare?true:false);
        }

        /// <summary>
        /// Switches to the tutorial type without moving the position. After a timeout the position
        /// also steps back by one, and once the initial trials are done the first-attempt flag is
        /// cleared.
        /// </summary>
        public void RepeatTutorial(bool TimeOut)
        {
            _actualGameType = GameType.TUTORIAL;
            if (TimeOut)
            {
                _flowPosition--;
                if(_alreadyInitials) _alreadFirstAttend = !_alreadyInitials;
            }
            
        }

        public bool IsPracticeStage()
        {
           return (_actualGameType == GameType.Initial || _actualGameType == GameType.StartingWindow);
        }
        public void SetupStages(GameStage tutorialStage, GameInterstitial InterstitialStage, GameStage ScoreReportStage)
        {
            _tutorialStage = tutorialStage;
            _interstitialStage = InterstitialStage;
            _scoreReportStage = ScoreReportStage;
        }

        /// <summary>
        /// Each starting-window entry flips _alreadFirstAttend, so the flag passed to the repeat
        /// interstitial alternates between true and false from one call to the next.
        /// </summary>
        public void SetInterstitialType()
        {
            switch (_correctGameFlow[_flowPosition])
            {
                case GameType.TUTORIAL:
                    _interstitialStage.SetInterstitialType(IntersitialType.INSTRUCTIONSREMINDER, false);
                    break;
                case GameType.Initial:
                    _interstitialStage.SetInterstitialType(IntersitialType.STARTINITIALTRIALS, true);
                    break;
                case GameType.StartingWindow:
                    _alreadFirstAttend = !_alreadFirstAttend;
                    _interstitialStage.SetInterstitialType(IntersitialType.REPEATSTARTINGWINDOWTRIALS, _alreadFirstAttend);
                    break;
                case GameType.Real:
                    _interstitialStage.SetInterstitialType(IntersitialType.READYTOTEST, false);
                    break;
            }
        }

        /// <summary>
        /// When Conditions is null, the previous per-condition dictionary and its counts are kept.
        /// </summary>
        public void StartCountGoodTrials(int trialsCount, string[] Conditions=null)
        {
            _totalTrials = trialsCount;
            _goodTrialsCounter = 0;
            if (Conditions != null)
            {
                _diferentConditionsGoodTrialsCounter = new Dictionary<string, int>();
                foreach (string Condition in Conditions)
                {
                    _diferentConditionsGoodTrialsCounter.Add(Condition,0);
                }
            }
        }
        
        /// <summary>
        /// Condition must be a key registered by StartCountGoodTrials; an unknown key makes the
        /// dictionary indexer throw.
        /// </summary>
        public void AddNewTrialToCount(bool correct, string Condition=null)
        {
            if (correct)
            {
                _goodTrialsCounter++;
                if(Condition!=null)
                    _diferentConditionsGoodTrialsCounter[Condition]++;
            }
        }

        /// <summary>
        /// An empty string is skipped. Any other condition must already be a registered key.
        /// </summary>
        public void AddGoodCondition(string condition)
        {
            if (!condition.Equals(""))
            {
                _diferentConditionsGoodTrialsCounter[condition]++;
            }
        }

        public void ModifyPercentage(float percentage)
        {
            _percentageToPass = percentage;
        }

        /// <summary>
        /// For example, 24 of 30 gives 0.8 and passes at the default ratio, while 23 of 30 gives
        /// about 0.767 and fails. Any registered condition with no good trial fails the section
        /// whatever the ratio. Only the overall counter is reset; the per-condition counts carry
        /// over.
        /// </summary>
        public  bool MatchApprovedTrialPercentage()
        {
            var latestTrialsAccuracy = (float) _goodTrialsCounter / _totalTrials;
            _matchApprovedTrialPercentage = latestTrialsAccuracy >= _percentageToPass;
            _goodTrialsCounter = 0;
            if (_diferentConditionsGoodTrialsCounter.Count > 0)
            {
                foreach (KeyValuePair<string,int> Condition in _diferentConditionsGoodTrialsCounter)
                {
                    if (Condition.Value < 1)
                    {
                        _matchApprovedTrialPercentage = false;
                    }
                }
            }
            
            return _matchApprovedTrialPercentage;
        }

        /// <summary>
        /// Returns the result stored by the last MatchApprovedTrialPercentage call without
        /// recalculating it.
        /// </summary>
        public bool PracticeIsPassed()
        {
            return _matchApprovedTrialPercentage;
        }

        /// <summary>
        /// Runs the same per-condition check as the pass test, but does not change any stored
        /// state.
        /// </summary>
        public bool AditionalCriteriaPassed()
        {
            bool _aditionalCriteriaPassed = true;
            if (_diferentConditionsGoodTrialsCounter.Count > 0)
            {
                foreach (KeyValuePair<string,int> Condition in _diferentConditionsGoodTrialsCounter)
                {
                    if (Condition.Value < 1)
                    {
                        _aditionalCriteriaPassed = false;
                    }
                }
            }
            return _aditionalCriteriaPassed;
        }


        /// <summary>
        /// Sorts a copy, so the queue itself is unchanged. An even count averages the two middle
        /// values with integer division, for example [1,2,3,4] gives (2+3)/2 = 2. An odd count
        /// takes the middle value, for example [5,1,9] gives 5. An empty queue returns -1.
        /// </summary>
        public int GetMedianValue(Queue<int> _queue)
        {
            List<int> toList = _queue.ToArray().ToList();

            toList.Sort();
                
            if (toList.Count != 0)
            {
                if (toList.Count % 2 == 0)
                {
                    int mid = toList.Count / 2;
                    return ((toList[mid] + toList[(mid) - 1]) / 2);
                }

                return toList[Mathf.FloorToInt(toList.Count / 2)];
            }

            return -1;
        }
    }
}
