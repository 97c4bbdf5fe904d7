/*
 * Config type for the splash activity, adding nothing to its base.
 */
namespace EFMat{
	public class EFMatSplashActivityConfig : EFMatTroActivityConfig{
	}
}
