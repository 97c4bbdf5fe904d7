/*
 * Adds an isComplex flag, false by default, to the tutorial view config.
 */
using EFMat;

namespace EFMatCorsi
{
	public class EFMatCorsiMockTrialTutorialActivityViewConfig : MockTrialActivityViewConfig
	{
		public bool isComplex = false;
	}
}
