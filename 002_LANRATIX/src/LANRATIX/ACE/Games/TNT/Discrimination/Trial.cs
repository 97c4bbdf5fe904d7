/*
 * Trial record for the discrimination task. It stores the player's answer as its integer ID and
 * counts a trial as correct exactly when its definition is a Target.
 */
using LANRATIX.ACE.Games.GenericGame;

namespace LANRATIX.ACE.Games.TNT.Discrimination
{
    public class Trial : BaseTrial<TrialDef>
    {
        public void SetquestionTimestamp(int questionTimestamp) => QuestionTimestamp = questionTimestamp;
        public PlayerAnswer PlayerAnswer
        {
            get { return (PlayerAnswer) PlayerAnswerID; }
            set { PlayerAnswerID = (int) value; }
        }

        [JetBrains.Annotations.Pure]
        public bool IsTarget() => TrialDef.testType == TestType.Target;
        
        public override bool IsCorrect() => IsTarget();
    }
}
