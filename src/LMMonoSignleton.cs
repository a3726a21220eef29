using UnityEngine;

public class LMMonoSignleton<T> : MonoBehaviour where T : Component
{
    /// <summary>
    /// Statics are per closed generic type, so each T has its own instance and attach object.
    /// </summary>
    private static GameObject _attachGameObject = null;
    private static T _instance;

    public static bool HasInstance()
    {
        return LMMonoSignleton<T>._instance != null;
    }

    /// <summary>
    /// An existing T found by lookup is reused. Only when none is found is a GameObject named after
    /// T created. It is kept across scene loads and placed under MonoSingletonRoot when that
    /// exists.
    /// </summary>
    public static T GetInstance()
    {
        if (LMMonoSignleton<T>._instance == null)
        {
            // Inactive objects are not found by this lookup.
            LMMonoSignleton<T>._instance = FindObjectOfType(typeof(T)) as T;
            if (LMMonoSignleton<T>._instance == null)
            {
                GameObject obj = new GameObject(typeof(T).Name);
                DontDestroyOnLoad(obj);
                LMMonoSignleton<T>._instance = obj.AddComponent<T>();

                GameObject MonoSingletonRootGo = GameObject.Find("MonoSingletonRoot");
                if (MonoSingletonRootGo != null)
                {
                    obj.transform.parent = MonoSingletonRootGo.transform;
                }
                LMMonoSignleton<T>._attachGameObject = obj;
            }
        }
        return LMMonoSignleton<T>._instance;
    }

    /// <summary>
    /// May return null and never creates anything.
    /// </summary>
    public static T GetInstanceWithoutCreate()
    {
        if (LMMonoSignleton<T>._instance == null) {
            LMMonoSignleton<T>._instance = FindObjectOfType(typeof(T)) as T;
        }

		return LMMonoSignleton<T>._instance;
	}

    /// <summary>
    /// Destroys the instance's GameObject even when it was a scene object found by lookup.
    /// </summary>
    public static void DestroyInstance()
    {
        // Only if the instance is not null.
        if (LMMonoSignleton<T>._instance != null)
        {
            GameObject.Destroy(LMMonoSignleton<T>._instance.gameObject);
        }

        // Set the instance to null
        LMMonoSignleton<T>._instance = null;

        //kill the attach game object
        if (LMMonoSignleton<T>._attachGameObject != null)
            GameObject.Destroy(LMMonoSignleton<T>._attachGameObject);

        LMMonoSignleton<T>._attachGameObject = null;
    }
}
