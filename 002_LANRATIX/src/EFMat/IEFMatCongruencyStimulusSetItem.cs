/*
 * Declares an interface with no members, so implementing it asks nothing of a type.
 */
namespace EFMat
{
    public interface IEFMatCongruencyStimulusSetItem
    {
    }
}
