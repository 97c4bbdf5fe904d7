/*
 * Two-state flag: Congruent is 0 and Incongruent is 1.
 */
namespace LANRATIX.ACE.Games.TaskSwitch2.Match
{
    public enum Congruential
    {
        Congruent,
        Incongruent
    }
}
