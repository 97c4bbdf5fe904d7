using System;
using System.Globalization;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

// A number card of the legacy comparison games (Magnitude Comparison, Number Line, Numerical Stroop): shows a whole
// number or a fraction, is tapped to choose it, and is held in a CardStack.
public class Card : MonoBehaviour, IPointerClickHandler
{
    public enum CardSize
    {
        Small,
        Medium,
        Large
    }

    [SerializeField] protected TMP_Text text;
    [SerializeField] protected TMP_Text numeratorText;
    [SerializeField] protected TMP_Text denominatorText;
    [SerializeField] protected GameObject fractionText;
    [SerializeField] protected CanvasGroup canvasGroup;
    [SerializeField] protected Image cardImage;
    [SerializeField] protected Image selectedImage;
    [SerializeField] protected Image wrongImage;

    protected RectTransform rectTransform;

    public string TextValue { get; protected set; } = "";
    public float Value { get; protected set; }
    public CardSize Size { get; protected set; }
    public Vector3 OriginalPos { get; set; }
    public bool IsSelected { get; private set; }
    public bool Disabled { get; set; }
    public bool PointerHasBeenClicked { get; private set; }

    protected void BaseCardInitialize(string value, bool obfuscate, CardSize cardSize, Sprite customCardImage)
    {
        rectTransform = GetComponent<RectTransform>();
        Size = cardSize;
        if (customCardImage != null)
        {
            cardImage.sprite = customCardImage;
        }

        ClearValue();
        SetValue(value);
        Obfuscate(obfuscate);
        Select(false);
        wrongImage.gameObject.SetActive(false);
        Disabled = false;
        ResetPointerClick();
    }

    /// <summary>
    /// float.Parse throws a FormatException for text that is neither a number nor a fraction, after
    /// the text fields are set but before Value is.
    /// </summary>
    protected virtual void SetValue(string i)
    {
        TextValue = i;
        text.text = i;
        Value = ConvertTextValueToFloat(i);
    }

    public virtual void ClearValue()
    {
        Value = 0;
        TextValue = "";
        text.text = TextValue;
    }

    public virtual void Obfuscate(bool obfuscate)
    {
        text.text = obfuscate ? "?" : TextValue;
        canvasGroup.blocksRaycasts = !obfuscate;
    }

    // "3/4" is a fraction; anything else is a whole or decimal number.
    public static float ConvertTextValueToFloat(string textValue)
    {
        if (string.IsNullOrEmpty(textValue))
        {
            return 0;
        }

        // "3/4" gives 0.75. Only the first two parts are read, and a zero denominator gives
        // infinity or NaN rather than an exception. InvariantCulture makes "0.5" parse the same in
        // any locale.
        if (textValue.Contains("/"))
        {
            var parts = textValue.Split('/');
            return float.Parse(parts[0], CultureInfo.InvariantCulture) / float.Parse(parts[1], CultureInfo.InvariantCulture);
        }

        return float.Parse(textValue, CultureInfo.InvariantCulture);
    }

    public void Select(bool select)
    {
        IsSelected = select;
        selectedImage.gameObject.SetActive(select);
    }

    public void MarkWrong()
    {
        Disabled = true;
        wrongImage.gameObject.SetActive(true);
    }

    public void ResetPointerClick()
    {
        PointerHasBeenClicked = false;
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        if (Disabled || !canvasGroup.blocksRaycasts)
        {
            return;
        }

        PointerHasBeenClicked = true;
    }
}
