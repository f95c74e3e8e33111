using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 卡片排序與篩選面版: edits the caller's SortData (sort type, attribute and class filters).
/// Only the sorts of the caller's SortMsgType show. OK keeps the changes and runs the callback;
/// cancel puts the old values back.
/// </summary>
public class PlayerClassifyUI : MonoBehaviour
{
    private SortData _data;
    private Action _callback;
    private SelectSort _oldType;
    private List<int> _oldAttribute;
    private List<int> _oldSep;

    public static GameObject Show(SortData data, Action callback, SortMsgType type = SortMsgType.NORMAL)
    {
        GameObject prefab = Resources.Load("Common/Prefab/PlayerClassifyUI", typeof(GameObject)) as GameObject;
        GameObject go = MainControl.NowCanvas.ExAddChild(prefab);
        go.GetComponent<PlayerClassifyUI>().init(data, callback, type);
        return go;
    }

    private void init(SortData data, Action callback, SortMsgType type)
    {
        _data = data;
        _callback = callback;
        _oldType = data.Type;
        _oldAttribute = new List<int>(data.Attribute);
        _oldSep = new List<int>(data.Sep);
        // Each caller's list handles one group of sorts (the tens of SelectSort): NORMAL the hero
        // sorts 1-7, the friend lists 21-25, ARMY 31-33, STAR 41-47 and NONE none.
        int group = type == SortMsgType.NORMAL ? 0 : type == SortMsgType.FRIEND || type == SortMsgType.FRIEND_BATTLE ? 2
            : type == SortMsgType.ARMY ? 3 : type == SortMsgType.STAR ? 4 : -1;
        foreach (Transform child in transform)
        {
            if (child.name.StartsWith("Sort"))
            {
                child.gameObject.SetActive(int.Parse(child.name.Substring(4)) / 10 == group);
            }
        }
    }

    /// <summary>
    /// 排序方式 (a SelectSort value)
    /// </summary>
    public void OnClickSort(int selectSort)
    {
        _data.Type = (SelectSort)selectSort;
    }

    /// <summary>
    /// 屬性篩選開關
    /// </summary>
    public void OnClickAttribute(int attribute)
    {
        Toggle(_data.Attribute, attribute);
    }

    /// <summary>
    /// 職業篩選開關
    /// </summary>
    public void OnClickSep(int sep)
    {
        Toggle(_data.Sep, sep);
    }

    public void OnClickOk()
    {
        if (_callback != null)
        {
            _callback();
        }
        Destroy(gameObject);
    }

    public void OnClickCancel()
    {
        _data.Type = _oldType;
        _data.Attribute.Clear();
        _data.Attribute.AddRange(_oldAttribute);
        _data.Sep.Clear();
        _data.Sep.AddRange(_oldSep);
        Destroy(gameObject);
    }

    private static void Toggle(List<int> list, int value)
    {
        if (!list.Remove(value))
        {
            list.Add(value);
        }
    }
}
