/*
 * Pools LootAnimationNode objects and starts collection animations on them. Each Collect call
 * takes the most recently returned node, or instantiates one from the Resources prefab, and
 * records it as in use. It then hands the node the item and a result kind. Failure and neutral
 * nodes are detached and moved to the item's world position; success nodes stay under the manager.
 * Nodes return through SetLootNodeAvailable, which they call themselves when finished. Start must
 * have loaded the prefab before the first node is created.
 */
using System.Collections.Generic;  // for Lists
using UnityEngine; // for monobehaviour

public class LootManager : Singleton<LootManager>
{
    #region Type Declarations

    #endregion

    #region Members

    private List<LootAnimationNode> availableLootNodes = new List<LootAnimationNode>();
    private List<LootAnimationNode> inUseLootNodes = new List<LootAnimationNode>();

    private LootAnimationNode LootAnimationPrefab;

    /// <summary>
    /// Both end colours have alpha 0, so fading toward them tints the item and also makes it
    /// transparent.
    /// </summary>
    public static readonly Color failColor = new Color(0.5f, 0.5f, 0.5f, 0);
    public static readonly Color neutralColor = new Color(1, 1, 1, 0);

    #endregion

    #region Properties

    #endregion

    #region Methods

    void Start()
    {
        LootAnimationPrefab = Resources.Load<LootAnimationNode>("Prefabs/LootAnimationNode");
    }

    private static LootAnimationNode CreateCollector()
    {
        // Instantiated at the origin, then placed under the manager at local zero, so a new node
        // sits on the manager.
        LootAnimationNode lootAnimationNode = Instantiate(instance.LootAnimationPrefab, Vector3.zero, Quaternion.identity);
        lootAnimationNode.transform.parent = Singleton<LootManager>.instance.transform;
        lootAnimationNode.transform.localPosition = Vector3.zero;
        return lootAnimationNode;
    }

    private static LootAnimationNode GetAvailableLootNode()
    {

        LootAnimationNode lootAnimationNode;
        if (instance.availableLootNodes.Count > 0)
        {
            // Taking from the end of the list lets RemoveAt avoid shifting the remaining entries.
            lootAnimationNode = instance.availableLootNodes[instance.availableLootNodes.Count - 1];
            instance.inUseLootNodes.Add(lootAnimationNode);
            instance.availableLootNodes.RemoveAt(instance.availableLootNodes.Count - 1);
            // Reactivates the reused node in case it was deactivated.
            lootAnimationNode.gameObject.SetActive(true);
            return lootAnimationNode.GetComponent<LootAnimationNode>();
        }
        else
        {
            lootAnimationNode = CreateCollector();
            instance.inUseLootNodes.Add(lootAnimationNode);
            return lootAnimationNode.GetComponent<LootAnimationNode>();
        }
    }

    public static void SetLootNodeAvailable(LootAnimationNode lootNode)
    {
        // Reparenting and resetting local position and scale undo the detach and move made for
        // failure and neutral collections, before the node is reused.
        lootNode.transform.parent = Singleton<LootManager>.instance.transform;
        lootNode.transform.localPosition = Vector3.zero;
        lootNode.transform.localScale = Vector3.one;
        instance.availableLootNodes.Add(lootNode);
        instance.inUseLootNodes.Remove(lootNode);
    }

    public static void CollectSuccessfully(Collectible collectible, bool destroyObject = true)
    {
        var lootAnimationNode = GetAvailableLootNode();
        // The node is not detached here, so the item animates relative to the node's position
        // under the manager.
        lootAnimationNode.CollectLootWithParam(collectible, LootAnimationNode.AnimatorParams.Success);
    }

    public static void CollectUnsuccessfully(Collectible collectible, bool destroyObject = true)
    {
        // Same as the offset variant with a zero offset.
        CollectUnsuccessfullyWithOffset(collectible, Vector3.zero);
    }

    public static void CollectUnsuccessfullyWithOffset(Collectible collectible, Vector3 offset)
    {
        var lootAnimationNode = GetAvailableLootNode();
        // Detached and moved to the item's position plus offset, so the failure animation plays
        // where the item was rather than at the manager.
        lootAnimationNode.transform.SetParent(null);
        lootAnimationNode.transform.position = collectible.transform.position + offset;

        lootAnimationNode.CollectLootWithColorAndParam(collectible, failColor, LootAnimationNode.AnimatorParams.Fail);              
    }

    public static void CollectNeutral(Collectible collectible)
    {
        var lootAnimationNode = GetAvailableLootNode();
        lootAnimationNode.transform.SetParent(null);
        lootAnimationNode.transform.position = collectible.transform.position;
        lootAnimationNode.CollectLootWithColorAndParam(collectible, neutralColor, LootAnimationNode.AnimatorParams.Neutral);
    }
    #endregion
}
