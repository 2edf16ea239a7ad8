/*
 * Reuses instances of one prefab: objects are created inactive under a container transform, handed
 * out while inactive, and counted as in use while active in the hierarchy.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class GameObjectPool
{
    public List<GameObject> ActiveObjects
    {
        get
        {
            // Builds a fresh list on every call.
            return this.objects.Where(x =>
            {
                return x.activeInHierarchy;
            }).ToList();
        }
    }

    GameObject prefab;
    Transform poolGameObject;
    List<GameObject> objects = new List<GameObject>();

    public GameObjectPool(string poolName, GameObject prefab, int initialObjectAmount, Transform parent)
    {
        this.prefab = prefab;
        // Creates a new empty container named poolName under parent; the other constructor uses
        // parent itself as the container.
        this.poolGameObject = new GameObject(poolName).transform;
        this.poolGameObject.transform.parent = parent;

        this.Prepopulate(initialObjectAmount);
    }
    public GameObjectPool(GameObject prefab, int initialObjectAmount, Transform parent)
    {
        this.prefab = prefab;
        this.poolGameObject = parent;

        this.Prepopulate(initialObjectAmount);
    }

    public GameObject PopObject()
    {
        // Returns the first inactive object without activating it; the caller must activate it, or
        // the next call hands out the same object again.
        for (int i = 0; i < this.objects.Count; i++)
        {
            if (!this.objects[i].activeInHierarchy)
            {
                return this.objects[i];
            }
        }

        return this.PushObject();
    }
    public GameObject PushObject()
    {
        // Despite its name, this always instantiates a new object and adds it to the pool.
        GameObject gameObject = GameObject.Instantiate<GameObject>(this.prefab);
        // When the second constructor gets a null parent, new objects stay at the scene root.
        if (this.poolGameObject != null)
        {
            gameObject.transform.parent = this.poolGameObject.transform;
        }
        gameObject.SetActive(false);

        this.objects.Add(gameObject);

        return gameObject;
    }
    public void DisableAll()
    {
        // Objects are only deactivated, never destroyed, so they become available again.
        this.objects.ForEach(x => x.SetActive(false));
    }

    private void Prepopulate(int objectAmount)
    {
        for (int i = 0; i < objectAmount; i++)
        {
            this.PushObject();
        }
    }
}
