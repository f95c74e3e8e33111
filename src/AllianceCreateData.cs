/*
 * Collects the form values for creating an alliance; the constructor presets join mode ALL and
 * badge 1, and IsFieldOk decides whether the form may be submitted.
 */
using Assets.Alliance.Scripts;
using Assets.Alliance.Scripts.Enums;
using UnityEngine;

public class AllianceCreateData
{
    // 聯盟名稱
    public string AllianceName
    {
        get;
        set;
    }

    // 聯盟頭像
    public int BadgeId
    {
        get;
        set;
    }

    // 加入模式
    public AllianceAddType AddWay
    {
        get;
        set;
    }

    // 戰力限制
    public int? Limit
    {
        get;
        set;
    }

    // 聯盟入盟宣言
    public string BoardContent
    {
        get;
        set;
    }

    // Constructor
    public AllianceCreateData()
    {
        AddWay = AllianceAddType.ALL;
        BadgeId = 1;
    }

    // 檢查必填是否都 OK
    public bool IsFieldOk
    {
        get
        {
            // Only the name is required: a null or empty name fails, while badge, join mode, limit
            // and board text are not checked.
            if (AllianceName.ExIsNullOrEmpty())
            {
                return false;
            }

            return true;
        }
    }
}
