/*
 * Win sub-panel about the friend used in battle. Initial adds a friend-info card, shows the
 * not-friend view for STRENGE or UNREQUITED friendships and the friend view otherwise, and
 * displays the points gained and the user's current total. AddFriend sends an add-friend request
 * only when the player is not yet a friend and reports an error status if there is one. In every
 * case it then moves on with OnNext.
 */
using Battle.Data;
using Common.Data;
using Common.Settings;
using Engine.Net;
using HeavyDutyInspector;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Battle.View
{
    public class BVWinFriendMsg : BVBaseWinSubMsg
    {
        [Comment("是好友介面", CommentType.Info)]
        public GameObject IsFriendContent;

        [Comment("不是好友介面", CommentType.Info)]
        public GameObject NotFriendContent;

        [Comment("獲得友情點數", CommentType.Info)]
        public Text UIGetFriendToken;

        [Comment("目前友情點數", CommentType.Info)]
        public Text UIAllFriendToken;

        [Comment("好友資訊介面", CommentType.Info)]
        public GameObject FriendInfoContent;

        [Comment("好友資訊資源", CommentType.Info)]
        public BattleReadyFriendInfo SourceFriendInfo;
        private FriendData _friendData;

        public override void Initial(object[] param)
        {
            // param[0] must be a FriendData and param[1] must unbox to int, or these casts throw.
            _friendData = (FriendData)param[0];
            int friendToken = (int)param[1];
            int allFriendToken = PBDatas.UserData.FriendStone;

            BattleReadyFriendInfo friendInfo = FriendInfoContent.ExAddChild(SourceFriendInfo.gameObject).GetComponent<BattleReadyFriendInfo>();
            friendInfo.SetFriendInfoDataInBattle(_friendData, FriendInfoContent);

            switch (_friendData.Friendship)
            {
                case FriendshipType.STRENGE:
                case FriendshipType.UNREQUITED:
                    IsFriendContent.SetActive(false);
                    NotFriendContent.SetActive(true);
                    break;
                default:
                    IsFriendContent.SetActive(true);
                    NotFriendContent.SetActive(false);
                    break;
            }

            UIGetFriendToken.text = "+" + friendToken;
            UIAllFriendToken.text = allFriendToken.ToString();
        }

        protected override IEnumerator ShowImplementation()
        {
            // Activation waits 0.5 s, and the coroutine holds another 0.5 s after the panel is
            // shown.
            yield return new WaitForSeconds(0.5f);
            gameObject.SetActive(true);
            yield return new WaitForSeconds(0.5f);
        }

        public void AddFriend()
        {
            CoroutineV2.StartCoroutine(AddFriendRequest());
        }

        public IEnumerator AddFriendRequest()
        {
            // A null friend or an existing friendship skips the request and goes straight to
            // OnNext.
            if (_friendData != null)
                if (_friendData.Friendship == FriendshipType.STRENGE || _friendData.Friendship == FriendshipType.UNREQUITED)
                {
                    yield return CoroutineV2.StartCoroutine(AddNewFriend(_friendData));
                }
            // Runs whatever the request returned, so a failed add still advances the flow.
            OnNext();
        }

        public IEnumerator AddNewFriend(FriendData friend)
        {
            DebugEx.Log("SendRID232 : Add好友資料");

            RID232Request rid232 = new RID232Request(friend.Aid);
            // Yields until the network send completes before checking the result.
            yield return NetManager.Send(rid232);

                if (rid232.IsResultCorrect())
                {
                    // A nonzero status is an error; codes 11, 12 and 13 each map to their own
                    // string setting, which is shown as a network error.
                    if (rid232.Status != 0)
                    {
                        string strError = string.Empty;
                        switch (rid232.Status)
                        {
                            case 11:
                                strError = PBSettingsV3.String[4202].Msg;
                                break;
                            case 12:
                                strError = PBSettingsV3.String[4203].Msg;
                                break;
                            case 13:
                                strError = PBSettingsV3.String[4204].Msg;
                                break;
                        }
                        MainControl.ShowNetErrorMsg(strError);
                    }
                }

        }
    }
}
