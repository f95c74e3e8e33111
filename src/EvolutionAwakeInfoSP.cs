/*
 * Fills an awakening info panel for a player at a given awake level. SetInfo halves the level to
 * get a panel index and picks the title string at an offset of that index, adding the player's
 * attribute name for index 0. It then shows only the matching DownPanels entry, fills that panel's
 * details and picks the small or large background.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using Common.Settings;
using Common.Data;
using Common.Players;
using HeavyDutyInspector;

public class EvolutionAwakeInfoSP : MonoBehaviour
{
    [Comment("標題", CommentType.Info)]
    public Text TitleTxt;
    [Comment("下方面板小背景", CommentType.Info)]
    public GameObject DownPanelSmallBG;
    [Comment("下方面板大背景", CommentType.Info)]
    public GameObject DownPanelBigBG;
    [Comment("下方面板Info (0.Hit提升(1突)  1.主動技集氣下降(3突)  2.技能覺醒(5突))",CommentType.Info)]
    public GameObject[] DownPanels;

    [Comment("覺醒2前集氣", CommentType.Info)]
    public BattlePlayerSkillSet BeforeSkillGas;
    [Comment("覺醒2後集氣", CommentType.Info)]
    public BattlePlayerSkillSet AfterSkillGas;

    [Comment("覺醒1 [連鎖icon數字, 之前數字, 後面數字]", CommentType.Info)]
    public Text[] ChainDetail;

    int _index = -1;

    public void SetInfo(PlayerBase player, int currentAwake)
    {
        // Integer division pairs the levels: 0–1 give index 0, 2–3 give 1, and 4–5 give 2.
        _index = (currentAwake / 2);
        if (_index == 0)
            TitleTxt.text = PBSettingsV3.String[4401 + _index].Msg.ExCombineString(PBSettingsV3.String[3007 + (int)player.Attribute].Msg);
        else
            TitleTxt.text = PBSettingsV3.String[4401 + _index].Msg;

        DownPanels.ForEach(c => { c.SetActive(false); });
        // An index outside the array leaves every panel hidden, and the switch below then matches
        // no case.
        if (_index >= 0 && _index < DownPanels.Length)
            DownPanels[_index].SetActive(true);

        // This is set before the switch so an index with no case still gets a large-background
        // choice; the cases below override it.
        DownPanelBigBG.SetActive(_index != 0);
        switch (_index)
        {
            case 0:
                // The icon and "before" slots both show the chain grid value for false, and the
                // "after" slot shows it for true.
                ChainDetail[0].text = player.GetChGrid(false).ToString();
                ChainDetail[1].text = player.GetChGrid(false).ToString();
                ChainDetail[2].text = player.GetChGrid(true).ToString();

                DownPanelSmallBG.SetActive(true);
                DownPanelBigBG.SetActive(false);
                break;
            case 1:
                // The before and after gauges differ only in the second argument.
                BeforeSkillGas.InitialATKSP(player, true, 3, false);
                AfterSkillGas.InitialATKSP(player, false, 3, false);

                DownPanelSmallBG.SetActive(false);
                DownPanelBigBG.SetActive(true);
                break;
            case 2:
                DownPanelSmallBG.SetActive(true);
                DownPanelBigBG.SetActive(false);
                break;
        }
    }
}
