/*
 * Gives each subclass T one static instance: the getter returns the cached one, otherwise searches
 * the scene, and as a last resort creates a new GameObject with T attached. Awake claims the slot
 * if it is empty and only warns on duplicates, and OnDestroy clears the slot so the next access
 * searches again.
 */
using UnityEngine;

// Singleton (not Don't Destroy on Load)
public class MonoSingleton<T> : MonoBehaviour where T : MonoBehaviour
{
    private static T _instance;

    public static T instance
    {
        get
        {
            if (!_instance)
            {
                _instance = FindObjectOfType<T>();
                if (_instance == null)
                {
                    Debug.LogError("Missing singleton " + typeof(T) + ". Creating one");
                    GameObject go = new GameObject();
                    _instance = go.AddComponent<T>();
                    go.name = typeof(T).ToString();
                }
            }

            return _instance;
        }
    }

    protected virtual void Awake()
    {
        if (_instance == null)
        {
            _instance = gameObject.GetComponent<T>();
        }
        else
        {
            Debug.LogWarning("Possible duplicate of " + gameObject.name);
        }
    }

    protected virtual void OnDestroy()
    {
        _instance = null;
    }
}
