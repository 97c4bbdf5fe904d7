/*
 * Scene references for one response item: its container transform and the button that is tapped.
 */
using UnityEngine;
using UnityEngine.UI;
using TaskPattern;

namespace EFMatMagnitude
{
    public class EFMatMagnitudeResponseItemViewElements :MonoBehaviour, ITaskViewElements
    {
        public Transform container;
        public Button button;
    }
}
