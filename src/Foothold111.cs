/*
 * Activity-stage foothold that loads a prefab chosen by its activity type under Pos. It also shows
 * a token icon when the first battle in its battle set has a TOKEN resource type. The activity
 * type comes from the Ocean table row for this foothold's data id.
 */
using UnityEngine;
using HeavyDutyInspector;
using Common.Settings;

public class Foothold111 : FootholdBase
{

    #region Inspector

    [HeavyDutyInspector.Comment("活動關據點樣式", HeavyDutyInspector.CommentType.Info)]
    public GameObject Pos;

    [HeavyDutyInspector.Comment("Token Icon", HeavyDutyInspector.CommentType.Info)]
    public GameObject Token;

    #endregion

    /// <summary>
    /// 更新據點效果
    /// </summary>
    public override void UpdateFootholdDisplay()
    {
        IconInit(PBSettingsV3.FootholdBattle.Ocean[_footholdData.Id].FhType);

        int battleid = (int)PBSettingsV3.FootholdBattle.List[_jigsawInfo.Id].BattleSet[0];
        ResourceItemType type = (ResourceItemType)PBSettingsV3.FootholdBattle.ListSub[battleid].ResourceType;

        // The token icon is only ever switched on here and never hidden.
        if (type == ResourceItemType.TOKEN)
        {
            Token.SetActive(true);
        }
    }

    /// <summary>
    /// 據點Icon初始化
    /// </summary>
    public override void IconInit(FootholdActivityType fhType = FootholdActivityType.Nil)
    {
        // Clears Pos first so repeated calls don't stack prefabs. The path uses the enum's integer
        // value; for example, value 3 loads "Jigsaw/Prefab/foothold/fhActivity3".
        GameObjectExtension.ExRemoveAllChildren(Pos);
        GameObject obj = Resources.Load("Jigsaw/Prefab/foothold/fhActivity" + (int)fhType, typeof(GameObject)) as GameObject;
        GameObject huntpos = GameObjectExtension.ExAddChild(Pos, obj);
    }
}
