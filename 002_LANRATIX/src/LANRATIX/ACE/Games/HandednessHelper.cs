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
        var right = CloneAnchor(widget.rightAnchor);
        var leftt = CloneAnchor(widget.leftAnchor);

        if (!Mathf.Approximately(right.relative, 0.5f) && !Mathf.Approximately(leftt.relative, 0.5f)) {
          if (Mathf.Approximately(right.relative, leftt.relative)) {
            Debug.LogFormat("{0}, is ==, rightAnchor: rel: {1}, abs: {2} ", widget.gameObject.name, 1f - leftt.relative, -leftt.absolute);
            widget.rightAnchor.Set(1f - leftt.relative, -leftt.absolute);
            widget.leftAnchor.Set(1f - right.relative, -right.absolute);
          }else if(Mathf.Approximately(right.relative, 1) && Mathf.Approximately(leftt.relative, 0)) {
            widget.rightAnchor.Set(right.relative,-leftt.absolute);
            widget.leftAnchor.Set(leftt.relative,-right.absolute);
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
