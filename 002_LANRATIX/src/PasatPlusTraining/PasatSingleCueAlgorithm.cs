/*
 * Generates the cue numbers for each trial and tracks practice, remedial and assessment progress.
 * GetValue draws the next number so that its sum with the previous one falls in the current
 * block's range. SetResult scores the answer against that sum and advances the trial index.
 * Practice runs in blocks of six trials and assessment in blocks of ten. The task reads
 * hasResetForExplanation to show instructions and then calls UpdateValuesAfterExplanation.
 */
using UnityEngine;
using EFMGeneralTask.Algorithm;
using EFMGeneralTask.Timing;
using UnityEngine.UI;
using TMPro;
using System;

// Define a namespace

namespace PasatPlusTraining {
	public class PasatSingleCueAlgorithm: IGeneralAlgorithm
	{
		protected PasatSingleCueAlgorithmConfig _config;
		protected int _sequenceIndex;
		protected int _sequenceLength; 
		/// <summary>
		/// Target sum ranges: 6 to 10 in the first block, 11 to 14 in the second.
		/// </summary>
		const int MIN_SUM_FIRST_SET = 6;
		const int MAX_SUM_FIRST_SET = 10;
		const int MIN_SUM_SECOND_SET = 11;
		const int MAX_SUM_SECOND_SET = 14;
		int _selectedNumber;
		public bool _timedOut;
		int _numCorrect;
		int _numIncorrect;
		int _numNoResponse;
		int _totalTrials;
		public bool _hasResetForExplanation;
		public TrialBlock _currentProblemSet;
		public int incorrectPracticeAnswers, correctPracticeAnswers;
		public bool isRemedial, hasCompletedRemedial;
		public int practiceSessionNumber;

		public enum TrialBlock
		{
			FirstBlock,
			SecondBlock,
			MAX
		}

		public IGeneralAlgorithm Initialize(IGeneralAlgorithmConfig config)
		{
			_config = config as PasatSingleCueAlgorithmConfig;
			_sequenceLength = _config.SequenceLength;
			return (this);
		}

		public bool IsDone()
		{
			// Without a config there is nothing to run, so it reports done.
			if (_config == null) {
				return true;
			} else {
				return _sequenceIndex >= _sequenceLength;
			}
		}

		public void SetResult(IGeneralAlgorithmResult result = null)
		{
			if (result != null) {
				PasatSingleCueAlgorithmResult pasatAlgorithmResult = result as PasatSingleCueAlgorithmResult;
				_selectedNumber = pasatAlgorithmResult.selectedNumber;
				_timedOut = pasatAlgorithmResult.timedOut;
				UpdateStateVariables();
			} else {
				// A null result only advances the index, without scoring.
				_sequenceIndex++;
			}
		}

		void UpdateStateVariables()
		{
			_hasResetForExplanation = false;
			bool isCorrect = IsCorrect();
			if (isPractice && !isCorrect)
				incorrectPracticeAnswers++;
			
			if (!isPractice) {
				if (isCorrect) {
					_numCorrect++;
				} else if (_timedOut) {
					_numNoResponse++;
				} else {
					_numIncorrect++;
				}
				_totalTrials++;
			} 
			_sequenceIndex++;
			// The length set by Initialize is replaced here by 6 during practice or 10 afterwards.
			int numTrialsPerSet = isPractice ? _numTrialsPerPracticeBlock : _numTrialsPerBlock; 
			_sequenceLength = numTrialsPerSet;
			if (isRemedial) 
				hasCompletedRemedial = true;
			
			if (_sequenceIndex >= numTrialsPerSet) {
				if (isPractice) {
					// Example: 3 wrong answers out of 6 practice trials lead to remedial practice
					// the first time, and to assessment once remedial is marked completed.
					if (incorrectPracticeAnswers >= 3) {
						incorrectPracticeAnswers = 0;
						if (hasCompletedRemedial == false) {
							isRemedial = true; 
						} else {
							isRemedial = false; 
							isPractice = false;
						}
					} else { isPractice = false; }
					ResetAndGoBackToExplanation();
				} else {
					// An assessment block moves on to the next problem set without resetting the
					// index.
					_currentProblemSet = _currentProblemSet + 1;
				}
			}
		}

		void ResetAndGoBackToExplanation()
		{
			// The index returns to zero for the next block, and the flag makes the task show
			// instructions before the next trial.
			_hasResetForExplanation = true;
			_sequenceIndex = 0;
			minSum = -1;
			maxSum = -1;
		}

		/// <summary>
		/// In the first block, leaving remedial marks it as completed, and entering assessment
		/// clears both remedial flags.
		/// </summary>
		public void UpdateValuesAfterExplanation() 
		{
			if (_currentProblemSet == TrialBlock.FirstBlock) {
				if (isRemedial) {
					isRemedial = false; 
					hasCompletedRemedial = true; 
				} else if (isPractice == false) {
					isRemedial = false; 
					hasCompletedRemedial = false; 
				}
			} else if (_currentProblemSet == TrialBlock.FirstBlock) {
				if (isRemedial) {
					isRemedial = false;
					hasCompletedRemedial = true; 
				} else if (isPractice) {
					hasCompletedRemedial = false; 
				}
			}
		}

		public IGeneralAlgorithmValue GetPropertiesAsValue()
		{
			return new PasatSingleCueAlgorithmValue(LastCueNumber, CurrentCueNumber, _selectedNumber, IsCorrect(), _sequenceIndex) {
				hasResetForExplanation = _hasResetForExplanation
			};
		}

		bool IsCorrect()
		{
			if (_timedOut)
				return false;

			// Example: cues 3 and 5 make 8 the only correct answer; a timeout counts as wrong
			// whatever was selected.
			return LastCueNumber + CurrentCueNumber == _selectedNumber;
		}

		public int CurrentCueNumber { get; private set;} = -1;
		public int LastCueNumber { get; private set;} = -1;
		int lastSum = -1;
		int minSum = -1;
		int maxSum = -1;

		public IGeneralAlgorithmValue GetValue()
		{
			bool isFirstBlock = _currentProblemSet == TrialBlock.FirstBlock ? true: false;
			// A LastCueNumber below zero means a fresh start, so a first operand is drawn before
			// the second.
			if (LastCueNumber < 0) {
				LastCueNumber = GenerateCueNumber(isFirstBlock);
			}
			CurrentCueNumber = GenerateCueNumber(isFirstBlock);

			return new PasatSingleCueAlgorithmValue(LastCueNumber, CurrentCueNumber, _selectedNumber, IsCorrect(), _sequenceIndex);
		}

		System.Random rand = new System.Random();


		int GenerateCueNumber(bool isFirstBlock)
		{
			// lastSum keeps the previous pair's total so that the new pair cannot repeat it.
			lastSum = LastCueNumber + CurrentCueNumber;
			LastCueNumber = CurrentCueNumber;
			
			if (isFirstBlock) {
				minSum = MIN_SUM_FIRST_SET;
				maxSum = MAX_SUM_FIRST_SET;
			} else {
				minSum = MIN_SUM_SECOND_SET;
				maxSum = MAX_SUM_SECOND_SET;
			}
			
			do {
				// Next excludes its upper bound, so the first block draws 1 to 8 and the second 1
				// to 12. At a fresh start LastCueNumber is -1, so the first draw in the first
				// block can only be 7 or 8.
				CurrentCueNumber = rand.Next(1, maxSum -1);// don't want zero as an answer
			} while (	LastCueNumber == CurrentCueNumber
					||	LastCueNumber + CurrentCueNumber > maxSum // don't allow sums above what we are aiming for
					||	LastCueNumber + CurrentCueNumber < minSum // don't allow sums below what we are aiming for
					||	lastSum == LastCueNumber + CurrentCueNumber); // don't allow repeating sums


			return CurrentCueNumber;
		}

		int _numTrialsPerPracticeBlock = 6;
		int _numTrialsPerBlock = 10;
		public bool isPractice = true; 

		/// <summary>
		/// Spans both blocks, from the lowest first-block sum to the highest second-block sum: 6 to
		/// 14.
		/// </summary>
		public (int,int) GetMinAndMaxAnswer() => (MIN_SUM_FIRST_SET, MAX_SUM_SECOND_SET);

		/// <summary>
		/// Clears the cue history so the next GetValue starts a fresh pair; the block, the practice
		/// flags and the counters keep their values.
		/// </summary>
		public void Reset()
			{
				CurrentCueNumber = -1;
				LastCueNumber = -1;
				lastSum = -1;
				minSum = -1;
				maxSum = -1;
			}
	}
}
