/*
 * Two test kinds: Shape, value 0 and the default, and Color, value 1.
 */
namespace LANRATIX.ACE.Games.TaskSwitch2.Match
{
    public enum TestType
    {
        Shape,
        Color
    }
}
