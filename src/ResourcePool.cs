/*
 * Recycles prefab instances by resource path. Load reuses a queued instance or loads the prefab
 * from Resources. It then wraps the instance in a new RRContainer under the caller's parent and
 * resets it with the item. When that container is destroyed, it hands the instance back through
 * Add, which moves it under the pool object and queues it.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class ResourcePool : MonoBehaviour
{
    private static ResourcePool _instance;
    /// <summary>
    /// Created on first access as a GameObject that persists across scene loads.
    /// </summary>
    public static ResourcePool Instance
    {
        get
        {
            if (_instance == null)
            {
                GameObject obj = new GameObject("ResourcePool", new Type[] { typeof(ResourcePool) });
                GameObject.DontDestroyOnLoad(obj);

                _instance = obj.GetComponent<ResourcePool>();
            }
            return _instance;
        }
    }

    private Dictionary<string, Queue<BaseResourceObj>> _pools = new Dictionary<string, Queue<BaseResourceObj>>();

    public void Add(string path, BaseResourceObj obj)
    {
        if (path.ExIsNull() || obj.ExIsNull()
            || this.ExIsNull())
            return;

        if (_pools.ContainsKey(path) == false)
            _pools.Add(path, new Queue<BaseResourceObj>());

        // At most 30 instances are kept per path; any further returned object is not queued.
        if (_pools[path].Count < 30)
        {
            obj.ClearUI();

            obj.transform.SetParent(transform, false);
            obj.transform.localPosition = Vector3.zero;
            obj.transform.localScale = Vector3.one;

            _pools[path].Enqueue(obj);
        }
    }

    public BaseResourceObj Load(GameObject parent, string path, IResourceItem item, object[] param = null)
    {
        BaseResourceObj obj = null;
        // A path that was never added, or whose queue is empty, falls through to loading the
        // prefab.
        if (_pools.ContainsKey(path) && _pools[path].Count > 0)
            obj = _pools[path].Dequeue();

        if (obj == null)
        {
            GameObject prefabObj = Resources.Load(path, typeof(GameObject)) as GameObject;
            // The prefab is loaded from Resources on each pool miss.
            obj = gameObject.ExAddChild(prefabObj).GetComponent<BaseResourceObj>();
        }

        // The container owns the instance from here on, and its destruction is what returns the
        // instance to the pool.
        GameObject container = new GameObject("RRContainer", new Type[] { typeof(RectTransform), typeof(ResourceRecoveryContainer) });
        container.transform.SetParent(parent.transform, false);
        ResourceRecoveryContainer rrc = container.GetComponent<ResourceRecoveryContainer>();
        rrc.Set(path, obj);

        obj.ResetUI(item, rrc, param);

        return obj;
    }
}
