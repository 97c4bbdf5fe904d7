/*
 * Shows either the trial's shape stimulus or a localized hint label. Awake finds the
 * ShapeIndicator and TypeLabel children by name and hides both, so a missing child makes Awake
 * throw NullReferenceException. DisplayStimulus shows the sprite with a glyph chosen by shape and
 * a tint chosen by colour. DisplayHint hides the sprite and shows the label instead.
 */
using I2.Loc;
using LANRATIX.ACE.Core;
using LANRATIX.ACE.Games.TaskSwitch2.Match;
using UnityEngine;

namespace LANRATIX.ACE.Games.TaskSwitch2
{
    public class StimulusContainer : BaseComponent
    {
        private UISprite _shapeSprite;
        private UILabel _hintLabel;
        private Localize _hintLocalization;

        private const string _spriteMoon = "moon-glyph";
        private const string _spriteSun = "sun-glyph";

        private Color _purple = new Color(0.7607843f, 0.3529412f, 0.9960784f);
        private Color _orange = new Color(0.9960784f, 0.5803922f, 0.01960784f);

        protected override void Awake()
        {
            base.Awake();
            
            var cueTransform = transform.Find("ShapeIndicator");
            _shapeSprite = cueTransform.GetComponent<UISprite>();
            
            var hintTransform = transform.Find("TypeLabel");
            _hintLabel = hintTransform.GetComponent<UILabel>();
            _hintLocalization = hintTransform.GetComponent<Localize>();
            
            Clear();
        }

        public void Clear()
        {
            _shapeSprite.gameObject.SetActive(false);
            _hintLabel.gameObject.SetActive(false);
        }

        /// <summary>
        /// Hides only the hint label; the shape sprite keeps its current state.
        /// </summary>
        public void ClearCue()
        {
            _hintLabel.gameObject.SetActive(false);
        }

        public void DisplayStimulus(TrialDef trialDef)
        {
            _shapeSprite.gameObject.SetActive(true);
            _shapeSprite.spriteName = trialDef.shape == Shapes.Moon ? _spriteMoon : _spriteSun;
            // Colors.Orange gets the orange tint, and every other colour value gets purple.
            _shapeSprite.color = trialDef.color == Colors.Orange ? _orange : _purple;
        }

        public void DisplayHint(TestType testType)
        {
            string typeOfHint = null;
            switch (testType)
            {
                case TestType.Shape:
                    typeOfHint = "Shape";
                    break;
                case TestType.Color:
                    typeOfHint = "Color";
                    break;
                default:
                    // Only Shape and Color are accepted. Other values throw before any object is
                    // shown or hidden.
                    throw new System.ArgumentOutOfRangeException(nameof (testType), testType, null);
            }
            _shapeSprite.gameObject.SetActive(false);
            _hintLabel.gameObject.SetActive(true);
            
            // Builds the term from the hint type, so TestType.Color gives TaskSwitch2_Hint_Color.
            // It then sends OnLocalize with force set to every component on the label object so
            // the text refreshes at once.
            _hintLocalization.SetTerm(string.Format("TaskSwitch2_Hint_{0}", typeOfHint ));
            _hintLocalization.SendMessage("OnLocalize", true);
        }
    }
}
