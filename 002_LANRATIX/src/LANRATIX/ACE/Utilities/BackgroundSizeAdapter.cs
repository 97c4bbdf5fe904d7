/*
 * Every frame, reads the parent UIPanel's aspect ratio. When it has changed, this widget is
 * re-anchored to span the panel along one axis. A portrait panel anchors the top and bottom and
 * keeps the aspect ratio based on height. A landscape panel anchors the left and right and keeps
 * it based on width. The other pair of anchors is cleared, the widget is recentred and marked as
 * changed.
 */
using UnityEngine;
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using LANRATIX.ACE.Core;

namespace LANRATIX.ACE.Utilities
{
    /// <summary>
    /// El objeto donde este componente estará unido tiene que estar anclado al UIPanel,
    /// ademas este componente hara el manejo correcto de como el tamaño de pantalla cambia, 
    /// ajustandose siempre al tamaño de pantalla
    /// </summary>

    public class BackgroundSizeAdapter : BaseComponent
    {
        #region Components
        private UIPanel _parentWidget;
        private UIWidget _widget;
        #endregion
    
        #region References
        private float _currentAspectRatio;
        private float _lastAspectRatioUpdated;
        #endregion
    
        protected override void Start()
        {
            base.Start();
            // Both are cached once in Start, so the object must already sit under a UIPanel and
            // carry a UIWidget.
            _parentWidget = GetComponentInParent<UIPanel>();
            _widget = GetComponent<UIWidget>();
        }
    
        protected override void Update()
        {
            base.Update();
            // The float cast avoids integer division. For example, 720x1280 gives 0.5625, the
            // portrait branch, and 1280x720 gives about 1.78, the landscape branch.
            _currentAspectRatio = (float)_parentWidget.width / _parentWidget.height;
            // The last ratio starts at 0, so the first frame always applies a layout. A ratio of
            // exactly 1 matches neither branch and keeps the previous anchoring.
            if (_currentAspectRatio < 1 && _lastAspectRatioUpdated != _currentAspectRatio)
            {
                _lastAspectRatioUpdated = _currentAspectRatio;
                _widget.keepAspectRatio = UIWidget.AspectRatioSource.BasedOnHeight;
                // NGUI's arguments are left, bottom, right and top, each as a relative position
                // and a pixel offset. This pins the bottom edge to the panel's bottom and the top
                // edge to the panel's top.
                _widget.SetAnchor(_parentWidget.gameObject, 0, 0, 0, 0, 0, 0, 1, 0);
                transform.localPosition = Vector3.zero;
                // With the side anchors cleared, the width follows the height through
                // keepAspectRatio.
                _widget.leftAnchor.target = null;
                _widget.rightAnchor.target = null;
                _widget.MarkAsChanged();
            }
            else if (_currentAspectRatio > 1 && _lastAspectRatioUpdated != _currentAspectRatio)
            {
                _lastAspectRatioUpdated = _currentAspectRatio;
                _widget.keepAspectRatio = UIWidget.AspectRatioSource.BasedOnWidth;
                // This pins the left edge to the panel's left and the right edge to the panel's
                // right. The top and bottom targets are then cleared so the height follows the
                // width.
                _widget.SetAnchor(_parentWidget.gameObject, 0, 0, 0, 0, 1, 0, 0, 0);
                transform.localPosition = Vector3.zero;
                _widget.bottomAnchor.target = null;
                _widget.topAnchor.target = null;
                _widget.MarkAsChanged();
            }
        }
    }
}
