using UnityEngine;

namespace LANRATIX.ACE.Core.AdvancedCoroutine
{
	/// <summary>
    /// Coroutine manager that creates a single instance among all scenes 
	/// that will be the only object responsible of executing all coroutines.
	/// </summary>
    public class CoroutineManagerComp : PreloadComponent
    {
        private static CoroutineManagerComp _instance;

        /// <summary>
        /// Allows the retrieval of this component without using Unity's GameObject.Find()
        /// function which has performance issues.
        /// </summary>
        public static CoroutineManagerComp Get()
        {
            // Throws instead of returning null, so any use before Awake fails at once.
            if (_instance == null)
            throw new System.InvalidOperationException("CoroutineManagerComp not initialized");

            return _instance;
        }
        
        protected override void Awake()
        {
            // A second copy is destroyed immediately, so only the first instance survives scene
            // loads.
            if (_instance != null && _instance != this)
            {
                GameObject.DestroyImmediate(gameObject);
            }
            else if (_instance == null)
            {
				_instance = this;
                base.Awake();
                DontDestroyOnLoad();
                // loaded is set only on the instance that survives.
                loaded = true;
            }
        }
    }
}
