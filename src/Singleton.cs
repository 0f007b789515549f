using UnityEngine;

/// <summary>
/// One instance of T, kept across scene loads on a GameObject named "(singleton) T". A destroyed
/// instance compares equal to null and is created again on the next call.
/// </summary>
public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
    private static T _instance;

    public static T Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = (T)FindObjectOfType(typeof(T));
                if (_instance == null)
                {
                    GameObject singleton = new GameObject("(singleton) " + typeof(T));
                    _instance = singleton.AddComponent<T>();
                    DontDestroyOnLoad(singleton);
                    (_instance as Singleton<T>).Initialize();
                }
            }
            return _instance;
        }
    }

    public virtual void Initialize()
    {
    }
}
