/*
 * Loads the lock panel prefab, adds it under the current canvas, and initialises it with an
 * achievement id and a callback to run after unlocking.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class AchieveCommonLockPanel : AchievLockPanel
{
    public static GameObject addObject(int achieveid, Action afterUnlockUpdate, GameObject parent = null)
    {
        GameObject prefab = Resources.Load("Common/Prefab/AchieveCommonLockPanel", typeof(GameObject)) as GameObject;
        GameObject prefabobj = MainControl.NowCanvas.ExAddChild(prefab);

        prefabobj.transform.GetComponent<AchieveCommonLockPanel>().init(achieveid, afterUnlockUpdate, parent);

        return prefabobj;
    }

    void init(int achieveid, Action afterUnlockUpdate, GameObject parent)
    {
        _callback = afterUnlockUpdate;

        // The list stays null unless a parent is given, so SetInfo receives either null or a
        // one-item list holding that parent.
        List<GameObject> lst = null;

        if (parent != null)
        {
            if (lst == null)
            {
                lst = new List<GameObject>();
            }
            lst.Add(parent);
        }

        SetInfo(achieveid, lst);
    }

}
