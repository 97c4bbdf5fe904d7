/*
 * Text fields that show a fraction, filled from the parts on either side of the slash.
 */
using TaskPattern;
using UnityEngine;
using TMPro;

namespace EFMatMagnitude
{
    public class EFMatMagnitudeStimulusFractionViewElements : MonoBehaviour, ITaskViewElements
    {
        public Transform container;
        public TMP_Text numerator;
        public TMP_Text denomiator;
    }
}
