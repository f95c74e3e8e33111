/*
 * Carries alliance search criteria; the constructor calls Reset, so a new object and a reset one
 * start from the same values.
 */
using System;

[Serializable]
public class AllianceSerchData
{
    // 頁數
    public int PageIndex { get; set; }

    // 搜尋名稱
    public string SearchName { get; set; }

    // 戰力限制
    public int? Limit { get; set; }

    // 人數滿額
    public bool IsFullMember { get; set; }

    // Constructor
    public AllianceSerchData()
    {
        Reset();
    }

    // 重置預設值
    public void Reset()
    {
        // Paging starts at 1, and the null name and limit leave those criteria empty.
        PageIndex = 1; 
        SearchName = null;
        Limit = null;
        IsFullMember = false;
    }
}
