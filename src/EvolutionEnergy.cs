/*
 * Shows evolution energy by making only the bar chosen by scoreNeeding visible and lighting up to
 * three of its spots.
 */
using UnityEngine;
using UnityEngine.UI;
using HeavyDutyInspector;

public class EvolutionEnergy : MonoBehaviour
{
    [Comment("轉生能量 文字", CommentType.Info)]
    public Text TitleTxt;
    [Comment("轉生能量 Bar", CommentType.Info)]
    public EvolutionEnergyBar[] EnergyItem;

    /// <summary>
    /// 顯示<數量,亮光數量>
    /// </summary>
    public void ShowLight(int scoreNeeding, int addScore)
    {
            // Values above 3 are capped, so ShowLight(2, 5) lights 3 spots on EnergyItem[1];
            // scoreNeeding must lie between 1 and the array length.
            addScore = addScore <= 3 ? addScore : 3;
            EnergyItem.ForEach(c => c.Visible(false));
            EnergyItem[scoreNeeding - 1].ShowLight(addScore);
            EnergyItem[scoreNeeding - 1].Visible (true);
    }

    public void Invisble(bool show)
    {
        this.gameObject.SetActive(show);
    }
}
