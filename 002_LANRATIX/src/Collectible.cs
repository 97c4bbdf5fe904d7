/*
 * Base for pickups whose collection animation is driven from outside. Subclasses supply the
 * material that gets tinted and may override per-frame hooks for success, failure and neutral
 * animations.
 */
using UnityEngine;

public abstract class Collectible : MonoBehaviour
{
    public enum State
    {
        Idle,
        NeutralCollect,
        Success,
        Failure
    }

    public abstract Material objectMaterial
    {
        get;
    }

    public virtual void OnFailureAnimationUpdate(float normalizedTime, Color currentColor) { }

    public virtual void OnSuccessAnimationUpdate(float normalizedTime, Color currentColor) { }

    public virtual void OnNeutralAnimationUpdate(float normalizedTime, Color currentColor) { }

    /// <summary>
    /// Called once the collection animation has finished, with the colour the material had before
    /// any tint. By default it destroys the whole object.
    /// </summary>
    public virtual void OnCollectionComplete(Color initColor)
    {
        Destroy(gameObject);
    }
}
