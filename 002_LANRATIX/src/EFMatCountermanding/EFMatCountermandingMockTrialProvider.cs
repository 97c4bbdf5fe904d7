/*
 * Shows a single countermanding mock trial: the provider creates the view once, and on present the
 * view places one stimulus sprite on one side, chosen by the configured mock trial type. Side 0
 * uses stimulus A's image and any other side uses stimulus B's, with the other image hidden and
 * its sprite cleared. Congruent and incongruent sprites are images 0 and 1 of the stimulus set,
 * and the tutorial methods reuse the same placement for the tutorial activity's sequence events.
 */
using EFMat;
using TaskPattern;
using UnityEngine;

namespace EFMatCountermanding
{
    public class EFMatCountermandingMockTrialProvider : MockTrialProvider
    {
        protected override void CreateView()
        {
            Debug.Log("[EFMatCountermandingMockTrialProvider] CreateView\n");
            // Creates the view once; later calls keep the existing one.
            if (View == null)
            {
                View = new EFMatCountermandingMockTrialView();
            }
        }
    }

    public class EFMatCountermandingMockTrialView : EFMatMockTrialView
    {
        private EFMatCountermandingMockTrialViewElements _elements
        {
            get
            {
                return Elements as EFMatCountermandingMockTrialViewElements;
            }
        }

        private EFMatCountermandingMockTrialViewConfig _config
        {
            get
            {
                return Config as EFMatCountermandingMockTrialViewConfig;
            }
        }

        protected override bool DoPresent()
        {
            // Runs the base presentation first, then shows the default trial for the current
            // config.
            base.DoPresent();
            ShowDefaultTrial();
            return false;
        }

        protected override void AddListeners()
        {
            // Without a continue button no listener is wired.
            if (ContinueButton == null) { return; }

            RemoveListeners();

            ContinueButton.onClick.AddListener(TappedContinue);
        }

        public override void ShowDefaultTrial()
        {
            // When Config is missing or of another class the cast yields null, and the target
            // layout is used: the congruent sprite on side 1.
            if (_config == null)
            {
                ShowCongruent(1);
                SetResponses();
                return;
            }

            // Target shows congruent on side 1, Nontarget incongruent on side 0, Mixed congruent
            // on side 0, and any other value falls back to incongruent on side 1.
            switch (_config.mockTrialType)
            {
                case EFMatCountermandingMockTrialViewConfig.MockTrialType.Target:
                    ShowCongruent(1);
                    break;
                case EFMatCountermandingMockTrialViewConfig.MockTrialType.Nontarget:
                    ShowIncongruent(0);
                    break;
                case EFMatCountermandingMockTrialViewConfig.MockTrialType.Mixed:
                    ShowCongruent(0);
                    break;
                default:
                    ShowIncongruent(1);
                    break;
            }
            SetResponses();
        }

        public void ShowCongruentTutorial()
        {
            ShowCongruent(1);
            SetResponses();
        }

        public void ShowIncongruentTutorial()
        {
            ShowIncongruent(0);
            SetResponses();
        }

        public void ShowMixedtutorial()
        {
            ShowCongruent(0);
            SetResponses();
        }

        public void ShowCongruent(int side)
        {
            SetStims(side, CongruentSprite());
        }

        public void ShowIncongruent(int side)
        {
            SetStims(side, IncongruentSprite());
        }

        /// <summary>
        /// Side 0 shows only stimulus A, and any other value, for example 1 or -1, shows only
        /// stimulus B; the hidden image also has its sprite set to null.
        /// </summary>
        private void SetStims(int side, Sprite sprite)
        {
            _elements.stimulusViewElements.stimAViewElements.image.gameObject.SetActive(side == 0);
            _elements.stimulusViewElements.stimAViewElements.image.sprite = (side == 0) ? sprite : null;

            _elements.stimulusViewElements.stimBViewElements.image.gameObject.SetActive(side != 0);
            _elements.stimulusViewElements.stimBViewElements.image.sprite = (side != 0) ? sprite : null;
        }

        public void ShowMockTarget()
        {

        }
        public void ShowMockNontarget()
        {

        }
        public void ShowMockMixed()
        {

        }

        public void ShowPressRight()
        {

        }
        public void ShowPressLeft()
        {

        }

        public void ShowStims1()
        {
            SetResponses();
        }

        public void ShowStims2()
        {
            SetResponses();
        }

        public void HighlightTarget()
        {

        }

        public void ResetPresses()
        {

        }

        private void SetResponses()
        {

        }

        /// <summary>
        /// Amount subtracted from each RGB channel by ImageColor when an image is selected.
        /// </summary>
        float _darkenAmount = 0.65f;

        private Sprite CongruentSprite()
        {
            return StimulusSprite(0);
        }

        private Sprite IncongruentSprite()
        {
            return StimulusSprite(1);
        }
        private Sprite StimulusSprite(int imageIndex)
        {
            // If the returned item is not an EFMatCongruencyStimulusSetItemSprite, the as-cast
            // gives null and reading .sprite throws.
            return (_elements.stimulusSet.GetImage(true, imageIndex) as EFMatCongruencyStimulusSetItemSprite).sprite;
        }

        private Sprite Circle()
        {
            return Shape(true);
        }

        private Sprite Square()
        {
            return Shape(false);
        }

        private Sprite Shape(bool isA)
        {
            return (_elements.stimulusSet.GetShape(isA, 0) as EFMatCongruencyStimulusSetItemSprite).sprite;
        }

        private Color ColorA()
        {
            return (_elements.stimulusSet.GetColor(true, 0) as IEFMatCongruencyStimulusSetItemColor).color;
        }

        private Color ColorB()
        {
            return (_elements.stimulusSet.GetColor(false, 0) as IEFMatCongruencyStimulusSetItemColor).color;
        }

        public void ImageColor(UnityEngine.UI.Image image, Color baseColor, bool selected)
        {
            var color = baseColor;
            // When selected, each channel drops by 0.65, so (1, 0.8, 0.5) becomes (0.35, 0.15,
            // -0.15), and the three-argument Color constructor sets alpha to 1. When not selected,
            // baseColor is kept unchanged, alpha included.
            var darkerColor = (selected) ? new Color(color.r - _darkenAmount, color.g - _darkenAmount, color.b - _darkenAmount) : color;
            image.color = darkerColor;
        }
    }

    public class EFMatCountermandingMockTrialViewElements : EFMatMockTrialViewElements
    {
        public EFMatCountermandingStimulusViewElements stimulusViewElements;
        public EFMatCountermandingResponseViewElements responseViewElements;
        public EFMat.EFMatCongruencyStimulusSet stimulusSet;
    }

    public class EFMatCountermandingMockTrialViewConfig : EFMat.EFMatMockTrialViewConfig
    {
        /// <summary>
        /// Picks the default layout in ShowDefaultTrial.
        /// </summary>
        public enum MockTrialType { Target, Nontarget, Mixed }
        public MockTrialType mockTrialType;
    }
}
