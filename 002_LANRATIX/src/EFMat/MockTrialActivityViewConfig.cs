/*
 * Adds the info panel config that the activity view passes to its info view.
 */
namespace EFMat{
	public class MockTrialActivityViewConfig : EFMatTroActivityViewConfig{
        public EFMatInfoViewConfig infoViewConfig;
    }
}
