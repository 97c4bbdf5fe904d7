using LANRATIX.ACE.Core.AdvancedCoroutine;
using UnityEngine;

namespace LANRATIX.ACE.Core
{
    /// <summary>
    /// Base of the app's components: the Unity messages as virtual methods that subclasses extend
    /// (calling base first), plus the helpers they share.
    /// </summary>
    public class BaseComponent : TTMonoBehaviour
    {
        protected virtual void Awake()
        {
        }

        protected virtual void Start()
        {
        }

        protected virtual void OnEnable()
        {
        }

        protected virtual void OnDisable()
        {
        }

        protected virtual void Update()
        {
        }

        protected virtual void FixedUpdate()
        {
        }

        protected virtual void OnDestroy()
        {
        }

        protected virtual void OnApplicationQuit()
        {
        }

        /// <summary>
        /// Keeps this component's whole object alive across scene loads.
        /// </summary>
        protected void DontDestroyOnLoad()
        {
            DontDestroyOnLoad(gameObject);
        }
    }
}
