/*
 * Foothold view whose display update only plays the "Footholdsword" animation on the sword image's
 * Animator.
 */
using HeavyDutyInspector;
using UnityEngine.UI;

public class Foothold8 : FootholdBase
{
    #region Inspector

    [HeavyDutyInspector.Comment("箭", HeavyDutyInspector.CommentType.Info)]
    public Image SwordImg;

    #endregion

    public override void UpdateFootholdDisplay()
    {
        SwordImg.GetComponent<UnityEngine.Animator>().Play("Footholdsword");
    }
}
