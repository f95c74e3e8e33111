/*
 * Fills one job and attribute icon row for the technology panel. Initial sets the name and job
 * icon from the same integer type and shows the bonus icon only when that type equals sep;
 * InitialAttribute sets the attribute icon separately.
 */
using Common.Settings;
using UnityEngine;
using UnityEngine.UI;

public class TechnologyAttributeSet : MonoBehaviour
{

    [HeavyDutyInspector.Comment("素質Icon", HeavyDutyInspector.CommentType.Info)]
    public Image AttributeIcon;

    [HeavyDutyInspector.Comment("名稱提示", HeavyDutyInspector.CommentType.Info)]
    public Text Name;

    [HeavyDutyInspector.Comment("加成Icon", HeavyDutyInspector.CommentType.Info)]
    public GameObject Percents;

    [HeavyDutyInspector.Comment("職業提示Icon", HeavyDutyInspector.CommentType.Info)]
    public Image PositionIcon;

    public void Initial(int type, PlayerSep1 sep = PlayerSep1.Nil)
    {
        if (Name)
        {
            Name.text = PBSettingsV3.Card.StringSep[type].Name;
        }
        if (PositionIcon != null)
            MainControl.Instance.SourceManager.SepIconSetting.Set(PositionIcon, (PlayerSep1)type);
        // With the default Nil sep the bonus icon keeps its state; otherwise type 2 with sep 2
        // shows it, and type 1 with sep 2 hides it.
        if (sep != PlayerSep1.Nil && Percents != null)
            Percents.SetActive(type == (int)sep);
        this.gameObject.SetActive(true);
    }

    public void InitialAttribute(int attribute)
    {
        MainControl.Instance.SourceManager.AttributeIconSetting.Set(AttributeIcon, (PlayerAttribute)attribute);
    }

    public void HideExtraIcon()
    {
        if (Percents != null)
            Percents.SetActive(false);
    }

}
