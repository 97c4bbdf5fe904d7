/*
 * Holds the settings for this game: trial counts per phase, the response window for no-go
 * practice, and the shares of target and HCL cues. The stage-info constructor copies values from a
 * TriangleTraceStageInfo, while the parameterless one keeps the field defaults. GetPath supplies
 * the key prefix used by the base definition.
 */
using System;
using LANRATIX.ACE.Games.GenericGame;


namespace LANRATIX.ACE.Games.TNT
{
    [Serializable]
    public class GameDef : BaseGameDefinition
    {
        public GameDef ( string key, Stimuli.BatteryStageInfo stageInfo )
            : base ( key )
        {
            var triangleTraceStageInfo = stageInfo as Stimuli.TriangleTraceStageInfo;
            // Any other stage type is rejected with an exception that names the type. A null
            // stageInfo instead fails with a NullReferenceException when GetType is called.
            if ( triangleTraceStageInfo == null )
            {
                throw new Exception ( "Expected TriangleTraceStageInfo, got " + stageInfo.GetType ().Name );
            }

            this.traceTrialCount = triangleTraceStageInfo.TraceTrialCount;
            this.tapTrialCount = triangleTraceStageInfo.TapTrialCount;
            this.tntTrialCount = triangleTraceStageInfo.TntTrialCount;

            this.noGoPracticeresponseWindowInterval = triangleTraceStageInfo.NoGoPracticeResponseWindowIntervalMs;

            // The source values are converted to float. The defaults, 0.5 and 0.25, are fractions
            // of one.
            this.percentageOfTargetCues = (float)triangleTraceStageInfo.PercentageOfTargetCues;
            this.percentageOfHclCues = (float)triangleTraceStageInfo.PercentageOfHclCues;
        }

        public GameDef()
        {
        }

        public int traceTrialCount          = 16;
        public int tapTrialCount            = 40;
        public int tntTrialCount            = 40;

        public int noGoPracticeresponseWindowInterval = 1500; // ms

        public float percentageOfTargetCues = 0.5f;
        public float percentageOfHclCues = 0.25f;

        protected override string GetPath()
        {
            return "GameDefinitions.TNT.";
        }

        public float NoGoPracticeResponseWindowIntervalSec
        {
            get
            {
                // The value is converted from milliseconds to seconds, so the default of 1500
                // gives 1.5.
                return this.noGoPracticeresponseWindowInterval / 1000f;
            }
        }
    }
}
