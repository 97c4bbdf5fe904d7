/*
 * Runs a numerical Stroop comparison on two card stacks. StartTask resets the counters and builds
 * 20 card pairs for each of the congruent, incongruent and neutral conditions. It orders them so
 * each trial either repeats or changes condition as an ordering bag dictates, then loads the left
 * and right stacks with parallel value, size and condition lists. Update polls card clicks each
 * frame and, through the engine's SubmitMode and SubmitClicked flags, calls SubmitAnswer, which
 * scores the choice, bumps a per-condition counter and removes the top pair either at once or
 * after half a second. DestroyCards advances the progress bar and sets Done once a non-practice
 * stack is empty.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using RALNOFEN.DataStructures.Generic;
using RALNOFEN.Utility;

namespace NumericalStroop
{
	public class NumericalStroopTask : MonoBehaviour {

		/// <summary>
		/// Set only by DestroyCards; nothing here sets it back to false, and StartTask does not
		/// clear it.
		/// </summary>
		public bool Done { get; private set; }
		/// <summary>
		/// The engine's state drives the task: Update and SubmitAnswer read SubmitMode,
		/// SubmitClicked and IsPracticeStage, and Update also writes SubmitClicked.
		/// </summary>
		[SerializeField] private NumericalStroopEngine engine;

		[SerializeField] private NumericalStroopCardStack leftCardStack;
		[SerializeField] private NumericalStroopCardStack rightCardStack;
		[SerializeField] private ProgressBar progressBar;
		[SerializeField] private GameObject donePanel;

		/// <summary>
		/// One Random per component, used for the first trial's condition and for each switch
		/// choice.
		/// </summary>
		private System.Random rand = new System.Random();

		/// <summary>
		/// These counters are public and reset by StartTask; trialNumber counts every finished
		/// trial, burned ones included.
		/// </summary>
		public int trialNumber = 0;
		public int numCongruentCorrect = 0;
		public int numIncongruentCorrect = 0;
		public int numNeutralCorrect = 0;
		public int numCongruentIncorrect = 0;
		public int numIncongruentIncorrect = 0;
		public int numNeutralIncorrect = 0;

		//Number of problems of each type
		private const int numberOfTrialsPerCondition = 20;
		
		//Small and large
		private const int numberOfStimulusSizes = 2;
		public int numCorrect { get { return numCongruentCorrect + numIncongruentCorrect + numNeutralCorrect; } }
		public int numIncorrect { get { return numCongruentIncorrect + numIncongruentIncorrect + numNeutralIncorrect; } }
		/// <summary>
		/// Trials ended by BurnTrial touch neither total, so they land here: 10 trials with 6
		/// correct and 3 incorrect give 1.
		/// </summary>
		public int numNoResponse { get { return trialNumber - numCorrect - numIncorrect; } }
		/// <summary>
		/// 20 per condition times MAX (3) gives 60, the denominator of the progress bar.
		/// </summary>
		private int TotalNumberOfTrials { get { return numberOfTrialsPerCondition * (int)ProblemType.MAX; } }

		private double startTime;
		/// <summary>
		/// Both are set in StartTask, and presentationTime is reset after each answer.
		/// </summary>
		private double presentationTime;

		public void StartTask(NumericalStroopEngine.StimType stimulus, Sprite customCardImage, bool isPractice)
		{
			leftCardStack.Clear();
			rightCardStack.Clear();

			trialNumber = 0;
			numCongruentCorrect = 0;
			numIncongruentCorrect = 0;
			numNeutralCorrect = 0;
			numCongruentIncorrect = 0;
			numIncongruentIncorrect = 0;
			numNeutralIncorrect = 0;

			// The nested loops below keep n1 + 2 <= n2 with n1 in 2..6 and n2 in 4..6, giving six
			// pairs, smaller number first: (2,4), (2,5), (2,6), (3,5), (3,6), (4,6).
			int minVal = 2;
			int maxVal = 6;
			int minDifference = 2;

			DepletableBag<(int, int)> problemsBag = new DepletableBag<(int, int)>();
			// AutoRefill is on for this bag and its reversed copy; the loops below pop 10 or 5
			// pairs at a time from bags that hold six, and several loops share a bag.
			problemsBag.AutoRefill = true;

			//Insert problems into problem bag, smaller number first
			for (int n1 = minVal; n1 <= maxVal; ++n1)
			{
				for (int n2 = minVal + minDifference; n2 <= maxVal; ++n2)
				{
					if (n1 + minDifference <= n2)
						problemsBag.Add((n1, n2));
				}
			}

			//Swap the numbers of each problem, larger number first
			DepletableBag<(int, int)> reverseProblemsBag = new DepletableBag<(int, int)>();
			reverseProblemsBag.AutoRefill = true;
			// The reversed bag holds the same six pairs larger first, so (2,4) becomes (4,2).
			foreach ((int n1, int n2) in problemsBag)
			{
				reverseProblemsBag.Add((n2, n1));
			}

			//Fill problem type bags with proportional stimuli magnitudes
			DepletableBag<CardPair> congruentCardPairs = new DepletableBag<CardPair>();
			DepletableBag<CardPair> incongruentCardPairs = new DepletableBag<CardPair>();
			DepletableBag<CardPair> neutralCardPairs = new DepletableBag<CardPair>();

			//Congruent small
			for (int i = 0; i < numberOfTrialsPerCondition/numberOfStimulusSizes; ++i)
			{
				// Congruent puts the larger number on the larger stimulus. Here pairs come larger
				// first with the left side Large, and the next block mirrors that with
				// smaller-first pairs and a Large right side. 20/2 = 10 pairs per block gives 20
				// congruent pairs.
				NumericalStroopTask.ProblemType problemType = NumericalStroopTask.ProblemType.Congruent;
				NumericalStroopTask.StimulusSize leftStimulusSize = NumericalStroopTask.StimulusSize.Large;
				NumericalStroopTask.StimulusSize rightStimulusSize = NumericalStroopTask.StimulusSize.Small;

				(int n1, int n2) = reverseProblemsBag.PopNext();
				congruentCardPairs.Add(new CardPair(problemType, n1, n2, leftStimulusSize, rightStimulusSize));
			}

			//Congruent large
			for (int i = 0; i < numberOfTrialsPerCondition/numberOfStimulusSizes; ++i)
			{
				NumericalStroopTask.ProblemType problemType = NumericalStroopTask.ProblemType.Congruent;
				NumericalStroopTask.StimulusSize leftStimulusSize = NumericalStroopTask.StimulusSize.Small;
				NumericalStroopTask.StimulusSize rightStimulusSize = NumericalStroopTask.StimulusSize.Large;

				(int n1, int n2) = problemsBag.PopNext();
				congruentCardPairs.Add(new CardPair(problemType, n1, n2, leftStimulusSize, rightStimulusSize));
			}

			//incongruent small
			for (int i = 0; i < numberOfTrialsPerCondition/numberOfStimulusSizes; ++i)
			{
				// Incongruent puts the larger number on the smaller stimulus: larger-first pairs
				// with a Small left side here, and smaller-first pairs with a Small right side in
				// the next block, again 10 each.
				NumericalStroopTask.ProblemType problemType = NumericalStroopTask.ProblemType.Incongruent;
				NumericalStroopTask.StimulusSize leftStimulusSize = NumericalStroopTask.StimulusSize.Small;
				NumericalStroopTask.StimulusSize rightStimulusSize = NumericalStroopTask.StimulusSize.Large;

				(int n1, int n2) = reverseProblemsBag.PopNext();
				incongruentCardPairs.Add(new CardPair(problemType, n1, n2, leftStimulusSize, rightStimulusSize));
			}

			//incongruent large
			for (int i = 0; i < numberOfTrialsPerCondition/numberOfStimulusSizes; ++i)
			{
				NumericalStroopTask.ProblemType problemType = NumericalStroopTask.ProblemType.Incongruent;
				NumericalStroopTask.StimulusSize leftStimulusSize = NumericalStroopTask.StimulusSize.Large;
				NumericalStroopTask.StimulusSize rightStimulusSize = NumericalStroopTask.StimulusSize.Small;

				(int n1, int n2) = problemsBag.PopNext();
				incongruentCardPairs.Add(new CardPair(problemType, n1, n2, leftStimulusSize, rightStimulusSize));
			}

			//neutral small
			for (int i = 0; i < numberOfTrialsPerCondition/4; ++i)
			{
				// Neutral pairs show the same size on both sides. Four blocks of 20/4 = 5 cover
				// small and large sizes with the larger number on either side, so neutral also
				// totals 20.
				NumericalStroopTask.ProblemType problemType = NumericalStroopTask.ProblemType.Neutral;
				NumericalStroopTask.StimulusSize leftStimulusSize = NumericalStroopTask.StimulusSize.Small;
				NumericalStroopTask.StimulusSize rightStimulusSize = NumericalStroopTask.StimulusSize.Small;

				(int n1, int n2) = reverseProblemsBag.PopNext();
				neutralCardPairs.Add(new CardPair(problemType, n1, n2, leftStimulusSize, rightStimulusSize));
			}

			//neutral large
			for (int i = 0; i < numberOfTrialsPerCondition/4; ++i)
			{
				NumericalStroopTask.ProblemType problemType = NumericalStroopTask.ProblemType.Neutral;
				NumericalStroopTask.StimulusSize leftStimulusSize = NumericalStroopTask.StimulusSize.Large;
				NumericalStroopTask.StimulusSize rightStimulusSize = NumericalStroopTask.StimulusSize.Large;

				(int n1, int n2) = reverseProblemsBag.PopNext();
				neutralCardPairs.Add(new CardPair(problemType, n1, n2, leftStimulusSize, rightStimulusSize));
			}

			//neutral small, right number larger
			for (int i = 0; i < numberOfTrialsPerCondition/4; ++i)
			{
				NumericalStroopTask.ProblemType problemType = NumericalStroopTask.ProblemType.Neutral;
				NumericalStroopTask.StimulusSize leftStimulusSize = NumericalStroopTask.StimulusSize.Small;
				NumericalStroopTask.StimulusSize rightStimulusSize = NumericalStroopTask.StimulusSize.Small;

				(int n1, int n2) = problemsBag.PopNext();
				neutralCardPairs.Add(new CardPair(problemType, n1, n2, leftStimulusSize, rightStimulusSize));
			}

			//neutral large, right number larger
			for (int i = 0; i < numberOfTrialsPerCondition/4; ++i)
			{
				NumericalStroopTask.ProblemType problemType = NumericalStroopTask.ProblemType.Neutral;
				NumericalStroopTask.StimulusSize leftStimulusSize = NumericalStroopTask.StimulusSize.Large;
				NumericalStroopTask.StimulusSize rightStimulusSize = NumericalStroopTask.StimulusSize.Large;

				(int n1, int n2) = problemsBag.PopNext();
				neutralCardPairs.Add(new CardPair(problemType, n1, n2, leftStimulusSize, rightStimulusSize));
			}

			//Replenish all the bags
			congruentCardPairs.Reset();
			incongruentCardPairs.Reset();
			neutralCardPairs.Reset();

			//Reformat stimuli sequences into lists
			int numTrialsTotal = congruentCardPairs.Count + incongruentCardPairs.Count + neutralCardPairs.Count;
			
			//Get randomized order of congruency between problem types
			DepletableBag<bool> problemTypeOrdering = new DepletableBag<bool>(); //true = diverge | false = not diverge
			// With 60 trials this adds 30 true and 30 false. The loop below pops 59 of them, one
			// for each trial after the first.
			for (int i=0; i < numTrialsTotal/2; ++i)	//Stick an equal number true and false in
			{
				problemTypeOrdering.Add(true);
				problemTypeOrdering.Add(false);
			}

			string[] leftCardSequence = new string[numTrialsTotal];
			string[] rightCardSequence = new string[numTrialsTotal];

			StimulusSize[] leftStimulusSizeSequence = new StimulusSize[numTrialsTotal];
			StimulusSize[] rightStimulusSizeSequence = new StimulusSize[numTrialsTotal];

			//Both sequences will be the same, but we make them anyway because it's a pain to change each usage
			ProblemType[] leftProblemTypeSequence = new ProblemType[numTrialsTotal];
			ProblemType[] rightProblemTypeSequence = new ProblemType[numTrialsTotal];

			//Generate first element
			ProblemType firstProblemType = (ProblemType)rand.Next(0, (int)ProblemType.MAX);
			DepletableBag<CardPair> currBag;
			switch (firstProblemType)
			{
				case ProblemType.Congruent:
					currBag = congruentCardPairs;
					break;
				case ProblemType.Incongruent:
					currBag = incongruentCardPairs;
					break;
				case ProblemType.Neutral:
					currBag = neutralCardPairs;
					break;
				default:
					Debug.Log($"Unrecognized ProblemType: {firstProblemType}");
					currBag = neutralCardPairs;
					break;
			}
			CardPair nextPair = currBag.PopNext();

			leftCardSequence[0] = nextPair.LeftNum.ToString();
			rightCardSequence[0] = nextPair.RightNum.ToString();

			leftStimulusSizeSequence[0] = nextPair.LeftStimSize;
			rightStimulusSizeSequence[0] = nextPair.RightStimSize;

			leftProblemTypeSequence[0] = nextPair.ProblemType;
			rightProblemTypeSequence[0] = nextPair.ProblemType;


			//Generate remaining elements, switching or repeating the ProblemType as the ordering bag says
			for (int i=1; i < numTrialsTotal; ++i)
			{
			
				bool diverge = problemTypeOrdering.PopNext();
				// The previous condition is read from the pair actually placed, which after a
				// fallback can differ from the one the switch aimed for.
				ProblemType lastProblemType = leftProblemTypeSequence[i - 1];

				if (diverge)
				{
					//Pick one of the other problem types at random
					int nextProblemRand = rand.Next(0, (int)ProblemType.MAX - 1);	//Two problem types

					switch (lastProblemType)
					{
						case ProblemType.Congruent:
							if (nextProblemRand == 0)
							{
								// When TryPopNext reports false for the chosen bag, the other
								// differing condition is tried, then the same condition, so the
								// sequence keeps filling after one condition runs out.
								if (!incongruentCardPairs.TryPopNext(out nextPair))
								{
									if (!neutralCardPairs.TryPopNext(out nextPair))
									{
										congruentCardPairs.TryPopNext(out nextPair);
									}
								}
							}
							else if (nextProblemRand == 1)
							{
								if (!neutralCardPairs.TryPopNext(out nextPair))
								{
									if (!incongruentCardPairs.TryPopNext(out nextPair))
									{
										congruentCardPairs.TryPopNext(out nextPair);
									}
								}
							}
							break;
						
						case ProblemType.Incongruent:
							if (nextProblemRand == 0)
							{
								if (!neutralCardPairs.TryPopNext(out nextPair))
								{
									if (!congruentCardPairs.TryPopNext(out nextPair))
									{
										incongruentCardPairs.TryPopNext(out nextPair);
									}
								}
							}
							else if (nextProblemRand == 1)
							{
								if (!congruentCardPairs.TryPopNext(out nextPair))
								{
									if (!neutralCardPairs.TryPopNext(out nextPair))
									{
										incongruentCardPairs.TryPopNext(out nextPair);
									}
								}
							}
							break;

						case ProblemType.Neutral:
							if (nextProblemRand == 0)
							{
								if (!congruentCardPairs.TryPopNext(out nextPair))
								{
									if (!incongruentCardPairs.TryPopNext(out nextPair))
									{
										neutralCardPairs.TryPopNext(out nextPair);
									}
								}
							}
							else if (nextProblemRand == 1)
							{
								if (!incongruentCardPairs.TryPopNext(out nextPair))
								{
									if (!congruentCardPairs.TryPopNext(out nextPair))
									{
										neutralCardPairs.TryPopNext(out nextPair);
									}
								}
							}
							break;

						default:
							Debug.Log($"Unrecognized ProblemType: {lastProblemType}");
							break;

					}
				}
				else
				{
					// A repeat draws from the same condition first and falls back in a fixed
					// order: Congruent to incongruent then neutral, Incongruent to neutral then
					// congruent, Neutral to congruent then incongruent.
					switch (lastProblemType)
					{
						case ProblemType.Congruent:
							if (!congruentCardPairs.TryPopNext(out nextPair))
							{
								if (!incongruentCardPairs.TryPopNext(out nextPair))
								{
									neutralCardPairs.TryPopNext(out nextPair);
								}
							}
							break;

						case ProblemType.Incongruent:
							if (!incongruentCardPairs.TryPopNext(out nextPair))
							{
								if (!neutralCardPairs.TryPopNext(out nextPair))
								{
									congruentCardPairs.TryPopNext(out nextPair);
								}
							}
							break;

						case ProblemType.Neutral:
							if (!neutralCardPairs.TryPopNext(out nextPair))
							{
								if (!congruentCardPairs.TryPopNext(out nextPair))
								{
									incongruentCardPairs.TryPopNext(out nextPair);
								}
							}
							break;

						default:
							Debug.Log($"Unrecognized ProblemType: {lastProblemType}");
							break;
					}
				}

				// Values go into the stacks as strings. The condition is written for both sides,
				// so either stack's top card carries the trial's condition.
				leftCardSequence[i] = nextPair.LeftNum.ToString();
				rightCardSequence[i] = nextPair.RightNum.ToString();

				leftStimulusSizeSequence[i] = nextPair.LeftStimSize;
				rightStimulusSizeSequence[i] = nextPair.RightStimSize;

				leftProblemTypeSequence[i] = nextPair.ProblemType;
				rightProblemTypeSequence[i] = nextPair.ProblemType;
			}

			// The arrays become lists for LoadStack, and both stacks receive the same stimulus
			// type and custom card image.
			List<string> leftCardList =  new List<string>(leftCardSequence);
			List<string> rightCardList =  new List<string>(rightCardSequence);

			List<StimulusSize> leftStimulusSizeStack = new List<StimulusSize>(leftStimulusSizeSequence);
			List<StimulusSize> rightStimulusSizeStack = new List<StimulusSize>(rightStimulusSizeSequence);

			List<ProblemType> leftProblemTypeStack = new List<ProblemType>(leftProblemTypeSequence);
			List<ProblemType> rightProblemTypeStack = new List<ProblemType>(rightProblemTypeSequence);

			this.leftCardStack.LoadStack(leftCardList, stimulus, leftProblemTypeStack, leftStimulusSizeStack, customCardImage);
			this.rightCardStack.LoadStack(rightCardList, stimulus, rightProblemTypeStack, rightStimulusSizeStack, customCardImage);

			// Practice hides the progress bar; otherwise the bar is emptied to 0 and shown.
			if (isPractice)
				progressBar.gameObject.SetActive(false);
			else
			{
				progressBar.ChangeFillPercent(0);
				progressBar.gameObject.SetActive(true);
			}

			// Both timestamps start at load time from Epoch.Time.
			startTime = Epoch.Time;
			presentationTime = Epoch.Time;
		}

		void Update()
		{
			// In submit mode the top cards are re-enabled every frame, so the pair exposed after
			// DestroyCards becomes selectable.
			if (engine.SubmitMode)
			{
				leftCardStack.TopCard.Disabled = false;
				rightCardStack.TopCard.Disabled = false;
			}

			// Left is checked first, so if both cards report a click in one frame, left wins and
			// the right click stays pending for the next frame. Selecting one side deselects the
			// other, and ResetPointerClick keeps a click from being handled twice.
			if (leftCardStack.HasCards && leftCardStack.TopCard.PointerHasBeenClicked)
			{
				leftCardStack.TopCard.Select(true);
				rightCardStack.TopCard.Select(false);
				leftCardStack.TopCard.ResetPointerClick();
				// Outside submit mode a click is the answer: SubmitClicked is set here and
				// consumed below in the same frame. In submit mode a click only selects, and this
				// method never sets SubmitClicked.
				if (!engine.SubmitMode)
					engine.SubmitClicked = true;
			}
			else if (rightCardStack.HasCards && rightCardStack.TopCard.PointerHasBeenClicked)
			{
				rightCardStack.TopCard.Select(true);
				leftCardStack.TopCard.Select(false);
				rightCardStack.TopCard.ResetPointerClick();

				if (!engine.SubmitMode)
					engine.SubmitClicked = true;
			}
			

			// Both branches call SubmitAnswer and then clear the flag, so each set is handled
			// once. If neither card is selected, SubmitAnswer does nothing and the flag is still
			// cleared.
			if (engine.SubmitClicked)
			{
				if (engine.SubmitMode)
				{
					if (engine.SubmitClicked)
					{
						SubmitAnswer();
						engine.SubmitClicked = false;
					}
				}
				else
				{
					SubmitAnswer();
					engine.SubmitClicked = false;
				}
			}
		}

		/// <summary>
		/// Ends the current trial without an answer: both cards are marked wrong and no correct or
		/// incorrect counter moves, so the trial shows only in numNoResponse. The cards are removed
		/// after the 0.5 s wait.
		/// </summary>
		public void BurnTrial()
		{
			leftCardStack.TopCard.MarkWrong();
			rightCardStack.TopCard.MarkWrong();

			LogTrial(true, false);

			trialNumber++;
			StartCoroutine(WaitThenDestroy());
		}

		/// <summary>
		/// Scores the selected top card against the other. A choice is correct when its value is at
		/// least the other's, so a tie would count as correct, though generated pairs always differ
		/// by 2 or more. Example: left 5, right 3, left selected gives correct.
		/// </summary>
		void SubmitAnswer()
		{
			if (leftCardStack.TopCard.IsSelected)
			{
				NumericalStroopCard leftSelectedCard = leftCardStack.TopCard;
				NumericalStroopCard rightDeselectedCard = rightCardStack.TopCard;

				bool answeredCorrectly = false;
				if (leftSelectedCard.Value >= rightDeselectedCard.Value)
				{
					answeredCorrectly = true;
					// The counter is chosen by the left card's condition, which matches the right
					// card's because both stacks were loaded with the same condition list.
					switch (leftSelectedCard.ProblemType)
					{
						case ProblemType.Congruent:
							numCongruentCorrect++;
							break;
						case ProblemType.Incongruent:
							numIncongruentCorrect++;
							break;
						case ProblemType.Neutral:
							numNeutralCorrect++;
							break;
						default:
							Debug.Log($"Unknown ProblemType: {leftSelectedCard.ProblemType}");
							break;

					}
				}
				else
				{
					switch (leftSelectedCard.ProblemType)
					{
						case ProblemType.Congruent:
							numCongruentIncorrect++;
							break;
						case ProblemType.Incongruent:
							numIncongruentIncorrect++;
							break;
						case ProblemType.Neutral:
							numNeutralIncorrect++;
							break;
						default:
							Debug.Log($"Unknown ProblemType: {leftSelectedCard.ProblemType}");
							break;
					}
				}

				// In practice the progress bar is hidden again and the engine runs feedback for
				// this answer.
				if (engine.IsPracticeStage)
				{
					progressBar.gameObject.SetActive(false);

					engine.StartFeedbackCoroutine(answeredCorrectly);
				}

				LogTrial(false, answeredCorrectly);

				trialNumber++;

				// Disabling both cards blocks new selections while they wait to be removed.
				leftCardStack.TopCard.Disabled = true;

				rightCardStack.TopCard.Disabled = true;

				previousProblemType = leftSelectedCard.ProblemType;

				// Submit mode removes the pair at once; otherwise removal waits 0.5 s through
				// WaitThenDestroy, the same path BurnTrial uses.
				if (engine.SubmitMode)
				{
					DestroyCards();
				}
				else
				{
					StartCoroutine(WaitThenDestroy());
				}

				// presentationTime marks the start of the next trial.
				presentationTime = Epoch.Time;
			}
			else if (rightCardStack.TopCard.IsSelected)
			{
				NumericalStroopCard leftDeselectedCard = leftCardStack.TopCard;
				NumericalStroopCard rightSelectedCard = rightCardStack.TopCard;

				bool answeredCorrectly = false;
				if (rightSelectedCard.Value >= leftDeselectedCard.Value)
				{
					answeredCorrectly = true;
					// Scoring matches the left branch with the sides swapped, and the counters
					// still key on the left card's condition.
					switch (leftDeselectedCard.ProblemType)
					{
						case ProblemType.Congruent:
							numCongruentCorrect++;
							break;
						case ProblemType.Incongruent:
							numIncongruentCorrect++;
							break;
						case ProblemType.Neutral:
							numNeutralCorrect++;
							break;
						default:
							Debug.Log($"Unknown ProblemType: {leftDeselectedCard.ProblemType}");
							break;
					}
				}
				else
				{
					switch (leftDeselectedCard.ProblemType)
					{
						case ProblemType.Congruent:
							numCongruentIncorrect++;
							break;
						case ProblemType.Incongruent:
							numIncongruentIncorrect++;
							break;
						case ProblemType.Neutral:
							numNeutralIncorrect++;
							break;
						default:
							Debug.Log($"Unknown ProblemType: {leftDeselectedCard.ProblemType}");
							break;
					}
				}

				if (engine.IsPracticeStage)
				{
					Debug.Log($"progress bar being a bitch???: {progressBar}\n", this);
					progressBar.gameObject.SetActive(false);

					engine.StartFeedbackCoroutine(answeredCorrectly);
				}

				LogTrial(false, answeredCorrectly);

				trialNumber++;

				leftCardStack.TopCard.Disabled = true;

				rightCardStack.TopCard.Disabled = true;

				previousProblemType = leftDeselectedCard.ProblemType;

				if (engine.SubmitMode)
				{
					DestroyCards();
				}
				else
				{
					StartCoroutine(WaitThenDestroy());
				}

				presentationTime = Epoch.Time;
			}
		}
		public void LogEndOfTask()
		{

		}

		/// <summary>
		/// After a short delay, destroy the cards
		/// </summary>
		IEnumerator WaitThenDestroy()
		{
			yield return new WaitForSeconds(0.5f);
			DestroyCards();
		}

		private void DestroyCards()
		{
			leftCardStack.PopAndDestroyTopCard(true);
			rightCardStack.PopAndDestroyTopCard(true);
			// Progress is trialNumber over 60, cast to float to avoid integer division, so 15
			// trials give 0.25. trialNumber is incremented before this runs, so the fill includes
			// the trial just removed.
			progressBar.ChangeFillPercent((float)(trialNumber) / TotalNumberOfTrials);

			// Done is set only outside practice and only when the left stack has run out; the
			// right stack is not checked.
			if (!engine.IsPracticeStage && !leftCardStack.HasCards)
			{
				Done = true;
			}
		}

		private void LogTrial(bool timedOut, bool answeredCorrectly)
		{
		}

		/// <summary>
		/// MAX is not a condition but the count of those above it (3). TotalNumberOfTrials and the
		/// random condition pick rely on it, so new conditions must go before it.
		/// </summary>
		public enum ProblemType
		{
			Congruent,
			Incongruent,
			Neutral,
			MAX
		};

		/// <summary>
		/// MAX again gives the count of sizes, here 2.
		/// </summary>
		public enum StimulusSize
		{
			Small,
			Large,
			MAX
		}

		private ProblemType previousProblemType = ProblemType.MAX;	//Invalid value until the first answer
	}
}
