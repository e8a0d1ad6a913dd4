using UnityEngine;

// Singleton (with Don't Destroy on Load)
public abstract class MonoSingletonDontDestroy<T> : MonoBehaviour where T : MonoBehaviour
{
    /// <summary>
    /// Runs only on the instance that is kept, in place of Awake.
    /// </summary>
    public abstract void OnAwake();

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
                    // Created instances also survive scene loads.
                    DontDestroyOnLoad(_instance.gameObject);
                    go.name = typeof(T).ToString();
                }
            }

            return _instance;
        }
    }

    void Awake()
    {
        // Any later copy destroys itself, so the first one persists across scenes; the getter may
        // already have found this one.
        if (_instance != null && _instance != this)
        {
            Destroy(gameObject);
        }
        else
        {
            _instance = gameObject.GetComponent<T>();
            DontDestroyOnLoad(_instance.gameObject);
            OnAwake();
        }
    }
}
