/*
 * Runs the card pack shop stage. It shows the packs on the shelf in an endless scroll view, the
 * currency the current pack costs, and how many cards the player holds against the slot limit.
 * AwakeStage either asks the server for the shelf list (RID175) or uses the cached list, depending
 * on CardPackUIData.UpdataFlag. It also registers UpdatePacket for packet changes, which EndStage
 * removes again. Each shelf cell calls OnSendBuyCardPackMessage, which checks for packet space and
 * starts DrawCard. DrawCard sends RID170, applies the returned payments and cards, preloads card
 * art and opens the draw panel.
 */
using Assets.Common.Scripts.Datas.UIData;
using Assets.Common.Scripts.Stage;
using Common.Audio;
using Common.Data;
using Common.Mall;
using Common.Players;
using Common.Resource;
using Common.Settings;
using DG.Tweening;
using Engine.Net;
using Engine.Resource;
using HeavyDutyInspector;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UniLinq;
using DebugModels;

public class CardPackMain : BaseUIStage
{
	[Comment("友情TITLE", CommentType.Info)]
    public Text StoneTitleTxt; 
	[Comment("友情數量", CommentType.Info)]
    public Text StoneTxt;
    [Comment("持有卡片標題", CommentType.Info)]
    public Text HoldCardTitleTxt; 
	[Comment("持有卡片數量", CommentType.Info)]
    public Text HoldCardAmountTxt;
    [Comment("ICON", CommentType.Info)]
    public RawImage StoneIcon;    
	[Comment("無限捲軸", CommentType.Info)]
	public ScrollRectV2 _ScrollRect;

    public void UpdateStatus()
    {        
    }


    private CardPackUIData CardPackUIData
	{
		get { return (CardPackUIData)UIData; }
	}

    public override SID NowSID
    {
        get { return SID.CardPackController; }
    }

	public override void AwakeStage()
    {
        if (NetManager.IsConnectToServer())
        {
            if (PBDatas.UserData.TutorialId == TutorialStep.DRAW_CARD)
            {                
                // During the draw-card tutorial step, scrolling is locked on both axes.
                _ScrollRect.scrolling = new ScrollRectV2.AxisSturct(false, false);
            }

            //傳入回傳的函式
            UITitle.CreateTitle(this.gameObject, PBSettingsV3.String[1657].Msg, OnReturn, null);
                        //要求Server傳回求賢所上架的卡包
            if (CardPackUIData.UpdataFlag)
            {
                CoroutineV2.StartCoroutine(GetShelvesPack());
            }
            else
            {                
                CardPackUIData.CheckShelvesCardPack();
                _ScrollRect.itemCount = CardPackUIData.CardPackListCount;
            }
            
            DebugEx.LogWarning("AudioID.BG_Market");
			PBAudio.Play(AudioID.BG_Market);
        }
		// The callback is registered even when offline. EndStage removes it.
		PBDatas.UserData.UserEvent.AddCallback(UpdateUserData.Event.UpdateUserDataType.PACKET, UpdatePacket);
		PBDatas.UpdateData.SetMainReportByUpdate (ReportInfoType.CardPack, false);
    }

	/// <summary>
	/// 更新卡包數量
	/// </summary>
	/// <param name="obj">Object.</param>
	public void UpdatePacket(object[] obj)
	{
		
		// Shows held cards against the slot limit, for example "35/50". The argument is ignored,
		// so callers pass null.
		HoldCardAmountTxt.text = PBDatas.PlayerData.GetPlayerNum.ToString() + "/" + PBDatas.UserData.MaxCardSlot.ToString();

	}
    
    
	/// <summary>
	/// 設定求賢所卡片貨架上架的卡包
	/// </summary>
	/// <param name="panel"></param>
	public void SetCardPackInfo(int index, GameObject panel)
	{
		// Called by the scroll view for each cell. Indexes outside the cached list are ignored.
		if(index < 0 || index >= CardPackUIData.CardPackListCount)
		{
			return;
		}

        CardPackObj obj = panel.GetComponent<CardPackObj>();
        // The buy callback given to each cell is OnSendBuyCardPackMessage, which expects the
        // three-item array described there.
        obj.init(CardPackUIData.CardPackList[index], OnSendBuyCardPackMessage);        
	}

    /// <summary>
    /// 設定貨幣資訊
    /// </summary>
    /// <param name="panel"></param>
    public void SetCurrentCardPackInfo(int index, GameObject panel)
    {
        // Called by the scroll view for the cell now in focus. The currency bar then follows the
        // selected pack.
        if (index < 0 || index >= CardPackUIData.CardPackListCount)
        {
            return;
        }

        MallDB info = CardPackUIData.CardPackList[index];
        UpdateStoneAmount(info);
    }

    private void UpdateStoneAmount(MallDB info)
    {
        // Icon, amount and title all come from the pack's currency and sub-currency. The held-card
        // count is refreshed too.
        PBResource.SetResourceImg(StoneIcon, info.Currency, info.SubCurrency);
        StoneTxt.text = PBDatas.UserData.GetUserResourceNumByType(info.Currency, info.SubCurrency).ToString();
        StoneTitleTxt.text = info.CurrencyName;
        UpdatePacket(null);
    }

    public override System.Collections.IEnumerator ShowStage(SID fromSid, object[] param)
    {
        yield break;
    }

    public override void EndStage()
    {
		PBDatas.UserData.UserEvent.RemoveCallback(UpdateUserData.Event.UpdateUserDataType.PACKET, UpdatePacket);
    }

    /// <summary>
    /// 回上一頁
    /// </summary>
    public System.Action OnReturn
    {
        get
        {
            return () =>
            {
                CoroutineV2.StartCoroutine(MainMenuController.ShowTheme(SID.MainMenuController, null));
            };
        }
    }

    /// <summary>
    /// 抽卡片回報函數
    /// </summary>
    /// <param name="param"></param>
    public void OnSendBuyCardPackMessage(object[] param)
    {
        // The array must hold the MallDB, the draw count as a boxed int, and the cell, in that
        // order. Nothing is sent when CheckPacketNum says the packet lacks room for num cards.
        MallDB data = (MallDB)param[0];
        int num = (int)param[1];
        CardPackObj cardPackObj = (CardPackObj)param[2];
        if (PBDatas.UserData.CheckPacketNum(num))
        {            
            CoroutineV2.StartCoroutine(DrawCard(data, num, cardPackObj));            
        }        
    }

    /// <summary>
    /// 點選購買石頭
    /// </summary>
    public void OnClickIAP()
    {
        CoroutineV2.StartCoroutine(MarketDepositController.Show(SID.CardPackController));
        
    }

    /// <summary>
    /// 抽卡
    /// </summary>
    /// <param name="pack"></param>
    /// <returns></returns>
    IEnumerator DrawCard(MallDB pack, int num, CardPackObj cardPackObj)
    {
        DebugEx.Log("SendRID170 : 求賢所抽卡");
        RID170Request req = new RID170Request(pack.ID, num);
        yield return NetManager.Send(req);

        // When IsResultCorrect fails, the coroutine ends with no message.
        if (req.IsResultCorrect())
        {
            if (req.Status == 0)//成功
            {
				//save step data
				if (PBDatas.UserData.TutorialId == TutorialStep.DRAW_CARD) {
					MainMenuController.SaveTutorialId (PBDatas.UserData.TutorialId);
				}
                else
                {
                    MainControl.Instance.SendLogEvent("CardPackMall", " DrawCard", num.ToString(), 5);
                }

                //更新貨幣資訊
                ResourceManager.AddResourceItemsFromServer(req.Result["pay"]);
                
                // "normal" holds the drawn items. Each one is turned into a resource item, and
                // card images are preloaded one at a time behind the loading mask before anything
                // is shown.
                Json cardList = req.Result["normal"];
                MainControl.Instance.ShowLoadingResMask();
                
				List<IResourceItem> itemList = new List<IResourceItem> ();
                foreach (KeyValuePair<string, Json> pair in cardList)
                {
					Json itemData = pair.Value;
                    IResourceItem res =  ResourceManager.GetResoureItemFromServer(itemData);
					itemList.Add(res);
                    if(res.ResourceType == ResourceItemType.CARD)
                    yield return ((PlayerBase)res).PreloadCardImage(PlayerImageSize.Big).Single().Start();
                }
				
              
                MainControl.Instance.HideLoadingResMask();

				IResourceItem[] cards =  itemList.ToArray();
                UpdateStoneAmount(pack);

                // Exactly one item opens the single-card view. Any other count, including zero,
                // goes to the multi-card view.
                if(cards.Length == 1)
                {
                    DrawCardPanelV2.ShowOneCard(cards[0]);
                }
                else
                {
                    DrawCardPanelV2.ShowTenCard(cards);
                }
            }
            else if (req.Status == 14)//卡包空間不足新增
            {
                CommonMessage.NotEnoughPacketSpace();
                UpdatePacket(null);
            }

            //錯誤警告
            else
            {
                // Each status is mapped to a string table entry for the error message. Statuses
                // that the switch does not list keep the default 16004.
                int error = 16004;
                switch (req.Status)
                {          
                    case 11:
                        error = 1256;//unknow mall id
                        break;
                    //打折時間已過
                    case 12 :
                        error = 1402;
                        break;
                    // Status 13 shows its own message, joined with the pack's currency name, and
                    // exits, so the shared message after the switch is skipped.
                    case 13 :
                        //購買卡片需求不足
                        CommonMessage.createOkUI(StringExtension.ExCombineString(PBSettingsV3.String[1403].Msg, pack.CurrencyName));
                        yield break;    
                    case 15 :
                        error = 1408;
                        break;
                    case 16 :
                        error = 1409;
                        break;
                    case 17 :
                        error = 1410;
                        break;
                    case 18 :
                        error = 1411;
                        break;
                }
                
                CommonMessage.createOkUI(PBSettingsV3.String[error].Msg);
            }
        }
    }

    /// <summary>
    /// 取得求賢所上架的卡包
    /// </summary>
    /// <returns></returns>
    private IEnumerator GetShelvesPack()
    {
        DebugEx.Log("SendRID175 : 取得上架卡包");
        RID175Request req = new RID175Request();
        yield return NetManager.Send(req);

        if (req.IsResultCorrect())
        {
            if (req.Status == 0)
            {
                // The list is cleared before it is rebuilt, so a repeat fetch replaces the cache
                // rather than adding to it.
                CardPackUIData.ClearCardPackList();
                // "n" is the next refresh time and goes to CountUpdateTime. "m" is the list of
                // packs.
                int nextTime = (int)req.Result["n"];
                CardPackUIData.CountUpdateTime(nextTime);
                Json cardList = req.Result["m"];
                int packNum = cardList.Count;

                for (int i = 0; i < packNum; i++)
                {
                    // Each pack entry is an array of mall id, shelves and activity flag, in that
                    // order.
                    int mallId = cardList[i][0].IntValue;
                    int shelves = cardList[i][1].IntValue;
                    bool isActivity = cardList[i][2].BoolValue;
                    
                    CardPackUIData.CardPackList.Add(new MallDB(mallId, shelves, isActivity));
                }

                _ScrollRect.itemCount = packNum;
                // Clearing the flag lets later AwakeStage calls use the cached list without
                // another request.
                CardPackUIData.UpdataFlag = false;
            }
            else
            {
                int error = 16004;
                switch (req.Status)
                {
                    case 11:
                        error = 1402;//out time
                        break;
                }

                CommonMessage.createOkUI(PBSettingsV3.String[error].Msg);
            }
        }
    }

    /// <summary>
    /// Refreshes only the activity flags of packs that are already cached, matching them by id. Ids
    /// not in the cache are skipped, and the list's order and length stay the same.
    /// </summary>
    public IEnumerator GetShelvesPackForUpdate()
    {
        DebugEx.Log("SendRID175 : 取得上架卡包 for Update");
        RID175Request req = new RID175Request();
        yield return NetManager.Send(req);

        if (req.IsResultCorrect())
        {
            if (req.Status == 0)
            {
                Json cardList = req.Result["m"];
                int packNum = cardList.Count;

                for (int i = 0; i < packNum; i++)
                {
                    int mallId = cardList[i][0].IntValue;
                    bool isActivity = cardList[i][2].BoolValue;

                    MallDB mall = CardPackUIData.CardPackList.FirstOrDefault(c => c.ID == mallId);

                    if (mall != null)
                    {
                        mall.IsActivity = isActivity;
                    }
                }

                // After the flags change, the cells now on screen are re-initialised. Cells with
                // no Info yet are skipped.
                if (_ScrollRect.itemCount > 0)
                {
                    CardPackObj[] scriptList = _ScrollRect.gameObject.GetComponentsInChildren<CardPackObj>();

                    if (scriptList.Length > 0)
                    {
                        foreach (var script in scriptList)
                        {
                            if (script.Info == null)
                                continue;

                            int ID = script.Info.ID;
                            MallDB Mall = CardPackUIData.CardPackList.FirstOrDefault(c => c.ID == ID);                           

                            script.init(Mall, OnSendBuyCardPackMessage);
                        }
                    }
                }
            }
            else
            {
                int error = 16004;
                switch (req.Status)
                {
                    case 11:
                        error = 1402;//out time
                        break;
                }

                CommonMessage.createOkUI(PBSettingsV3.String[error].Msg);
            }
        }
    }

    #region 切換到市場

    /// <summary>
    /// 切換到市場介面
    /// </summary>
    public void GoMarket()
    {
		// Opens the market and passes CardPackController as the stage to come back to.
		CoroutineV2.StartCoroutine(MainMenuController.ShowTheme(SID.MarketController, new object[]{ SID.CardPackController }));
	}

    #endregion
}
