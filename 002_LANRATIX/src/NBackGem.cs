/*
 * Collectible gem that tints its SpriteRenderer's material, exposes a reveal sound and a
 * collection event, and switches between tap and touch pickup by enabling its Tappable and
 * Triggerable components.
 */
using System;
using UnityEngine;

public class NBackGem : Collectible
{
    [System.Flags]
    public enum CollectionMode
    {
        None = 0,
        Tappable = (1 << 0),
        Triggerable = (1 << 1)
    }

    public event CollectionCallback onCollection;

    public override Material objectMaterial
    {
        get { return GetComponent<SpriteRenderer>().material; }
    }

    [SerializeField]
    protected AudioClip _revealSound;

    public AudioClip revealSound
    {
        get { return _revealSound; }
    }

    public void OnCollection()
    {
        onCollection();
    }

    public void SetCollectionMode(NBackGem.CollectionMode collectionMode)
    {
        // Flags combine: Tappable | Triggerable enables both and None disables both. Both
        // components rewrite the collider's isTrigger when enabled or disabled, so the final value
        // depends on this order.
        GetComponent<Triggerable>().enabled = ((collectionMode & NBackGem.CollectionMode.Triggerable) > 0);
        GetComponent<Tappable>().enabled = ((collectionMode & NBackGem.CollectionMode.Tappable) > 0);
    }
}
