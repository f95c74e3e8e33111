using System;
using HeavyDutyInspector;
using UnityEngine;

/// <summary>
/// 世界地圖上的島按鈕: a click reports this world and island to the world map.
/// </summary>
public class IslandBtn : MonoBehaviour
{
    [Comment("島編號", CommentType.Info)]
    public int IslandIndex;

    private int _worldIndex;
    private Action<int, int> _onClick;

    public void Init(int worldIndex, Action<int, int> onClick)
    {
        _worldIndex = worldIndex;
        _onClick = onClick;
    }

    public void OnClick()
    {
        if (_onClick != null)
        {
            _onClick(_worldIndex, IslandIndex);
        }
    }
}
