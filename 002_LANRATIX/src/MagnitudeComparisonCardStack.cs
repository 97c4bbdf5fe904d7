/*
 * Builds one medium card per value string under this transform, named "Card 0", "Card 1", and so
 * on, and adds each to allCards. It then lets the base stack fill its remaining and visible cards.
 * TopCard peeks the visible stack and returns null when that stack is empty.
 */
using System.Collections.Generic;
using UnityEngine;

public class MagnitudeComparisonCardStack : CardStack
{
    public MagnitudeComparisonCard TopCard
    {
        get
        {
            if (visibleCards.Count > 0)
            {
                return (MagnitudeComparisonCard)visibleCards.Peek();
            }

            return null;
        }
    }

    [SerializeField] private MagnitudeComparisonCard CardPrefab;

    public override void LoadStack(List<string> values, Sprite customCardImage)
    {
        var x = 0;
        for (var i = 0; i < values.Count; i++)
        {
            var c = Instantiate(CardPrefab, transform);
            c.name = $"Card {x++}";
            c.Initialize(values[i], false, Card.CardSize.Medium, customCardImage);
            allCards.Add(c);
        }

        LoadRemainingCards();
        CreateVisibleStack();
    }
}
