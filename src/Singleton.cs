/*
 * Gives lazy global access to the first scene object of type T that is found, caching it; Delete
 * only clears the cache, so the next access searches again.
 */
using UnityEngine;

public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
    protected static T instance;

    public static T Instance
    {
        get
        {
            if (instance == null)
            {
                instance = (T)FindObjectOfType(typeof(T));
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
