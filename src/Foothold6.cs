/*
 * Inn foothold that shows an OPEN or a Close marker. Its data maps slot keys to string counts.
 * Close is shown only when every slot is unlocked and every count is 0 or less. The FH_INN_UPDATE
 * subscription is added in OnEnable and removed in OnDisable, both only while connected, through
 * its own JgUIData lookup.
 */
using System.Collections.Generic;
using UnityEngine;
using HeavyDutyInspector;
using Common.Settings;
using Common.Data;
using Assets.Common.Scripts.Datas.UIData;

public class Foothold6 : FootholdBase
{
    #region Inspector

    [HeavyDutyInspector.Comment("OPEN 的標誌", HeavyDutyInspector.CommentType.Info)]
    public GameObject OpenObj;

    [HeavyDutyInspector.Comment("Close 的標誌", HeavyDutyInspector.CommentType.Info)]
    public GameObject CloseObj;

    #endregion

    void OnEnable()
    {
        if (!Engine.Net.NetManager.IsConnectToServer())
        {
            return;
        }

        JgUIData.JigsawEvent.AddCallback(JigsawDataType.FH_INN_UPDATE, refreshUI);
    }

    public override void UpdateFootholdDisplay()
    {
        // OPEN is the default; the loop below returns early to keep it.
        OpenObj.SetActive(true);
        CloseObj.SetActive(false);

        if (_footholdData.Data == null)
        {
            return;
        }

        // Returns at the first locked slot or the first positive count. Empty data falls through
        // and shows Close.
        foreach (KeyValuePair<string, Json> fhid in _footholdData.Data)
        {
            if (!IsUnLock(int.Parse(fhid.Key))) //如果插頭沒解鎖
            {
                return;
            }
            // Each value is read as a string and parsed as an int.
            if (int.Parse((string)fhid.Value) > 0)
            {
                return;
            }
        }
        // 如果東西都有解鎖就會是這樣
        OpenObj.SetActive(false);
        CloseObj.SetActive(true);
    }

    void refreshUI(params object[] obj)
    {
        // The event payload is compared with the foothold id here, not the jigsaw id.
        int footholdId = (int)obj[0];
        if (_footholdId == footholdId)
        {
            UpdateFootholdDisplay();
        }
    }

    JigsawUIData JgUIData
    {
        get { return (JigsawUIData)PBDatas.UIDatas.UI(SID.JigsawController); }
    }

    void OnDisable()
    {
        if (!Engine.Net.NetManager.IsConnectToServer())
        {
            return;
        }

        JgUIData.JigsawEvent.RemoveCallback(JigsawDataType.FH_INN_UPDATE, refreshUI);
    }

    /// <summary>
    /// The index selects an entry in the inn's Item Json whose value is an InnSub row id. An
    /// AchieveId of -1 counts as unlocked without checking achievements.
    /// </summary>
    bool IsUnLock(int index)
    {
        //哪個酒館
        Json item = PBSettingsV3.FootholdOperation.Inn[_footholdId].Item;
        //那一個插旗
        int type = (int)item[index];
        // 該插旗的等級設定
        Common.Settings.TablesV3.FootholdOperationTable.InnSubTable.Row InnSub = PBSettingsV3.FootholdOperation.InnSub[type];
        // 檢查等級表 AchieveId=-1 | 等級不等 -1 則解鎖
        bool isunlock = InnSub.AchieveId == -1 || PBDatas.AchieveData.IsUnlock(InnSub.AchieveId);
        return isunlock;
    }
}
