/*
 * Each frame, sets this label's font size from another label's sizes.
 */
using LANRATIX.ACE.Core;
using UnityEngine;

namespace LANRATIX.ACE
{
    public class UICopyTextSize : BaseComponent
    {
        [SerializeField]
        private UILabel _labelToCopy;

        private UILabel _thisLabel;

        protected override void Start()
        {
            base.Start();

            this._thisLabel = GetComponent<UILabel>();
        }

        protected override void Update()
        {
            base.Update();

            // Scales the source's fontSize by finalFontSize / 32: a source fontSize of 64 with a
            // finalFontSize of 20 gives 40.
            this._thisLabel.fontSize = (int)(this._labelToCopy.fontSize / 32f * this._labelToCopy.finalFontSize);
        }
    }
}
