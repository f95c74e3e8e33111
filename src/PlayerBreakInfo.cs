/*
 * Fills one row of a card's break list for step nIndex + 1. It sets the title and the number of
 * lit stones, and shows a lock mask while that step is above the card's Break. It also shows text
 * describing that step's bonus, read from the card's ConfigBreak data.
 */
using Common.Players;
using Common.Settings;
using HeavyDutyInspector;
using UnityEngine;
using UnityEngine.UI;

/// <summary> 卡片突破清單(小卡片上的裝飾物) </summary>
public class PlayerBreakInfo : MonoBehaviour
{
    /// <summary> 顯示 第n階 </summary>
    [Comment("標題", CommentType.Info)]
    public Text TitleTxt;

    /// <summary> 突破寶石 </summary>
    [Comment("突破寶石", CommentType.Info)]
    public GameObject[] BreakStone;

    /// <summary> 技能名稱 </summary>
    [Comment("突破的能力名稱", CommentType.Info)]
    public Text SkillTxt;

    /// <summary> 數字描述 </summary>
    [Comment("突破的資訊詳細", CommentType.Info)]
    public Text UpgradeTxt;

    /// <summary> 鎖 </summary>
    [Comment("尚未開放 鎖頭", CommentType.Info)]
    public GameObject LockMask;

    /// <summary>
    /// 更新資料
    /// </summary>
    /// <param name="nIndex">估算所有道具的INDEX</param>
    /// <param name="player">突破卡片</param>
    public void UpdateInfo(int nIndex, PlayerBase player)
    {
        // The step is 1-based: nIndex 0 lights one stone. BreakStone needs at least nIndex + 1
        // entries.
        int Star = nIndex + 1;
        //顯示N階
        TitleTxt.text = PBSettingsV3.String[7101].Msg.ExCombineString(Star.ToString());

        BreakStone.ForEach(c => { c.SetActive(false); });
        for (var i = 0; i < Star; i++)
        {
            BreakStone[i].SetActive(true);
        }

        LockMask.SetActive(Star > player.Break);

        //顯示說明

        if (nIndex < player.ConfigBreak.Count)  //技能欄位這裡有斷線的可能(卡片尚未有該欄位的數值，而JSON就是他自己本身的檔案)
        {
            // Each ConfigBreak entry is [kind, value], and the label is string 7200 + kind. Kind 5
            // also inserts the attribute name taken from string 7102 + attribute. When nIndex is
            // past the data, both texts keep their previous content.
            var Infos = player.ConfigBreak[nIndex];
            var Kind = Infos[0].IntValue;
            var Value = Infos[1].IntValue;
            var skillTxt = PBSettingsV3.String[7200 + Kind].Msg;

            if (Kind == 5)
            {
                //動態寫入文字
                SkillTxt.text = skillTxt.ExCombineString(PBSettingsV3.String[7102 + (int)player.Attribute].Msg);
            }
            else
            {
                SkillTxt.text = skillTxt;
            }

            UpgradeTxt.text = PBSettingsV3.String[7102].Msg.ExCombineString(Value);
        }
    }
}
