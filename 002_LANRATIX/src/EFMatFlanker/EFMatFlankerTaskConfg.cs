/*
 * Flanker task config type that adds nothing to the congruency task config.
 */
using EFMatCongruency;
using UnityEngine;

namespace EFMatFlanker
{
    public class EFMatFlankerTaskConfg : EFMatCongruencyTaskConfig
    {
        
    }
}
