/*
 * Settings for the sun-and-moon task switching game. The stage constructor fills them from a stage
 * description, and the parameterless constructor leaves the field defaults.
 */
using LANRATIX.ACE.Games.GenericGame;
using LANRATIX.ACE.Games.TaskSwitch2.Match;
using UnityEngine;

namespace LANRATIX.ACE.Games.TaskSwitch2
{
    public class GameDef : BaseGameDefinition
    {
        public int OnlyColorTrials;
        public int OnlyShapeTrials;
        public int hintInterval = 1000;
        public float switchRatio = 0.333333f;

        public int NumberOfTrials { get; private set; } = 10;

        public readonly string[] shapes =
        {
            "moon-glyph",
            "sun-glyph"
        };

        public GameDef(string key, Stimuli.BatteryStageInfo stageInfo) : base(key)
        {
            // A stageInfo of any other type throws an exception naming its actual type. A null
            // stageInfo fails the pattern and then throws NullReferenceException at GetType.
            if (!(stageInfo is Stimuli.SunAndMoonStageInfo sunAndMoonStageInfo))
                throw new System.Exception("Expected SunAndMoonStageInfo, got " + stageInfo.GetType().Name);
            this.hintInterval = sunAndMoonStageInfo.HintIntervalMs;
            this.switchRatio = (float) sunAndMoonStageInfo.SwitchRatio;
            this.OnlyColorTrials = sunAndMoonStageInfo.NumberOfColorOnlyTrials;
            this.OnlyShapeTrials = sunAndMoonStageInfo.NumberOfShapeOnlyTrials;
            // The stage's trial count is stored in the base class trialCount field.
            base.trialCount = sunAndMoonStageInfo.NumberOfTrials;
        }

        public GameDef()
        {}

        protected override string GetPath()
        {
            return "GameDefinitions.TaskSwith2.";
        }

        /// <summary>
        /// Converts the millisecond interval to seconds, so 1000 gives 1 second.
        /// </summary>
        public float HintIntervalSec => this.hintInterval / 1000f;
    }
}
