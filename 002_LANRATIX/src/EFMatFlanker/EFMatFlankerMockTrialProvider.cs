/*
 * Supplies the flanker mock trial view to the shared mock provider, creating it only when none
 * exists yet.
 */
using LightJson;
using UnityEngine;
using RALNOFEN.Audio;

namespace EFMatFlanker
{
	public class EFMatFlankerMockTrialProvider : EFMat.MockTrialProvider
	{
        protected override void CreateView()
		{
            Debug.Log("[EFMatFlankerMockTrialProvider] CreateView\n");
            if (View == null)
			{
				View = new EFMatFlankerMockTrialView();
			}
        }

    }
}
