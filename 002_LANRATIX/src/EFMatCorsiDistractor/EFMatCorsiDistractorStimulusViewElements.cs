/*
 * Scene references for the stimulus image and the accuracy percent text.
 */
using UnityEngine.UI;
using TMPro;

namespace EFMatCorsiDistractor
{
    public class EFMatCorsiDistractorStimulusViewElements : EFMatCongruency.EFMatCongruencyStimulusViewElements
    {
        public Image image;
        public TMP_Text percentText;
    }
}
