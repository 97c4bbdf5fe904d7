/*
 * Lets an object react when a collider carrying CollectibleHandler enters it. While enabled, its
 * collider is forced into trigger mode so that the handler's trigger callback fires. onTouch runs
 * only while enabled. Disabling restores the trigger setting recorded in Awake.
 */
using UnityEngine;

public class Triggerable : MonoBehaviour
{
    #region Type Declarations

    #endregion

    #region Members

    [SerializeField]
    UnityEngine.Events.UnityEvent onTouch;

    bool previousTriggerState;

    private new Collider2D collider2D;

    #endregion

    #region Properties

    #endregion

    #region Methods

    public void Awake()
    {
        collider2D = GetComponent<Collider2D>();
        // Recorded before OnEnable forces the collider into trigger mode, so disabling returns to
        // the starting setting.
        previousTriggerState = collider2D.isTrigger;
    }

    public virtual void OnTouch()
    {
        if (enabled)
        {
            onTouch.Invoke();
        }
    }

    public void OnEnable()
    {
        collider2D.isTrigger = true;
    }

    public void OnDisable()
    {
        collider2D.isTrigger = previousTriggerState;
    }

    public void AddInvocation(UnityEngine.Events.UnityAction action)
    {
        onTouch.AddListener(action);
    }

    public void RemoveInvocation(UnityEngine.Events.UnityAction action)
    {
        onTouch.RemoveListener(action);
    }
    #endregion
}
