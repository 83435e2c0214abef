using UnityEngine;

/// <summary>
/// The one object of T, named after the type: the device calls back to it by that name.
/// </summary>
public class TJSingleton<T> : TJLogger where T : TJSingleton<T>
{
    static T instance;

    public static T Instance
    {
        get
        {
            if (instance == null || instance.gameObject == null || !instance.gameObject.activeInHierarchy)
            {
                GameObject go = GameObject.Find(typeof(T).Name);
                instance = go != null ? go.GetComponent<T>() : new GameObject(typeof(T).Name).AddComponent<T>();
            }
            return instance;
        }
    }
}
