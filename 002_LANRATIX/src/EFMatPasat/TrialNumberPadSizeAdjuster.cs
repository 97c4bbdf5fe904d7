using UnityEngine;
using TaskPattern;

namespace EFMatPasat
{
    /// <summary>
    /// Scales the number pad to the screen height, capped at maxHeight, and pins it toward the
    /// left. It shrinks again if the pad reaches past the right limit.
    /// </summary>
    public class TrialNumberPadSizeAdjuster : MonoBehaviour, IDynamicScreenAdjustable
    {
        [SerializeField] private float _margin = 0.5f;
        [SerializeField] private float _itemSize;
        [SerializeField] private Transform numPadContainer;
        [SerializeField] private Transform topLeftButton;
        [SerializeField] private Transform bottomRightButton;
        [SerializeField] private float maxHeight = 700f;
        [SerializeField] private float rightBuffFactor = 50f;

        private float _screenWidth;
        private float _screenHeight;

        private Camera _camera;

        /// <summary>
        /// camera must be set, since Apply uses it directly.
        /// </summary>
        public void AdjustForScreenSize(float width, float height, Camera camera = null)
        {
            _screenWidth = width;
            _screenHeight = height;
            _camera = camera;

            Apply();
        }

        /// <summary>
        /// Scale and position are reset first so measurements come from the unscaled pad and
        /// repeated calls do not compound.
        /// </summary>
        public void Apply()
        {
            // set scale to 1 for apropriate calcs
             numPadContainer.localScale = Vector3.one;
             numPadContainer.localPosition = Vector3.zero;
 
             // get position of the top left button
             float radius = _itemSize * 0.5f;
 
             // Top-left corner: half _itemSize out from the button centre, plus _margin above
             // only.
             var topLeftBtnPos = topLeftButton.position;
             topLeftBtnPos.x -= radius;
             topLeftBtnPos.y += radius + _margin;
 
             // get position of the bottom right button
             var bottomRightBtnPos = bottomRightButton.position;
             // Bottom-right corner: half _itemSize plus _margin to the right and below.
             bottomRightBtnPos.x += radius + _margin;
             bottomRightBtnPos.y -= radius + _margin;
 
             // calc width of the grid in world
             float widthOfGridInWorld = bottomRightBtnPos.x - topLeftBtnPos.x;
 
             // calc the center of the grid world position
             var centerOfGridInWorldPos = new Vector3(
                 numPadContainer.position.x - widthOfGridInWorld * 0.5f,
                 numPadContainer.position.y,
                 numPadContainer.position.z);
 
             // convert to screen position
             var topLeftBtnScreenPos = _camera.WorldToScreenPoint(topLeftBtnPos);
             // The scale uses the vertical screen span of these points, e.g. span 500 with height
             // 1000 and maxHeight 700 gives 700 / 500 = 1.4.
             var bottomRightBtnScreenPos = _camera.WorldToScreenPoint(bottomRightBtnPos);
             // The centre point is the container position shifted left by half the grid width,
             // measured before scaling.
             var centerOfGridScreenPos = _camera.WorldToScreenPoint(centerOfGridInWorldPos);
 
             // calc width of the grid
             float widthOfGridOnScreen = topLeftBtnScreenPos.y - bottomRightBtnScreenPos.y;
 
             // get scale
             float scale = (_screenHeight > maxHeight ? maxHeight : _screenHeight) / widthOfGridOnScreen;
 
             // set a scale to container (let container move from center of the screen)
             numPadContainer.localScale = new Vector3(scale, scale, scale);
 
             // recalculate grid width
             float gridWorldWidth = widthOfGridInWorld * scale;
 
             // calc left boundary position
             float leftBoundary = numPadContainer.position.x  - gridWorldWidth * 0.5f;
 
             // calc new containers position that it stays on the left bound
             float containerPosX = numPadContainer.position.x + (centerOfGridInWorldPos.x - leftBoundary);
 
             // apply position
             numPadContainer.position = new Vector3(
                 containerPosX, numPadContainer.position.y, numPadContainer.position.z);
 
             // ---------- adjust do not overlap top text ---------------
             // calc a hight of the grid
             float gridHeightOnScreen = (bottomRightBtnScreenPos.x - topLeftBtnScreenPos.x) * scale;
 
             // Room from the grid centre to the right screen edge, minus rightBuffFactor. If the
             // scaled horizontal span exceeds it, scale shrinks by that ratio, e.g. span 800 and
             // room 600 give scale times 0.75.
             float rightBoundary = _screenWidth - centerOfGridScreenPos.x - rightBuffFactor;
             if(gridHeightOnScreen > rightBoundary)
             {
                 // The position is recomputed with the reduced scale, by the same rule as above.
                 scale *= rightBoundary / gridHeightOnScreen;
 
                 // set a scale to container
                 numPadContainer.localScale = new Vector3(scale, scale, scale);
 
                 // recalculate grid width
                 gridWorldWidth = widthOfGridInWorld * scale;
 
                 // calc left boundary position
                 leftBoundary = numPadContainer.position.x  - gridWorldWidth * 0.5f;
 
                 // calc new containters position that it stays on the left bound
                 containerPosX = numPadContainer.position.x + (centerOfGridInWorldPos.x - leftBoundary);
 
                 // apply position
                 numPadContainer.position = new Vector3(
                     containerPosX, numPadContainer.position.y, numPadContainer.position.z);
             }
        }
    }
}
