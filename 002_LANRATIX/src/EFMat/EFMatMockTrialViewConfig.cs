/*
 * Empty config type for the mock trial view, carrying no settings.
 */
namespace EFMat{
	public class EFMatMockTrialViewConfig : TaskPattern.ITaskViewConfig{
	}
}
