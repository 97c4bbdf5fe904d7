using UnityEngine;
using UnityEngine.SceneManagement;

namespace RALNOFEN.MonoUtility
{
    public static class SceneExtensions
    {
        // The first component of type T on the scene's root objects or their children, active or not
        public static T GetMonoBehaviour<T>(this Scene scene)
        {
            foreach (GameObject root in scene.GetRootGameObjects())
            {
                T component = root.GetComponentInChildren<T>(true);
                if (component != null)
                {
                    return component;
                }
            }

            Debug.LogError($"Scene \"{scene.name}\" holds no {typeof(T).Name}");
            return default;
        }

        public static void SetActive(this Scene scene, bool active)
        {
            foreach (GameObject root in scene.GetRootGameObjects())
            {
                root.SetActive(active);
            }
        }
    }
}
