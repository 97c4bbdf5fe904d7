/*
 * Card used on the number line; Initialize forwards all six arguments unchanged to the base
 * class's NumberLineCardIntitialize.
 */
using RALNOFEN.Audio;
using RALNOFEN.MathUI.FillingUI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace EFMatNumberLine
{
    public class NumberLineCard : NumberLineInteractableCard
    {
        public void Initialize(string value, bool obfuscate, NumberLine numberLineReference, Card.CardSize cardSize, bool submitModeActive, Sprite customCardImage)
        {
            NumberLineCardIntitialize(value, obfuscate, numberLineReference, cardSize, submitModeActive, customCardImage);
        }
    }
}
