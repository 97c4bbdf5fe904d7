/*
 * An interface without members; implementing it needs no code.
 */
namespace EFMatNumberLine
{
    public interface IEFMatNumberLineStimulusSetItem
    {
    }
}
