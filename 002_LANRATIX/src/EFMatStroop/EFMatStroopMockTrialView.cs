/*
 * Draws the Stroop tutorial's example trial on screen. Presenting shows the first hard-coded pair
 * of dot groups. The public methods let the tutorial switch to the second pair, outline the left
 * or right stimulus as the one to press, and clear those outlines. Every pair is drawn by hiding
 * all image groups first and then enabling chosen slots with a sprite from the stimulus set, so
 * only the listed slots stay visible.
 */
using EFMat;
using UnityEngine;
using UnityEngine.UI;

namespace EFMatStroop
{
    public class EFMatStroopMockTrialView : EFMatMockTrialView
    {
        /// <summary>
        /// Typed view of Elements; Elements must be an EFMatStroopMockTrialViewElements for any of
        /// the drawing methods to work.
        /// </summary>
        private EFMatStroopMockTrialViewElements _elements => Elements as EFMatStroopMockTrialViewElements;

        protected override bool DoPresent()
        {
            Debug.Log(string.Format("[EFMatStroopMockTrialView] DoPresent - {0}\n", Elements));
            // The base presentation runs first, and the default pair is drawn after it.
            base.DoPresent();
            ShowDefaultTrial();
            return false;
        }

        protected override void AddListeners()
        {
            // Does nothing when no continue button is assigned; otherwise it clears existing
            // listeners through RemoveListeners before adding TappedContinue.
            if (ContinueButton == null) return;

            RemoveListeners();
            ContinueButton.onClick.AddListener(TappedContinue);
        }

        /// <summary>
        /// Outlines stimulus B, the right side; ResetPresses hides the outline again.
        /// </summary>
        public void ShowPressRight()
        {
            _elements.stimulusViewElements.stimBViewElements.outline.gameObject.SetActive(true);
        }

        public void ShowPressLeft()
        {
            _elements.stimulusViewElements.stimAViewElements.outline.gameObject.SetActive(true);
        }

        public override void ShowDefaultTrial()
        {
            ShowNumberSet1();
        }

        /// <summary>
        /// Left side shows four small dots in slots 0, 2, 4 and 5; right side shows three large
        /// dots in slots 1, 2 and 4.
        /// </summary>
        public void ShowNumberSet1()
        {
            HideAllImages();

            //stim A
            EFMatStroopStimulusImageGroup smallImages = _elements.stimulusViewElements.stimAViewElements.smallImages;
            // GetImage is called with false here and with true for the right side, matching the
            // small and large groups the sprites go into.
            EFMatComparison.EFMatComparisonStimulusSetItemSprite spriteDot =
                _elements.stimulusSet.GetImage(false, 0) as EFMatComparison.EFMatComparisonStimulusSetItemSprite;
            smallImages.container.gameObject.SetActive(true);
            ShowImage(smallImages, 0, spriteDot.sprite);
            ShowImage(smallImages, 2, spriteDot.sprite);
            ShowImage(smallImages, 4, spriteDot.sprite);
            ShowImage(smallImages, 5, spriteDot.sprite);

            //stim B
            EFMatStroopStimulusImageGroup largeImages = _elements.stimulusViewElements.stimBViewElements.largeImages;
            EFMatComparison.EFMatComparisonStimulusSetItemSprite spriteDot2 =
                _elements.stimulusSet.GetImage(true, 0) as EFMatComparison.EFMatComparisonStimulusSetItemSprite;
            largeImages.container.gameObject.SetActive(true);
            ShowImage(largeImages, 1, spriteDot2.sprite);
            ShowImage(largeImages, 2, spriteDot2.sprite);
            ShowImage(largeImages, 4, spriteDot2.sprite);
        }

        /// <summary>
        /// Second pair: three small images on the left in slots 1, 3 and 4, and four large images
        /// on the right in slots 1, 3, 4 and 5.
        /// </summary>
        public void ShowNumberSet2()
        {
            HideAllImages();

            //stim A
            EFMatStroopStimulusImageGroup smallImages = _elements.stimulusViewElements.stimAViewElements.smallImages;
            EFMatComparison.EFMatComparisonStimulusSetItemSprite spriteSquare =
                _elements.stimulusSet.GetImage(false, 0) as EFMatComparison.EFMatComparisonStimulusSetItemSprite;
            smallImages.container.gameObject.SetActive(true);
            ShowImage(smallImages, 1, spriteSquare.sprite);
            ShowImage(smallImages, 3, spriteSquare.sprite);
            ShowImage(smallImages, 4, spriteSquare.sprite);

            //stim B
            EFMatStroopStimulusImageGroup largeImages = _elements.stimulusViewElements.stimBViewElements.largeImages;
            EFMatComparison.EFMatComparisonStimulusSetItemSprite spriteSquare2 =
                _elements.stimulusSet.GetImage(true, 0) as EFMatComparison.EFMatComparisonStimulusSetItemSprite;
            largeImages.container.gameObject.SetActive(true);
            ShowImage(largeImages, 1, spriteSquare2.sprite);
            ShowImage(largeImages, 3, spriteSquare2.sprite);
            ShowImage(largeImages, 4, spriteSquare2.sprite);
            ShowImage(largeImages, 5, spriteSquare2.sprite);
        }

        public void ResetPresses()
        {
            _elements.stimulusViewElements.stimAViewElements.outline.gameObject.SetActive(false);
            _elements.stimulusViewElements.stimBViewElements.outline.gameObject.SetActive(false);
        }

        /// <summary>
        /// Index must lie within group.images; the container is switched on as well, since
        /// HideImages leaves it off.
        /// </summary>
        private void ShowImage(EFMatStroopStimulusImageGroup group, int index, Sprite sprite)
        {
            group.container.gameObject.SetActive(true);
            group.images[index].gameObject.SetActive(true);
            group.images[index].sprite = sprite;
        }

        /// <summary>
        /// Clears the small and large groups on both sides so nothing from an earlier pair remains.
        /// </summary>
        private void HideAllImages()
        {
            HideImages(_elements.stimulusViewElements.stimAViewElements.smallImages);
            HideImages(_elements.stimulusViewElements.stimAViewElements.largeImages);
            HideImages(_elements.stimulusViewElements.stimBViewElements.smallImages);
            HideImages(_elements.stimulusViewElements.stimBViewElements.largeImages);
        }

        /// <summary>
        /// Leaves the group's container and every image in it inactive.
        /// </summary>
        private void HideImages(EFMatStroopStimulusImageGroup group)
        {
            group.container.gameObject.SetActive(true);
            foreach (Image image in group.images)
            {
                image.gameObject.SetActive(false);
            }

            group.container.gameObject.SetActive(false);
        }

        
    }
}
