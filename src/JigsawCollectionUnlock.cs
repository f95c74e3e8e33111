/*
 * Shows one unlock-condition slot of a collection card: a locked or met sprite and the condition
 * text. The condition comes from the achievement's condition list at the slot index; with no
 * achievement (-1) the slot shows a default string and counts as met.
 */
using UnityEngine;
using UnityEngine.UI;
using HeavyDutyInspector;
using Common.Settings;
using Common.Data;
using Common.Settings.TablesV3;
using Engine;
using System.Collections.Generic;
using System;

/// <summary>
/// 拼圖解鎖項目
/// </summary>
public class JigsawCollectionUnlock : MonoBehaviour
{
	[Comment("未解鎖/解鎖",CommentType.Info)]
	public Image UILock;
	public Sprite[] LockSource;
	[Comment("條件文字1",CommentType.Info)]
	public Text ConditionText;

    private int _seq;

    public void SetUnlockData(int jigsawid, int index, int achieveId)
    {
        // With achieveId -1 the condition list is never read, so index is not checked against it.
        bool solve = achieveId == -1 || AchieveInfo(achieveId)[index].Solve;

        bool locked = PBDatas.JigsawData.IsLockedJigsaw(jigsawid);
        // An unlocked jigsaw shows every slot as met, whatever each condition reports.
        if ( false == locked ) { solve = true; }

        // LockSource holds the locked sprite at 0 and the met sprite at 1.
        int uiIndex = solve ? 1 : 0;
        UILock.ExSetSprite( LockSource[ uiIndex ], true );
        _seq = index + 1;//解鎖條件的順序，為SETTING前0的資料位置

        if (achieveId != -1)
        {
            AchievementTable.Row achieveinfo = PBSettingsV3.Achievement[achieveId];
            Json achievejson = PBDatas.AchieveData.GetAchieveInfo(achieveId);//拿到achieve的server資料
            
            ConditionText.text = AchieveInfo(achieveId)[index].ConditionStr;//解鎖條件文字
        }
        else ConditionText.text = PBSettingsV3.String[1586].Msg;
    }

    /// <summary>
    /// 該成就ID底下的所有成就資料，列表內有len變數，判斷該成就是否已解鎖。len數量即為解鎖條件數
    /// </summary>
    /// <param name="achieveId"></param>
    /// <returns></returns>
    private List<AchieveBase> AchieveInfo(int achieveId)
    {
        List<AchieveBase> lists = AchieveManager.GetAchieveInfo( achieveId );
        return lists;
    }
}
