/*
 * Describes one trial as a set of enum choices. In each enum MAX counts the real values, which run
 * from 0 to MAX minus 1, and the upper-case or alternate names are aliases sharing those values.
 */
namespace EFMatCongruency
{
public class EFMatCongruencyDatasetItem
{
    public TrialType trialType;
    public enum TrialType
    {
        Congruent,
        Incongruent,
        MAX,
    }
    public Direction direction;
    public enum Direction
    {
        Left,
        Right,
        MAX,
        LEFT = Left,
        RIGHT = Right,
        /// <summary>
        /// TIMEOUT is 3 and Invalid is 4, so both lie beyond MAX (2) and outside the Left/Right
        /// range.
        /// </summary>
        TIMEOUT = MAX + 1,
        Invalid = MAX + 2,
    }
    public ProblemType problemType;
    public enum ProblemType {
        Color,
        Shape,
        MAX,
    }
    public StimType stimType;
    public enum StimType
    {
        Shapes,
        CatsAndDogs,
        Images,
        MAX,
        /// <summary>
        /// Silhouettes equals Shapes (0) and DogCat equals CatsAndDogs (1); Images is 2 and MAX is
        /// 3.
        /// </summary>
        Silhouettes = Shapes,
        DogCat = CatsAndDogs,
    }
    public StimImage stimImage;
    public enum StimImage{
        A,
        B,
        MAX,
    }
    public StimShape stimShape;
    public enum StimShape {
        Square,
        Circle,
        MAX,
    }

    public StimColor stimColor;
    public enum StimColor {
        Red,
        Blue,
        MAX,
    }
    public Stim stim;
    public enum Stim {
        TargetLeft,
        TargetRight,
        NonTargetLeft,
        NonTargetRight,
        MAX,
    }
    public FirstAssessment firstAssessment;
    public enum FirstAssessment
    {
        Shapes,
        Colors,
        MAX,
        Silhouette = Shapes,
        Color = Colors,
    }
}
}
