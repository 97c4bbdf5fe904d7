/*
 * Marks a trial as unanswered, value 0, or answered, value 1.
 */
namespace LANRATIX.ACE.Games.SAAT.Match
{
    public enum PlayerAnswer
    {
        Unanswered,
        Answered
    }
}
