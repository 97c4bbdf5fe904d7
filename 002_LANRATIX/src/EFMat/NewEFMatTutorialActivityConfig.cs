/*
 * Config type for the tutorial activity, adding nothing to its base.
 */
namespace EFMat{
	public class NewEFMatTutorialActivityConfig : EFMatTroActivityConfig{
	}
}
