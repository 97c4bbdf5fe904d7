/*
 * Runs the match logic of a task-switching game in which each trial asks for a response by shape
 * or by color and is flagged as a switch or a stay trial. Response-window data is kept in two
 * separate sets, one for switch trials and one for stay trials. StartMatch builds both sets from
 * the base's current data, and the first StartTrial seeds their windows. FinishTrial then stores
 * the base's updated data back into the set that matches the finished trial, and GetTestTypeData
 * gives the base the set for each upcoming trial.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using JetBrains.Annotations;
using UnityEngine;
using AlriDex.Adapters;
using AlriDex.Utils;
using LANRATIX.ACE.Core;
using RALNOFEN.Scripting.Pseudorandomization.Rules;
using System.Linq;
using RALNOFEN.Scripting.Pseudorandomization;
using LANRATIX.ACE.Games.GenericGame;

namespace LANRATIX.ACE.Games.TaskSwitch2.Match
{
	public class Controller
		   : BaseController<Trial, TrialDef, GameDef>
	{
		public override void StartMatch (GameDef gameDef, bool isPractice, bool useHeavyPseudoRandomRules = true)
		{
			base.StartMatch(gameDef, isPractice, useHeavyPseudoRandomRules);
			// Each set is its own TestTypeData built from the base's current data, so switch and
			// stay trials adjust independently from here on.
			SwitchTrialsData = new TestTypeData( _currentTestTypeData);
			StayTrialsData = new TestTypeData( _currentTestTypeData);
		}

		public TestTypeData SwitchTrialsData;
		public TestTypeData StayTrialsData;

		public Controller(ITimeProvider timeProvider, INumberGenerator numberGenerator)
			: base(timeProvider, numberGenerator)
		{
		}



		public Controller() 
		{
		}



		public override Trial StartTrial()
		{
			// Runs only before the first trial of a match. A positive adjusted initial window wins
			// over the GameDef default, so both kinds of trial start from the same width.
			if (TrialsDone == 0)
			{
				_currentTestTypeData.CurrentStepFactor = 0;
				if (_adjustedInitialRTW > 0)
				{
					SwitchTrialsData.CurrentResponseWindow = _adjustedInitialRTW;
					StayTrialsData.CurrentResponseWindow = _adjustedInitialRTW;
				}
				else
				{
					SwitchTrialsData.CurrentResponseWindow = GameDef.responseWindowInterval;
					StayTrialsData.CurrentResponseWindow = GameDef.responseWindowInterval;
				}
			}
			return base.StartTrial();
		}

		public override void FinishTrial()
		{
			// Captured before base.FinishTrial so the finished trial's switch flag can still be
			// read afterwards.
			var trial = CurrentTrial;
			base.FinishTrial();

			// The base's data after this trial now becomes the set for this trial kind, so the
			// next trial of the same kind continues from it.
			if (trial.TrialDef.isASwitch)
				SwitchTrialsData = _currentTestTypeData;
			else
				StayTrialsData = _currentTestTypeData;
		}
	
		[Pure]
		public override TestTypeData GetTestTypeData(TrialDef trialDef)
		{
			return trialDef.isASwitch ? SwitchTrialsData : StayTrialsData;
		}


		public override TrialDef[] GenerateTrials( GameDef gameDef, INumberGenerator randomGenerator , bool useHeavyPseudoRandomRules)
		{
			// The heavy-rules flag is not passed on; TrialsGeneration is always built with true.
			return new TrialsGeneration(true).GenerateTrials(gameDef,randomGenerator).ToArray();
		}
	}

	public class Trial
		: BaseTrial<TrialDef>
	{
		public Trial()
		{
		}

		public Trial(int questionTimestamp)
		{
			this.QuestionTimestamp = questionTimestamp;
		}

		public override bool IsCorrect()
		{
			// PlayerAnswer is PlayerAnswerID cast to SymbolResponse, so the stored int must match
			// the enum values.
			return PlayerAnswer == TrialDef.answer;
		}

		public SymbolResponse PlayerAnswer
		{
			get { return (SymbolResponse)PlayerAnswerID; }
			set { PlayerAnswerID = (int)value; }
		}

	}

	[Serializable]
	public struct TrialDef
	{
		public TestType testType;
		public Shapes shape;
		public Colors color;
		public SymbolResponse answer;
		public bool isASwitch;
		public bool isCongruent;

		public TrialDef(TestType TestType, Shapes Shape, Colors Color, bool IsASwitch = true, bool isCongruent = true)
		{
			testType = TestType;
			shape = Shape;
			color = Color;
			// Shape tests answer PurpleMoon for a moon and OrangeSun otherwise; color tests answer
			// OrangeSun for orange and PurpleMoon otherwise. A purple sun thus expects OrangeSun
			// in a shape test and PurpleMoon in a color test.
			if (TestType == TestType.Shape) { answer = shape == Shapes.Moon ? SymbolResponse.PurpleMoon : SymbolResponse.OrangeSun; }
			else { answer = color == Colors.Orange ? SymbolResponse.OrangeSun : SymbolResponse.PurpleMoon; }
			isASwitch = IsASwitch;
			this.isCongruent = isCongruent;
		}
	}

	public class TrialDefEqualityComparer : IEqualityComparer<TrialDef>
	{
		public bool Equals(TrialDef a, TrialDef b)
		{
			// The answer is left out because it follows from the other fields, and isCongruent is
			// ignored too; GetHashCode uses the same four fields, so equal defs hash alike.
			return (a.testType == b.testType && a.shape == b.shape && a.color == b.color && a.isASwitch == b.isASwitch);
		}

		public int GetHashCode(TrialDef obj)
		{
			var key = obj.testType.ToString() + "|" + obj.isASwitch.ToString() + "|" + obj.shape.ToString() + "|" + obj.color.ToString();
			return key.GetHashCode();
		}
	}

}
