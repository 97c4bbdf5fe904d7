/*
 * Stretches a widget across its UIRoot, either horizontally only or on all four sides, inset by
 * _padding. If the object has a parent in Awake, the anchors are applied at once. An object
 * without a parent in Awake is anchored in Start instead, and the root is looked up again then.
 * The component also runs in edit mode and from a context menu.
 */
using System;
using JetBrains.Annotations;
using LANRATIX.ACE.Core;
using UnityEngine;

namespace LANRATIX.ACE.UI
{
    [RequireComponent(typeof(UIRect))]
    [ExecuteInEditMode]
    public class NGUIFullscreen : BaseComponent
    {
        [UsedImplicitly]
        public enum Type
        {
            Horizontal,
            Full,
        }

        /// <summary>
        /// Horizontal sets the left and right anchors; Full also sets the top and bottom anchors.
        /// </summary>
        [SerializeField] Type _type;
        [SerializeField] private int _padding;
        
        private UIRect _widget;
        private UIRoot _uiRoot;
        /// <summary>
        /// Set when Awake ran without a parent, which defers the anchoring to Start.
        /// </summary>
        private bool _isInstantiated;

        protected override void Awake()
        {
            base.Awake();
            _widget = GetComponent<UIRect>();

            if (transform.parent != null)
            {
                _uiRoot = GetComponentInParent<UIRoot>();
                Execute();
            }
            else
            {
                _isInstantiated = true;
            }
        }

        protected override void Start()
        {
            base.Start();
            if (_isInstantiated)
            {
                _uiRoot = GetComponentInParent<UIRoot>();
                Execute();
            }
        }

        protected override void Update()
        {
            base.Update();
        }

        [ContextMenu("Execute")]
        void Execute()
        {
            switch (_type)
            {
                case Type.Horizontal:
                    SetHorizontalAnchors();
                    // Applies the changed anchor fields and targets to the widget.
                    _widget.ResetAndUpdateAnchors();
                    break;
                case Type.Full:
                    SetHorizontalAnchors();
                    SetVerticalAnchors();
                    _widget.ResetAndUpdateAnchors();
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        void SetHorizontalAnchors()
        {
            // With padding 20, the left edge sits 20 units inside the root's left side (relative
            // 0, +20). The right edge sits 20 units inside its right side (relative 1, -20).
            _widget.leftAnchor.absolute = _padding;
            _widget.leftAnchor.relative = 0;
            _widget.leftAnchor.target = _uiRoot.transform;

            _widget.rightAnchor.absolute = -_padding;
            _widget.rightAnchor.relative = 1;
            _widget.rightAnchor.target = _uiRoot.transform;
        }

        void SetVerticalAnchors()
        {
            // Top uses relative 1 with -padding and bottom uses relative 0 with +padding, so both
            // insets point inward.
            _widget.topAnchor.absolute = -_padding;
            _widget.topAnchor.relative = 1;
            _widget.topAnchor.target = _uiRoot.transform;

            _widget.bottomAnchor.absolute = _padding;
            _widget.bottomAnchor.relative = 0;
            _widget.bottomAnchor.target = _uiRoot.transform;
        }
    }
}
