/*
 * Draws a progress bar by stretching its sprite's right anchor across the parent container sprite.
 * The bar eases toward Progress, which is clamped to 0..1 with NaN read as 0.
 */
using LANRATIX.ACE.Core;
using UnityEngine;

namespace LANRATIX.ACE.Games {
  [RequireComponent(typeof(UISprite))]
  public class ProgressIndicator : BaseComponent, IProgressDisplay {
    [SerializeField]
    private float _speedPower = 0.3f;

    [SerializeField]
    private int _lateralPadding;

    private float _progress;

    private UISprite _sprite;
    private UISprite _container;
    private float _fillAmount;

    public float Progress {
      get { return _progress; }
      set { _progress = float.IsNaN(value) ? 0 : Mathf.Clamp01(value); }
    }

    protected override void Awake() {
      base.Awake();

      _sprite = GetComponent<UISprite>();
      _container = transform.parent.GetComponent<UISprite>();
    }

    protected override void Update() {
      base.Update();

      // By default the bar moves 30% of the remaining gap per frame: from 0 toward 1 it reads 0.3,
      // 0.51, 0.657.
      _fillAmount = _fillAmount*(1 - _speedPower) + Progress*_speedPower;
      _sprite.rightAnchor.absolute = (int) (_fillAmount*_container.width) + _lateralPadding;
    }

    public void SetActive(bool isActive) {
      _container.gameObject.SetActive(isActive);
    }
  }
}
