/*
 * Extends the shared info panel elements with two images and a TextMeshPro help label.
 */
using UnityEngine.UI;
using TMPro;

namespace EFMatCancellation
{
    public class EFMatCancellationInfoAuxViewElements : EFMat.EFMatInfoAuxViewElements
    {
        public Image image1;
        public Image image2;

        public TMP_Text helpLabel;
    }
}
