/*
 * Immutable value that pairs a problem type with left and right numbers and their stimulus sizes;
 * the get-only properties are set only here.
 */
namespace NumericalStroop
{
public struct CardPair {
    public NumericalStroopTask.ProblemType ProblemType { get; }
    public int LeftNum { get; }
    public int RightNum { get; }
    public NumericalStroopTask.StimulusSize LeftStimSize { get; }
    public NumericalStroopTask.StimulusSize RightStimSize { get; }
    /// <summary>
    /// default(CardPair) skips this constructor, leaving both numbers at 0 and each enum at its
    /// zero value.
    /// </summary>
    public CardPair(
        NumericalStroopTask.ProblemType problemType,
        int leftNum,
        int rightNum,
        NumericalStroopTask.StimulusSize leftStimSize,
        NumericalStroopTask.StimulusSize rightStimSize)
    {
        ProblemType = problemType;
        LeftNum = leftNum;
        RightNum = rightNum;
        LeftStimSize = leftStimSize;
        RightStimSize = rightStimSize;
    }
}
}
