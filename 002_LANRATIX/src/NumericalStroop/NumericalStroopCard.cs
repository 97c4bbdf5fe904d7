/*
 * A Numerical Stroop card holding an integer value, its problem type and its stimulus size.
 * Initialize records the type and size, sets up the base card and then scales the card's text to
 * draw the number small or large. The SetValue and ClearValue overrides keep the parsed integer in
 * step with the base card's value.
 */
using UnityEngine;

namespace NumericalStroop
{
    // A Numerical Stroop card: a whole number whose printed size (small or large) may agree with its value or not.
    public class NumericalStroopCard : Card
    {
        private const float smallStimulusScale = 0.6f;
        private const float largeStimulusScale = 1.4f;

        /// <summary>
        /// Hides the base card's Value with the parsed integer; code holding the card as a plain
        /// Card reaches the base member instead.
        /// </summary>
        public new int Value { get; private set; }
        public NumericalStroopTask.ProblemType ProblemType { get; private set; }
        public NumericalStroopTask.StimulusSize StimulusSize { get; private set; }

        public void Initialize(string value, NumericalStroopEngine.StimType stimType,
            NumericalStroopTask.ProblemType problemType, NumericalStroopTask.StimulusSize stimulusSize,
            CardSize cardSize, Sprite customCardImage)
        {
            ProblemType = problemType;
            StimulusSize = stimulusSize;
            BaseCardInitialize(value, false, cardSize, customCardImage);

            // Any size other than Small gets the large scale: a Small 7 is drawn at 0.6 of its
            // normal width and height, a Large 7 at 1.4, and z stays 1.
            var scale = stimulusSize == NumericalStroopTask.StimulusSize.Small ? smallStimulusScale : largeStimulusScale;
            text.transform.localScale = new Vector3(scale, scale, 1f);
        }

        protected override void SetValue(string i)
        {
            base.SetValue(i);
            // A string that is not a whole number, such as "3.5", makes int.Parse throw
            // FormatException.
            Value = int.Parse(i);
        }

        public override void ClearValue()
        {
            base.ClearValue();
            Value = 0;
        }
    }
}
