/*
 * Keeps one shared instance per MonoBehaviour type. Reading Instance while none is set
 * instantiates the Resources prefab named after the type. Awake registers the first live component
 * and destroys the game object of any later copy. OnDestroy clears the slot only when the
 * registered instance is the one going away.
 */
using UnityEngine;

public abstract class SingletonObject<T> : MonoBehaviour where T : MonoBehaviour
{
    private static T _instance;

    public static T Instance
    {
        get
        {
            if (_instance == null)
                _instance = Instantiate(Resources.Load<T>(typeof(T).Name));
            return _instance;
        }
        set
        {
            if (_instance != null)
            {
                if (_instance.GetHashCode() != value.GetHashCode())
                    Destroy(value.gameObject);
            }
            else
            {
                _instance = value;
            }
        }
    }

    private void Awake()
    {
        Instance = gameObject.GetComponent<T>();
    }

    private void OnDestroy()
    {
        if (_instance.GetHashCode() == gameObject.GetComponent<T>().GetHashCode())
            _instance = null;
    }
}

public abstract class Singleton<T> : SingletonObject<T> where T : MonoBehaviour { }
