/*
 * Loads and caches one asset of type T from a Resources folder, using the type's full name as its
 * path; returns null if the asset is missing or of another type.
 */
using UnityEngine;

public class SingletonScriptableObject<T> : ScriptableObject where T : ScriptableObject
{
    private static T instance;

    public static T Instance
    {
        get
        {
            if (instance == null)
            {
                instance = Resources.Load(typeof(T).ToString()) as T;
            }

            return instance;
        }
    }

    public static void Delete()
    {
        Debug.Log("Deleting Singleton of type: " + typeof(T));
        instance = null;
    }
}
