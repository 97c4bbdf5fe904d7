/*
 * Serialized scene references for the fluency tutorial view; adds nothing to the base set.
 */
using System;
using EFMat;
using TaskPattern;
using UnityEngine;

namespace EFMatFluency
{
    [Serializable]
    public class EFMatFluencyTutorialViewElements : EFMatTutorialViewElements
    {
        
    }
}
