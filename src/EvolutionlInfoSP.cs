/*
 * Fills the special result panel for a break: it lists each stat whose break bonus rose and sets a
 * title. SetInfo stores the hero, rebuilds the stat rows through UpdateAttribute, then picks the
 * title, using the jigsaw text when IsAwake holds over the gained break levels and the hero's
 * jigsaw has a row in the map settings, and the max born level text otherwise.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Common.Settings;
using HeavyDutyInspector;
using Common.Players;

public class EvolutionlInfoSP : MonoBehaviour
{
    [Comment("標題", CommentType.Info)]
    public Text TitleTxt;

    [Comment("三個突破的描述", CommentType.Info)]
    public Text[] AttributeTitleTxts;

    [Comment("三個突破的提升值", CommentType.Info)]
    public Text[] AttributeTxts;

    [Comment("三個+", CommentType.Info)]
    public Text[] PlusTxts;

    public PlayerBase Player;
    public void SetInfo(PlayerBase player, EvolutionResultType result, int nNewBreak)
    {
        if (gameObject == null)
        {
            DebugEx.LogWarning("SetInfo ERR!!!");
            return;
        }

        // A Normal result has no SP content, so the panel is left unchanged.
        if (result == EvolutionResultType.Normal)
        {
            DebugEx.LogWarning("轉生成功面板錯誤!!");
            return;
        }

        gameObject.SetActive(true);

        Player = player;
        // Cleared first because the jigsaw title is appended with +=.
        TitleTxt.text = string.Empty;
        UpdateAttribute(nNewBreak);

        //星級適性
        if (player.IsAwake(player.Break - nNewBreak, player.Break) && player.PlayerJigsaw > 0)
        {
            //顯示拼圖星級SP
            if (PBSettingsV3.Map.Jigsaw.ContainsRow(player.PlayerJigsaw))
            {
                TitleTxt.text += "<size=27>" + PBSettingsV3.String[1399].Msg.ExCombineString(PBSettingsV3.Map.Jigsaw[player.PlayerJigsaw].Name) + "</size>";
                return;
            }
        }
        //顯示轉生成功SP
        TitleTxt.text = PBSettingsV3.String[4404].Msg.ExCombineString(PBSettingsV3.Fixed.GetMaxBornLevel(player.Born).ToString());
    }

    private void UpdateAttribute(int nNewBreak)
    {
        DebugEx.Log("SP - Attribute UI");
        // Compares the whole break bonus list at the current break with the list from before
        // nNewBreak levels were added; Past is read with Current's indices, so it must be at least
        // as long.
        List<float> Current = PBSettingsV3.Fixed.GetWholeBreakUpDataBybreak(Player.CardId, Player.Break, false);
        List<float> Past = PBSettingsV3.Fixed.GetWholeBreakUpDataBybreak(Player.CardId, Player.Break - nNewBreak, false);

        //顯示用位置
        int pos = 0;
        // Every slot is cleared so unused ones stay blank.
        AttributeTitleTxts.ForEach(c => c.text = string.Empty);
        AttributeTxts.ForEach(c => c.text = string.Empty);
        PlusTxts.ForEach(c => c.text = string.Empty);

        for (int i = 0; i < Current.Count; i++)
        {
            // Only stats that rose get a slot, filled in order: if only indices 1 and 4 rise, they
            // go to slots 0 and 1, titled by strings 7202 and 7205.
            float val = Current[i] - Past[i];
            if (val > 0)
            {
                string Desc = PBSettingsV3.String[7200 + i + 1].Msg;

                //如果是最後一個攻擊類型
                if (i + 1 == 5)
                    AttributeTitleTxts[pos].text = Desc.ExCombineString(PBSettingsV3.String[7102 + (int)Player.Attribute].Msg);
                else
                    AttributeTitleTxts[pos].text = Desc;

                // Bonuses are fractions shown as percents, e.g. 0.05 becomes 5%.
                AttributeTxts[pos].text = (val * 100).ToString() + "%";
                PlusTxts[pos].text = "+";

                //顯示下一個
                pos++;
            }
        }
    }
}
