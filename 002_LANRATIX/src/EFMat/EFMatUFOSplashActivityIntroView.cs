namespace EFMat{
	// Splash Intro/Task View for Task Intro
	public class EFMatUFOSplashActivityIntroView : EFmatUFOTaskIntroView{
	}
}
