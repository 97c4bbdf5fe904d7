using UnityEngine;

// One instance of T in the app: the one in the scenes, or else one made on first use that is kept across scene loads
public abstract class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
    private static T s_Instance;

    public static T instance
    {
        get
        {
            if (s_Instance == null)
            {
                s_Instance = FindObjectOfType<T>();
                if (s_Instance == null)
                {
                    var instanceObject = new GameObject(typeof(T).Name);
                    DontDestroyOnLoad(instanceObject);
                    s_Instance = instanceObject.AddComponent<T>();
                }
            }
            return s_Instance;
        }
    }
}
