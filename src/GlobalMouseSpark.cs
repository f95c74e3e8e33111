/*
 * Shows a spark prefab at a world position under a given parent, reusing hidden instances from one
 * static queue shared by every spark.
 */
using System.Collections.Generic;
using UnityEngine;

public class GlobalMouseSpark : MonoBehaviour
{
    private static Queue<GameObject> _pool = new Queue<GameObject>();
    private const int MAX_CACHE = 4;

    public static void Show(Transform parent, Vector3 worldPos)
    {
        // An empty queue means the prefab is loaded from Resources and a new copy is instantiated.
        GameObject go = _pool.Count > 0 ? _pool.Dequeue() : Instantiate(Resources.Load<GameObject>("Common/Prefab/GlobalMouseSpark")) ;
        go.transform.SetParent(parent);
        go.transform.position = worldPos;
        go.SetActive(true);
    }

    private void OnAnimationDone()
    {
        gameObject.SetActive(false);
        // The spark has already been hidden; if four are already queued, it is destroyed rather
        // than pooled.
        if (_pool.Count >= MAX_CACHE)
            Destroy(gameObject);
        else
            _pool.Enqueue(gameObject);
    }
}
