/*
 * Passes a shared atlas and spacing factor to every child cue array and draws the same randomly
 * chosen cue on all of them. Awake collects every CuesArrayComp below this object, inactive ones
 * included, and calls Setup on each. Start launches a coroutine that waits until the upper
 * container holds a sprite. It then uses that sprite's height as the thickness of the left and
 * right containers and asks each lateral array to redraw. DrawCuesArray picks a sprite name from
 * the pool for the trial type and returns it after drawing.
 */
using System;
using System.Collections;
using LANRATIX.ACE.Core;
using UnityEngine;

namespace LANRATIX.ACE.Games.TNT.Discrimination
{
    [ExecuteInEditMode]
    public class CuesContainer : BaseComponent
    {
        [SerializeField] private UIAtlas _atlasForCues;
        /// <summary>
        /// x spaces horizontal arrays and y spaces vertical ones. Cue centres sit the cue side
        /// times the factor apart, so a 50-unit cue with 0.8 has centres 40 units apart.
        /// </summary>
        [SerializeField] private Vector2 _cueMarginFactor = new Vector2(.8f, .7f);

        [Header("Target sprites")] [SerializeField]
        private string[] _targetSprites = {"circleGreen"};

        [SerializeField] private string[] _HCLSprites = {"pentagonGreen", "squareGreen", "triangleGreen"};

        [SerializeField]
        private string[] _LCLSprites =
            {"pentagonRed", "pentagonWhite", "pentagonYellow", "squareRed", "squareYellow", "triangleRed", "triangleYellow"};

        private CuesArrayComp[] _cuesArrayComps;

        [SerializeField] private UIWidget _upperContainer;
        [SerializeField] private UIWidget _leftContainer;
        [SerializeField] private UIWidget _rightContainer;

        protected override void Awake()
        {
            base.Awake();
            _cuesArrayComps = GetComponentsInChildren<CuesArrayComp>(true);
            foreach (var component in _cuesArrayComps)
            {
                component.Setup(_atlasForCues, _cueMarginFactor );
            }
        }
        
        protected override void Start()
        {
            base.Start();
            UpdateLateralContainerSize();
        }
        
        protected override void OnEnable()
        {
            base.OnEnable();
        }
        
        protected override void OnDisable()
        {
        }
        
        private void UpdateLateralContainerSize()
        {
            StartCoroutine(FixLateralCuesSizeContainer());
        }
        
        private IEnumerator FixLateralCuesSizeContainer()
        {
            UISprite sprite;
            do
            {
                sprite = _upperContainer.GetComponentInChildren<UISprite>();
                // Polls at each end of frame until a UISprite exists under the upper container,
                // and yields at least once even if one is already there.
                yield return new WaitForEndOfFrame();
            } while (sprite == null);
            
            //width of the horizontal cue container
            var width = sprite.height;
            UpdateLateralCueSize(width, _leftContainer, true);
            UpdateLateralCueSize(width, _rightContainer, false);    
        }
        
        /// <summary>
        /// The left container (grownToRight) gets its right anchor offset set to +width and the
        /// right container its left anchor offset set to −width. The same rule is applied to the
        /// container's own widgets, to its children and to the container itself.
        /// </summary>
        private void UpdateLateralCueSize(int width, UIWidget container, bool grownToRight)
        {
            //update the size of the width for all widgets that compose the the lateral container
            var widgets = container.GetComponents<UIWidget>();
            foreach (var componentWidget in widgets)
            {
                if (grownToRight)
                {
                    componentWidget.rightAnchor.absolute = width;
                }
                else
                {
                    componentWidget.leftAnchor.absolute = -width;
                }
            }
            
            //update the size of the child container of the lateral container
            var widgetsInChild = container.GetComponentsInChildren<UIWidget>();
            // GetComponentsInChildren also returns widgets on the container itself, and by default
            // it skips inactive children.
            foreach (var componentWidget in widgetsInChild)
            {
                if (grownToRight)
                {
                    componentWidget.rightAnchor.absolute = width;
                }
                else
                {
                    componentWidget.leftAnchor.absolute = -width;
                }
            }
            
            // Needs a CuesArrayComp on the container. Its redraw waits a short delay, so the
            // container anchor set below is already set when the redraw runs.
            container.GetComponent<CuesArrayComp>().UpdateCueScale();
            
            //update the size of the lateral container
            if (grownToRight)
            {
                container.rightAnchor.absolute = width;
            }
            else
            {
                container.leftAnchor.absolute = -width;
            }
        }

        public string DrawCuesArray(TestType cueType, INumberGenerator randomGenerator)
        {
            var spriteName = ""; // sprite name never be empty
            // The index comes from randomGenerator.Range(0, Length). The chosen name is returned
            // so the caller knows which cue was shown.
            switch (cueType)
            {
                case TestType.Target:
                    spriteName = _targetSprites[randomGenerator.Range(0, _targetSprites.Length)];
                    break;
                case TestType.HCL:
                    spriteName = _HCLSprites[randomGenerator.Range(0, _HCLSprites.Length)];
                    break;
                case TestType.LCL:
                    spriteName = _LCLSprites[randomGenerator.Range(0, _LCLSprites.Length)];
                    break;
                default:
                    throw new ArgumentOutOfRangeException("cueType", cueType, null);
            }

            DrawCuesArray(spriteName);
            
            return spriteName;
        }

        public void DrawCuesArray(string spriteName)
        {
            // Pairs the name with its "-alt" variant, which DrawCues alternates by slot, for
            // example circleGreen, circleGreen-alt, circleGreen.
            var spritesNames = new[] {spriteName, $"{spriteName}-alt"};
            Array.ForEach(_cuesArrayComps, comp => comp.DrawCues(spritesNames));
        }

        public void ClearCues(bool forced)
        {
            // Clears each array with resetAlpha left true, so all cues hide and every array's
            // alpha drops to zero.
            Array.ForEach(_cuesArrayComps, comp => comp.ClearCues());
        }
    }
}
