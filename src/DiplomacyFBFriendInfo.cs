/*
 * Shows one Facebook friend row: SetFBData stores the friend, fills the name, requests a 128-pixel
 * profile picture and passes the friend data and click callback to a single BattleReadyFriendInfo
 * child. UpdateFBName fills the name later when it arrives after the row was set.
 */
using System;
using HeavyDutyInspector;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 好友資訊
/// </summary>
public class DiplomacyFBFriendInfo : MonoBehaviour
{
    /// <summary>
    /// FB頭像尺寸
    /// </summary>
    const int FBHeadSize = 128;


    /// <summary>
    /// 好友資訊容器
    /// </summary>
    [Comment("好友資訊容器", CommentType.Info)]
    public GameObject ObjFriendInfoContainer;

    /// <summary>
    /// 好友資訊物件
    /// </summary>
    [Comment("好友資訊物件", CommentType.Info)]
    public GameObject ObjFriendInfo;

    /// <summary>
    /// FB頭像
    /// </summary>
    [Comment("FB好友頭像", CommentType.Info)]
    public RawImage FBUserPic;

    /// <summary>
    /// FB名稱
    /// </summary>
    [Comment("FB好友名稱", CommentType.Info)]
    public Text TxFBName;

    /// <summary>
    /// FB ID
    /// </summary>
    public string FBId { get; private set; }

    /// <summary>
    /// 在List中的Index
    /// </summary>
    int _index;
 

    /// <summary>
    /// 好友資料
    /// </summary>
    FriendData _friendData;

    public void Awake()
    {
        // The picture stays hidden until SetFBData requests an image for it.
        FBUserPic.gameObject.SetActive(false);
    }

    /// <summary>
    /// 設定FB好友資訊
    /// </summary>
    /// <param name="index">在List中的Index</param>
    /// <param name="friendData">好友資料</param>
    /// <param name="fbid">FB ID</param>
    /// <param name="fbname">FB 名稱</param>
	public void SetFBData(int index, FriendData friendData, string fbid, string fbname, Action<FriendData> callback = null)
    {
        _index = index;
        _friendData = friendData;

        FBId = fbid;
        TxFBName.text = fbname;

        // The picture object is hidden while the picture request is started and shown again right
        // after it.
        FBUserPic.gameObject.SetActive(false);
        Engine.Facebook.FacebookManager.GetUserPicture(FBId, FBUserPic, FBHeadSize, FBHeadSize);
        FBUserPic.gameObject.SetActive(true);
        BattleReadyFriendInfo friendInfo = null;
        //設定FB好友基本資料
        if (ObjFriendInfoContainer.transform.childCount == 0)
        {
            // The first call creates the child from the ObjFriendInfo template; later calls find
            // and reuse the existing one instead of adding another.
            GameObject obj = ObjFriendInfoContainer.ExAddChild(ObjFriendInfo);
            friendInfo = obj.GetComponent<BattleReadyFriendInfo>();
        }
        else
        {
            friendInfo = ObjFriendInfoContainer.GetComponentInChildren<BattleReadyFriendInfo>();
        }

        // The optional callback is passed on unchanged, so clicks on the inner friend info reach
        // the caller with this friend's data.
        friendInfo.SetFriendInfoDataInDiplomacy(friendData, callback);
    }

    void AfterLoadPic()
    {
        FBUserPic.gameObject.SetActive(true);
    }

    public void UpdateFBName(string fbname)
    {
        TxFBName.text = fbname;
    }
}
