/*
 * Adds up total ability, attack and defence over a team's heroes and shows the totals, with the
 * team number as the title.
 */
using System.Collections.Generic;
using Common.Players;
using HeavyDutyInspector;
using UnityEngine;
using UnityEngine.UI;
using static Common.Data.PBDatas;

/// <summary>
/// 陣容數值資訊: the team's title and its total ability, attack and defence.
/// </summary>
public class WarPuzzlePanel : MonoBehaviour
{
    [Comment("標題", CommentType.Info)]
    public Text TitleTxt;

    [Comment("總能力", CommentType.Info)]
    public Text AbilityTxt;

    [Comment("攻擊", CommentType.Info)]
    public Text AtkTxt;

    [Comment("防禦", CommentType.Info)]
    public Text DefTxt;

    /// <summary>
    /// 顯示編隊中第 group 隊 (0 起算)
    /// </summary>
    public void InitialEditTeam(int group)
    {
        // The title is the 1-based team number: group 0 shows "1".
        TitleTxt.text = (group + 1).ToString();
        var players = new List<PlayerDB>();
        foreach (var player in PlayerData.GetPlayerTeamDatas(group).GetPlayerHeros())
        {
            // Null entries, the empty slots, are skipped, so SetTeamInfo never reads a null hero.
            if (player != null)
            {
                players.Add(player);
            }
        }
        SetTeamInfo(players);
    }

    /// <summary>
    /// An empty list shows 0 for all three totals; every entry must be non-null, because each one
    /// is read directly.
    /// </summary>
    public void SetTeamInfo(List<PlayerDB> players)
    {
        int ability = 0;
        int atk = 0;
        int def = 0;
        foreach (var player in players)
        {
            ability += player.TotalAbility;
            atk += player.Atk;
            def += player.Def;
        }
        AbilityTxt.text = ability.ToString();
        AtkTxt.text = atk.ToString();
        DefTxt.text = def.ToString();
    }
}
