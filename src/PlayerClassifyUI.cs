using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 卡片排序與篩選面版: edits the caller's SortData (sort type, attribute and class filters).
/// OK keeps the changes and runs the callback; cancel puts the old values back.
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
