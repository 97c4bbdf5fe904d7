/*
 * Sets handedness from a single flag, true meaning left.
 */
namespace LANRATIX.ACE.Games
{
    public interface IHandednessSetter
    {
        void SetHandedness(bool left);
    }
}
