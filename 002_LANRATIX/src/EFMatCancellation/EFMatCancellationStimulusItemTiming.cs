/*
 * Declares an empty timing type, which the row presenter creates once and keeps.
 */
namespace EFMatCancellation
{
	public class EFMatCancellationStimulusItemTiming
	{
	}
}
