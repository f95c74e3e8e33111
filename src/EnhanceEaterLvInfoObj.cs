/*
 * Shows an enhancement target's level and experience before and after feeding. OnInitial blanks
 * both sides, OnMaxLevel shows a capped hero with full bars, and OnSelectFood works out the level
 * and bar fill reached from an experience value. OnInitial, OnMaxLevel and OnSelectFood all finish
 * with updateAfterExpText, so after any of them the percentage text matches
 * AfterExpBar.fillAmount. updateExpShow only swaps which bar is visible.
 */
using Common.Players;
using Common.Settings;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 強化結果等級資訊 - 自行判斷經驗條是否需要給滿 
/// 因為會發生帥大經驗值還很多變成C 所以要自己走流程判定最大值
/// </summary>
public class EnhanceEaterLvInfoObj : MonoBehaviour
{

    #region 參數

    [HeavyDutyInspector.Comment("強化前等級")] public Text BeforeLevel;
    [HeavyDutyInspector.Comment("強化後等級")] public Text AfterLevel;
    [HeavyDutyInspector.Comment("強化前經驗條")] public Image BeforeExpBar;
    [HeavyDutyInspector.Comment("強化後經驗條")] public Image AfterExpBar;
    [HeavyDutyInspector.Comment("強化後經驗數值")] public Text AfterExpTxt;

    #endregion
    #region 事件

    /// <summary>
    /// 初始化 - 只關掉After資訊
    /// </summary>
    public void OnInitial()
    {
        BeforeLevel.text = LvStr("0");
        BeforeExpBar.fillAmount = 0;

        AfterLevel.text = LvStr("0");
        AfterExpBar.fillAmount = 0;
        // The before bar is left visible and the after bar hidden, so only the zeroed before state
        // shows until updateExpShow swaps them.
        BeforeExpBar.gameObject.SetActive(true);
        AfterExpBar.gameObject.SetActive(false);
        updateAfterExpText();
    }

    /// <summary>
    /// 更新長度文字
    /// </summary>
    private void updateAfterExpText()
    {
        // The percentage is fillAmount times 100 with two decimals, joined after settings string
        // 1202; for example, a fill of 0.375 gives 37.50.
        var sTxt = "".ExCombineString(PBSettingsV3.String[1202].Msg, (AfterExpBar.fillAmount * 100).ToString("#0.00"));
        AfterExpTxt.text = sTxt;
    }

    /// <summary>
    /// 設定Bar是否可視
    /// </summary>
    /// <param name="status"></param>
    public void updateExpShow(bool status)
    {
        // Exactly one bar is active: true shows the before bar and false shows the after bar.
        BeforeExpBar.gameObject.SetActive(status);
        AfterExpBar.gameObject.SetActive(!status);
    }

    /// <summary>
    /// Lv文字
    /// </summary>
    /// <param name="lv"></param>
    /// <returns></returns>
    private string LvStr(string lv)
    {
        return "".ExCombineString(PBSettingsV3.String[1203].Msg, lv);
    }

    /// <summary>
    /// 顯示滿等設定
    /// </summary>
    /// <param name="player"></param>
    public void OnMaxLevel(PlayerDB player)
    {
        BeforeLevel.text = LvStr(player.Level.ToString());
        BeforeExpBar.fillAmount = 1;

        AfterLevel.text = LvStr(player.Level.ToString());
        AfterExpBar.fillAmount = 1;
        updateAfterExpText();
    }

    /// <summary>
    /// 選擇角色設定
    /// </summary>
    /// <param name="player"></param>
    /// <param name="exp"></param>
    public void OnSelectFood(PlayerDB player, int exp)
    {
        // exp is treated as a total experience value: the reached level comes from it, and the
        // part above that level's threshold fills the bar.
        var newLv = PBSettingsV3.Level.GetLevelByExp(player.Born, exp, player.Level);
        BeforeLevel.text = LvStr(player.Level.ToString());
        BeforeExpBar.fillAmount = 0;
        // At or above the born cap the level is clamped to the cap and the bar is set full, so
        // surplus experience never shows as a partial bar.
        if (newLv >= PBSettingsV3.Fixed.GetMaxBornLevel(player.Born))
        {
            newLv = PBSettingsV3.Fixed.GetMaxBornLevel(player.Born);
            AfterLevel.text = LvStr(newLv.ToString());
            AfterExpBar.fillAmount = 1;
        }
        else
        {
            AfterLevel.text = LvStr(newLv.ToString());
            // The fill is progress inside the reached level. With a threshold of 1000 for newLv,
            // exp 1300 and 600 needed to reach newLv + 1, the fill is (1300 - 1000) / 600 = 0.5.
            // The float cast keeps the division from truncating.
            AfterExpBar.fillAmount = (float)(exp - PBSettingsV3.Level.GetExp(player.Born, newLv)) / (PBSettingsV3.Level.GetLevelAToBExp(player.Born, newLv, newLv + 1));
        }
        updateAfterExpText();
    }

    #endregion

}
