// Singleton (a plain class, not a MonoBehaviour)
public class Singleton<T> where T : class, new()
{
    private static T _instance;

    public static T instance
    {
        get
        {
            // Made on first use, so the constructor loads its data only when it is first needed.
            if (_instance == null)
            {
                _instance = new T();
            }

            return _instance;
        }
    }
}
