/*
 * A cancellation trial adding nothing to GeneralTaskTrial, from which it derives.
 */
namespace EFMatCancellation
{
	public class EFMatCancellationTaskTrial : TaskPattern.GeneralTaskTrial
	{
	}
}
