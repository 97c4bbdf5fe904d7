/*
 * Scales this object so the span from above the far-left response button to below the far-right
 * one fills the stored screen height. It then shifts the referenced adjuster object horizontally.
 * AdjustForScreenSize only stores width, height and camera; AdjustScreenAdjustables does the work
 * and needs a non-null camera.
 */
using UnityEngine;

using RALNOFEN.Utility;
using TaskPattern;

namespace EFMatFluency
{
  public class TrialScreenSizeAdjuster : MonoBehaviour, IDynamicScreenAdjustable
  {
    [SerializeField]
    private float _itemWidth = 1.8f;
    [SerializeField]
    private float _itemHeight;
    [SerializeField]
    private float _margin = 0.5f;
    [SerializeField]
    private float _widthMargin = 0.25f;

    [SerializeField]
    private Transform farRightResponseButton;
    [SerializeField]
    private Transform farLeftResponseButton;

    [SerializeField]
    private GameObject screenSizeAdjuster;

    private float width1 = 1f;
    private float height1 = 1f;
    private float oldWidth = 1f;
    private float oldHeight = 1f;
    private float oldLeft = -1f;

    private Camera cam;

    public void AdjustForScreenSize(float width, float height, Camera camera = null) {
      width1 = width;
      height1 = height;
      cam = camera;
    }

    private void AdjustScreenAdjustables() {
      // Scale is reset first so the button positions are measured unscaled.
      transform.localScale = new Vector3(1f, 1f, 1f);

      float itemHeightOffset = _itemHeight * 0.5f;
      float itemWidthOffset = _itemWidth * 0.5f;

      Vector3 topEdge = farLeftResponseButton.position;
      Vector3 newPosition = screenSizeAdjuster.transform.position;

      // The value -1 marks that no earlier run has stored a position.
      if (oldLeft != -1f) {
        newPosition.x = oldLeft - _widthMargin;
      }
      Debug.Log(newPosition.x);
      newPosition.x -= itemWidthOffset - _widthMargin;
      topEdge.y += itemHeightOffset + _margin;

      Vector3 bottomEdge = farRightResponseButton.position;
      bottomEdge.y -= (itemHeightOffset + _margin);

      Vector3 topPos = cam.WorldToScreenPoint(topEdge);
      Vector3 bottomPos = cam.WorldToScreenPoint(bottomEdge);

      // For example, a 400 px measured span with a stored height of 800 gives scale 2.
      float scale = height1 / (topPos.y - bottomPos.y);

      transform.localScale = new Vector3(scale, scale, scale);

      Debug.Log("Response container position: " + screenSizeAdjuster.transform.position.x);
      float objPosX = screenSizeAdjuster.transform.position.x - (itemWidthOffset) - 0.25f;
      Debug.Log("ObjPosX: " + objPosX);
      float leftEdge = objPosX - itemWidthOffset;
      Debug.Log("LeftEdge: " + leftEdge);
      // The final x works out to newPosition.x plus half the item width, because the 0.25 cancels.
      // The first run yields the adjuster's x plus _widthMargin. Later runs return the previous
      // result kept in oldLeft.
      objPosX += (newPosition.x - leftEdge);
      Debug.Log("Final objPosX: " + objPosX);
      screenSizeAdjuster.transform.position = new Vector3(objPosX, transform.position.y, 0f);

      oldLeft = objPosX;
    }
  }
}
