/*
 * Creates child objects under a parent in three ways: a new empty object, a clone of a template,
 * or a prefab loaded from an asset bundle through DatasManager. Synchronous cloning fills any
 * PreloadImageBodys images, sets the requested active state, and then parents the clone without
 * keeping its world position. The async path clones the prefab while it is deactivated. If there
 * are images, it preloads them behind a loading mask in a coroutine started on the parent. Only
 * after that does it parent the clone and call the callback. The ordering helpers clone first and
 * then move the clone relative to a sibling or to either end.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using EngineU5.DatasManagerV2;
using EngineU5.DatasManagerV2.Components;
using Engine.Datas;

public static class GameObjectExtension
{
    public static GameObject ExAddNewObj(this GameObject obj, string name,params Type[] components)
    {
        GameObject newObj = new GameObject(name, components);
        // Passing false keeps the local transform values, so the new object sits at the parent's
        // origin.
        newObj.transform.SetParent(obj.transform, false);
        return newObj;
    }

    public static GameObject ExAddChild(this GameObject obj, GameObject childObj, string name = null, bool childActive = true)
    {

        if (childObj == null == true)
        {
            DebugEx.LogError("ExAddChild : 找不到要新增的對象");
            return null;
        }

        // The source's own active flag is saved so it can be restored after cloning.
        var active = childObj.activeSelf;
        // A source that is inactive only because of its parents would clone as active at the scene
        // root. Clearing its own flag first makes the clone start inactive.
        if(childObj.activeInHierarchy == false)
        {
            childObj.SetActive(false);
        }
        
        GameObject newObj = GameObject.Instantiate<GameObject>(childObj);

        if (childObj.activeInHierarchy == false)
        {
            childObj.SetActive(active);
        }

        // Images are set while the clone may still be inactive and before it is parented.
        var preload = newObj.GetComponent<PreloadImageBodys>();
        if (preload != null)
        {
            preload.SetImages();
        }

        // The clone takes childActive no matter what the source's own flag was.
        newObj.SetActive(childActive);

        var newTrans = newObj.transform;

        if (newTrans != null)
        {
            newTrans.SetParent(obj.transform, false);
            // With a null or empty name, the clone keeps Unity's default "(Clone)" name.
            if (name.ExIsNullOrEmpty() == false)
            {
                newTrans.name = name;
            }

            return newObj;
        }

        
        DebugEx.LogError("ExAddChild : Transform is not find");
        return null;

    }

    /// <summary>
    /// Overload that leaves the clone's default name.
    /// </summary>
    public static void ExAddChildAsync(this GameObject parent, GameObject childPrefab, Action<GameObject> cb = null)
    {
        parent.ExAddChildAsync(childPrefab, null, cb);
    }

    public static void ExAddChildAsync(this GameObject parent,GameObject childPrefab,string name,Action<GameObject> cb = null)
    {
        if (childPrefab == null == true)
        {
            DebugEx.LogError("ExAddChild : 找不到要新增的對象");
            return;
        }

        var active = childPrefab.activeSelf;
        // Unlike ExAddChild, the prefab is always deactivated before cloning, so the clone stays
        // inactive while images load. The prefab's saved flag later becomes the clone's active
        // state.
        childPrefab.SetActive(false);

        GameObject child = GameObject.Instantiate<GameObject>(childPrefab);
        childPrefab.SetActive(active);

        var preload = child.GetComponent<PreloadImageBodys>();
        if(preload != null)
        {
            // With images to preload, parenting and the callback wait for the coroutine. Otherwise
            // both happen before this method returns.
            CoroutineV2.Single(GameObjectExtension.PreloadBodyAsync(parent, child, preload, name, active, cb)).Start(parent);
        }
        else
        {
            GameObjectExtension.SetParentAsync(parent, child, name, active, cb);
        }
    }

    private static IEnumerator PreloadBodyAsync(GameObject parent,GameObject child,PreloadImageBodys preload, string name, bool active, Action<GameObject> cb)
    {
        // The mask covers only the image preload and is hidden before parenting.
        MainControl.Instance.ShowLoadingMask();
        yield return preload.PreloadAndSetImages();
        MainControl.Instance.HideLoadingMask();

        GameObjectExtension.SetParentAsync(parent, child, name, active, cb);
    }

    private static void SetParentAsync(GameObject parent, GameObject child, string name, bool active, Action<GameObject> cb)
    {
        // The clone is activated before it is parented, so its enable callbacks run while it is
        // still at the scene root.
        child.SetActive(active);

        var newTrans = child.transform;
        if (newTrans != null)
        {
            newTrans.SetParent(parent.transform, false);
            if (name.ExIsNullOrEmpty() == false)
            {
                newTrans.name = name;
            }

            // The callback receives the clone, and only once parenting has succeeded.
            if (cb != null)
            {
                cb(child);
            }
        }
        else
        {
            DebugEx.LogError("ExAddChild : Transform is not find");
        }
    }

    public static void ExRemoveAllChildren(this GameObject parent)
    {
        if (parent == null == true)
        {
            return;
        }

        parent.transform.ExRemoveAllChildren();
    }


    /// <summary>
    /// Clones childA under obj, then orders the clone relative to childB. Returns the clone, or
    /// null if cloning failed.
    /// </summary>
    public static GameObject ExAddChildAOverThenB(this GameObject obj, GameObject childA, GameObject childB, string name = null, bool childActive = true)
    {
        var goA = obj.ExAddChild(childA, name, childActive);
        if (goA != null == true)
        {
            Transform traB = goA.transform;
            if (traB != null == true)
            {
                // childB must be non-null, because its transform is read directly here.
                traB.ExSetOrderOverTheObj(childB.transform);
            }
        }
        return goA;
    }

    public static GameObject ExAddChildAUnderThenB(this GameObject obj, GameObject childA, GameObject childB, string name = null, bool childActive = true)
    {
        var goA = obj.ExAddChild(childA, name, childActive);
        if (goA != null == true)
        {
            Transform traB = goA.transform;
            if (traB != null == true)
            {
                traB.ExSetOrderUnderTheObj(childB.transform);
            }
        }
        return goA;
    }

    /// <summary>
    /// Clones the child with the default active state and moves it to the highest order among its
    /// siblings.
    /// </summary>
    public static GameObject ExAddChildHighestOrder(this GameObject obj,GameObject child, string name = null)
    {
        var childGo = obj.ExAddChild(child, name);
        if (childGo != null == true)
        {
            Transform childTra = childGo.transform;
            if (childTra != null == true)
            {
                childTra.ExSetHighestOrder();
            }
        }
        return childGo;
    }

    /// <summary>
    /// Clones the child with the default active state and moves it to the lowest order among its
    /// siblings.
    /// </summary>
    public static GameObject ExAddChildLowestOrder(this GameObject obj, GameObject child, string name = null)
    {
        var childGo = obj.ExAddChild(child, name);
        if (childGo != null == true)
        {
            Transform childTra = childGo.transform;
            if (childTra != null == true)
            {
                childTra.ExSetLowestOrder();
            }
        }
        return childGo;
    }

    //由assetbundle 取得的轉成物件新增
    public static void ExAddChild(this GameObject parent,string bundleName,int bundleVer,string objectName,string name = null,
        StorageType storageType = StorageType.WeakSave,bool isAsync = false,Action<GameObject> callBack = null)
    {
        // Fire-and-forget form of ExAddChildRoutine that discards the returned Coroutine.
        parent.ExAddChildRoutine(bundleName, bundleVer, objectName, name, storageType, isAsync, callBack);
    }

    public static Coroutine ExAddChildRoutine(this GameObject parent, string bundleName, 
        int bundleVer, string objectName, string name = null,StorageType storageType = StorageType.WeakSave, bool isAsync = false, Action<GameObject> callBack = null)
    {
        parent.StopCoroutinesBy(true);

        GameObjBundleRequest request = new GameObjBundleRequest(bundleName, bundleVer, objectName);
        request.StorageType = storageType;
        request.IsAsyncRes = isAsync;

        // Both completion callbacks do the same thing. The coroutine is started with the parent as
        // its owner.
        return CoroutineV2.Single(DatasManager.Load(request, () =>
        {
            OnComplete(parent, request.MainData, name, callBack);
        },()=> 
        {
            OnComplete(parent, request.MainData, name, callBack);
        })).Start(parent);
    }


    private static void OnComplete(GameObject parent, object data, string name, Action<GameObject> callBack)
    {

        // If the parent has been destroyed or the load returned no data, nothing happens and the
        // callback is not called.
        if (parent != null == true && data != null == true)
        {

            // ExAddChild clones this loaded object, but callBack receives the loaded object
            // itself, not the new child.
            GameObject obj = (GameObject)data;

            parent.ExAddChild(obj, name);
            if (callBack != null == true)
            {
                callBack(obj);
            }
        }
    }

}
