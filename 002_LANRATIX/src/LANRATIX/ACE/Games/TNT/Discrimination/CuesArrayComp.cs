/*
 * Lays out a row of square cue sprites along one direction of its widget and fades the row in or
 * out. Setup must supply the atlas and spacing factor before the first DrawCues, because each
 * sprite takes the atlas when it is created. DrawCues works out how many cues fit, grows a pool of
 * child sprites when needed, then names, sizes and places the first ones. ClearCues hides every
 * pooled sprite and resets the alpha tween. UpdateCueScale redraws the last sprite names after a
 * short delay, once the widget may have changed size.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using LANRATIX.ACE.Core;
using UnityEngine;

namespace LANRATIX.ACE.Games.TNT.Discrimination
{
    [ExecuteInEditMode]
    [RequireComponent(typeof(UIWidget))]
    [RequireComponent(typeof(TweenAlpha))]
    public class CuesArrayComp : BaseComponent
    {
        /// <summary>
        /// Sets the axis the cues run along and its sign: Right and Up place cues at positive local
        /// x or y, Left and Down at negative x or y.
        /// </summary>
        private enum Direction
        {
            Right,
            Down,
            Left,
            Up
        }
        
        private UIWidget _widget;
        private TweenAlpha _tweenAlpha;
        /// <summary>
        /// Pool of cue GameObjects created under this object. It only grows, and DrawCues leaves
        /// any entries beyond the current amount as they were.
        /// </summary>
        private ArrayList _spritesCache;
        private UIAtlas _atlasForCues;
        private Vector2 _cueMarginFactor;
        [SerializeField] private Direction _direction;
        
        // Cache
        private string[] _currentSprites;

        protected override void Awake()
        {
            base.Awake();
            _widget = GetComponent<UIWidget>();
            _tweenAlpha = GetComponent<TweenAlpha>();
            _spritesCache = new ArrayList(15);
            ClearCues();
        }
        
        protected override void Start()
        {
            base.Start();
        }

        protected override void OnDisable()
        {
            base.OnDisable();
        }

        public void Setup(UIAtlas atlasForCues, Vector2 cueMarginFactor)
        {
            _atlasForCues = atlasForCues;
            _cueMarginFactor = cueMarginFactor;
        }
        
        public void DrawCues(string[] spritesNames, bool resetAlpha = true)
        {
            _currentSprites = spritesNames;
            
            var containerLength = 0f;
            float factor;
            float spriteLength;
            switch (_direction)
            {
                case Direction.Right:
                case Direction.Left:
                    containerLength = _widget.width;
                    factor = _cueMarginFactor.x;
                    spriteLength = _widget.height;
                    break;
                case Direction.Down:
                case Direction.Up:
                    containerLength = _widget.height;
                    factor = _cueMarginFactor.y;
                    spriteLength = _widget.width;
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
            
            // Each cue takes a slot of spriteLength × factor along the axis. Example: width 500,
            // height 50 and factor 0.8 give slots of 40, amount floor(500/40) = 12 and dif 500 −
            // 480 = 20.
            var amount = (int) Math.Floor(containerLength / (spriteLength * factor));
            var dif = containerLength - amount * spriteLength * factor;

            if (_spritesCache.Count < amount)
            {
                FillSpritesCache(_spritesCache, amount);
            }

            for (var i = 0; i < amount; i++)
            {
                var spriteObject = (GameObject) _spritesCache[i];
                spriteObject.SetActive(true);
                // Names cycle by index, so with two names the even slots show the first name and
                // the odd slots the second. An empty array throws DivideByZeroException once
                // amount is positive.
                spriteObject.GetComponent<UISprite>().spriteName = spritesNames[i % spritesNames.Length];

                var spriteWidget = spriteObject.GetComponent<UIWidget>();
                spriteWidget.width =  (int) (spriteLength);
                spriteWidget.height = (int) (spriteLength);
                    
                // Slot centre plus half the leftover, which centres the row. With the numbers
                // above, cue 0 sits at 20 + 10 = 30 and cue 1 at 70.
                var segmentMiddle = spriteLength * factor / 2f + i * (spriteLength * factor) + dif / 2f;
                var localPosition = spriteObject.transform.localPosition;
                switch (_direction)
                {
                    case Direction.Right:
                        localPosition.x = segmentMiddle;
                        break;
                    case Direction.Down:
                        localPosition.y = -segmentMiddle;
                        break;
                    case Direction.Left:
                        localPosition.x = -segmentMiddle;
                        break;
                    case Direction.Up:
                        localPosition.y = segmentMiddle;
                        break;
                    default:
                        throw new ArgumentOutOfRangeException();
                }

                spriteObject.transform.localPosition = localPosition;
            }

            if (resetAlpha)
            {
                _tweenAlpha.enabled = true;
                // Enabling the tween, playing it forward and then resetting it restarts the alpha
                // tween from its beginning on every draw.
                _tweenAlpha.PlayForward();
                _tweenAlpha.ResetToBeginning();
            }
        }

        private void FillSpritesCache(IList spritesCache, int amount)
        {
            var missing = amount - spritesCache.Count;
            for (var i = 0; i < missing; i++)
            {
                var newObject = CreateCueSprite();
                spritesCache.Add(newObject);
            }
        }

        private GameObject CreateCueSprite()
        {
            var newSprite = NGUITools.AddChild<UISprite>(gameObject);
            newSprite.atlas = _atlasForCues;
            // One above the container's depth so the cues draw over it. Sprites start inactive
            // until DrawCues activates them.
            newSprite.depth = _widget.depth + 1;
            newSprite.transform.parent = transform;
            newSprite.gameObject.SetActive(false);
            return newSprite.gameObject;
        }

        public void ClearCues(bool resetAlpha = true)
        {
            foreach (GameObject spriteObject in _spritesCache)
            {
                spriteObject.SetActive(false);
            }

            if (resetAlpha)
            {
                _tweenAlpha.ResetToBeginning();
                _tweenAlpha.enabled = false;
                // Alpha zero with the tween disabled keeps the array invisible until a DrawCues
                // call with resetAlpha restarts the tween.
                _widget.alpha = 0f;
            }
        }

        private readonly float _delay = 0.15f;

        [ContextMenu("UpdateCues")]
        public void UpdateCueScale()
        {
            StartCoroutine(UpdateCueScaleCoroutine());
        }

        /// <summary>
        /// Waits _delay seconds, clears, then redraws with _currentSprites. A DrawCues call must
        /// have set that array first.
        /// </summary>
        private IEnumerator UpdateCueScaleCoroutine()
        {
            yield return new WaitForSeconds(_delay);
            ClearCues();
            DrawCues(_currentSprites);
            DebugX.LogWarning("Update Cues on TNT", null);
        }
    }
}
