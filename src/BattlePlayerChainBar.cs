/*
 * Shows a player's chain skill in one UI row: the name, the description and, in a Text under Icon,
 * the ChGrid number. initial and SetBeforeInitial both activate the row and fill the same three
 * fields. ClearTxt blanks them, and Visible toggles the whole row.
 */
using UnityEngine;
using Common.Players;
using static Common.Data.PBDatas;

public class BattlePlayerChainBar :MonoBehaviour
{
    [HeavyDutyInspector.Comment("名稱", HeavyDutyInspector.CommentType.Info)]
    public UnityEngine.UI.Text Name;

    [HeavyDutyInspector.Comment("描述", HeavyDutyInspector.CommentType.Info)]
    public UnityEngine.UI.Text Msg;

    [HeavyDutyInspector.Comment("ICON", HeavyDutyInspector.CommentType.Info)]
    public UnityEngine.GameObject Icon;

	// Use this for initialization
    public void initial(PlayerBase player)
    {
        this.gameObject.SetActive(true);
        Name.text = player.ChName;
        Msg.text = player.ChDescription;
        SetChGridByBorn(player.ChGrid);
	}

    public void ClearTxt()
    {
        // Icon is optional, so the grid text is cleared only when Icon exists and has a Text below
        // it. Name and Msg are required and are always cleared.
        if(Icon)
        {
            UnityEngine.UI.Text gridTxt = Icon.GetComponentInChildren<UnityEngine.UI.Text>();
            if (gridTxt)
            {
                gridTxt.text = string.Empty;
            }
        }
        Name.text = string.Empty;
        Msg.text = string.Empty;
    }

    public void SetBeforeInitial(PlayerBase player)
    {
        int born = player.Born;
        if (born > 0)
        {
            born--;
        }
        // The grid number comes from ChGrid, the same value that initial shows.
        SetChGridByBorn(player.ChGrid);
        this.gameObject.SetActive(true);
        Name.text = player.ChName;
        Msg.text = player.ChDescription;
    }

    private void SetChGridByBorn(int nGrid)
    {
        if (Icon == null)
        {
            return;
        }
        // Only the first Text that GetComponentInChildren finds under Icon, which may be Icon
        // itself, gets the number. For example, a ChGrid of 3 shows "3".
        UnityEngine.UI.Text gridTxt = Icon.GetComponentInChildren<UnityEngine.UI.Text>();
        if (gridTxt)
        {
            gridTxt.text = nGrid.ToString();
        }
    }

    public void Visible(bool bShow)
    {
        this.gameObject.SetActive(bShow);
    }
   
}
