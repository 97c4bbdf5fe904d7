/*
 * Per-trial record of the equation, answer options, chosen and correct answers, and times. On
 * timeout, responseTime and reactionTime are -1.
 */
using TaskPattern;

namespace EFMatFluency
{
  public class EFMatFluencyTaskTrialResult : GeneralTaskTrialResult
  {
    public string setOfAnswerOptions;
    public double trialStartTime;
    public double presentationTime;
    public double responseTime;
    public double reactionTime;
    public bool timedOut;
    public int num1;
    public int num2;
    public string operationSymbol;
    public int correctAnswer;
    public int selectedAnswer;
  }
}
