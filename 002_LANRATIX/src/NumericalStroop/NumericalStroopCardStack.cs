/*
 * Builds a stack of Numerical Stroop cards from parallel lists. Each card is instantiated from the
 * prefab under this object, initialized at medium size and added to the base stack's card list,
 * and then the base class lays out the remaining and visible cards.
 */
using System.Collections.Generic;
using UnityEngine;

namespace NumericalStroop
{
    public class NumericalStroopCardStack : CardStack
    {
        public new NumericalStroopCard TopCard
        {
            // The base top card is cast to a Numerical Stroop card; a null top card stays null.
            get { return (NumericalStroopCard)base.TopCard; }
        }

        [SerializeField] private NumericalStroopCard CardPrefab;

        public void LoadStack(List<string> values, NumericalStroopEngine.StimType stimType,
            List<NumericalStroopTask.ProblemType> problemTypes, List<NumericalStroopTask.StimulusSize> stimulusSizes,
            Sprite customCardImage)
        {
            // Card i takes values[i], problemTypes[i] and stimulusSizes[i], so a problemTypes or
            // stimulusSizes list shorter than values throws ArgumentOutOfRangeException.
            for (var i = 0; i < values.Count; i++)
            {
                var card = Instantiate(CardPrefab, transform);
                card.name = $"Card {i}";
                card.Initialize(values[i], stimType, problemTypes[i], stimulusSizes[i], Card.CardSize.Medium, customCardImage);
                allCards.Add(card);
            }

            LoadRemainingCards();
            CreateVisibleStack();
        }
    }
}
