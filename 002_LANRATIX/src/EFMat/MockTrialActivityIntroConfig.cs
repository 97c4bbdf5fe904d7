namespace EFMat{
	/*
		MockTrialActivityIntroConfig holds the properties for this intro.
	 */
	public class MockTrialActivityIntroConfig : EFMatUFOActivityIntroConfig{
		public MockTrialProvider mockTrialProvider;
		/// <summary>
		/// Optional. When set, its activity is used instead of a new MockTrialActivity.
		/// </summary>
		public MockTrialActivityProvider activityProvider;
		public EFMatInfoViewConfig infoViewConfig;
	}
}
