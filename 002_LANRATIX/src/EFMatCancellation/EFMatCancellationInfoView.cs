/*
 * Shows or hides the cancellation-specific auxiliary panel of the info view. Presenting turns the
 * panel's container on and shows each of its two images only when the config's isDog or isCat flag
 * is true. Dismissing turns the container off and leaves the images as they were.
 */
using EFMat;
using TaskPattern;
using UnityEngine;

namespace EFMatCancellation
{
    public class EFMatCancellationInfoView : EFMatInfoView
    {
        protected EFMatCancellationInfoViewConfig _config => Config as EFMatCancellationInfoViewConfig;

        protected override void PresentAux()
        {
            // The elements and config must be the cancellation subtypes; with any other type the
            // cast yields null and the next line throws.
            var auxViewElements = _elements.auxViewElements as EFMatCancellationInfoAuxViewElements;
            auxViewElements.container.gameObject.SetActive(true);
            auxViewElements.image1.gameObject.SetActive(_config.isDog);
            auxViewElements.image2.gameObject.SetActive(_config.isCat);
        }

        protected override void DismissAux()
        {
            var auxViewElements = _elements.auxViewElements as EFMatCancellationInfoAuxViewElements;
            auxViewElements.container.gameObject.SetActive(false);
        }
    }
}
