/*
 * Holds a single container transform as the tutorial task's view elements.
 */
using UnityEngine;
using TaskPattern;

namespace EFMat
{
    public class EFMatTaskTutorialViewElements : MonoBehaviour, ITaskViewElements
    {
        public Transform container;
    }
}
