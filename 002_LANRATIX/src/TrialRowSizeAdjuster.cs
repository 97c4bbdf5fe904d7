/*
 * Scales a row so that its items span the screen width, measured from the leftmost to the
 * rightmost item plus half an item and a margin on each side.
 */
using UnityEngine;
using TaskPattern;

public class TrialRowSizeAdjuster : MonoBehaviour, IDynamicScreenAdjustable
{
    [SerializeField] private Transform _leftmostObject;
    [SerializeField] private Transform _rightmostObject;

    [SerializeField] private float _itemWidth;
    [SerializeField] private float _margin = 0.5f;

    private float _screenWidth;
    private float _screenHeight;
    private Camera _camera;


    public void AdjustForScreenSize(float width, float height, Camera camera = null)
    {
        _screenWidth = width;
        _screenHeight = height;
        _camera = camera;
        Apply();
    }

    public void Apply()
    {
        // The scale is reset to 1 first, because the measured world positions include the current
        // scale, which would otherwise compound.
        transform.localScale = new Vector3(1f, 1f, 1f);

        float itemWidth = _itemWidth * 0.5f;
        Vector3 leftmostItem = _leftmostObject.position;
        leftmostItem.x -= itemWidth + _margin;
        Vector3 rightmostItem = _rightmostObject.position;
        rightmostItem.x += itemWidth + _margin;

        Vector3 leftItemScreenPoint = _camera.WorldToScreenPoint(leftmostItem);
        Vector3 rightItemScreenPoint = _camera.WorldToScreenPoint(rightmostItem);
        
        float screenPointWidth = rightItemScreenPoint.x - leftItemScreenPoint.x;

        // Example: if the padded row projects to 800 screen pixels and the width is 1200, the
        // scale is 1.5 on every axis.
        float scale = _screenWidth / screenPointWidth;
        transform.localScale = new Vector3(scale, scale, scale);
    }
}
