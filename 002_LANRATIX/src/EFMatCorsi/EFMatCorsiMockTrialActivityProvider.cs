/*
 * Creates the Corsi tutorial activity once and copies the provider's isComplex flag onto it on
 * every CreateActivity call.
 */
using TaskPattern;
using EFMat;

namespace EFMatCorsi
{
	public class EFMatCorsiMockTrialActivityProvider : MockTrialActivityProvider
	{
		public bool isComplex = false;
		protected override void CreateActivity () {
			if (Activity == null) {
				Activity = new EFMatCorsiMockTrialTutorialActivity ();
			}
			(Activity as EFMatCorsiMockTrialTutorialActivity).isComplex = isComplex;
		}
	}
}
