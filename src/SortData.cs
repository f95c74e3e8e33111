using System;
using System.Collections.Generic;

/// <summary>
/// 卡片排序與篩選條件: the sort type plus the attribute and sep (職業) values a list keeps.
/// SortCardMethod drops a card whose Attribute or Sep is missing here, so both start full.
/// </summary>
[Serializable]
public class SortData
{
    public SortData(SelectSort type, bool isIncrease)
    {
        Type = type;
        IsIncrease = isIncrease;
        Attribute = new List<int>();
        for (int i = (int)PlayerAttribute.Blue; i <= (int)PlayerAttribute.SecretSquare; i++)
            Attribute.Add(i);
        Sep = new List<int>();
        for (int i = (int)PlayerSep1.Fighter; i <= (int)PlayerSep1.Pastor; i++)
            Sep.Add(i);
    }

    /// <summary>
    /// 排序方式
    /// </summary>
    public SelectSort Type { get; set; }

    /// <summary>
    /// 是否遞增
    /// </summary>
    public bool IsIncrease { get; set; }

    /// <summary>
    /// 保留的屬性 (PlayerAttribute values)
    /// </summary>
    public List<int> Attribute { get; set; }

    /// <summary>
    /// 保留的職業 (PlayerSep1 values)
    /// </summary>
    public List<int> Sep { get; set; }
}
