/*
 * Fetches another player's preview and shows it, with follow and alliance-invite actions. The
 * caller runs GetThirdInfo as a coroutine. Only a correct result with Status 0 builds the panel
 * and passes the aid and callback to init, which later clicks reuse. Any other status shows a
 * message, and an incorrect result shows nothing here.
 */
using System;
using System.Collections;
using Common.Settings;
using Engine.Net;
using HeavyDutyInspector;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 其他玩家資訊面版: asks the server for a player's preview (RID 422) and shows it; the player
/// can be followed from here (RID 232), after which addFriendCallback runs, or invited to the alliance (RID 454).
/// </summary>
public class PreviewPlayerInfoPanel : MonoBehaviour
{
    [Comment("名稱", CommentType.Info)]
    public Text NameTxt;

    [Comment("等級", CommentType.Info)]
    public Text LevelTxt;

    [Comment("隊長卡片位置", CommentType.Info)]
    public GameObject CardPos;

    private string _aid;
    private Action _addFriendCallback;

    public static IEnumerator GetThirdInfo(GameObject parent, string aid, Action addFriendCallback = null)
    {
        DebugEx.Log("SendRID422 : 玩家資訊");
        RID422Request req = new RID422Request(aid);
        yield return NetManager.Send(req);
        if (req.IsResultCorrect())
        {
            if (req.Status == 0)
            {
                GameObject prefab = Resources.Load("Common/Prefab/PreviewPlayerInfoPanel", typeof(GameObject)) as GameObject;
                GameObject go = parent.ExAddChild(prefab);
                // The prefab must carry this component; the preview data is built from req.Result.
                go.GetComponent<PreviewPlayerInfoPanel>().init(aid, new PreviewInfoStruct(req.Result), addFriendCallback);
            }
            else
            {
                CommonMessage.createOkUI(PBSettingsV3.String[16004].Msg);
            }
        }
    }

    private void init(string aid, PreviewInfoStruct info, Action addFriendCallback)
    {
        _aid = aid;
        _addFriendCallback = addFriendCallback;
        NameTxt.text = info.Name;
        LevelTxt.text = info.Level.ToString();
        // Removes whatever the prefab holds in CardPos before the leader's card is added.
        CardPos.ExRemoveAllChildren();
        info.Player.AddSmallCardObj(CardPos);
    }

    /// <summary>
    /// 邀請加入聯盟
    /// </summary>
    public void OnClickInviteAlliance()
    {
        // Started through CoroutineV2, not through this panel's own StartCoroutine as AddFriend
        // is.
        CoroutineV2.StartCoroutine(AllianceController.InviteToAlliance(_aid));
    }

    /// <summary>
    /// 加為好友
    /// </summary>
    public void OnClickAddFriend()
    {
        // Runs on this panel's GameObject, so the coroutine stops if the panel is destroyed before
        // the reply comes.
        StartCoroutine(AddFriend());
    }

    private IEnumerator AddFriend()
    {
        DebugEx.Log("SendRID232 : Add好友資料");
        RID232Request req = new RID232Request(_aid);
        yield return NetManager.Send(req);
        if (req.IsResultCorrect())
        {
            if (req.Status == 0)
            {
                if (_addFriendCallback != null)
                {
                    _addFriendCallback();
                }
                // The callback has already run when the panel is destroyed.
                OnClose();
            }
            else
            {
                // Only statuses 11, 12 and 13 show a message; any other non-zero status closes
                // nothing and shows nothing.
                switch (req.Status)
                {
                    case 11:
                        CommonMessage.createOkUI(PBSettingsV3.String[4202].Msg);
                        break;
                    case 12:
                        CommonMessage.createOkUI(PBSettingsV3.String[4203].Msg);
                        break;
                    case 13:
                        CommonMessage.createOkUI(PBSettingsV3.String[4204].Msg);
                        break;
                }
            }
        }
    }

    public void OnClose()
    {
        Destroy(gameObject);
    }
}
