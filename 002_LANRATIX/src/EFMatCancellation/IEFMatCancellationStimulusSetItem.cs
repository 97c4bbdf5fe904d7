/*
 * An interface with no members; implementing it asks nothing of a type.
 */
namespace EFMatCancellation
{
	public interface IEFMatCancellationStimulusSetItem
	{
	}
}
