/*
 * Empty marker interface with no members, named for dynamic screen adjustment.
 */
namespace TaskPattern
{
    public interface IDynamicScreenAdjustable
    {
    }
}
