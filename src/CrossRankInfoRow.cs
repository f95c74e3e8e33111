/*
 * Fills one leaderboard row from a CrossInfoData: rank, level, name, total ability, points and a
 * small portrait. A frame is shown when the row's name matches the player's nickname, and for
 * ranks 1 to 3 a medal takes the place of the rank text. The user id is kept so OnClickInfo can
 * open that player's preview.
 */
using System;

using static Common.Data.PBDatas;
using Common.Settings;
using Engine;
using UnityEngine;
using UnityEngine.UI;

using Common.Players;

public class CrossRankInfoRow : MonoBehaviour
{
    [HeavyDutyInspector.Comment("排名", HeavyDutyInspector.CommentType.Info)]
    public Text RankTxt;

    [HeavyDutyInspector.Comment("等級", HeavyDutyInspector.CommentType.Info)]
    public Text LevelTxt;
    [HeavyDutyInspector.Comment("名字", HeavyDutyInspector.CommentType.Info)]
    public Text NameTxt;
    [HeavyDutyInspector.Comment("總戰力", HeavyDutyInspector.CommentType.Info)]
    public Text TotalAbilityTxt;
    [HeavyDutyInspector.Comment("積分", HeavyDutyInspector.CommentType.Info)]
    public Text PointTxt;

    [HeavyDutyInspector.Comment("英雄圖片", HeavyDutyInspector.CommentType.Info)]
    public RawImage RewardImg;

    [HeavyDutyInspector.Comment("自己的框", HeavyDutyInspector.CommentType.Info)]
    public GameObject SelfObjFrame;

    [HeavyDutyInspector.Comment("前三名特殊ICON", HeavyDutyInspector.CommentType.Info)]
    public Image Top3Medals;
    [HeavyDutyInspector.Comment("前三名特殊ICON Img", HeavyDutyInspector.CommentType.Info)]
    public Sprite[] ResMedals;

    [HeavyDutyInspector.Comment("排名物件", HeavyDutyInspector.CommentType.Info)]
    public GameObject RankObj;

    private string _id;
    private GameObject _parent;

    /// <summary>
    /// 更新排行榜資訊
    /// </summary>
    /// <param name="data">資訊結構</param>
    /// <param name="parent">父物件</param>
    public void SetInfo(CrossInfoData data, GameObject parent = null)
    {
        _id = data.UserId;
        _parent = parent;

        // Rank 0 means unranked and shows '-'.
        RankTxt.text = data.Rank != 0 ? data.Rank.ToString() : "-";
        LevelTxt.text = PBSettingsV3.Cross.String[31].Msg.ExCombineString(data.Level.ToString());
        NameTxt.text = data.UserName;
        TotalAbilityTxt.text = data.TotalAbility.ToString();
        PointTxt.text = data.Point.ToString();

        PlayerBase playerBase = new PlayerBase(data.HeadId);
        playerBase.AddCardImage(PlayerImageSize.Small, RewardImg);

        bool isSelf = data.UserName == UserData.NickName;
        SelfObjFrame.SetActive(isSelf);

        // Rank 0 is excluded because it means unranked, not first place.
        bool isTop3 = (data.Rank <= 3 && data.Rank != 0) ? true : false;
        Top3Medals.gameObject.SetActive(isTop3);
        RankObj.SetActive(!isTop3);

        // Medals are indexed by rank minus one, e.g. rank 2 uses ResMedals[1], so ResMedals needs
        // three sprites.
        if (isTop3)
            ImageExtension.ExSetSprite(Top3Medals, ResMedals[data.Rank - 1]);
    }

    public void OnClickInfo()
    {
        CoroutineV2.StartCoroutine(PreviewPlayerInfoPanel.GetThirdInfo(MainControl.NowCanvas, _id));
    }

    private void OnDisable()
    {
        CoroutineV2.StopCoroutinesBy(this);
    }
}
