/*
 * Gives each component type T one shared instance. GetInstance reuses the cached one, then
 * searches for an existing T, and only then creates a GameObject named after T. That object
 * survives scene loads and goes under MonoSingletonRoot if such an object is found.
 */
using UnityEngine;

public class LMMonoSignleton<T> : MonoBehaviour where T : Component
{
    /// <summary>
    /// Static fields of a generic class are separate for each T, so every singleton type keeps its
    /// own instance and created object.
    /// </summary>
    private static GameObject _attachGameObject = null;
    private static T _instance;

    public static bool HasInstance()
    {
        return _instance != null;
    }

    public static T GetInstance()
    {
        if (_instance == null)
        {
            _instance = FindObjectOfType(typeof(T)) as T;
            if (_instance == null)
            {
                GameObject obj = new GameObject(typeof(T).Name);
                DontDestroyOnLoad(obj);
                _instance = obj.AddComponent<T>();

                GameObject MonoSingletonRootGo = GameObject.Find("MonoSingletonRoot");
                if (MonoSingletonRootGo != null)
                {
                    obj.transform.parent = MonoSingletonRootGo.transform;
                }
                _attachGameObject = obj;
            }
        }
        return _instance;
    }

    public static T GetInstanceWithoutCreate()
    {
        // Unlike GetInstance, this never creates anything, and it returns null when no T exists.
        if (_instance == null) {
            _instance = FindObjectOfType(typeof(T)) as T;
        }

		return _instance;
	}

    public static void DestroyInstance()
    {
        // Only if the instance is not null.
        if (_instance != null)
        {
            GameObject.Destroy(_instance.gameObject);
        }

        // Set the instance to null
        _instance = null;

        //kill the attach game object
        if (_attachGameObject != null)
            GameObject.Destroy(_attachGameObject);

        _attachGameObject = null;
    }
}
