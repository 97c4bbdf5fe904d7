/*
 * One response record: the comma-separated answer options, the chosen number, a timeout flag, and
 * the response and reaction times.
 */
using TaskPattern;

namespace EFMatPasat
{
	public class EFMatPasatResponderOutput : GeneralTaskResponderOutput
    {
        public string answerOptions;
        public bool timedOut;
        public double responseTime;
        public double reactionTime;
        public int selectedAnswer;
    }
}
