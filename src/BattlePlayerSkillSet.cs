/*
 * Fills one skill panel from a player. Each Initial method picks one pair of name and description
 * texts (normal ability, chain, attack skill, defence ability or defence skill) and, for some
 * kinds, a number on the text under Icon. Every UI reference is checked before use, so a prefab
 * may leave out Name, Msg, Icon or ChainBar. When bTxtFit is set, FitTxt wraps the description in
 * a rich-text size tag chosen by its length. ClearTxt blanks the panel's Name and Msg and also the
 * nested chain bar.
 */
using UnityEngine;
using Common.Players;

public class BattlePlayerSkillSet : MonoBehaviour 
{
    [HeavyDutyInspector.Comment("標題", HeavyDutyInspector.CommentType.Info)]
    public UnityEngine.UI.Text Title;

    [HeavyDutyInspector.Comment("名稱", HeavyDutyInspector.CommentType.Info)]
    public UnityEngine.UI.Text Name;

    [HeavyDutyInspector.Comment("描述", HeavyDutyInspector.CommentType.Info)]
    public UnityEngine.UI.Text Msg;

    [HeavyDutyInspector.Comment("Icon", HeavyDutyInspector.CommentType.Info)]
    public UnityEngine.GameObject Icon;

    [HeavyDutyInspector.Comment("特殊Icon", HeavyDutyInspector.CommentType.Info)]
    public UnityEngine.GameObject SPIcon;

    [HeavyDutyInspector.Comment("連鎖技能bar", HeavyDutyInspector.CommentType.Info)]
    public BattlePlayerChainBar ChainBar;

    /// <summary>
    /// Sets the normal ability's name and description and also fills the nested chain bar, which
    /// activates its own object. Icon is left as it is.
    /// </summary>
    public void InitialATK(PlayerBase player)
    {
        if (Name)
        {
            //特殊攻擊訊息
            Name.text = player.AbilityName;
        }

        if (Msg)
        {
            Msg.text = player.AbilityDescription;
        }
        if (ChainBar)
        {
            ChainBar.initial(player);
        }
    }
    public void InitialCH(PlayerBase player, bool bTxtFit = false)
    {
        if (Name)
        {
            Name.text = player.ChName;
        }

        if (Msg)
        {
            Msg.text = player.ChDescription;
            // FitTxt runs after the text is set because it wraps the current text. Calling it
            // twice would nest two size tags.
            if(bTxtFit)
            {
                FitTxt(Msg);
            }
        }
        // Icon shows the chain grid count. If Icon is missing, nothing is written.
        SetChGridByBorn(player.ChGrid);
    }

    private void SetChGridByBorn(int nGrid)
    {
        if (Icon == null)
        {
            return;
        }
        UnityEngine.UI.Text gridTxt = Icon.GetComponentInChildren<UnityEngine.UI.Text>();
        if (gridTxt)
        {
            gridTxt.text = nGrid.ToString();
        }
    }

    /// <summary>
    /// The Icon number is not cleared here, while the chain bar's own ClearTxt does clear its grid
    /// text.
    /// </summary>
    public void ClearTxt()
    {
        if (Name)
        {
            Name.text = string.Empty;
        }

        if (Msg)
        {
            Msg.text = string.Empty;
        }
        if (ChainBar)
        {
            ChainBar.ClearTxt();
        }
    }

    /// <summary>
    /// With basic false, the regular attack skill's name, description and gas cost are shown. With
    /// basic true, the texts change only when countAwake is exactly 3, and then the awakened skill
    /// texts and a cost from GetSkillNeedGas are used; for any other countAwake the previous texts
    /// stay. The defaults (basic false, countAwake -1) take the regular branch.
    /// </summary>
    public void InitialATKSP(PlayerBase player, bool basic = false, int countAwake = -1, bool bTxtFit = false)
    {
        if (!basic)
        {
            if (Name)
            {
                Name.text = player.AtkSkillName;
            }

            if (Msg)
            {
                Msg.text = player.AtkSkillDescription;
            }

            if (Icon)
            {
                UnityEngine.UI.Text gridTxt = Icon.GetComponentInChildren<UnityEngine.UI.Text>();
                if (gridTxt)
                {
                    // Icon shows the gas the skill needs. For example, a SkillNeedGas of 5 shows
                    // "5".
                    gridTxt.text = player.SkillNeedGas.ToString();
                }
            }
        }
        else
        {
            if (countAwake == 3)
            {
                if (Name)
                {
                    Name.text = player.AtkSkillAwakeName(false);
                }

                if (Msg)
                {
                    Msg.text = player.AtkSkillAwakeDescription(false);
                }

                if (Icon)
                {
                    UnityEngine.UI.Text gridTxt = Icon.GetComponentInChildren<UnityEngine.UI.Text>();
                    if (gridTxt)
                    {
                        gridTxt.text = basic == false ? player.GetSkillNeedGas(true).ToString() : player.GetSkillNeedGas(false).ToString();
                    }
                }
            }
        }

        // Fitting runs once at the end, so it applies to whatever text the branches above left in
        // Msg. That includes an unchanged text when basic is true and countAwake is not 3.
        if(bTxtFit)
        {
            if (Msg)
            {
                FitTxt(Msg);
            }
        }
    }

    public void InitialDEF(PlayerBase player, bool bTxtFit = false)
    {
        if (Name)
        {
            Name.text = player.DefAbilityName;
        }

        if (Msg)
        {
            Msg.text = player.DefAbilityDescription;
            if (bTxtFit)
            {
                FitTxt(Msg);
            }
        }

        if (Icon)
        {
        }
    }

    public void InitialDEFSP(PlayerBase player, bool bTxtFit = false)
    {
        if (Name)
        {
            Name.text = player.DefSkillName;
        }

        if (Msg)
        {
            Msg.text = player.DefSkillDescription;
            if (bTxtFit)
            {
                FitTxt(Msg);
            }
        }

        if (Icon)
        {
        }
    }

    //字體大小自適應
    private void FitTxt(UnityEngine.UI.Text txt)
    {
        if (txt.text.Length < 27)
        {
            txt.text = "<size=26>" + txt.text + "</size>";
        }
        else
        {
            txt.text = "<size=24>" + txt.text + "</size>";
        }
    }
}
