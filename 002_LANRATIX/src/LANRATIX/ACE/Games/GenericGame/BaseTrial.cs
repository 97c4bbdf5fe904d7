using AlriDex.Utils;

namespace LANRATIX.ACE.Games.GenericGame
{
    // base trial
    public class BaseTrial<TrialDefinition>  
    {
        public CountDown ResponseWindowCountdown;

        public TrialDefinition TrialDef;
        public float ITI;
        public AnswerResult Result;
        public int ResponseTime;                 // the time it takes for the player to respond
        public int QuestionTimestamp;            // timestap when question was shown
        public int answer;
        public virtual int PlayerAnswerID { get; set; }

        public virtual bool PlayerAnswered()
        {
            // Answer IDs start at 1. Zero or less means no answer.
            return PlayerAnswerID > 0;
        }

        public int TimeFromBegining(int currentTime)
        {
            // Both values use the caller's clock units. For example, 1500 - 1200 gives 300.
            return currentTime - QuestionTimestamp;
        }

        public virtual bool IsCorrect()
        {
            // Always false here. Subclasses supply the real check.
            return false;
        }
    }
    
}
