/*
 * Abstracts a source of a fixed time value given in whole milliseconds.
 */
namespace AlriDex.Adapters
{
    public interface ITimeProvider
    {
        int FixedTimeMs { get; }
    }
}
