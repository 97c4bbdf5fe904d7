/*
 * Lazily creates and caches one mock trial activity and configures it with the stored config;
 * SetConfig also reconfigures an activity that already exists.
 */
namespace EFMat{
	public class MockTrialActivityProvider {
		protected MockTrialActivityConfig Config {get;set;}
		protected MockTrialActivity Activity {get;set;}
        protected string ActivityID{get;private set;}

		public MockTrialActivityProvider SelectActivityID(string activityId){
			ActivityID = activityId;
			return this;
		}
		public MockTrialActivityProvider SetConfig(MockTrialActivityConfig config){
			Config = config;
			Activity?.Configure(config);
			return this;
		}

		public virtual MockTrialActivity MockTrialActivity(){
			if (Activity != null) {
				return Activity;
			}
			// CreateActivity is empty here, so unless a subclass sets Activity this returns null.
			CreateActivity ();
			if (Activity == null) {
				return null;
			}
			Activity.Configure(Config);
			return Activity;
		}

		public virtual MockTrialActivityConfig ActivityConfig(){
			return null;
		}

		protected virtual void CreateActivity(){
		}
	}
}
