/*
 * Supplies the Corsi mock trial view, logging each CreateView call and creating the view only on
 * the first.
 */
using EFMat;
using TaskPattern;

namespace EFMatCorsi
{
	public class EFMatCorsiMockTrialProvider : MockTrialProvider
	{
		protected override void CreateView() {
			UnityEngine.Debug.Log("[EFMatCorsiMockTrialProvider] CreateView\n");
			if (View == null) {
				View = new EFMatCorsiMockTrialView ();
			}
		}
	}
}
