/*
 * Holds the SAAT settings with their defaults: a no-go practice response window and a target
 * frequency. The stage-info constructor copies these and the trial count from a UFOStageInfo and
 * throws ArgumentException for any other stage info type. GetPath returns the
 * "GameDefinitions.SAAT." prefix.
 */
using System;
using UnityEngine;
using LANRATIX.ACE.Games.GenericGame;
using Stimuli;

namespace LANRATIX.ACE.Games.SAAT
{
	
	public class GameDef : BaseGameDefinition
	{
		#region public fields with default values

		[SerializeField]
		public int noGoPracticeResponseWindowInterval = 2100;

		[SerializeField]
		public float targetFrequency = 0.75f;

		#endregion
		
		#region Constructor

		public GameDef(string key, GeneralBatteryStageInfo stageInfo) : base(key)
		{
			var ufoStageInfo = stageInfo as UFOStageInfo;

			if(ufoStageInfo == null)
			{
				throw new ArgumentException($"Expected {nameof(UFOStageInfo)} " +
				                            $"but got {stageInfo.GetType().Name}");
			}

			noGoPracticeResponseWindowInterval = ufoStageInfo.NoGoPracticeResponseWindowIntervalMs;
			targetFrequency = (float)ufoStageInfo.TargetFrequency;
			trialCount = ufoStageInfo.NumberOfTrials;
		}

		public GameDef(string key):base(key) { }

		public GameDef() { }

		#endregion

		#region Protected Methods

		protected override string GetPath()
		{
			return "GameDefinitions.SAAT.";
		}

		#endregion

	}
}
