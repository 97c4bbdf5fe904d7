/*
 * Mirrors the horizontal anchors of the listed widgets for left-handed use; right-handed layouts
 * are left as they are.
 */
using System;
using JetBrains.Annotations;
using LANRATIX.ACE.Core;
using UnityEngine;
using Object = UnityEngine.Object;

namespace LANRATIX.ACE.Games {
  public class HandednessHelper : BaseComponent, IHandednessSetter {
    [SerializeField]
    private UIWidget[] _handednessSensitiveWidgets;

    public void SetHandedness(bool left) {
      if (!left) {
        return;
      }

      foreach (var widget in _handednessSensitiveWidgets) {
        // Copies are taken because Set changes the anchors in place, and both sides need the old
        // values.
        var rightAnchor = CloneAnchor(widget.rightAnchor);
        var leftAnchor = CloneAnchor(widget.leftAnchor);

        if (!Mathf.Approximately(rightAnchor.relative, 0.5f) && !Mathf.Approximately(leftAnchor.relative, 0.5f)) {
          // Both edges on the same side: for example, relative 1 with absolute -200 on the left
          // and -20 on the right becomes relative 0 with 20 on the left and 200 on the right.
          if (Mathf.Approximately(rightAnchor.relative, leftAnchor.relative)) {
            Debug.LogFormat("{0}, is ==, rightAnchor: rel: {1}, abs: {2} ", widget.gameObject.name, 1f - leftAnchor.relative, -leftAnchor.absolute);
            widget.rightAnchor.Set(1f - leftAnchor.relative, -leftAnchor.absolute);
            widget.leftAnchor.Set(1f - rightAnchor.relative, -rightAnchor.absolute);
          }else if(Mathf.Approximately(rightAnchor.relative, 1) && Mathf.Approximately(leftAnchor.relative, 0)) {
            widget.rightAnchor.Set(rightAnchor.relative,-leftAnchor.absolute);
            widget.leftAnchor.Set(leftAnchor.relative,-rightAnchor.absolute);
          }
          else {
            throw new NotImplementedException();
          }
        }
        else {
          throw new NotImplementedException();
        }
      }
    }

    [Pure]
    private static UIRect.AnchorPoint CloneAnchor(UIRect.AnchorPoint anchor) {
      return new UIRect.AnchorPoint {
        target = anchor.target,
        relative = anchor.relative,
        absolute = anchor.absolute,
        rect = anchor.rect,
        targetCam = anchor.targetCam
      };
    }
  }
}
