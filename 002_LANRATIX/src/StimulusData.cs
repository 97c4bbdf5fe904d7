/*
 * Serializable pairing of an n-back stimulus with its stimulus type.
 */
using UnityEngine;
using System;

[Serializable]
public class StimulusData
{
    [SerializeField]
    public nBackStimulus stimulus;
   
    [SerializeField]
    public StimulusType type;
}
