/*
 * Foothold view that tints a flag by its map's difficulty and shows a star widget.
 * UpdateFootholdDisplay tints the flag from this foothold's jigsaw map, creates the star child on
 * the first call only, then pushes the foothold data to it and plays the flag animation. IconInit
 * tints using the map currently held in the jigsaw UI data.
 */
using UnityEngine;
using HeavyDutyInspector;
using UnityEngine.UI;
using Engine.Net;
using Common.Settings;

public class Foothold1 : FootholdBase
{

    #region Inspector

    [HeavyDutyInspector.Comment("星星狀態", HeavyDutyInspector.CommentType.Info)]
    public GameObject StarStageObj;

    [HeavyDutyInspector.Comment("旗子顏色", HeavyDutyInspector.CommentType.Info)]
    public UnityEngine.UI.Image FlagColor;

    #endregion

    GameObject _starObj;

    public override void UpdateFootholdDisplay()
    {
        int mapid = PBSettingsV3.Map.Jigsaw[_footholdId].MapId;
        SetFlagColor(mapid);
        // The star object is created and initialised once and then reused, so repeated updates
        // only refresh its data.
        if (_starObj == null)
        {
            _starObj = GameObjectExtension.ExAddChild(gameObject, StarStageObj);
            _starObj.GetComponent<FootholdStageStar>().Init(_footholdId);
        }

        _starObj.GetComponent<FootholdStageStar>().updateData(_footholdData.Data);

        FlagColor.GetComponent<Animator>().Play("Footholdflutter");
    }

    /// <summary>
    /// Icon初始化
    /// </summary>
    public override void IconInit(FootholdActivityType fhType = FootholdActivityType.Nil)
    {
        SetFlagColor(JigsawController.JgUIData.MapID);
    }

    /// <summary>
    /// 顏色設定
    /// </summary>
    /// <param name="mapid"></param>
    void SetFlagColor(int mapid)
    {
        int level = (int)PBSettingsV3.Map.MapDegree(mapid);
        // Flag colours sit 50 entries after the degree value. For example, degree 2 reads
        // StringCommon[52], whose Msg is parsed as a hex colour.
        int seq = level + 50;
        string hex = PBSettingsV3.Map.StringCommon[seq].Msg;

        FlagColor.color = ColorEx.GetColorFromHex32(hex);
    }

}
