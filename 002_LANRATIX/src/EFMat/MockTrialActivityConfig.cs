/*
 * Adds the mock trial provider and the info panel config that are passed on to the view.
 */
namespace EFMat{
	public class MockTrialActivityConfig : EFMatTroActivityConfig{
		public MockTrialProvider mockTrialProvider;
        public EFMatInfoViewConfig infoViewConfig;
    }
}
