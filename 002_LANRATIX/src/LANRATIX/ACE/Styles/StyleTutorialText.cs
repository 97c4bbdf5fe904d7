/*
 * Styles tutorial text: Execute resets the scale, can anchor the label to the Background child of
 * the scene's GameTutorial, and sets up a centred, top-pivoted white label whose height grows with
 * its text.
 */
using LANRATIX.ACE.Games.Common;
using UnityEngine;

namespace LANRATIX.ACE.Styles
{
    [ExecuteInEditMode]
    [RequireComponent(typeof(UILabel))]
    public class StyleTutorialText : StyleBase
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
                // Passing true lets an inactive GameTutorial be found too.
                var parentObject = transform.root.GetComponentInChildren<GameTutorial>(true).transform.Find("Background").gameObject;
                // The label spans 354 units on each side of the background's centre, and its top
                // sits at 0.9106528 of the background's height. The bottom target is then cleared
                // so ResizeHeight can set the height freely.
                Widget.SetAnchor(parentObject, 0.5f, -354, 0f, 0, 0.5f, 354, 0.9106528f, 0);
                Widget.bottomAnchor.target = null;
                Widget.updateAnchors = UIRect.AnchorUpdate.OnUpdate;
            }
            var lbl = GetComponent<UILabel>();
            lbl.fontSize = 29;
            lbl.alignment = NGUIText.Alignment.Center;
            lbl.overflowMethod = UILabel.Overflow.ResizeHeight;
            lbl.overflowEllipsis = true;
            lbl.applyGradient = false;
            lbl.spacingY = 19;
            lbl.color = Color.white;
            lbl.pivot = UIWidget.Pivot.Top;
        }
    }
}
