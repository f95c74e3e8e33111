/*
 * Loads the popup prefab under a parent and fills it with the main reward hero of the last
 * configured ladder key. It shows the hero's card image, star, name, attribute and position icons,
 * and the ladder and area names. The PlayerBase built in init is kept so that a long press can
 * open its big card. Closing destroys the popup.
 */
using System;
using DG.Tweening;
using UnityEngine;
using Common.Data;
using Common.Players;
using Common.Resource;
using Common.Settings;
using Engine.Utility;
using HeavyDutyInspector;
using Json = System.Collections.Generic.Dictionary<string, object>;
using JsonArray = System.Collections.Generic.List<System.Collections.Generic.Dictionary<string, object>>;
using UnityEngine.UI;

/// <summary>
/// 戰神賽雙敗獎勵 ＡＤ彈窗
/// </summary>
public class CrossRewardsAD : MonoBehaviour
{
    [Comment("角色圖", CommentType.Info)]
    public RawImage HeroImg;

    [Comment("星星MASK圖", CommentType.Info)]
    public Image StaMaskrImg;

    [Comment("英雄名稱", CommentType.Info)]
    public Text Name;

    [Comment("屬性圖", CommentType.Info)]
    public Image AttributeImg;

    [Comment("職業圖", CommentType.Info)]
    public Image PositionImg;

    [Comment("階級名稱", CommentType.Info)]
    public Text LadderNameTxt;

    [Comment("區域名稱", CommentType.Info)]
    public Text AreaNameTxt;

    private PlayerBase _player;
    private int _ladder;

    public static GameObject addObject(GameObject parent)
    {
        var prefab = Resources.Load("Cross/Prefab/CrossRewardsAD", typeof(GameObject)) as GameObject;
        var obj = parent.ExAddChild(prefab);
        obj.transform.GetComponent<CrossRewardsAD>().init();
        return obj;
    }

    private void init()
    {
        // The last entry of CrossKyes is used as the ladder key for every lookup below. An empty
        // array gives index -1 and throws, and Convert.ToInt16 throws on a non-numeric key.
        var vicLen = PBSettingsV3.Cross.CrossKyes.Length;
        var vicLadder = PBSettingsV3.Cross.CrossKyes[vicLen-1];
        _ladder = Convert.ToInt16(vicLadder);
        var rewardId = PBSettingsV3.Cross[_ladder].MainReward;
        _player = new PlayerBase(rewardId);
        _player.AddCardImage(PlayerImageSize.Big, HeroImg);
        MainControl.Instance.SourceManager.StarIconSetting.Set(StaMaskrImg, _player.Star);
        Name.text = _player.Name;
        MainControl.Instance.SourceManager.AttributeIconSetting.Set(AttributeImg, _player.Attribute);
        MainControl.Instance.SourceManager.SepIconSetting.Set(PositionImg, _player.Sep);

        LadderNameTxt.text = PBSettingsV3.Cross[_ladder].LadderName;
        AreaNameTxt.text = PBSettingsV3.Cross[_ladder].AreaName;
    }

    /// <summary>
    /// 長按開大卡
    /// </summary>
    public void LongPress()
    {
        // _player stays null when init has not run or threw before the PlayerBase was created.
        if (_player == null)
        {
            return;
        }

        _player.AddBigCardObj(MainControl.NowCanvas);
    }

    public void OnClose()
    {
        DestroyObject(gameObject);
    }
}
