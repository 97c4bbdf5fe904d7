/*
 * Plays a floating score label once: in Start it fades and moves toward a point near the top of
 * the UI, then destroys its own GameObject when the move ends. Both tweens are disabled in Awake
 * so they stay still until Start sets the target.
 */
using LANRATIX.ACE.Core;
using UnityEngine;

namespace LANRATIX.ACE.Games.Common
{
  [RequireComponent(typeof(TweenPosition))]
  [RequireComponent(typeof(TweenAlpha))]
  public class NewScoreFeedbackComp : BaseComponent
  {
    private TweenPosition _tweenPosition;
    private TweenAlpha _tweenAlpha;
    private UIRoot _uiRoot;

    #region Component lyfe cycle

    protected override void Awake()
    {
      base.Awake();
      _tweenPosition = GetComponent<TweenPosition>();
      _tweenAlpha = GetComponent<TweenAlpha>();

      _tweenPosition.enabled = false;
      _tweenAlpha.enabled = false;
    }

    protected override void Start()
    {
      base.Start();
      _uiRoot = transform.root.GetComponentInChildren<UIRoot>();
      // The target y is half the UI root's active height minus 68. For example, an active height
      // of 720 gives 292.
      _tweenPosition.to = new Vector3(0, 0.5f * _uiRoot.activeHeight - 68f);
      _tweenAlpha.PlayForward();
      // PlayForward followed by ResetToBeginning restarts each tween from its start values.
      _tweenAlpha.ResetToBeginning();
      _tweenPosition.PlayForward();
      _tweenPosition.ResetToBeginning();
      _tweenPosition.AddOnFinished(delegate { Destroy(gameObject); });
    }

    #endregion
  }
}
