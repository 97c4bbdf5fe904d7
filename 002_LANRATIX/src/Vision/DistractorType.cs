/*
 * Serializable distractor kinds from None, value 0, through Random, value 15; MAX is 16, and
 * combined kinds join two names with _AND_.
 */
using System;

namespace Vision
{
    [Serializable]
    public enum DistractorType
    {
        None,
        Shape_All,
        Shape_A,
        Shape_B,
        Gaussian,
        ScratchyNoise,
        ScratchyNoise_Matched,
        Noise,
        TunedNoise,
        Gaussian_AND_Shape,
        Noise_AND_Shape,
        TunedNoise_AND_Gaussian,
        TunedNoise_AND_ScratchyNoise_Matched,
        Gabor,
        //Gabor with larger span
        BroadGabor,
        Random,
        MAX
    }
}
