/*
 * Responder output for a fluency trial, adding answer options, selected answer, timeout flag and
 * response time.
 */
using TaskPattern;

namespace EFMatFluency 
{
    public class EFMatFluencyResponderOutput : GeneralTaskResponderOutput 
    {
        public string answerOptions;
        public bool timedOut;
        public double responseTime;
        public int selectedAnswer;
    }
}
