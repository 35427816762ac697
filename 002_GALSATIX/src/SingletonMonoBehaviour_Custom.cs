/*
 * Lazily supplies one T per type. The static constructor runs once per closed T on first access;
 * it reuses a T already in the scene or creates a persistent GameObject carrying one, and Instance
 * then returns it.
 */
using UnityEngine;

public class SingletonMonoBehaviour_Custom<T> where T : MonoBehaviour
{
    protected static T instance;

    static SingletonMonoBehaviour_Custom()
    {
        T existing = UnityEngine.Object.FindObjectOfType(typeof(T)) as T;
        GameObject go = (null != existing) ? existing.gameObject : null;
        if (null == go)
        {
            go = new GameObject(typeof(T).Name);
            instance = go.AddComponent<T>();
            UnityEngine.Object.DontDestroyOnLoad(go);
        }
        instance = go.GetComponent<T>();
    }

    protected SingletonMonoBehaviour_Custom()
    {
    }

    public static T Instance
    {
        get { return instance; }
    }
}
