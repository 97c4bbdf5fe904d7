/*
 * Lazily creates and caches one mock trial view. It keeps the elements and config, so a view
 * created later receives them and an existing view is updated at once.
 */
namespace EFMat{
	public class MockTrialProvider {
		protected EFMatMockTrialViewElements Elements {get;set;}
		protected EFMatMockTrialViewConfig Config {get;set;}
		protected EFMatMockTrialView View {get;set;}

		public MockTrialProvider SetViewElements(EFMatMockTrialViewElements elements){
			Elements = elements;
			View?.SetElements(elements);
			return this;
		}

		public MockTrialProvider SetConfig(EFMatMockTrialViewConfig config){
			Config = config;
			View?.SetConfig(config);
			return this;
		}

		public virtual EFMatMockTrialView MockTrialView(){
			if( View != null){
				return View;
			}
			// CreateView is empty here, so the base provider returns null.
			CreateView();
			if(View == null){
				return null;
			}
			View.SetElements(Elements);
			View.SetConfig(Config);
			return View;
		}

		protected virtual void CreateView(){
		}
	}
}
