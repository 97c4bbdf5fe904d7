/*
 * Styles an NGUI game button. Execute resets the scale, can anchor the widget as a square in a
 * bottom corner of the UI root or the tutorial background, can size the box collider, and fixes
 * the sprite settings. Side picks left or right, and the hand-based sides read the current user's
 * handedness only while playing. With Side set to Other, anchors and collider keep their values,
 * and only the anchor update mode and sprite settings change. Execute runs on Awake through
 * StyleBase and from the context menu, also in edit mode.
 */
using System;
using LANRATIX.ACE.Users;
using UnityEngine;

namespace LANRATIX.ACE.Styles
{
    [ExecuteInEditMode]
    public class StyleGameButton : StyleBase
    {
        public enum ButtonSide
        {
            Left,
            Right,
            SideOfDominantHand,
            SideOfNonDominantHand,
            Other
        }

        [SerializeField]
        protected bool SetAnchors = true;

        [SerializeField]
        protected bool SetColliderSize = true;

        [SerializeField]
        protected ButtonSide Side = ButtonSide.Other;

        [SerializeField]
        protected bool isTutorial;

        [ContextMenu("Execute")]
        public override void Execute()
        {
            transform.localScale = Vector3.one;

            if (SetAnchors)
            {
                var Widget = GetComponent<UIRect>();
                // Both parents are looked up before the choice is made, so the tutorial Background
                // path must exist under the root even when isTutorial is false.
                var tutorialGameObj = transform.root.Find("UI Root/Tutorial/Background").gameObject;
                var aceGameObj = GetComponentInParent<UIRoot>().gameObject;
                var parentObject = isTutorial ? tutorialGameObj : aceGameObj;
                if (Side != ButtonSide.Other)
                {
                    bool left;
                    switch (Side)
                    {
                        case ButtonSide.Left:
                            left = true;
                            break;
                        case ButtonSide.Right:
                            left = false;
                            break;
                        // Outside play mode the dominant-hand side resolves to right and the
                        // non-dominant side to left, so edit-mode previews assume a right-handed
                        // user and never read Context.
                        case ButtonSide.SideOfDominantHand:
                            left = Application.isPlaying && IsUserLeftHanded();
                            break;
                        case ButtonSide.SideOfNonDominantHand:
                            left = !Application.isPlaying || !IsUserLeftHanded();
                            break;
                        default:
                            throw new ArgumentOutOfRangeException("Side", Side.ToString());
                    }

                    // Left: the left and bottom edges sit 30 in from the parent's left and bottom,
                    // and the right and top edges sit at 170, giving a 140x140 square. Right
                    // mirrors this from the parent's right edge, at -170 and -30.
                    if (left)
                    {
                        if (isTutorial)
                        {
                            Widget.SetAnchor(parentObject, 0, 30, 0, 30, 0, 170, 0, 170);
                        }
                        else
                        {
                            Widget.SetAnchor(parentObject, 0, 30, 0, 30, 0, 170, 0, 170);
                        }
                    }
                    else
                    {
                        if (isTutorial)
                        {
                            Widget.SetAnchor(parentObject, 1, -170, 0, 30, 1, -30, 0, 170);
                        }
                        else
                        {
                            Widget.SetAnchor(parentObject, 1, -170, 0, 30, 1, -30, 0, 170);
                        }
                    }
                }
                // OnUpdate makes NGUI recompute the anchors every frame, so the button follows
                // changes in the parent's size.
                Widget.updateAnchors = UIRect.AnchorUpdate.OnUpdate;
            }            

            if (SetColliderSize)
            {
                var collider = GetComponent<BoxCollider>();
                // The side is resolved again by the same rules as for the anchors, so collider and
                // anchors always agree.
                if (Side != ButtonSide.Other)
                {
                    bool left;
                    switch (Side)
                    {
                        case ButtonSide.Left:
                            left = true;
                            break;
                        case ButtonSide.Right:
                            left = false;
                            break;
                        case ButtonSide.SideOfDominantHand:
                            left = Application.isPlaying && IsUserLeftHanded();
                            break;
                        case ButtonSide.SideOfNonDominantHand:
                            left = !Application.isPlaying || !IsUserLeftHanded();
                            break;
                        default:
                            throw new ArgumentOutOfRangeException("Side", Side.ToString());
                    }

                    if (left)
                    {
                        // The 212-unit collider is larger than the 140-unit anchored square and
                        // sits 6 units higher. Its x offset is +6 on the left and -6 on the right,
                        // which moves it toward the screen centre.
                        collider.center = new Vector3(6, 6, 0);
                        collider.size = new Vector3(212, 212, 0);
                    }
                    else
                    {
                        collider.center = new Vector3(-6, 6, 0);
                        collider.size = new Vector3(212, 212, 0);
                    }
                }
            }

            var sprite = GetComponent<UISprite>();
            sprite.applyGradient = false;
            sprite.pivot = UIWidget.Pivot.Center;
            // Turning this off keeps NGUI from resizing the collider to the widget and overwriting
            // the size set above.
            sprite.autoResizeBoxCollider = false;
        }

        /// <summary>
        /// Reads handedness from Context's current user. With no user it logs a warning and returns
        /// false, which means right-handed.
        /// </summary>
        private static bool IsUserLeftHanded()
        {
            var user = Context.Get().CurrentUser;
            if (user != null)
                return user.IsLeftHanded;

            DebugX.LogWarning("User not set to calculate button side");
            return false;
        }
    }
}
