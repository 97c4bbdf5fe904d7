/*
 * Choices for two dial trial settings: the step the dial starts at and the pause between
 * presentations. Each setting has a Fixed choice that returns its stored value and a Roving choice
 * that draws a new value from UnityEngine.Random on every call. Durations are entered in
 * milliseconds and returned in seconds.
 */
using RALNOFEN.Parameters;

namespace Stimuli.Dial
{
    // The step the dial starts a trial at
    [PropertyGroupTitle("Initial Step Value", "")]
    public interface IStepValue : IPropertyGroup
    {
        int GetStepValue();
    }

    [PropertyChoiceTitle("Fixed", "FixedStepValue")]
    [IntFieldDisplay("Value", "Step", 0, 0, 10000, "steps")]
    public class FixedStepValue : CommonPropertyGroup, IStepValue
    {
        [DisplayInputField("Value")]
        public int Value { get; set; }

        public int GetStepValue()
        {
            return Value;
        }
    }

    // A step drawn anew each time, from Minimum to Maximum inclusive
    [PropertyChoiceTitle("Roving", "RovingStepValue")]
    [IntFieldDisplay("Minimum", "Lowest Step", 0, 0, 10000, "steps")]
    [IntFieldDisplay("Maximum", "Highest Step", 0, 0, 10000, "steps")]
    public class RovingStepValue : CommonPropertyGroup, IStepValue
    {
        [DisplayInputField("Minimum")]
        public int Minimum { get; set; }

        [DisplayInputField("Maximum")]
        public int Maximum { get; set; }

        public int GetStepValue()
        {
            // The int overload of Random.Range excludes its upper bound, hence the +1: with
            // Minimum 3 and Maximum 5 it yields 3, 4 or 5.
            return UnityEngine.Random.Range(Minimum, Maximum + 1);
        }
    }

    // The pause between two presentations, in seconds (entered in ms)
    [PropertyGroupTitle("InterStimulus Duration", "")]
    public interface IInterStimulusDuration : IPropertyGroup
    {
        double GetDuration();
    }

    [PropertyChoiceTitle("Fixed", "FixedInterStimulusDuration")]
    [DoubleFieldDisplay("Duration", "Duration", 250.0, 0.0, 100000.0, "ms")]
    public class FixedInterStimulusDuration : CommonPropertyGroup, IInterStimulusDuration
    {
        [DisplayInputField("Duration")]
        public double Duration { get; set; }

        public double GetDuration()
        {
            // Converts milliseconds to seconds, so a stored 250 returns 0.25.
            return 0.001 * Duration;
        }
    }

    // A duration drawn anew each time, uniformly from Minimum to Maximum
    [PropertyChoiceTitle("Roving", "RovingInterStimulusDuration")]
    [DoubleFieldDisplay("Minimum", "Shortest Duration", 250.0, 0.0, 100000.0, "ms")]
    [DoubleFieldDisplay("Maximum", "Longest Duration", 500.0, 0.0, 100000.0, "ms")]
    public class RovingInterStimulusDuration : CommonPropertyGroup, IInterStimulusDuration
    {
        [DisplayInputField("Minimum")]
        public double Minimum { get; set; }

        [DisplayInputField("Maximum")]
        public double Maximum { get; set; }

        public double GetDuration()
        {
            // The float overload includes both ends, so bounds of 250 and 500 ms give 0.25 to 0.5
            // s; the values pass through float precision before the conversion.
            return 0.001 * UnityEngine.Random.Range((float)Minimum, (float)Maximum);
        }
    }
}
