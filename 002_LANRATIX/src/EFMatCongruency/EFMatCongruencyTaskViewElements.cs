/*
 * EFMatCongruencyTaskView activates container; the stimulus and response elements are held for the
 * nested views.
 */
using UnityEngine;
using TaskPattern;

namespace EFMatCongruency
{
public class EFMatCongruencyTaskViewElements : MonoBehaviour, ITaskViewElements
{
    public Transform container;
    public EFMatCongruencyStimulusViewElements stimulusViewElements;
    public EFMatCongruencyResponseViewElements responseViewElements;
}
}
