/*
 * Runs one match of an adaptive, timed trial game. StartMatch resets state and builds the trial
 * list. Each trial then goes through StartTrial, StartWaitForAnswer, optionally Answer, and
 * FinishTrial, while HasMoreTrials reports whether another trial remains. Trials come from the
 * generated array first and then from definitions queued again by AddCurrentTrialToTheEnd, both
 * indexed by TrialsDone. FinishTrial classifies the answer, keeps a streak, records response times
 * for a median and, outside practice, moves the response window by a step factor that grows while
 * results keep going the same way.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AlriDex.Adapters;
using AlriDex.Utils;
using LANRATIX.ACE.Core;

namespace LANRATIX.ACE.Games.GenericGame
{
    /// <summary>
    /// BaseGameController class for all the common data and functions between each CPT OSL Games
    /// </summary>
    public class BaseController<TrialType, TrialDef, GameDefinition>
    where TrialType : BaseTrial<TrialDef>, new()
        where GameDefinition : BaseGameDefinition, new()
    {

        /// <summary>
        /// N trials
        /// </summary>
        public TrialDef[] Trials;
        /// <summary>
        /// Count of finished trials and the index of the next one; indices at or past Trials.Length
        /// point into the repeat list.
        /// </summary>
        public int TrialsDone;
        public GameDefinition GameDef;
        public TrialType CurrentTrial;
        public INumberGenerator _randomGenerator;
        public ITimeProvider _timeProvider;
        protected bool _isPractice;
        protected TestTypeData _currentTestTypeData;
        /// <summary>
        /// When set, Answer also rejects a trial whose ResponseTime is already nonzero.
        /// </summary>
        protected bool TimeSholdNotBeZero;
        /// <summary>
        /// Lets AddCurrentTrialToTheEnd queue each trial at most once; StartTrial clears it.
        /// </summary>
        private bool _currentTrialAdded;

        public virtual int TrialCount { get; set; }
        /// <summary>
        /// Grows by one each time AddCurrentTrialToTheEnd queues a definition.
        /// </summary>
        public int TotalTrials => Trials.Length + _trialsToRepeat.Count;
        public int Streak { get; protected set; }
        /// <summary>
        /// Response times of answered trials, read by GetLastMedianResponseTime.
        /// </summary>
        private Queue<int> _responseTimesAcumulated = new Queue<int>();
        /// <summary>
        /// Pool of inter-trial offsets that NextRandomInterval draws without replacement; it is
        /// refilled when empty and cleared at match start.
        /// </summary>
        private IList<float> _intervals = new List<float>();
        /// <summary>
        /// Stays -1 until SetStartingResponseTimeWindow stores a value.
        /// </summary>
        protected int _adjustedInitialRTW = -1;
        private List<TrialDef> _trialsToRepeat = new List<TrialDef>();

        #region Constructors
        public BaseController()
        {
        }

        /// <summary>
        /// These three properties read and write whichever test type data StartTrial last selected
        /// through GetTestTypeData.
        /// </summary>
        public int CurrentResponseWindow
        {
            get => _currentTestTypeData.CurrentResponseWindow;
            set => _currentTestTypeData.CurrentResponseWindow = value;
        }

        public int CurrentStepFactor
        {
            get => _currentTestTypeData.CurrentStepFactor;
            set => _currentTestTypeData.CurrentStepFactor = value;
        }

        public int CurrentDelayWindowInterval
        {
            get => _currentTestTypeData.CurrentDelayWindowInterval;
            set => _currentTestTypeData.CurrentDelayWindowInterval = value;
        }

        public BaseController(ITimeProvider timeProvider, INumberGenerator numberGenerator)
        {
            _timeProvider = timeProvider;
            _randomGenerator = numberGenerator;
        }
        #endregion

        /// <summary>
        /// Starts a match.
        /// </summary>
        /// <param name="gameDef"> GameDef that is being played</param>
        public virtual void StartMatch(GameDefinition gameDef, bool isPractice, bool useHeavyRules = true)
        {
            _trialsToRepeat.Clear();
            GameDef = gameDef;
            // Fresh adaptive state built from the definition's responseWindowInterval, so each
            // match starts from the configured window.
            _currentTestTypeData =
                new TestTypeData(gameDef.responseWindowInterval, 0);
            if (_intervals.Count != 0)
                _intervals.Clear();
            _isPractice = isPractice;

            TrialsDone = 0;
            CurrentTrial = default;
            _responseTimesAcumulated.Clear();

            // Trials are generated only when none exist, so a later StartMatch on the same
            // controller replays the same array, while the repeat list above is emptied.
            if (Trials == null)
            {
                Trials = GenerateTrials(GameDef, _randomGenerator, useHeavyRules);
            }

            Streak = 0;
            // TrialCount covers generated trials only; queued repeats are counted by TotalTrials.
            TrialCount = Trials.Length;
        }

        /// <summary>
        /// Starts a new trial, using the next TrialDef available
        /// </summary>
        /// <returns>TrialDef for the new trial</returns>
        public virtual TrialType StartTrial()
        {
            // Example: with 20 generated trials and TrialsDone 21, this takes _trialsToRepeat[1];
            // past the end of both lists it throws, so callers check HasMoreTrials first.
            TrialDef trialDef = TrialsDone < Trials.Length ? Trials[TrialsDone] : _trialsToRepeat[TrialsDone - Trials.Length];

            // The countdown length is read from the test type data for this trial's definition; in
            // the base class that is the same object selected just below.
            CurrentTrial =  new()
            {
                TrialDef = trialDef,
                PlayerAnswerID = 0,
                ResponseTime = 0,
                ITI = GenerateRandomITIsec(_randomGenerator,
                    ref _intervals),
                ResponseWindowCountdown = new(GetTestTypeData(trialDef).CurrentResponseWindow, _timeProvider)
            };

            _currentTrialAdded = false;
            // From here on, UpdateTimeMetrics in FinishTrial adjusts the data chosen for this
            // trial.
            _currentTestTypeData = GetTestTypeData(CurrentTrial.TrialDef);

            return CurrentTrial;
        }

        public virtual TrialDef[] GenerateTrials(GameDefinition gameDef, INumberGenerator randomGenerator, bool useHeavyRules)
        {
            // The base version only allocates trialCount default entries; overrides fill them.
            return new TrialDef[gameDef.trialCount];
        }

        public TrialDef GetTrialByIndex(int index)
        {
            // Uses the same indexing as StartTrial: generated trials first, then queued repeats.
            if (index >= Trials.Length)
            {
                index -= Trials.Length;
                return _trialsToRepeat[index];
            }
            return Trials[index];
        }

        public void SetStartingResponseTimeWindow(int time_ms) => _adjustedInitialRTW = time_ms;

        /// <summary>
        /// Starts the response time countdown
        /// </summary>
        public virtual void StartWaitForAnswer()
        {
            // Stamps the question time from the fixed-step clock and starts the countdown; Answer
            // refuses to run until the countdown has started.
            CurrentTrial.QuestionTimestamp = _timeProvider.FixedTimeMs;
            CurrentTrial.ResponseWindowCountdown.Start();
        }

        /// <summary>
        /// Sets the player response but doesn't check if it is the correct one
        /// </summary>
        /// <param name="playerAnswer"></param>
        /// <typeparam name="T"></typeparam>
        /// <exception cref="InvalidOperationException"></exception>
        public virtual void Answer<T>(T playerAnswer)
        {
            if (CurrentTrial == null)
                throw new InvalidOperationException($"Must call {nameof(StartTrial)} before Answering");
            if (CurrentTrial.ResponseTime != 0 && TimeSholdNotBeZero)
                throw new InvalidOperationException($"Must call {nameof(StartWaitForAnswer)} before Answering");
            if(!CurrentTrial.ResponseWindowCountdown.Started())
                throw new InvalidOperationException($"Must call {nameof(StartWaitForAnswer)} before Answering");

            // Only the answer's hash code is stored as PlayerAnswerID; a null reference-type
            // answer throws here.
            CurrentTrial.PlayerAnswerID = playerAnswer.GetHashCode();
        }

        public virtual bool HasMoreTrials()
        {
            return TrialsDone < Trials.Length + _trialsToRepeat.Count;
        }

        public virtual void FinishTrial()
        {
            BaseTrial<TrialDef> trial = CurrentTrial;

            // CurrentTrial is cleared first, so an Answer call for this trial now throws; the
            // local variable keeps the trial for scoring.
            CurrentTrial = default;

            // Response time is measured only for answered trials, and only those feed the median.
            if (trial.PlayerAnswered())
            {
                trial.ResponseTime = trial.TimeFromBegining(_timeProvider.FixedTimeMs);
                AddResponseTime(trial.ResponseTime);
            }

            // Counted for every finished trial, whether answered or not and including practice.
            _currentTestTypeData.TrialCount++;

            AnswerResult rc = CheckAnswer(trial);

            trial.Result = rc;

            // Only Correct extends the streak; late, wrong and unanswered results all reset it.
            if (trial.Result == AnswerResult.Correct)
            {
                Streak++;
                UnityEngine.Debug.Log("Streak went up");
            }
            else
            {
                Streak = 0;
            }

            // The trial keeps lateAnswerBad as its Result, but the step logic receives LateAnswer,
            // because UpdateStepFactor has no case for lateAnswerBad and would throw.
            if(trial.Result == AnswerResult.lateAnswerBad)
            {
                rc = AnswerResult.LateAnswer;
            }

            // Practice trials never move the response window.
            if (!_isPractice)
            {
                UpdateTimeMetrics(rc);
            }

            UpdatesWithGameResult(trial);

            // Incremented last, so UpdatesWithGameResult still sees the index of the trial just
            // finished.
            TrialsDone++;
        }

        public void ResetStreak()
        {
            Streak = 0;
        }

        /// <summary>
        /// Stores the response time
        /// </summary>
        /// <param name="responseTime"></param>
        public virtual void AddResponseTime(int responseTime)
        {
            if (_responseTimesAcumulated == null)
            {
                _responseTimesAcumulated = new Queue<int>();
            }

            _responseTimesAcumulated.Enqueue(responseTime);
        }

        public virtual void RemoveLastResponseTime()
        {
            // Rebuilds the queue without its most recently added time; on an empty queue Take(-1)
            // yields nothing, so the queue stays empty.
            _responseTimesAcumulated = new Queue<int>(_responseTimesAcumulated.Take(_responseTimesAcumulated.Count - 1));
        }

        public void ClearList()
        {
            _responseTimesAcumulated.Clear();
        }

        /// <summary>
        /// Generates a random interval using the NextRandomInterval function and adds it to InterTrialIntervalSec
        /// </summary>
        /// <param name="randomGenerator"></param>
        /// <param name="intervals"></param>
        /// <returns></returns>
        public virtual float GenerateRandomITIsec(INumberGenerator randomGenerator, ref IList<float> intervals)
        {
            float variation = NextRandomInterval(ref intervals, randomGenerator);
            // Example: with InterTrialIntervalSec 1.0 and a drawn offset of 0.5, the ITI is 1.5
            // seconds.
            return GameDef.InterTrialIntervalSec + variation;
        }

        public virtual TestTypeData GetTestTypeData(TrialDef trialDef)
        {
            return _currentTestTypeData;
        }


        /// <summary>
        /// This functions generates a set of possible random intervals and choose one, then removes that interval from the intervals list
        /// </summary>
        /// <param name="intervals"></param>
        /// <param name="numberGenerator"></param>
        /// <returns></returns>
        public virtual float NextRandomInterval(ref IList<float> intervals, INumberGenerator numberGenerator)
        {
            // Refills the pool with 0, v, 2v, 3v and 4v, where v is
            // InterTrialIntervalVariationSec. Each draw removes its value, so in the base flow
            // every run of five trials uses each offset once.
            if (intervals.Count == 0)
            {
                for (int i = 0; i < 5; i++)
                {
                    intervals.Add(GameDef.InterTrialIntervalVariationSec * i);
                }
            }
            int n = numberGenerator.Range(0, intervals.Count);
            // A -1 from the generator is mapped to the first slot.
            if (n == -1)
                n = 0;
            float f_interval = intervals[n];
            intervals.RemoveAt(n);

            return f_interval;
        }

        public int GetLastMedianResponseTime()
        {
            // Works on a sorted copy, so the order of the queue is left unchanged.
            List<int> response = _responseTimesAcumulated.ToList();
            response.Sort();
            //If we have at least one response
            if (response.Count > 0)
            {
                //odd or even
                if (response.Count % 2 == 0)
                {
                    // An even count averages the two middle values with integer division: {300,
                    // 400, 500, 700} gives (500 + 400) / 2 = 450.
                    int b = response.Count / 2;
                    return (response[b] + response[b - 1]) / 2;
                }
                else
                {
                    // An odd count takes the middle element: {300, 400, 500} gives index 1, so
                    // 400.
                    return response[decimal.ToInt32(Math.Floor((decimal)response.Count / 2))];
                }
            }

            // -1 signals that no response time has been recorded.
            return -1;
        }

        public void AddCurrentTrialToTheEnd()
        {
            // Repeats are queued only outside practice and only once per trial; CurrentTrial must
            // still be set, so this has to run before FinishTrial.
            if (_isPractice)
                return;

            if (_currentTrialAdded)
                return;
            _currentTrialAdded = true;
            DebugX.Log("Adding current trial at the end");
            // The queued definition is served after all generated trials and raises TotalTrials by
            // one.
            _trialsToRepeat.Add(CurrentTrial.TrialDef);
        }

        protected virtual void UpdatesWithGameResult(BaseTrial<TrialDef> trial)
        {
        }

        /// <summary>
        /// Updates the step factor and the current response window
        /// </summary>
        /// <param name="result"></param>
        protected virtual void UpdateTimeMetrics(AnswerResult result)
        {
            UpdateStepFactor(result);
            _currentTestTypeData.CurrentResponseWindow += _currentTestTypeData.CurrentStepFactor;
            // Example: a window of 1000 and a step factor of -20 give 980; the result never drops
            // below minimumResponseTimeWindow.
            _currentTestTypeData.CurrentResponseWindow = Math.Max(GameDef.minimumResponseTimeWindow,
                _currentTestTypeData.CurrentResponseWindow);
        }

        /// <summary>
        /// According to answer result updates the StepFactor using the correct and incorrect step factors defined in the GameDef
        /// </summary>
        /// <param name="result"></param>
        protected void UpdateStepFactor(AnswerResult result)
        {
            switch (result)
            {
                // On Correct, a positive factor is zeroed and then correctStepFactor is
                // subtracted, so a run of correct answers with correctStepFactor 10 gives -10,
                // -20, -30 and the window shrinks faster each time.
                case AnswerResult.Correct:
                    if (_currentTestTypeData.CurrentStepFactor > 0)
                        _currentTestTypeData.CurrentStepFactor = 0;
                    _currentTestTypeData.CurrentStepFactor -= GameDef.correctStepFactor;
                    break;
                // On any miss, a negative factor is zeroed and then incorrectStepFactor is added,
                // so after -30 a miss with incorrectStepFactor 30 jumps straight to +30.
                case AnswerResult.Unanswered:
                case AnswerResult.LateAnswer:
                case AnswerResult.Wrong:
                    if (_currentTestTypeData.CurrentStepFactor < 0)
                        _currentTestTypeData.CurrentStepFactor = 0;
                    _currentTestTypeData.CurrentStepFactor += GameDef.incorrectStepFactor;
                    break;
                // lateAnswerBad and any other value throw, which is why FinishTrial remaps
                // lateAnswerBad before calling.
                default:
                    throw new ArgumentOutOfRangeException(nameof(result), result, null);
            }
        }

        /// <summary>
        /// Check if the answer is correct
        /// </summary>
        /// <param name="trial"></param>
        /// <returns></returns>
        protected virtual AnswerResult CheckAnswer(BaseTrial<TrialDef> trial)
        {
            // If time ran out or there is no answer, answered trials become LateAnswer when
            // correct and lateAnswerBad when not, and unanswered ones become Unanswered. An answer
            // given in time is Correct or Wrong. Finished receives the practice flag.
            return this switch
            {
                var _ when trial.ResponseWindowCountdown.Finished(_isPractice) || !trial.PlayerAnswered() =>
                    trial.PlayerAnswered() ? trial.IsCorrect() ? AnswerResult.LateAnswer : AnswerResult.lateAnswerBad : AnswerResult.Unanswered,
                _ => trial.IsCorrect() ? AnswerResult.Correct : AnswerResult.Wrong
            };
        }
    }
}
