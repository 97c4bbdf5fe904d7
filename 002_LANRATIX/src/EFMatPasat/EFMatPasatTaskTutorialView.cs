/*
 * Tutorial view that runs the base presentation but returns false whatever the base returns. It
 * also gives typed access to its elements and config.
 */
using UnityEngine;
using EFMat;
using TaskPattern;

namespace EFMatPasat
{
	public class EFMatPasatTaskTutorialView : EFMatTaskTutorialView
	{
		private EFMatPasatTaskTutorialViewElements _elements =>
			Elements as EFMatPasatTaskTutorialViewElements;

		private EFMatPasatTaskTutorialViewConfig _config =>
			Config as EFMatPasatTaskTutorialViewConfig;

        protected override bool DoPresent()
        {
			base.DoPresent();

			return false;
        }
    }
}
