using System;
using System.Collections.Generic;
using HeavyDutyInspector;
using UnityEngine;

/// <summary>
/// 成就解鎖面版的基底: lists the achievement's conditions as AchieveUnlock rows ("item [n]"),
/// spends resources on a condition when asked, and runs _callback once the achievement opens.
/// </summary>
public class AchievLockPanel : MonoBehaviour
{
    [Comment("解鎖條件容器", CommentType.Info)]
    public GameObject ItemContainer;

    /// <summary>
    /// 解鎖後更新
    /// </summary>
    protected Action _callback;

    private int _achieveId;
    private List<GameObject> _closeWith;

    /// <summary>
    /// closeWith: other open UIs that close with this panel when a row leads elsewhere.
    /// </summary>
    protected void SetInfo(int achieveId, List<GameObject> closeWith)
    {
        _achieveId = achieveId;
        _closeWith = closeWith;
        ItemContainer.ExRemoveAllChildren();

        var prefab = Resources.Load("Common/Prefab/AchieveUnlock", typeof(GameObject)) as GameObject;
        List<AchieveBase> infos = AchieveManager.GetAchieveInfo(achieveId);
        for (int i = 0; i < infos.Count; i++)
        {
            GameObject item = ItemContainer.ExAddChild(prefab, "item [" + i + "]");
            item.GetComponent<AchieveUnlock>().SetUnLockData(infos[i], i, OnClickUseResource, CloseAll);
        }
    }

    private void OnClickUseResource(int seq, GameObject target)
    {
        StartCoroutine(AchieveManager.RequestUseResourceUnlock(_achieveId, seq, target, AfterUnlock));
    }

    private void AfterUnlock()
    {
        if (_callback != null)
        {
            _callback();
        }
        Destroy(gameObject);
    }

    private void CloseAll()
    {
        if (_closeWith != null)
        {
            _closeWith.ForEach(x => { if (x != null) Destroy(x); });
        }
        Destroy(gameObject);
    }
}
