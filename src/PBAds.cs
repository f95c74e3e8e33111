/*
 * Runs a draggable rewarded-video button. SetUI turns it on or off and places it at the saved
 * position, and Update hides it when no rewardedVideo ad is ready or the last SetUI status was
 * false. A click asks for confirmation before showing the ad. A finished ad sends RID481,
 * refreshes the ads count and shows the first returned reward in ADsRewardPanel; a skipped or
 * failed ad only shows a message.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System;
using UnityEngine.Advertisements;
using Common.Settings;
using Engine.Net;
using Engine.Resource;
using HeavyDutyInspector;
using static Common.Data.PBDatas;

public class PBAds : MonoBehaviour
{
    [Comment("次數文字", CommentType.Info)]
    public Text AdsCountTxt;

    private float OffsetX;
    private float OffsetY;

    /// <summary>
    /// Last status passed to SetUI. Update keeps the button visible only while this is true.
    /// </summary>
    private bool _disable = false;

    public static void Init()
    {
        // Initialize the Ads service:
        Advertisement.Initialize("YOUR_UNITY_ADS_GAME_ID");
    }

    private void Update()
    {
        // Both conditions must hold for the button to stay active; otherwise it is deactivated.
        if (Advertisement.IsReady("rewardedVideo") && _disable)
        {
            if (!this.gameObject.activeSelf)
            {
                this.gameObject.SetActive(true);
            }
        }
        else
        {
            if (this.gameObject.activeSelf)
            {
                this.gameObject.SetActive(false);
            }
        }
    }

    public void SetUI(bool status)
    {
        _disable = status;
        this.gameObject.SetActive(status);
        SetCount();

        // A zero vector means no position has been saved yet, so the current position is stored.
        // Every SetUI call then moves the button to the saved spot.
        if (UserData.AdsPosition == Vector3.zero)
        {
            SetPosition();
        }
        this.transform.position = UserData.AdsPosition;
    }

    private void SetPosition()
    {
        UserData.AdsPosition = this.transform.position;
    }

    public void SetCount()
    {
        AdsCountTxt.text = UserData.AdsCount.ToString();
    }

    private void ShowRewardedAd(object[] param = null)
    {
        if (Advertisement.IsReady("rewardedVideo"))
        {
            // When the ad is ready but the count is zero, nothing happens and no message appears.
            if (UserData.AdsCount > 0)
            {
                var options = new ShowOptions
                {
                    resultCallback = HandleShowResult
                };
                Advertisement.Show("rewardedVideo", options);
            }
        }
        else
        {
            DebugEx.Log(0, "Ad Not Available");
            CommonMessage.createOkUI(PBSettingsV3.String[16038].Msg);
        }
    }

    public void ShowRewardCheck()
    {
        // ShowRewardedAd is passed as the callback for this confirmation dialog.
        CommonMessage.createYesNoUI(PBSettingsV3.String[1001].Msg, ShowRewardedAd, null, PBSettingsV3.String[1000].Msg);
    }

    private void HandleShowResult(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Finished:
                Debug.Log("The ad was successfully shown.");
                // Only the Finished result leads to the reward request.
                CoroutineV2.Single(GetAdsRewards()).Start();
                break;
            case ShowResult.Skipped:
                DebugEx.Log("The ad was skipped before reaching the end.");
                CommonMessage.createOkUI(PBSettingsV3.String[16036].Msg);
                break;
            case ShowResult.Failed:
                DebugEx.Log("The ad failed to be shown.");
                CommonMessage.createOkUI(PBSettingsV3.String[16037].Msg);
                break;
        }
    }

    private IEnumerator GetAdsRewards()
    {
        DebugEx.Log("SendRID481 : 看完AD確認");
        var _msg = new RID481Request();
        yield return NetManager.Send(_msg);
        if (_msg.IsResultCorrect())
        {
            // On status 0 the ads count refresh starts, and only the first returned item is shown.
            // Status 11 maps to the exchange error, and any other failure maps to the generic
            // server error.
            if (_msg.Status == 0)
            {
                CoroutineV2.Single(MainControl.GetUserAdsCount()).Start();
                IResourceItem[] items = ResourceManager.AddResourceItemsFromServer(_msg.Result);
                ADsRewardPanel.addObject(items[0]);
            }
            else
            {
                const int ERROR_SERVER = 16004;
                const int EXCHANGE_ERROR = 16033;
                int _errorCode = ERROR_SERVER;
                switch (_msg.Status)
                {
                    case 11: _errorCode = EXCHANGE_ERROR; break;
                }
                CommonMessage.createOkUI(PBSettingsV3.String[_errorCode].Msg);
            }
        }
    }


    public void BeginDrag()
    {
        // Stores the offset between the button and the pointer, so the grab point stays under the
        // pointer while dragging.
        OffsetX = this.transform.position.x - Input.mousePosition.x;
        OffsetY = this.transform.position.y - Input.mousePosition.y;
    }

    public void OnDrag()
    {
        // A move is applied only when the new point lies strictly inside x -5 to 630 and y -400 to
        // 310. Otherwise the button stays put for that event. Each accepted move is saved at once.
        if ((Input.mousePosition.y + OffsetY > -400) &&
            (Input.mousePosition.y + OffsetY < 310) &&
            (Input.mousePosition.x + OffsetX < 630) &&
            (Input.mousePosition.x + OffsetX > -5))
        {
            this.transform.position = new Vector3(Input.mousePosition.x + OffsetX, Input.mousePosition.y + OffsetY);
            SetPosition();
        }
            
    }
}
