/*
 * Makes an object tappable while the component is enabled. Enabling moves it to the Tappable layer
 * that CollectibleHandler's raycasts target, tags it Obstacle, and makes its collider a trigger
 * unless collidable is set. Disabling restores the layer, tag and trigger state recorded in Awake.
 * OnTap runs the serialized event only while enabled.
 */
using UnityEngine;

public class Tappable : MonoBehaviour
{
    #region Type Declarations

    #endregion

    #region Members

    int previousLayerValue;
    string previousTagValue = "";
    bool previousTriggerValue;

    [SerializeField]
    UnityEngine.Events.UnityEvent onTap;

    [SerializeField]
    bool collidable;

    #endregion

    #region Properties

    #endregion

    #region Methods

    public void Awake()
    {
        previousLayerValue = this.gameObject.layer;
        previousTagValue = this.gameObject.tag;
        // Recorded in Awake, which runs before the first OnEnable changes these values, so
        // disabling restores the object's starting layer, tag and trigger setting.
        previousTriggerValue = GetComponent<Collider2D>().isTrigger;
    }

    public void OnTap()
    {
        if (enabled)
        {
            onTap.Invoke();
        }
    }

    public void OnEnable()
    {
        gameObject.layer = LayerMask.NameToLayer("Tappable");
        gameObject.tag = "Obstacle";
        // A non-collidable tappable becomes a trigger so that it does not physically block other
        // colliders.
        GetComponent<Collider2D>().isTrigger = !collidable;
    }

    public void OnDisable()
    {
        gameObject.layer = previousLayerValue;
        gameObject.tag = previousTagValue;
        GetComponent<Collider2D>().isTrigger = previousTriggerValue;
    }

    public void AddInvocation(UnityEngine.Events.UnityAction action)
    {
        onTap.AddListener(action);
    }

    public void RemoveInvocation(UnityEngine.Events.UnityAction action)
    {
        onTap.RemoveListener(action);
    }
    #endregion
}
