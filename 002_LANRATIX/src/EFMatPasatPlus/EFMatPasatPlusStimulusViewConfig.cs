/*
 * Empty view configuration type that the stimulus view casts its Config to.
 */
namespace EFMatPasatPlus
{
	public class EFMatPasatPlusStimulusViewConfig : TaskPattern.ITaskViewConfig
	{
	}
}
