/*
 * Two answer states: Unanswered is 0 and the default, Answered is 1.
 */
namespace LANRATIX.ACE.Games.TNT.Discrimination
{
    public enum PlayerAnswer
    {
        Unanswered,
        Answered
    }
}
