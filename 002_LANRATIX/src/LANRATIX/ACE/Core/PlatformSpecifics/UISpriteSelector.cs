/*
 * Adapts a button's visuals to the platform at Start. On handheld devices it shows the touch
 * sprite in the touch colour. Otherwise it shows the desktop sprite and sets the ring and
 * background sprites to "none". In both cases it sets label visibility and can point the
 * BasicButton's tween target at the visible sprite. OnPress then tints that same sprite between
 * the pressed colour, read once from the ring's UIButton, and the default colour.
 */
using LANRATIX.ACE.Core.PlatformSpecifics;
using LANRATIX.ACE.UI;
using UnityEngine;

namespace LANRATIX.ACE.Core.PlatformSpecifics {
	public class UISpriteSelector : BaseComponent {
		[Header("Components")] [SerializeField] private UISprite _desktopSprite;
		[SerializeField] private UISprite _onTouchSprite;
		[SerializeField] private UISprite _backgroundSprite;
		[SerializeField] private UISprite _ringSprite;
		[SerializeField] private GameObject _labelGameObject;
		
		[Header("Options")] 
		[SerializeField] private bool _keepLabelOnTouch = true;
		[SerializeField] private bool _keepLabelNoTouch;
		[SerializeField] private bool _setStateSprites = true;
		[SerializeField] private bool _setTweenTarget = true;

		
		[Header("Colors")] 
		[SerializeField] private Color _desktopDefaultColor = Color.white;
		[SerializeField] private Color _touchDefaultColor = new Color(0.0117f, 1f, 0.6941f, 1f);

		private Color _pressedColor;

		private GameObject _tweenTarget;

		
		protected override void Start() {
			// The ring must carry a UIButton; its pressed colour is reused on both platforms in
			// OnPress.
			_pressedColor = _ringSprite.GetComponent<UIButton>().pressed;
			base.Start();
			SetSprites();
		}

		public void SetSprites() {
			var basicButton = GetComponent<BasicButton>();
			
			if (PlatformInfo.IsHandHeld) {
				basicButton.hover = _touchDefaultColor;
				
				if (_desktopSprite) {
					_desktopSprite.gameObject.SetActive(false);
				}

				if (_onTouchSprite) {
					_onTouchSprite.color = _touchDefaultColor;
					_onTouchSprite.gameObject.SetActive(true);
					_tweenTarget = _onTouchSprite.gameObject;
					
					// Gives the ring button the touch sprite for both its normal and pressed
					// states, so pressing does not swap the artwork.
					if (_setStateSprites) {
						_ringSprite.GetComponent<UIButton>().pressedSprite = _onTouchSprite.spriteName;
						_ringSprite.GetComponent<UIButton>().normalSprite = _onTouchSprite.spriteName;
					}
				}
				
				if (_labelGameObject) {
					_labelGameObject.SetActive(_keepLabelOnTouch);
				}
				
			}
			else {
				basicButton.hover = _desktopDefaultColor;
				
				if (_desktopSprite) {
					_desktopSprite.color = _desktopDefaultColor;
					_desktopSprite.gameObject.SetActive(true);
					_tweenTarget = _desktopSprite.gameObject;
					if (_setStateSprites) {
						_ringSprite.GetComponent<UIButton>().pressedSprite = _desktopSprite.spriteName;
						_ringSprite.GetComponent<UIButton>().normalSprite = _desktopSprite.spriteName;
						_ringSprite.GetComponent<UIButton>().defaultColor = Color.white;
					}
				}
				
				if (_onTouchSprite) {
					_onTouchSprite.gameObject.SetActive(false);
				}

				if (_backgroundSprite) {
					_backgroundSprite.spriteName = "none";
				}

				_ringSprite.spriteName = "none";
				GetComponent<BasicButton>().disabledColor = Color.white;
				if (_labelGameObject) {
					_labelGameObject.SetActive(_keepLabelNoTouch);
				}
			}
			
			// If the platform's sprite is not assigned, _tweenTarget is still null and the
			// button's tween target is set to null.
			if (_setTweenTarget) {
				basicButton.tweenTarget = _tweenTarget;
			}
		}

		/// <summary>
		/// Expects the sprite for the current platform to be assigned; it is not null-checked here.
		/// </summary>
		public void OnPress(bool pressed) {
			if (PlatformInfo.IsHandHeld) {
				
				_onTouchSprite.color = pressed ? _pressedColor : _touchDefaultColor;
				return;
			}

			_desktopSprite.color = pressed ? _pressedColor : _desktopDefaultColor;
		}
	}
}
