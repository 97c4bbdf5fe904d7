using System.Collections.Generic;
using UnityEngine;

// A pile of Cards: the first value loaded is on top; only the top card is shown. The first top card is shown face up;
// a card that comes up later stays as it was loaded until its game reveals it.
public class CardStack : MonoBehaviour
{
    protected List<Card> allCards = new List<Card>();
    protected Stack<Card> visibleCards = new Stack<Card>();
    private readonly List<Card> remainingCards = new List<Card>();

    public Card TopCard
    {
        get { return visibleCards.Count > 0 ? visibleCards.Peek() : null; }
    }

    public bool HasCards
    {
        get { return visibleCards.Count > 0; }
    }

    // A stack that builds its own kind of card from the values overrides this.
    public virtual void LoadStack(List<string> values, Sprite customCardImage)
    {
    }

    protected void LoadRemainingCards()
    {
        remainingCards.Clear();
        foreach (var card in allCards)
        {
            if (card != null)
            {
                remainingCards.Add(card);
            }
        }
    }

    protected void CreateVisibleStack()
    {
        visibleCards.Clear();
        for (var i = remainingCards.Count - 1; i >= 0; i--)
        {
            var card = remainingCards[i];
            card.OriginalPos = card.transform.position;
            card.gameObject.SetActive(false);
            visibleCards.Push(card);
        }

        remainingCards.Clear();
        ShowTopCard();
        if (HasCards)
        {
            TopCard.Obfuscate(false);
        }
    }

    // Takes the top card off the stack; destroys it, or leaves it where it is (a card placed on a number line).
    public void PopAndDestroyTopCard(bool destroy)
    {
        if (visibleCards.Count == 0)
        {
            return;
        }

        var card = visibleCards.Pop();
        allCards.Remove(card);
        if (destroy)
        {
            Destroy(card.gameObject);
        }

        ShowTopCard();
    }

    public void Clear()
    {
        foreach (var card in allCards)
        {
            if (card != null)
            {
                Destroy(card.gameObject);
            }
        }

        allCards.Clear();
        visibleCards.Clear();
        remainingCards.Clear();
    }

    private void ShowTopCard()
    {
        if (visibleCards.Count > 0)
        {
            visibleCards.Peek().gameObject.SetActive(true);
        }
    }
}
