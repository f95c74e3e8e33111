/*
 * Hero battle foothold. Each update rebuilds the hero doll from the Hero table row for this
 * foothold's data id. It creates the star widget once, initialised with that row's battle id, and
 * refreshes it with the foothold data on every call. Jigsaws on map 6011 also show a token icon
 * when their first battle has a TOKEN resource type.
 */
using UnityEngine;
using HeavyDutyInspector;
using Common.Players;
using Common.Settings;

public class Foothold9 : FootholdBase
{
    #region Inspector

    [HeavyDutyInspector.Comment("英雄角色容器", HeavyDutyInspector.CommentType.Info)]
    public GameObject HeroContainer;

    [HeavyDutyInspector.Comment("星星狀態", HeavyDutyInspector.CommentType.Info)]
    public GameObject StarStageObj;

    [HeavyDutyInspector.Comment("Token Icon", HeavyDutyInspector.CommentType.Info)]
    public GameObject ObjToken;

    #endregion

    GameObject _starObj;

    /// <summary>
    /// 更新據點效果
    /// </summary>
    public override void UpdateFootholdDisplay()
    {
        // The container is emptied first so a new doll does not stack on the previous one.
        GameObjectExtension.ExRemoveAllChildren(HeroContainer);
        PlayerBase player = new PlayerBase(PBSettingsV3.FootholdBattle.Hero[_footholdData.Id].HeroId);
        player.AddDollObj(HeroContainer);

        if (_starObj == null)
        {
            _starObj = GameObjectExtension.ExAddChild(gameObject, StarStageObj);
            _starObj.GetComponent<FootholdStageStar>().Init(PBSettingsV3.FootholdBattle.Hero[_footholdData.Id].BattleId);
        }

        _starObj.GetComponent<FootholdStageStar>().updateData(_footholdData.Data);

        if (_jigsawInfo.MapId == 6011)
        {
            int battleid = (int)PBSettingsV3.FootholdBattle.List[_jigsawInfo.Id].BattleSet[0];
            ResourceItemType type = (ResourceItemType)PBSettingsV3.FootholdBattle.ListSub[battleid].ResourceType;
            // The token icon is only switched on here and never hidden.
            if (type == ResourceItemType.TOKEN)
            {
                ObjToken.gameObject.SetActive(true);
            }
        }
    }
}
