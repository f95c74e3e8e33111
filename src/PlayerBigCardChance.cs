/*
 * Shows a player's four attribute rates in blue, red, green and yellow order, as percent text and
 * as bar widths. Set reuses an existing instance under the parent, or loads and attaches the
 * prefab, and then fills it.
 */
using UnityEngine;
using Common.MaterialItem;
using Common.Players;
using HeavyDutyInspector;
using UnityEngine.UI;


public class PlayerBigCardChance : MonoBehaviour
{
    [Comment("拼圖機率產出%數提示文字 藍 紅 綠 黃")]
    public Text[] puzzleOddTxt;
    [Comment("拼圖機率Bar 藍 紅 綠 黃")]
    public Image[] puzzleOddBar;

    //================================================================================
    public static PlayerBigCardChance Set(GameObject parent, PlayerBase player)
    {
        var cs = parent.GetComponentInChildren<PlayerBigCardChance>();
        if (cs == null)
        {
            var obj = Resources.Load("prefabs/ResourceItem/BigCard/PlayerBigCardChance", typeof(GameObject)) as GameObject;
            cs = parent.ExAddChild(obj).GetComponent<PlayerBigCardChance>();
        }
        cs.InitialPlayerAttribute(player);
        return cs;
    }

    public void InitialPlayerAttribute(PlayerBase player)
    {

        // The order blue, red, green, yellow matches the order of puzzleOddTxt and puzzleOddBar,
        // which need at least four entries.
        int[] attribute = new int[4];

        //計算攻擊方式比例
        AttributeStruct attributeRate = player.GetAttributeRate();
        attribute[0] = attributeRate.BlueRate;
        attribute[1] = attributeRate.RedRate;
        attribute[2] = attributeRate.GreenRate;
        attribute[3] = attributeRate.YellowRate;

        //生產機率Bar寬度
        float barScale = 2.28f;

        // Each text shows its own rate, but each bar's width is the running total up to that
        // colour times 2.28; rates 40, 30, 20, 10 give widths 91.2, 159.6, 205.2 and 228.
        for (int i = 0; i < 4; i++)
        {
            float rate = 0;
            for (int j = 0; j <= i; j++)
                rate += attribute[j];

            puzzleOddTxt[i].text = attribute[i] + "%";

            // sizeDelta is a struct copy, so it is changed and then assigned back for the width to
            // take effect.
            var size = puzzleOddBar[i].gameObject.GetComponent<RectTransform>().sizeDelta;
            size.x = rate * barScale;
            puzzleOddBar[i].gameObject.GetComponent<RectTransform>().sizeDelta = size;

        }
    }
}
