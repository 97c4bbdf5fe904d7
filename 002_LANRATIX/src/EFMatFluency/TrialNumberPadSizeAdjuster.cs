/*
 * Scales and places the stimulus panel and the keypad so they share the screen width. Apply
 * measures each panel's corner markers in screen pixels through the camera. It scales the keypad
 * to its width share, capped by maxHeight, and the stimulus to the rest. It then sets both
 * containers side by side around the origin according to keypadType. The steps must run in that
 * order, since later ones read widths and scales stored by earlier ones.
 */
using UnityEngine;

using RALNOFEN.Utility;
using TaskPattern;

namespace EFMatFluency
{
  public class TrialNumberPadSizeAdjuster : MonoBehaviour, IDynamicScreenAdjustable
  {
    public EFMatFluencyTaskConfig.KeypadType keypadType = EFMatFluencyTaskConfig.KeypadType.Right;

    [SerializeField]
    private float maxHeight = 700.0f;

    [SerializeField]
    private float gutterWidth = 0.1f;

    public float minRightMargin = 50.0f;

    [SerializeField]
    private Transform _stimulusContainer;
    [SerializeField]
    private Transform _responseContainer;
    [SerializeField]
    private float percentWidthForResponse;
    [SerializeField]
    private Transform _sTL;
    [SerializeField]
    private Transform _sBR;
    [SerializeField]
    private Transform _rTL;
    [SerializeField]
    private Transform _rBR;
    [SerializeField]
    private Transform _sBox;
    [SerializeField]
    private Transform _rBox;

    private float stimScale;
    private float responseScale;
    private float responseWidth;
    private float responseHeight;
    private float _screenWidth;
    private float _screenHeight;
    private Camera _camera;

    /// <summary>
    /// A camera is required, because the update steps project through it without a null check.
    /// </summary>
    public void AdjustForScreenSize(float width, float height, Camera camera = null) {
      _screenWidth = width;
      _screenHeight = height;
      _camera = camera;
      Apply();
    }

    private void UpdateResponseScale() {
      // The width and height passed to AdjustForScreenSize are replaced here by the current Screen
      // size.
      _screenWidth = Screen.width;
      _screenHeight = Screen.height;

      // Example: a 1920 px screen with percentWidthForResponse 0.4 and a 50 px margin gives 718
      // px, so a keypad measured at 359 px wide gets scale 2.
      float targetWidth = (_screenWidth * percentWidthForResponse) - minRightMargin;
      Vector3 rTL = _camera.WorldToScreenPoint(_rTL.position);
      Vector3 rBR = _camera.WorldToScreenPoint(_rBR.position);

      responseWidth = rBR.x - rTL.x;
      responseHeight = rTL.y - rBR.y;

      float scale = targetWidth / responseWidth;

      responseWidth = responseWidth * scale;
      responseHeight = responseHeight * scale;

      // When the scaled keypad exceeds maxHeight, the scale shrinks by the overshoot ratio. For
      // example, 800 px against a 700 px cap turns scale 2 into 2 × 0.875 = 1.75.
      if (responseHeight > maxHeight) {
        scale = scale * (maxHeight / responseHeight);

        responseWidth = responseWidth * scale;
        responseHeight = responseHeight * scale;
      }

      _rBox.localScale = new Vector3(scale, scale, scale);
      Transform keypadBG = _rBox.GetChild(0);
      // The background's scaled world size, which UpdatePositions uses as the keypad width.
      responseScale = keypadBG.localScale.x * _rBox.localScale.x;

      _responseContainer.localScale = new Vector3(scale, scale, scale);
    }

    private void UpdateStimScale() {
      // The stimulus gets the remaining share of the width, e.g. 1920 × 0.6 = 1152 px, with no
      // height cap.
      float targetWidth = (float)_screenWidth - ((float)_screenWidth * percentWidthForResponse);
      Vector3 sTL = _camera.WorldToScreenPoint(_sTL.position);
      Vector3 sBR = _camera.WorldToScreenPoint(_sBR.position);
      float stimWidth = sBR.x - sTL.x;
      float stimHeight = sTL.y - sBR.y;
      float scale = targetWidth / stimWidth;

      stimWidth = stimWidth * scale;

      _sBox.localScale = new Vector3(scale, scale, scale);
      Transform stimBG = _sBox.GetChild(0);
      stimScale = stimBG.localScale.x * _sBox.localScale.x;

      _stimulusContainer.localScale = new Vector3(scale, scale, scale);
    }

    private void UpdatePositions() {
      float stimOffset = stimScale / 2.0f;
      float responseOffset = responseScale / 2.0f;
      // Shifts both panels by half their size difference so the pair stays centred. For example,
      // scales 6 and 4 give offsets 3 and 2 and a shift of 1.
      float initialOffset = stimOffset - responseOffset;

      // With a gutter of 0.1, a Right keypad puts the stimulus at -2.1 and the keypad at 3.1. Left
      // mirrors these to 2.1 and -3.1.
      if (keypadType == EFMatFluencyTaskConfig.KeypadType.Right) {
        _stimulusContainer.position = new Vector3(-stimOffset - gutterWidth + initialOffset, _sBox.position.y, _sBox.position.z);
        _responseContainer.position = new Vector3(responseOffset + gutterWidth + initialOffset, _rBox.position.y, _rBox.position.z);
      } else {
        _stimulusContainer.position = new Vector3(stimOffset + gutterWidth - initialOffset, _sBox.position.y, _sBox.position.z);
        _responseContainer.position = new Vector3(-responseOffset - gutterWidth - initialOffset, _rBox.position.y, _rBox.position.z);
      }
    }

    public void Apply() {
      UpdateResponseScale();
      UpdateStimScale();
      UpdatePositions();
    }
  }
}
