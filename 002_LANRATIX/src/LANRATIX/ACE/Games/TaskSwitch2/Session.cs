/*
 * Collects per-trial results for the TASK_SWITCH_V2 session. Setup must run first: it creates the
 * details list and stores that same list in SessionData under "details", so every later
 * RecordTrial append shows up there. Each record gets the standard trial fields, is appended, and
 * is then handed to the static OnTrialFinish listeners.
 */
using System;
using System.Collections.Generic;
using LANRATIX.ACE.Games.GenericGame;
using LANRATIX.ACE.Games.TaskSwitch2.Match;

namespace LANRATIX.ACE.Games.TaskSwitch2
{
    public class Session : BaseGameSession<GameDef>
    {
        private List<Dictionary<string, object>> _detailsData;

        public static Action<Dictionary<string, object>> OnTrialFinish;
        
        protected override string GameName()
        {
            return "TASK_SWITCH_V2";
        }

        public override void Setup(Users.User user, GameDef gameDef, SimpleFirebaseUnity.Firebase fbBasePath)
        {
            base.Setup(user, gameDef, fbBasePath);
            _detailsData = new List<Dictionary<string, object>>();
            SessionData.Add("details", _detailsData);
        }

        public void RecordTrial(float responseWindow, float responseTime, TrialDef trialScenario, SymbolResponse playerAnswer,
            int tapCount, int interTimeInterval, float maxResponseTime, string responseWindowStartDateTime, string responseDateTime,
            string feedbackResult, bool wasResponseRecorded, string trialStartDateTime)
        {
            // answerIndex is the response enum value minus one, so value 1 becomes 0. Shape and
            // colour become 0 for Moon and Orange and 1 for any other value.
            var data = new Dictionary<string, object>
            {
                { "responseWindow" , responseWindow },
                { "responseTime" , responseTime  },
                { "isASwitch" , trialScenario.isASwitch },
                { "isCongruent" , trialScenario.isCongruent },
                { "answerIndex" , ((int) playerAnswer) - 1 },
                { "correctAnswerType" , trialScenario.testType.ToString() },
                { "displayedShapeIndex" , (trialScenario.shape == Shapes.Moon) ? 0 : 1 },
                { "displayedColorIndex" , (trialScenario.color == Colors.Orange) ? 0 : 1 },
                { "tapCount" , tapCount },
                { "interTimeInterval", interTimeInterval}
            };
            
            AddStandardTrialData(data);
            _detailsData.Add(data);
            
            // OnTrialFinish is static, so its listeners hear trials from every session and receive
            // the same dictionary that was stored.
            OnTrialFinish?.Invoke(data);
        }
    }
}
