/*
 * A singleton component kept across scene loads. The first instance claims the static slot and
 * loads a backdrop prefab from Resources. Any later instance destroys its own GameObject
 * immediately.
 */
using SRDebugger;
using LANRATIX.ACE.Core;
using UnityEngine;

namespace LANRATIX.ACE{

    public class SRDebuggerAdapter : BaseComponent
    {   
        private GameObject backdropPrefab;
        private GameObject backdrop;
        private static SRDebuggerAdapter _instance = null;
        
        protected override void Awake()
        {
            if (_instance != null)
            {
                if (_instance != this)
                {
                    // Duplicates return before base.Awake, so base initialisation runs only for
                    // the instance that survives.
                    DestroyImmediate(this.gameObject);
                    return;
                }
            }
            else
            {
                _instance = this;
                base.Awake();
                
                backdropPrefab = Resources.Load<GameObject>("SRDebugger/Backdrop");

                DontDestroyOnLoad();
            }
        }

        protected override void Start()
        {
            base.Start();
        }
    }
}
