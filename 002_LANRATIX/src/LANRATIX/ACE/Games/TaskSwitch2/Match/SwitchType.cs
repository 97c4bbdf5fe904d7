/*
 * Two-state flag: Switch is 0 and the default, Stay is 1.
 */
namespace LANRATIX.ACE.Games.TaskSwitch2.Match
{
    public enum SwitchType
    {
        Switch,
        Stay
    }
}
