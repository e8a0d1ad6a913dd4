/*
 * Pools prefab instances loaded from Resources by path key. Each key gets an ObjectPoolData
 * holding the loaded prefab and an empty holder GameObject under the pool, whose children are the
 * idle copies. Borrow takes the first child, making one when the holder is empty, and Return
 * reparents an object back to its holder and deactivates it. MonoPoolable stores the key on each
 * copy so it can call Return itself. Keys are registered on first Get or Borrow, or in Awake from
 * initialPoolItems.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

[System.Serializable]
public class ObjectPoolItem
{
    public string resourceKey;
    public int initialPoolNumber;
}

public class ObjectPoolData
{
    public GameObject prefab;
    public Transform parentTrans;
}

public class ObjectPool : MonoSingleton<ObjectPool>
{
    public List<ObjectPoolItem> initialPoolItems;

    public bool enablePreLoad = true;

    private Dictionary<string, ObjectPoolData> poolDict = new Dictionary<string, ObjectPoolData>();

    protected override void Awake()
    {
        base.Awake();
        if (enablePreLoad)
        {
            foreach (ObjectPoolItem item in initialPoolItems)
            {
                // Keys in initialPoolItems must be unique; Dictionary.Add throws on a repeated
                // key.
                poolDict.Add(item.resourceKey, AddPoolData(item.resourceKey, item.initialPoolNumber));
            }
        }
    }

    private ObjectPoolData AddPoolData(string resourceKey, int initial = 0)
    {
        ObjectPoolData data = new ObjectPoolData();
        GameObject go = new GameObject(FormatResourceKey(resourceKey));
        data.parentTrans = go.transform;
        data.parentTrans.SetParent(transform);

		// Resources.Load returns null when no asset exists at the path; the data is still stored,
		// and Get checks for that null prefab.
		data.prefab = Resources.Load<GameObject>(resourceKey);

		for (int i = 0; i < initial; i++)
        {
            AddObjectFor(data, resourceKey, false);
        }

        return data;
    }

    private void AddObjectFor(ObjectPoolData oPD, string resourceKey, bool active = false)
    {
        GameObject go = Instantiate(oPD.prefab, oPD.parentTrans);
        //Auto-add resource key for releasing later
        MonoPoolable id = go.GetComponent<MonoPoolable>();
        if (id == null)
        {
            id = go.AddComponent<MonoPoolable>();
        }
        id.releaseKey = resourceKey;

        go.SetActive(active);
    }

    private string FormatResourceKey(string resourceKey)
    {
        // Used only to name the holder; for example "FX/Spark" becomes "FXSpark".
        return resourceKey.Replace("/", string.Empty);
    }

    public GameObject Get(string resourceKey, Transform newParent = null)
    {
        //First confirm we have the key and the resource
        if (!poolDict.ContainsKey(resourceKey))
        {
            //Create a new key if we don't have one for this resource
            poolDict.Add(resourceKey, AddPoolData(resourceKey));
        }

        if (poolDict[resourceKey].prefab == null)
        {
            Debug.LogError(resourceKey + " does not exist!");
            return null;
        }

        // Get makes a fresh instance each time and does not take one from the holder.
        GameObject go = Instantiate(poolDict[resourceKey].prefab);

        if (newParent != null)
        {
            go.transform.SetParent(newParent);
        }

        return go;
    }

    public GameObject Borrow(string resourceKey, Transform newParent)
    {
        //First confirm we have the key and the resource
        if (!poolDict.ContainsKey(resourceKey))
        {
            //Create a new key if we don't have one for this resource
            poolDict.Add(resourceKey, AddPoolData(resourceKey));
        }

        //Get from the pool
        ObjectPoolData opd = poolDict[resourceKey];
        // The holder's children are the idle copies, so an empty holder means every copy is out
        // and a new one is made.
        if(opd.parentTrans.childCount == 0)
        {
            AddObjectFor(opd, resourceKey, true);
        }
        Transform trans = opd.parentTrans.GetChild(0);
        trans.SetParent(newParent);
        trans.gameObject.SetActive(true);

        return trans.gameObject;
    }

    public void Return(string resourceKey, GameObject gameObject)
    {
        // The key must already be registered, normally by Borrow; an unknown key throws
        // KeyNotFoundException.
        ObjectPoolData opd = poolDict[resourceKey];
        gameObject.transform.SetParent(opd.parentTrans);
        gameObject.SetActive(false);
    }
}
