/*
 * Finds and caches the scene object of type T on first access, logging an error and returning null
 * when there is none; a destroyed instance counts as null, so the next access searches again.
 */
using UnityEngine;

public class SingletonMonoBehaviour<T> : BaseMonoBehaviour where T : BaseMonoBehaviour
{
    protected static T instance;

    public static T Instance
    {
        get
        {
            if (instance == null)
            {
                instance = (T)FindObjectOfType(typeof(T));

                if (instance == null)
                {
                    Debug.LogError("An instance of " + typeof(T) + " is needed in the scene, but there is none.");
                }
            }

            return instance;
        }
    }
}
