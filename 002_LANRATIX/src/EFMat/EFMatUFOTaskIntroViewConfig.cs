/*
 * Intro view config that adds a mock trial provider.
 */
using UnityEngine;

namespace EFMat
{
    public class EFmatUFOTaskIntroViewConfig : EFmatTaskIntroViewConfig
    {
        public MockTrialProvider mockTrialProvider;
    }
}
