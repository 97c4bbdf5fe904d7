/*
 * Fills the cancellation mock trial's stimulus slots 0 to 7 with dog and cat sprites and marks
 * response items right or wrong. On present it shows every slot's container and applies the
 * default layout chosen by the config. The tutorial layouts and press marks are called by the
 * tutorial view as its sequence events arrive. Sprites come from the stimulus set by index: 0 is
 * the dog target, 1 the cat target, 2 to 4 the dog distractors and 5 to 7 the cat distractors.
 */
using ZENTANOR;
using EFMat;
using TaskPattern;
using UnityEngine;

namespace EFMatCancellation
{
    public class EFMatCancellationMockTrialView : EFMatMockTrialView
    {
        private EFMatCancellationMockTrialViewElements _elements => Elements as EFMatCancellationMockTrialViewElements;
        private EFMatCancellationMockTrialViewConfig _config => Config as EFMatCancellationMockTrialViewConfig;



        protected override bool DoPresent()
        {
            // The base result is ignored; this method returns false whatever the base presentation
            // returned.
            base.DoPresent();

            ShowDefaultTrial();

            return false;
        }

        protected override void AddListeners()
        {
            // Without a continue button, no listener is added.
            if (ContinueButton == null)
            {
                return;
            }
            // Removing first means repeated calls leave a single TappedContinue handler rather
            // than stacking duplicates.
            RemoveListeners();
            ContinueButton.onClick.AddListener(TappedContinue);
        }

        public void ShowTutorialDogs()
        {
            // Hides the images in slots 0, 1 and 7, leaving five slots with targets at 3 and 6.
            // The ShowMock layouts only set sprites and ShowSprites toggles containers, so images
            // hidden here stay hidden.
            _elements.stimulusViewElements.stims[0].image.gameObject.SetActive(false);
            _elements.stimulusViewElements.stims[1].image.gameObject.SetActive(false);
            _elements.stimulusViewElements.stims[2].image.sprite = DogDistractor(3);
            _elements.stimulusViewElements.stims[3].image.sprite = DogTarget();
            _elements.stimulusViewElements.stims[4].image.sprite = DogDistractor(4);
            _elements.stimulusViewElements.stims[5].image.sprite = DogDistractor(2);
            _elements.stimulusViewElements.stims[6].image.sprite = DogTarget();
            _elements.stimulusViewElements.stims[7].image.gameObject.SetActive(false);
        }

        public void ShowTutorialDogs2()
        {
            // Same five visible slots as ShowTutorialDogs, but with the dog targets at 4 and 6.
            _elements.stimulusViewElements.stims[0].image.gameObject.SetActive(false);
            _elements.stimulusViewElements.stims[1].image.gameObject.SetActive(false);
            _elements.stimulusViewElements.stims[2].image.sprite = DogDistractor(2);
            _elements.stimulusViewElements.stims[3].image.sprite = DogDistractor(4);
            _elements.stimulusViewElements.stims[4].image.sprite = DogTarget();
            _elements.stimulusViewElements.stims[5].image.sprite = DogDistractor(3);
            _elements.stimulusViewElements.stims[6].image.sprite = DogTarget();
            _elements.stimulusViewElements.stims[7].image.gameObject.SetActive(false);
        }

        public void ShowTutorialCats()
        {
            // Cat version of the first dog tutorial set, with targets at 3 and 6.
            _elements.stimulusViewElements.stims[0].image.gameObject.SetActive(false);
            _elements.stimulusViewElements.stims[1].image.gameObject.SetActive(false);
            _elements.stimulusViewElements.stims[2].image.sprite = CatDistractor(6);
            _elements.stimulusViewElements.stims[3].image.sprite = CatTarget();
            _elements.stimulusViewElements.stims[4].image.sprite = CatDistractor(7);
            _elements.stimulusViewElements.stims[5].image.sprite = CatDistractor(5);
            _elements.stimulusViewElements.stims[6].image.sprite = CatTarget();
            _elements.stimulusViewElements.stims[7].image.gameObject.SetActive(false);
        }

        public void ShowTutorialMixed()
        {
            // Mixed set with the dog target at 3 and the cat target at 6.
            _elements.stimulusViewElements.stims[0].image.gameObject.SetActive(false);
            _elements.stimulusViewElements.stims[1].image.gameObject.SetActive(false);
            _elements.stimulusViewElements.stims[2].image.sprite = DogDistractor(4);
            _elements.stimulusViewElements.stims[3].image.sprite = DogTarget();
            _elements.stimulusViewElements.stims[4].image.sprite = CatDistractor(5);
            _elements.stimulusViewElements.stims[5].image.sprite = CatDistractor(6);
            _elements.stimulusViewElements.stims[6].image.sprite = CatTarget();
            _elements.stimulusViewElements.stims[7].image.gameObject.SetActive(false);
        }

        public void ShowMockDogs()
        {
            // Full eight-slot dog row with targets at 0, 3 and 6.
            _elements.stimulusViewElements.stims[0].image.sprite = DogTarget();
            _elements.stimulusViewElements.stims[1].image.sprite = DogDistractor(2);
            _elements.stimulusViewElements.stims[2].image.sprite = DogDistractor(3);
            _elements.stimulusViewElements.stims[3].image.sprite = DogTarget();
            _elements.stimulusViewElements.stims[4].image.sprite = DogDistractor(4);
            _elements.stimulusViewElements.stims[5].image.sprite = DogDistractor(2);
            _elements.stimulusViewElements.stims[6].image.sprite = DogTarget();
            _elements.stimulusViewElements.stims[7].image.sprite = DogDistractor(3);
        }

        public void ShowMockCats()
        {
            // Full eight-slot cat row with targets at the same positions as the dog row: 0, 3 and
            // 6.
            _elements.stimulusViewElements.stims[0].image.sprite = CatTarget();
            _elements.stimulusViewElements.stims[1].image.sprite = CatDistractor(5);
            _elements.stimulusViewElements.stims[2].image.sprite = CatDistractor(6);
            _elements.stimulusViewElements.stims[3].image.sprite = CatTarget();
            _elements.stimulusViewElements.stims[4].image.sprite = CatDistractor(7);
            _elements.stimulusViewElements.stims[5].image.sprite = CatDistractor(5);
            _elements.stimulusViewElements.stims[6].image.sprite = CatTarget();
            _elements.stimulusViewElements.stims[7].image.sprite = CatDistractor(6);
        }
        
        public void ShowMockDogsAndCats()
        {
            // Dogs fill slots 0 to 3 with the target first, and cats fill slots 4 to 7 with the
            // target first.
            _elements.stimulusViewElements.stims[0].image.sprite = DogTarget();
            _elements.stimulusViewElements.stims[1].image.sprite = DogDistractor(2);
            _elements.stimulusViewElements.stims[2].image.sprite = DogDistractor(3);
            _elements.stimulusViewElements.stims[3].image.sprite = DogDistractor(4);
            _elements.stimulusViewElements.stims[4].image.sprite = CatTarget();
            _elements.stimulusViewElements.stims[5].image.sprite = CatDistractor(5);
            _elements.stimulusViewElements.stims[6].image.sprite = CatDistractor(6);
            _elements.stimulusViewElements.stims[7].image.sprite = CatDistractor(7);
        }

        private void ShowSprites(bool show)
        {
            // Toggles each slot's container, not its image, for every stim in the list.
            for (int i = 0; i < _elements.stimulusViewElements.stims.Count; i++)
            {
                _elements.stimulusViewElements.stims[i].container.gameObject.SetActive(show);
            }
        }

        public void ShowPressResponseButton(int index, bool isCorrect = true)
        {
            // Indices outside 0 to 7 return without any change and without logging.
            if (index < 0 || index > 7)
            {
                return;
            }
            var responseItemViewElements = _elements.responseViewElements.items[index];
            Debug.Log(string.Format("[dbg] responseItemViewElements: {0}\n", responseItemViewElements));
            // The item's container is turned on, and exactly one of checkmark or cross is shown,
            // chosen by isCorrect.
            responseItemViewElements.container.gameObject.SetActive(true);
            responseItemViewElements.checkmark.SetActive(isCorrect);
            responseItemViewElements.cross.SetActive(!isCorrect);
        }

        public override void ShowDefaultTrial()
        {
            ShowSprites(true);
            // Without a cancellation config, the mixed dog-and-cat row is used.
            if (_config == null)
            {
                ShowMockDogsAndCats();
                return;
            }
            switch (_config.mockTrialType)
            {
                case EFMatCancellationMockTrialViewConfig.MockTrialType.Dogs:
                    ShowMockDogs();
                    break;

                case EFMatCancellationMockTrialViewConfig.MockTrialType.Cats:
                    ShowMockCats();
                    break;

                case EFMatCancellationMockTrialViewConfig.MockTrialType.DogsAndCats:
                    ShowMockDogsAndCats();
                    break;

                // Any enum value outside the three named ones also falls back to the mixed row.
                default:
                    ShowMockDogsAndCats();
                    break;
            }
        }

        /// <summary>
        /// Set up initial state of resposeviewelements
        /// </summary>
        public void ResetPresses()
        {
            // Hides the checkmark, cross and feedback of every response item but leaves each
            // item's container as it is, so a container shown by ShowPressResponseButton stays on.
            foreach (var item in _elements.responseViewElements.items)
            {
                item.checkmark.SetActive(false);
                item.cross.SetActive(false);
                item.feedback.gameObject.SetActive(false);
            }
        }

        private Sprite DogTarget()
        {
            // The set's item must be an EFMatCancellationStimulusSetItemSprite, or the cast gives
            // null and reading .sprite throws.
            return (_elements.stimulusSet.GetSprite(0) as EFMatCancellationStimulusSetItemSprite).sprite;
        }

        private Sprite CatTarget()
        {
            return (_elements.stimulusSet.GetSprite(1) as EFMatCancellationStimulusSetItemSprite).sprite;
        }

        private Sprite DogDistractor(int index)
        {
            // Indices 2 to 4 are used as given; others wrap into that range, for example 5 becomes
            // 2 + 5 % 3 = 4 and 0 becomes 2.
            if (index < 2 || index > 4)
            {
                index = 2 + (index % 3);
            }
            return (_elements.stimulusSet.GetSprite(index) as EFMatCancellationStimulusSetItemSprite).sprite;
        }

        private Sprite CatDistractor(int index)
        {
            // Indices 5 to 7 are used as given; others wrap into that range, for example 8 becomes
            // 5 + 8 % 3 = 7 and 3 becomes 5.
            if (index < 5 || index > 7)
            {
                index = 5 + (index % 3);
            }
            return (_elements.stimulusSet.GetSprite(index) as EFMatCancellationStimulusSetItemSprite).sprite;
        }
    }
}
