/*
 * Styles an instruction label: Execute resets the scale, can anchor the label to its parent's
 * rect, and sets the font size, left alignment, shrink overflow with ellipsis, spacing, white
 * colour and a centred pivot.
 */
using UnityEngine;
using UnityEngine.UI;

namespace LANRATIX.ACE.Styles
{
    [ExecuteInEditMode]
    [RequireComponent(typeof(UILabel))]
    public class StyleInstructionSequence : StyleBase
    {
        [SerializeField]
        protected bool SetAnchors = true;

        protected override void Awake()
        {
            base.Awake();
        }
        
        [ContextMenu("Execute")]
        public override void Execute()
        {
            transform.localScale = Vector3.one;

            if (SetAnchors)
            {
                var Widget = GetComponent<UIRect>();
                var parentPanel = transform.parent.GetComponent<UIRect>();
                // Edge offsets are left 98, bottom 10, right -110 and top -18, which insets the
                // label inside the parent's rect. The parent must carry a UIRect.
                Widget.SetAnchor(parentPanel.gameObject, 98, 10, -110, -18);
                Widget.updateAnchors = UIRect.AnchorUpdate.OnUpdate;
            }
            var lbl = GetComponent<UILabel>();
            lbl.fontSize = 25;
            lbl.alignment = NGUIText.Alignment.Left;
            lbl.overflowMethod = UILabel.Overflow.ShrinkContent;
            lbl.overflowEllipsis = true;
            lbl.applyGradient = false;
            lbl.spacingY = 18;
            lbl.color = Color.white;
            lbl.pivot = UIWidget.Pivot.Center;
        }
    }
}
