using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 卡片排序與篩選面版 over the caller's SortData (sort type, attribute and class filters); cancel
/// puts the old values back.
/// </summary>
public class PlayerClassifyUI : MonoBehaviour
{
    private SortData _data;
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
        _oldType = data.Type;
        _oldAttribute = new List<int>(data.Attribute);
        _oldSep = new List<int>(data.Sep);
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
}
