/*
 * Response choices: Unresponse is 0 and the default, then OrangeSun, PurpleMoon.
 */
namespace LANRATIX.ACE.Games.TaskSwitch2.Match
{
    public enum SymbolResponse
    {
        Unresponse,
        OrangeSun,
        PurpleMoon,
    }
}
