/*
 * Games-map variant of the instruction style: after the base styling it re-anchors the label, 10
 * in from the left, to the object its top anchor targets, which base.Execute set when SetAnchors
 * is on. It then shrinks the content and sets the line spacing to 20.
 */
using UnityEngine;
using UnityEngine.UI;

namespace LANRATIX.ACE.Styles
{
    [ExecuteInEditMode]
    [RequireComponent(typeof(UILabel))]
    public class StyleGamesMapInstructionSequence : StyleInstructionSequence
    {
        [ContextMenu("Execute")]
        public override void Execute()
        {
            base.Execute();

            if (SetAnchors)
            {
                var Widget = GetComponent<UIRect>();
                Widget.SetAnchor(Widget.topAnchor.target.gameObject, 10, 0, 0, 0);
            }
            var lbl = GetComponent<UILabel>();
            lbl.overflowMethod = UILabel.Overflow.ShrinkContent;
            lbl.spacingY = 20;
        }
    }
}
