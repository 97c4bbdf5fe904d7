/*
 * Every frame, resizes a dropdown's Template child to the preferred height. That height is capped
 * by whichever is larger: the free canvas space above the dropdown or the free space below it,
 * each minus the padding.
 */
using UnityEngine;
using UnityEngine.UI;

public class DropdownHeightAdjuster : MonoBehaviour
{
    public float preferredHeight = 600f;
    public float padding = 10f;

    private Canvas canvas;
    private RectTransform canvasRectTransform;
    private RectTransform dropdownRectTransform;
    private RectTransform templateRectTransform;

    void Start()
    {
        canvas = GetComponentInParent<Canvas>();
        canvasRectTransform = canvas.GetComponent<RectTransform>();
        dropdownRectTransform = transform as RectTransform;
        // Start requires a direct child named Template; without one, Find returns null and the
        // GetComponent call throws.
        templateRectTransform = dropdownRectTransform.Find("Template").GetComponent<RectTransform>();

        AdjustHeight();
    }

    void Update()
    {
        // Adjust the height whenever the window size changes
        AdjustHeight();
    }

    void AdjustHeight()
    {
        Vector2 canvasSize = canvasRectTransform.sizeDelta;
        Vector2 screenPoint = RectTransformUtility.WorldToScreenPoint(canvas.worldCamera, dropdownRectTransform.position);
        Vector2 localPoint;
        RectTransformUtility.ScreenPointToLocalPointInRectangle(canvasRectTransform, screenPoint, canvas.worldCamera, out localPoint);

        // Measures space from the canvas centre. For example, a canvas 1080 high, a dropdown at
        // local y 0 and 40 high, and padding 10 give 540 + 0 - 20 - 10 = 510 on both sides.
        float spaceAbove = (canvasSize.y / 2f) + localPoint.y - (dropdownRectTransform.sizeDelta.y / 2f) - padding;
        float spaceBelow = (canvasSize.y / 2f) - localPoint.y - (dropdownRectTransform.sizeDelta.y / 2f) - padding;
        float maxHeight = Mathf.Max(spaceAbove, spaceBelow);
        // In that example the template gets min(600, 510) = 510.
        float adjustedHeight = Mathf.Min(preferredHeight, maxHeight);

        templateRectTransform.sizeDelta = new Vector2(templateRectTransform.sizeDelta.x, adjustedHeight);
    }
}
