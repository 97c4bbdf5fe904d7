using System;
using RALNOFEN.Scripting.Mining;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

using static RALNOFEN.Audio.SFXConstants;

/// <summary>
/// Card showing either a whole number or an "a/b" fraction. Fractions use separate numerator and
/// denominator texts.
/// </summary>
public class MagnitudeComparisonCard : Card
{
    public void Initialize(string value, bool obfuscate, CardSize cardSize, Sprite customCardImage)
    {
        BaseCardInitialize(value, obfuscate, cardSize, customCardImage);
    }

    protected override void SetValue(string i)
    {
        TextValue = i;

        // Any "/" selects the fraction layout, and only the first two parts are shown. A value
        // with no "/" leaves the fraction texts untouched.
        if (i.Contains("/"))
        {
            string[] numbers;
            numbers = i.Split('/');
            numeratorText.text = numbers[0];
            denominatorText.text = numbers[1];

            fractionText.SetActive(true);
            text.gameObject.SetActive(false);
        }
        else
        {
            text.text = TextValue;
        }

        Value = ConvertTextValueToFloat(i);
    }

    public override void ClearValue()
    {
        Value = 0;
        TextValue = "";
        text.text = TextValue;
        numeratorText.text = "";
        denominatorText.text = "";
        fractionText.SetActive(false);
    }

    public override void Obfuscate(bool obfuscate)
    {
        // if card is being obfuscated, the top number shows a question mark
        if (obfuscate)
        {
            fractionText.SetActive(false);
            text.text = "?";

            // block raycast so that the discard card can still be tapped after the trial ends
            canvasGroup.blocksRaycasts = false;
        }
        else
        {
            // if were a fraction show it, else just show the number.
            if (numeratorText.text.Length > 0)
            {
                fractionText.SetActive(true);
            }
            else
            {
                text.text = TextValue;
            }

            canvasGroup.blocksRaycasts = true;
        }
    }
}
