/*
 * Pooled driver for one collectible's pickup animation. LootManager hands it an item and a result
 * kind. The node disables the item's collider and fires the matching Animator trigger. Per-frame
 * updates start only after LootClearLocalPosition reparents the item under the node's first child.
 * Each frame then reads the animation's normalized time, optionally fades the item's material and
 * calls the item's hook for that result. SetAvailable ends collection, resets state and returns
 * the node to LootManager's pool.
 */
using UnityEngine;

public class LootAnimationNode : MonoBehaviour
{
    #region Type Declarations

    /// <summary>
    /// The integer values are used as indexes into AnimParamIDs, so their order must match that
    /// array.
    /// </summary>
    public enum AnimatorParams
    {        
        Success = 0,
        Fail,
        Neutral
    };

    #endregion

    #region Members


    /// <summary>
    /// The item's local position under the first child when animation begins. Success animations
    /// ease from here to zero.
    /// </summary>
    Vector3 initialOffset = Vector3.zero;

    Color initColor = Color.white;
    Color toColor = Color.gray;
    Collectible loot;
    bool lerpToColor = false;
    bool animPlaying = false;
    Animator lootAnimator;
    AnimatorParams collectionParam;

    #endregion

    #region Properties

    /// <summary>
    /// Animator trigger hashes computed once, in AnimatorParams order.
    /// </summary>
    public static int[] AnimParamIDs =
    {
        Animator.StringToHash("Success"),
        Animator.StringToHash("Fail"),
        Animator.StringToHash("Neutral")
    };

    #endregion

    #region Methods

    void Awake()
    {
        lootAnimator = GetComponent<Animator>();
    }

    void Update()
    {
        // Nothing runs until LootClearLocalPosition sets animPlaying. Updates stop once loot is
        // cleared or the item is destroyed, because Unity's object check treats it as false.
        if (animPlaying && loot)
        {
            // Normalized time of the current state on layer 0: 0 at its start, 1 at the end of one
            // pass.
            float normalizedTime = lootAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime;


            Color currentColor;
            if (lerpToColor)
            {
                // Writes the blended colour into the item's material and also passes it to the
                // hook. For example, at time 0.5 from white toward the failure grey (0.5, 0.5,
                // 0.5, 0), the result is (0.75, 0.75, 0.75, 0.5).
                currentColor = loot.GetComponent<Collectible>().objectMaterial.color = Color.Lerp(initColor, toColor, normalizedTime);
            }
            else
            {
                currentColor = initColor;
            }

            switch (collectionParam)
            {
                case AnimatorParams.Success:
                    {
                        // Quartic ease toward the child's origin, with weight (1 - t)^4 applied to
                        // initialOffset. At t = 0 the item sits at the full offset, at t = 0.5 the
                        // weight is 0.0625 (1/16 of the offset), and at t = 1 it is at zero.
                        loot.transform.localPosition = Vector3.Lerp(Vector3.zero, initialOffset, Mathf.Pow((1 - normalizedTime), 4));
                        loot.OnSuccessAnimationUpdate(normalizedTime, currentColor);
                        break;
                    }
                case AnimatorParams.Fail:
                    {
                        loot.OnFailureAnimationUpdate(normalizedTime, currentColor);
                        break;
                    }
                case AnimatorParams.Neutral:
                    {
                        loot.OnNeutralAnimationUpdate(normalizedTime, currentColor);
                        break;
                    }
            }
        }
    }
    
    public void CollectLootWithParam(Collectible loot, AnimatorParams param)
    {
        this.loot = loot;
        // The colour before any tint is kept so that SetAvailable can hand it to
        // OnCollectionComplete.
        initColor = loot.GetComponent<Collectible>().objectMaterial.color;
        // The collider is disabled so the item cannot be touched or raycast-tapped again
        // mid-animation.
        loot.GetComponent<Collider2D>().enabled = false;
        collectionParam = param;
        lootAnimator.SetTrigger(AnimParamIDs[(int)param]);
    }

    public void CollectLootWithColorAndParam(Collectible loot, Color endColor, AnimatorParams param)
    {
        CollectLootWithParam(loot, param);
        initColor = loot.GetComponent<Collectible>().objectMaterial.color;
        // Enables fading from the captured colour to endColor. It is set before the next Update,
        // so the first animated frame already fades.
        lerpToColor = true;
        toColor = endColor;
    }

    public void SetAvailable()
    {
        // The loot check makes repeated calls do nothing after the first reset.
        if (loot)
        {
            // Detaches the item before its completion hook, which destroys it by default, and
            // before the node goes back to the pool.
            loot.transform.SetParent(null);
            loot.GetComponent<Collectible>().OnCollectionComplete(initColor);
            loot = null;
            lerpToColor = false;
            animPlaying = false;

            initColor = Color.white;
            toColor = Color.white;

            initialOffset = Vector3.zero;
            LootManager.SetLootNodeAvailable(this);
        }
    }

    public void SetLootBehindPlayer()
    {
        if (loot)
        {
            var spriteRenders = loot.GetComponentsInChildren<SpriteRenderer>();              
            foreach (var spriteRenderer in spriteRenders)
            {
                // Each call lowers every child sprite's sorting order by 20, so repeated calls add
                // up.
                spriteRenderer.sortingOrder -= 20;
            }
        }
    }

    public void LootClearLocalPosition()
    {
        // Set even when there is no loot. Update still needs an item before doing anything.
        animPlaying = true;

        if (loot)
        {
            // Passing true keeps the item where it is in the world. Its resulting local position
            // becomes the offset that the success ease starts from.
            loot.transform.SetParent(transform.GetChild(0), true);
            initialOffset = loot.transform.localPosition;
        }
    }
    #endregion
}
