/*
 * Renders a static mock of a rule-switch trial: one stimulus shape with a rule label ("Shape" or
 * "Color") and two response buttons. Sprites and colors come from entry 0 of the stimulus set. On
 * present it shows the layout chosen by the config's mockTrialType. The tutorial view then steps
 * through it with the ShowStims, HighlightTarget and press methods, and ResetPresses restores both
 * buttons. Response A is set up as a square in color A and response B as a circle in color B.
 */
using UnityEngine;
using UnityEngine.UI;
using EFMat;

namespace EFMatRuleSwitch
{
    public class EFMatRuleSwitchMockTrialView : EFMatMockTrialView
    {
        /// <summary>
        /// Amount subtracted from each RGB channel of a pressed button; see ImageColor.
        /// </summary>
        private float _darkenAmount = 0.65f;
        
        private EFMatRuleSwitchMockTrialViewElements _elements => Elements as EFMatRuleSwitchMockTrialViewElements;
        private EFMatRuleSwitchMockTrialViewConfig _config => Config as EFMatRuleSwitchMockTrialViewConfig;

        protected override bool DoPresent()
        {
            base.DoPresent();
            ShowDefaultTrial();
            return false;
        }
        
        protected override void AddListeners()
        {            
            // With no continue button there is nothing to wire.
            if (ContinueButton == null) return;
            // Removing first stops repeated calls from attaching TappedContinue more than once,
            // since onClick.AddListener adds duplicates.
            RemoveListeners();
            ContinueButton.onClick.AddListener(TappedContinue);
        }

        public override void ShowDefaultTrial()
        {
            Debug.Log($"++++ ShowDefaultTrial -  config: {_config}, Config: {Config}\n");
            // A missing config, or one of another type (the cast yields null), falls back to the
            // mixed layout.
            if (_config == null)
            {
                ShowMockMixed();
                SetResponses();
                return;
            }

            Debug.Log($"++++ ShowDefaultTrial -  _config.mockTrialType: {_config.mockTrialType}\n");
            
            switch (_config.mockTrialType)
            {
                case (EFMatRuleSwitchMockTrialViewConfig.MockTrialType.Colors):
                    ShowMockColors();
                    break;
                
                case (EFMatRuleSwitchMockTrialViewConfig.MockTrialType.Shapes):
                    ShowMockShapes();
                    break;

                case (EFMatRuleSwitchMockTrialViewConfig.MockTrialType.Mixed):
                    ShowMockMixed();
                    break;
                
                // Any value outside the enum also shows the mixed layout.
                default:
                    ShowMockMixed();
                    break;
            }

            SetResponses();
        }

        public void ShowMockColors()
        {
            _elements.stimulusViewElements.stimViewElements.image.sprite = Circle();
            _elements.stimulusViewElements.stimViewElements.image.color = ColorA();
            _elements.stimulusViewElements.stimViewElements.label.color = Color.white;
            _elements.stimulusViewElements.stimViewElements.label.text = "Color";
        }

        public void ShowMockShapes()
        {
            _elements.stimulusViewElements.stimViewElements.image.sprite = Circle();
            _elements.stimulusViewElements.stimViewElements.image.color = ColorA();
            _elements.stimulusViewElements.stimViewElements.label.color = Color.white;
            _elements.stimulusViewElements.stimViewElements.label.text = "Shape";
        }

        /// <summary>
        /// Same as the shapes layout except that the circle is drawn in color B.
        /// </summary>
        public void ShowMockMixed()
        {
            _elements.stimulusViewElements.stimViewElements.image.sprite = Circle();
            _elements.stimulusViewElements.stimViewElements.image.color = ColorB();
            _elements.stimulusViewElements.stimViewElements.label.color = Color.white;
            _elements.stimulusViewElements.stimViewElements.label.text = "Shape";
        }
        
        /// <summary>
        /// Darkens the circle response to show it as pressed; ResetPresses undoes this.
        /// </summary>
        public void ShowPressRight()
        {
            ImageColor(_elements.responseViewElements.responseB.image, ColorB(), true);
        }

        public void ShowPressLeft()
        {
            ImageColor(_elements.responseViewElements.responseA.image, ColorA(), true);
        }

        public void ShowStims1()
        {
            _elements.stimulusViewElements.stimViewElements.image.sprite = Circle();
            _elements.stimulusViewElements.stimViewElements.image.color = ColorA();
            _elements.stimulusViewElements.stimViewElements.label.color = Color.white;
            _elements.stimulusViewElements.stimViewElements.label.text = "Shape";
            SetResponses();
        }

        public void ShowStims2()
        {
            _elements.stimulusViewElements.stimViewElements.image.sprite = Circle();
            _elements.stimulusViewElements.stimViewElements.image.color = ColorA();
            _elements.stimulusViewElements.stimViewElements.label.color = Color.white;
            _elements.stimulusViewElements.stimViewElements.label.text = "Color";
            SetResponses();
        }

        /// <summary>
        /// Turns the rule label green; it stays green until a ShowStims or layout call sets the
        /// label back to white.
        /// </summary>
        public void HighlightTarget()
        {
            _elements.stimulusViewElements.stimViewElements.label.color = Color.green;
        }

        public void ResetPresses()
        {
            ImageColor(_elements.responseViewElements.responseA.image, ColorA(), false);
            ImageColor(_elements.responseViewElements.responseB.image, ColorB(), false);
        }

        /// <summary>
        /// Re-run after each stimulus change so the buttons return to their base sprites and
        /// colors.
        /// </summary>
        private void SetResponses()
        {
            _elements.responseViewElements.responseA.image.sprite = Square();
            _elements.responseViewElements.responseA.image.color = ColorA();
            _elements.responseViewElements.responseB.image.sprite = Circle();
            _elements.responseViewElements.responseB.image.color = ColorB();
        }

        private Sprite Circle()
        {
            return Shape(true);
        }

        private Sprite Square()
        {
            return Shape(false);
        }

        /// <summary>
        /// Shape(true) is the circle and Shape(false) the square; index 0 picks the first entry of
        /// the set, which must be a sprite item.
        /// </summary>
        private Sprite Shape(bool isA)
        {
            return (_elements.stimulusSet.GetShape(isA, 0) as EFMatCongruencyStimulusSetItemSprite).sprite;
        }

        /// <summary>
        /// Colors A and B come from the first color entry of the set, with true selecting A.
        /// </summary>
        private Color ColorA()
        {
            return (_elements.stimulusSet.GetColor(true, 0) as IEFMatCongruencyStimulusSetItemColor).color;
        }
        
        private Color ColorB()
        {
            return (_elements.stimulusSet.GetColor(false, 0) as IEFMatCongruencyStimulusSetItemColor).color;
        }
        
        
        /// <summary>
        /// A selected image loses 0.65 on each channel, so a base of (1, 0.8, 0.2) becomes (0.35,
        /// 0.15, -0.45). The three-argument Color constructor sets alpha to 1, so a selected image
        /// does not keep the base alpha.
        /// </summary>
        public void ImageColor(Image image, Color baseColor, bool selected)
        {
            Color bc = baseColor;
            Color color = selected ?
                new Color(bc.r - _darkenAmount, bc.g - _darkenAmount, bc.b - _darkenAmount) : bc;
            image.color = color;
        }
    }
}
