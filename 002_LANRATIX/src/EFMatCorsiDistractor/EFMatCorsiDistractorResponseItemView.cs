/*
 * Shows one response item by activating its container and copying the config's sprite into its
 * image, so SetElements and SetConfig must both run before Present.
 */
using UnityEngine;
using UnityEngine.UI;
using TaskPattern;

namespace EFMatCorsiDistractor
{
    public class EFMatCorsiDistractorResponseItemView : GeneralTaskView
    {
        private EFMatCorsiDistractorResponseItemViewElements _elements => Elements as EFMatCorsiDistractorResponseItemViewElements;
        private EFMatCorsiDistractorResponseItemViewConfig _config => Config as EFMatCorsiDistractorResponseItemViewConfig;

        protected override bool DoPresent()
        {
            _elements.container.gameObject.SetActive(true);
            _elements.image.sprite = _config.sprite;
            return false;
        }

        public void Show(bool show)
        {
        }
    }
}
