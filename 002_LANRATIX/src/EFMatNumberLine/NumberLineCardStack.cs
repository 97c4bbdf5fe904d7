/*
 * Builds a card stack from value strings. LoadStack instantiates one card per value under this
 * transform, names them Card 0, Card 1 and so on, and adds each to allCards. The base class then
 * builds the remaining and visible stacks.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace EFMatNumberLine
{
    public class NumberLineCardStack : CardStack
    {
        [SerializeField] private NumberLineCard CardPrefab = null;

        public void LoadStack(List<string> values, NumberLine numberLineReference, bool submitModeActive, Sprite customCardImage = null)
        {
            int count = 0;
            for (int i = 0; i < values.Count; i++)
            {
                NumberLineCard card = Instantiate(CardPrefab, transform);
                card.gameObject.name = string.Format("Card {0}", count++);
                card.Initialize(values[i], true, numberLineReference, Card.CardSize.Small, submitModeActive, customCardImage);
                allCards.Add(card);
            }
            LoadRemainingCards();
            CreateVisibleStack();
        }
    }
}
