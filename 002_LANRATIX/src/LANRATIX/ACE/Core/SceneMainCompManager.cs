using UnityEngine;
using UnityEngine.SceneManagement;

namespace LANRATIX.ACE.Core
{
    /// <summary>
    /// Finds components across the loaded scenes (the game scene and the additive ones over it).
    /// </summary>
    public class SceneMainCompManager
    {
        private static SceneMainCompManager _instance;

        public static SceneMainCompManager Inst()
        {
            return _instance ?? (_instance = new SceneMainCompManager());
        }

        /// <summary>
        /// The first active component of that type in the active scene, else in the other loaded scenes;
        /// null if there is none.
        /// </summary>
        public T GetComponentInActiveScenes<T>() where T : class
        {
            T found = FindInScene<T>(SceneManager.GetActiveScene());
            for (int i = 0; found == null && i < SceneManager.sceneCount; i++)
            {
                found = FindInScene<T>(SceneManager.GetSceneAt(i));
            }

            return found;
        }

        private static T FindInScene<T>(Scene scene) where T : class
        {
            if (!scene.IsValid() || !scene.isLoaded)
            {
                return null;
            }

            foreach (GameObject root in scene.GetRootGameObjects())
            {
                T component = root.GetComponentInChildren<T>();
                if (component != null)
                {
                    return component;
                }
            }

            return null;
        }
    }
}
