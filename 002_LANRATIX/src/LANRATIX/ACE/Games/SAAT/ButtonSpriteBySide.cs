/*
 * Shows the sprite and key that match the current user's handedness on a button. When enabled, it
 * picks the left or right sprite name at once. On non-handheld platforms it points the
 * BasicButton's tween target at that sprite, and does so again 0.1 seconds later. A coroutine
 * waits for a UIKeyBinding, then sets the sprite again, binds F or J when _setKeys is on, and
 * sends SetSprites to the object.
 */
using System.Collections;
using LANRATIX.ACE.Core;
using LANRATIX.ACE.Core.PlatformSpecifics;
using LANRATIX.ACE.UI;
using LANRATIX.ACE.Users;
using UnityEngine;

namespace LANRATIX.ACE.Games.SAAT
{
	public class ButtonSpriteBySide : BaseComponent
	{
		[SerializeField] UISprite _nonTouchSprite;
		[SerializeField] string _leftSpriteName;
		[SerializeField] string _rightSpriteName;
		[SerializeField] UIKeyBinding _uiKeyBinding;

		[SerializeField] bool _setKeys = true;

		protected override void OnEnable()
		{
			// StartCoroutine runs this up to its first yield right away, so if a UIKeyBinding is
			// already attached, the key, the sprite and the SetSprites message all happen before
			// the lines below.
			StartCoroutine(SetUiKeyBindingCoroutine());

			User user = Context.Get().CurrentUser;

			if(user!=null)
			{
				_nonTouchSprite.spriteName = user.IsLeftHanded ? _leftSpriteName : _rightSpriteName;
			}

			if(!PlatformInfo.IsHandHeld)
			{
				GetComponent<BasicButton>().tweenTarget = _nonTouchSprite.gameObject;
			}

			StartCoroutine(SetTweenTargetCoroutine(.1f));
		}

		IEnumerator SetTweenTargetCoroutine(float time)
		{
			yield return new WaitForSeconds(time);

			if(!PlatformInfo.IsHandHeld)
			{
				GetComponent<BasicButton>().tweenTarget = _nonTouchSprite.gameObject;
			}
		}

		IEnumerator SetUiKeyBindingCoroutine()
		{
			User user = Context.Get().CurrentUser;

			_uiKeyBinding = GetComponent<UIKeyBinding>();

			while(_uiKeyBinding == null)
			{
				yield return new WaitForEndOfFrame();
				_uiKeyBinding = GetComponent<UIKeyBinding>();
			}

			if(user != null)
			{
				if(user.IsLeftHanded)
				{
					_nonTouchSprite.spriteName = _leftSpriteName;

					if(_setKeys)
					{
						_uiKeyBinding.keyCode = KeyCode.F;
					}
				}
				else
				{
					_nonTouchSprite.spriteName = _rightSpriteName;

					if(_setKeys)
					{
						_uiKeyBinding.keyCode = KeyCode.J;
					}
				}
			}

			// This runs even with no current user, and DontRequireReceiver keeps it silent if
			// nothing handles SetSprites.
			gameObject.SendMessage("SetSprites", SendMessageOptions.DontRequireReceiver);
		}
	}
}
