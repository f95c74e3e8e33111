/*
 * Turns resource shortages and session events into dialogs. NotEnoughByType sends a resource type
 * either to a store window (SimpleMarket, or SimpleMarketIAP for gold) or to a plain OK prompt
 * built by createOkUI. createOkUI and createYesNoUI wrap MessageNormalMethod, override the title
 * and button labels only when non-empty strings are given, and queue the result through
 * MessageManager.AddSystemMessage. CreateWaitingMsg is a coroutine that yields every frame until
 * its dialog is confirmed or cancelled. The logout and maintenance helpers call NetManager.Logout
 * before showing their dialog, and several dialogs return to the login screen from their
 * callbacks.
 */
using Engine.Message;
using Engine.Net;
using Engine.Utility;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Common.Resource;

public class CommonMessage : MessageManager {
    //依使用的道具類型 不足時 顯示不足提示
    public static void NotEnoughByType(ResourceItemType itemType, int subItemId = 0) {
        // Types not listed in this switch, FRIEND_SLOT among them, show nothing here.
        switch (itemType) {
            case ResourceItemType.GOLD:
                NotEnoughGold();
                break;
            case ResourceItemType.MONEY:
                NotEnoughMoney();
                break;
            case ResourceItemType.STAMINA:
                NotEnoughStamina();
                break;
            case ResourceItemType.CARD_SLOT:
                NotEnoughPacketSpace();
                break;
            case ResourceItemType.FRIEND_STONE:
                createOkUI(Common.Settings.PBSettingsV3.Basic.GetNotEnoughStr(ResourceItemType.FRIEND_STONE));
                break;
            // subItemId is used only in this case, where it picks which token's name appears in
            // the prompt.
            case ResourceItemType.TOKEN:
                NotEnoughToken(itemType, subItemId);
                break;
        }
    }

    //金幣不足
    public static void NotEnoughGold() {
        // For a gold shortage the in-app purchase market opens, and its Create is run as a
        // coroutine through CoroutineV2.
        CoroutineV2.StartCoroutine(SimpleMarketIAP.Create());
    }
    //銀幣不足
    public static void NotEnoughMoney() {
        SimpleMarket.Create(StoreType.BUY_RESOURCE, ResourceItemType.MONEY);
    }
    //體力不足
    public static void NotEnoughStamina() {
        SimpleMarket.Create(StoreType.RESTORE_STAMINA, ResourceItemType.NONE);
    }
    //道具欄不足
    public static void NotEnoughPacketSpace() {
        SimpleMarket.Create(StoreType.BUY_RESOURCE, ResourceItemType.CARD_SLOT);
    }

    //好友欄不足
    public static void NotEnoughFriendSpace() {
        SimpleMarket.Create(StoreType.BUY_RESOURCE, ResourceItemType.FRIEND_SLOT);
    }

    //道具欄不足至戰鬥
    public static void NotEnoughPacketSpaceToBattle() {
        // Yes opens the slot-buying market, and No runs the ShowTheme coroutine for FireController
        // at PBStage.SubUISID. The three trailing strings fill title, enter label and cancel label
        // in that order, matching createYesNoUI's parameters.
        CommonMessage.createYesNoUI(Common.Settings.PBSettingsV3.String[5007].Msg,
            (object[] x) => {
                SimpleMarket.Create(StoreType.BUY_RESOURCE, ResourceItemType.CARD_SLOT);
            },
            (object[] x) => {
                CoroutineV2.Single(MainMenuController.ShowTheme(SID.FireController, PBStage.SubUISID)).Start();
            },
            Common.Settings.PBSettingsV3.String[5006].Msg,
            Common.Settings.PBSettingsV3.String[5009].Msg,
            Common.Settings.PBSettingsV3.String[5008].Msg
        );
    }

    //訓練票不足
    public static void NotEnoughToken(ResourceItemType type, int itemId) {
        string strType = PBResource.ResourceTypeName(type, itemId);
        // The resolved token name is combined into the template message before it is shown.
        string msg = Common.Settings.PBSettingsV3.String[1681].Msg.ExCombineString(strType);
        createOkUI(msg);
    }

    //單純提示
    public static void createOkUI(string msg, System.Action<object[]> callback = null, string title = "", string enterBtnName = "") {
        MessageNormalData msgData = MessageNormalMethod.CreateYes(msg, callback);
        // A null or empty title or label keeps what CreateYes produced, so callers pass only the
        // overrides they need.
        if (!title.ExIsNullOrEmpty()) {
            msgData.TitleName = title;
        }
        if (!enterBtnName.ExIsNullOrEmpty()) {
            msgData.EnterBtnName = enterBtnName;
        }
        Engine.Message.MessageManager.AddSystemMessage(msgData);
    }
    //單純提示(要可選擇按的種類)
    public static void createYesNoUI(string msg, System.Action<object[]> yesCallback = null, System.Action<object[]> noCallback = null, string title = "", string enterBtnName = "", string cancelBtnName = "") {
        MessageNormalData msgData = MessageNormalMethod.CreateYesNo(msg, yesCallback, noCallback);
        if (!title.ExIsNullOrEmpty()) {
            msgData.TitleName = title;
        }
        if (!enterBtnName.ExIsNullOrEmpty()) {
            msgData.EnterBtnName = enterBtnName;
        }
        if (!cancelBtnName.ExIsNullOrEmpty()) {
            msgData.CancelBtnName = cancelBtnName;
        }
        Engine.Message.MessageManager.AddSystemMessage(msgData);
    }

    /// <summary>
    /// 短暫等待訊息，按確定或取消後結束等待
    /// </summary>
    /// <param name="parent"></param>
    /// <param name="data"></param>
    public static IEnumerator CreateWaitingMsg(GameObject parent, MessageData data) {
        // Both callbacks below capture this local, so pressing either ENTER or CANCEL ends the
        // wait loop.
        bool isWait = true;

        data.AddCallback(MessageEventType.ENTER, (object[] x) => { isWait = false; });
        data.AddCallback(MessageEventType.CANCEL, (object[] x) => { isWait = false; });
        // This dialog is attached under the given parent through AddMessage, not queued with
        // AddSystemMessage as the other helpers do.
        Engine.Message.MessageManager.AddMessage(parent, data);

        // The loop yields one frame at a time, and the caller's coroutine resumes only after one
        // of the two callbacks has fired.
        while (isWait) {
            yield return null;
        }
    }

    //登出強制跳出訊息 （按確定後回登入畫面）
    public static void LogoutForceMsg(string msg) {
        // Logout happens before the dialog appears, so the session is already closed while the
        // message is on screen, and OK only navigates back to login.
        NetManager.Logout(false);
        Engine.Message.MessageManager.AddSystemMessage(MessageNormalMethod.CreateYes(msg, (object[] x) => {
            MainControl.OnBackToLogin();
        }));
    }

    /// <summary>
    /// 伺服器維護 強制登出！！
    /// </summary>
    /// <param name="content"></param>
    /// <param name="txt"></param>
    public static void ServerMaintainMsg(Json content, string txt) {
        NetManager.Logout(false);
        // content is marked as an array before it is indexed. Element 0 is the message text and
        // element 1 an optional URL.
        content.IsArray = true;
        MessageNormalData msg = MessageNormalMethod.CreateYesNo((string)content[0], (object[] x) => {
            // Both buttons return to login. The enter button also opens the URL when element 1 is
            // present, and txt relabels only that button.
            if (content[1] != null) {
                Application.OpenURL((string)content[1]);
            }
            MainControl.OnBackToLogin();
        }, (object[] x) => {
            MainControl.OnBackToLogin();
        });
        msg.EnterBtnName = txt;
        Engine.Message.MessageManager.AddSystemMessage(msg);
    }

    /// <summary>
    /// 更新客戶端提示
    /// </summary>
    /// <param name="txt"></param>
    /// <param name="url"></param>
    public static void UpdateClientMsg(string txt, string url) {
        // Only the yes callback has work to do: it opens url. No logout or return to login happens
        // here.
        Engine.Message.MessageManager.AddSystemMessage(MessageNormalMethod.CreateYesNo(txt, (object[] x) => {
            Application.OpenURL(url);
        }, null));
    }

    /// <summary>
    /// 要求登出
    /// </summary>
    /// <param name="msg"></param>
    public static void CheckLogoutMsg(string msg) {
        // Confirming goes to the login screen without the NetManager.Logout call that
        // LogoutForceMsg makes first.
        Engine.Message.MessageManager.AddSystemMessage(MessageNormalMethod.CreateYesNo(msg, (object[] x) => {
            MainControl.OnBackToLogin();
        }, null));
    }

}
