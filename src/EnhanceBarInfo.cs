/*
 * Fills one progress row (left text, right text and bar fill) for a player's level or for one of
 * the ATK, DEF and HP enhance counts. The enhance maxima come from the GrantController UI data
 * through GetMaxEnhance. Called without a player, each method resets the row to zero values and an
 * empty bar.
 */
using HeavyDutyInspector;
using UnityEngine;
using Common.Settings;
using Common.Resource;
using Common.Data;
using Common.Players;
using Engine.Resource;
using UnityEngine.UI;
using Common.Audio;
using Assets.Common.Scripts.Datas.UIData;


public class EnhanceBarInfo : MonoBehaviour {

    [Comment("左方文字", CommentType.Info)]
    public Text leftTxt;
    [Comment("右方文字", CommentType.Info)]
    public Text rightLevel;
    [Comment("強化經驗條", CommentType.Info)]
    public Image BeforeExpBar;

    private float GetPercentByValue(int current, int max) {
        if (current == 0) { return 0; }
        return current / max;
    }

    /// <summary>
    /// The bar compares the level with the cap for the player's Born value, e.g. level 30 of 60
    /// fills to 0.5; with no player the right text is cleared.
    /// </summary>
    public void InitialLV(PlayerDB player = null) {
        float level = player != null ? player.Level : 0;
        float levelMax = player != null ? PBSettingsV3.Fixed.GetMaxBornLevel(player.Born) : 0;
        leftTxt.text = player != null ? "LV " + player.Level : "LV 0";
        rightLevel.text = player != null ? "(Max" + PBSettingsV3.Fixed.GetMaxBornLevel(player.Born) + ")" : string.Empty;
        BeforeExpBar.fillAmount = player != null ? level / levelMax : 0;
    }

    /// <summary>
    /// The left text is the total Atk, while the bar and right text show the enhance count against
    /// its maximum, e.g. 3 of 10 gives "3/10" and a fill of 0.3. With no player the right text
    /// reads "0/0".
    /// </summary>
    public void InitialATK(PlayerDB player = null) {
        float level = player != null ? player.EnhanceAtk : 0;
        float levelMax = player != null ? GetMaxEnhance(player, PlayerAbility.Atk) : 0;
        leftTxt.text = player != null ? player.Atk.ToString() : "0";
        rightLevel.text = level + "/" + levelMax;
        BeforeExpBar.fillAmount = player != null ? level / levelMax : 0;
    }

    public void InitialDEF(PlayerDB player = null) {
        float level = player != null ? player.EnhanceDef : 0;
        float levelMax = player != null ? GetMaxEnhance(player, PlayerAbility.Def) : 0;
        leftTxt.text = player != null ? player.Def.ToString() : "0";
        rightLevel.text = level + "/" + levelMax;
        BeforeExpBar.fillAmount = player != null ? level / levelMax : 0;
    }

    public void InitialHP(PlayerDB player = null) {
        float level = player != null ? player.EnhanceHp : 0;
        float levelMax = player != null ? GetMaxEnhance(player, PlayerAbility.Hp) : 0;
        leftTxt.text = player != null ? player.Hp.ToString() : "0";
        rightLevel.text = level + "/" + levelMax;
        BeforeExpBar.fillAmount = player != null ? level / levelMax : 0;
    }

    private int GetMaxEnhance(PlayerDB player, PlayerAbility type) {
        GrantUIData grantControllerData = PBDatas.UIDatas.UI(SID.GrantController) as GrantUIData;
        return grantControllerData.GetMaxGrant(player, type);
    }


    public void Clear() {
    }
}
