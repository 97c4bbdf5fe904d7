/*
 * Scales this object so that the response buttons' vertical span fits the stored screen height,
 * then shifts a second object horizontally to align with a left reference. AdjustForScreenSize
 * only stores the width, height and camera; AdjustScreenAdjustables reads them, so the camera must
 * be stored before it runs. Each run saves its final x in oldLeft, and the next run uses that as
 * its left reference.
 */
using UnityEngine;
using TaskPattern;

namespace EFMatPasat
{
    public class TrialScreenSizeAdjuster : MonoBehaviour, IDynamicScreenAdjustable
    {
        [SerializeField] private float _itemWidth = 1.8f;
        [SerializeField] private float _itemHeight;
        [SerializeField] private float _margin = 0.5f;
        [SerializeField] private float _widthMargin = 0.25f;
        [SerializeField] private Transform farRightResponseButton;
        [SerializeField] private Transform farLeftResponseButton;
        [SerializeField] private GameObject screenSizeAdjuster;

        /// <summary>
        /// These stay at 1 until AdjustForScreenSize stores real values.
        /// </summary>
        private float width1 = 1f;
        private float height1 = 1f;
        private float oldWidth = 1f;
        private float oldHeight = 1f;
        /// <summary>
        /// -1 means there has been no earlier run; after a run it holds the previous final x.
        /// </summary>
        private float oldLeft = -1f;



        private Camera cam;

        public void AdjustForScreenSize(float width, float height, Camera camera = null)
        {
            width1 = width;
            height1 = height;
            cam = camera;
        }

        
        private void AdjustScreenAdjustables()
        {
            // Reset to unit scale so that the button positions are measured before any scaling.
            transform.localScale = new Vector3(1, 1, 1);
            // get position of the top left button
            float radius = _itemHeight * 0.5f;
            float radiusX = _itemWidth * 0.5f;

            var topLeftBtnPos = farLeftResponseButton.position;
            var oldLeftPos = screenSizeAdjuster.transform.position;
            // After the first run, the reference becomes the previous x minus _widthMargin.
            if(oldLeft != -1)
            {
                oldLeftPos.x = oldLeft - _widthMargin;
            }
            Debug.Log(oldLeftPos.x);
            // With _itemWidth 1.8 and _widthMargin 0.25, radiusX is 0.9, so the reference moves
            // left by 0.65.
            oldLeftPos.x -= radiusX - _widthMargin;
            topLeftBtnPos.y += radius + _margin;

			// get position of the bottom right button
			var bottomRightBtnPos = farRightResponseButton.position;
			bottomRightBtnPos.y -= radius + _margin;

			// convert to screen position
			var topLeftBtnScreenPos = cam.WorldToScreenPoint(topLeftBtnPos);
			// Padded top of the far-left button and padded bottom of the far-right one, measured
			// in screen space.
			var bottomRightBtnScreenPos = cam.WorldToScreenPoint(bottomRightBtnPos);

			// calc width of the grid
			float heightOfActivitiesOnScreen = topLeftBtnScreenPos.y - bottomRightBtnScreenPos.y;

			// get scale
			float scale = height1 / heightOfActivitiesOnScreen;

            transform.localScale = new Vector3(scale, scale, scale);

            Debug.Log($"Response container position: {screenSizeAdjuster.transform.position.x}");

            float objPosX = screenSizeAdjuster.transform.position.x - radiusX - 0.25f;

            Debug.Log($"ObjPosX: {objPosX}");

            // An object at x 0 gives objPosX -1.15 and a left edge of -2.05.
            float leftOfObjOnScreen = objPosX - radiusX;
            Debug.Log($"LeftEdge: {leftOfObjOnScreen}");
            
            // Shifts the object so its left edge lands on the reference: with a reference of -3,
            // -1.15 + (-3 + 2.05) = -2.1.
            objPosX += oldLeftPos.x - leftOfObjOnScreen;
            Debug.Log($"Final objPosX: {objPosX}");
            screenSizeAdjuster.transform.position = new Vector3(objPosX, transform.position.y, 0f);
            // Saved as the left reference for the next run.
            oldLeft = objPosX;

            
        }
    }
}
