/*
 * Displays one flanker stimulus image. Presenting activates its container and assigns the sprite
 * from its config, and Show toggles the container on or off. The config must be a flanker stimulus
 * item config, since it is read through an as-cast with no null check.
 */
using TaskPattern;
using UnityEngine;
using UnityEngine.UI;

namespace EFMatFlanker
{
    public class EFMatFlankerStimulusItemView : GeneralTaskView
    {
        private EFMatFlankerStimulusItemViewElements _elements => Elements as EFMatFlankerStimulusItemViewElements;
        private EFMatFlankerStimulusItemViewConfig _config => Config as EFMatFlankerStimulusItemViewConfig;

        protected override bool DoPresent()
        {
            _elements.container.gameObject.SetActive(true);
            _elements.image.sprite = _config.sprite;

            return false;
        }

        public void Show(bool show) {
            _elements.container.gameObject.SetActive(show);
        }
    }
}
