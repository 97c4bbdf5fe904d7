/*
 * Loads the scene named by sceneToLoad, either automatically from Awake or Start depending on two
 * flags, or when Execute is called from a UI event.
 */
using JetBrains.Annotations;
using LANRATIX.ACE.Core;
using UnityEngine.SceneManagement;

namespace LANRATIX.ACE.UI
{
    public class SceneLoader : BaseComponent
    {
        public string sceneToLoad;
        public bool loadSceneOnStart;
        public bool loadSceneOnAwake;

        protected override void Awake()
        {
            base.Awake();
            if (loadSceneOnAwake)
            {
                Execute();
            }
        }

        protected override void Start()
        {
            base.Start();
            if (loadSceneOnStart)
            {
                Execute();
            }
        }

        [UsedImplicitly]
        //Call this for loading using a UI Event
        public virtual void Execute()
        {
            // Uses the default single mode, which unloads the scenes that are already loaded.
            SceneManager.LoadScene(sceneToLoad);
        }
    }
}
