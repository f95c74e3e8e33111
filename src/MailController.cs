/*
 * Runs the mailbox stage. AwakeStage disables the collect-all button, sets the warning text and
 * requests the mail list with RID90; on success the data goes into MailUIData and UpdateUI
 * refreshes the button, the unreceived count and the scroll row count. The scroll list calls
 * ResetItem to bind rows, and rows send clicks upward to SendCLickSingleMailRow, which claims one
 * mail by id with RID89. Collect-all sends RID89 without an id, adds the returned resources,
 * clears the list and refreshes the UI.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using HeavyDutyInspector;
using Assets.Common.Scripts.Datas.UIData;
using Engine.Resource;
using Common.Audio;
using Common.Settings;
using Engine.Net;

public class MailController : Assets.Common.Scripts.Stage.BaseUIStage
{

    #region Components

    [Comment("全部領取的按鈕")]
	public Button _btnAll;

    [Comment("注意提示文字")]
    public Text _txtWarning;

    [Comment("尚未領取文字")]
    public Text _txtNotReceive;

    [Comment("無線捲軸控制器")]
    public ScrollRectV2 _scrollV2;
    #endregion

    void ShowPage()
    {

    }

    public override void AwakeStage()
    {
        base.AwakeStage();

        // The title bar and top draw order are set only while connected to the server.
        if (NetManager.IsConnectToServer())
        {
            UITitle.CreateTitle(gameObject, "信箱", OnReturn);
            this.gameObject.transform.ExSetHighestOrder();
        }

        // The button stays disabled until GetMailInfo succeeds and UpdateUI enables it for a
        // non-empty list.
        _btnAll.interactable = false;

        _txtWarning.text = PBSettingsV3.String[4001].Msg;

        CoroutineV2.StartCoroutine(GetMailInfo());

        PBAudio.Play(AudioID.BG_Alliance);
    }

    void UpdateUI()
    {
        _btnAll.interactable = MailData.MailList.Count > 0;

        _txtNotReceive.text = PBSettingsV3.String[4002].Msg.ExCombineString(MailData.MailList.Count);

        // The row count drives how many rows the scroll view asks ResetItem to fill.
        _scrollV2.itemCount = MailData.MailList.Count;
    }

	public void OnClickAllBtn()
	{
		CoroutineV2.StartCoroutine(ReceiveMailAllItem());
	}

    /// <summary>
    /// itemIndex must be below MailList.Count; objects without a MailItemRow are left untouched.
    /// </summary>
    public void ResetItem(int itemIndex, GameObject obj)
    {
        var rowCell = obj.GetComponentInChildren<MailItemRow>();
        if (rowCell != null)
        {
            rowCell.SetData(MailData.MailList[itemIndex]);
        }
    }

    #region 按鈕功能
    public System.Action OnReturn
    {
        get
        {
            return () =>
            {
                CoroutineV2.StartCoroutine(MainMenuController.ShowTheme(SID.MapController, null));
            };
        }
    }
    #endregion
    public override IEnumerator ShowStage(SID fromSid, object[] param)
    {
        gameObject.SetActive(true);
        yield break;
    }

    public override SID NowSID
    {
        get
        {
            return SID.MailController;
        }
    }

    #region 其他function

    //取得信箱資料
    public MailUIData MailData
    {
        get
        {
            return UIData as Assets.Common.Scripts.Datas.UIData.MailUIData;
        }
    }
    #endregion
    #region RID
    //-----SendRID-----//
    public IEnumerator GetMailInfo()
	{
		DebugEx.Log("SendRID90 : 取得信箱資料");
		
		var req = new RID90Request();
		yield return NetManager.Send(req);
		
		if (req.IsResultCorrect() && req.Status == 0)
		{
            MailData.SetData(req.Result);
            UpdateUI();
		}
	}

    //領取所有信件
    public IEnumerator ReceiveMailAllItem()
    {
        DebugEx.Log("SendRID89 : 領取所有信件資料資料");

        var req = new RID89Request();
        yield return NetManager.Send(req);

        if (req.IsResultCorrect())
        {
            if (req.Status == 0)
            {
                // A null result with status 0 adds nothing and leaves the list as it is.
                if (req.Result != null)
                {
                    //0:錯誤 OR (status = 0;result ={[[0,0]]})
                    var items = ResourceManager.AddResourceItemsFromServer(req.Result);

                    TipManager.ShowIResourceItemsTip(items);

                    MailData.DeleteAllMail();
                    UpdateUI();

                    PBAudio.Play(AudioID.ReceiveReward);
                }
            }
            else
            {
                // Statuses 11, 12 and 13 map to string ids 4003, 4001 and 4005. Any other non-zero
                // status keeps the default and shows string 11.
                var error = 11;
                //11:所有資料都沒領到     12:發獎失敗局資料筆數不對    13:可領資源不夠發
                switch (req.Status)
                {
                    case 11:
                        error = 4003;
                        break;
                    case 12:
                        error = 4001;
                        break;
                    case 13:
                        error = 4005;
                        break;
                }
                CommonMessage.createOkUI(PBSettingsV3.String[error].Msg);
            }
        }
    }

    //單一信件除錯資料
    public Json GetSingleDebug()
    {
        Json mailJ = Json.Parse("[[14,[11,2]]]");
        return mailJ;
    }

    //領取單一信件
    public IEnumerator ReceiveMailSingleItem(MailRow mailStruct)
    {
        DebugEx.Log("SendRID89 : 領取單一信件資料資料");

        var req = new RID89Request(mailStruct.Id);
        // The fixed JSON from GetSingleDebug is attached to every single-mail request.
        req.SingleDaugData = GetSingleDebug();
        yield return NetManager.Send(req);

        // Only a correct result with status 0 is handled; failures show no message.
        if (req.IsResultCorrect() && req.Status == 0)
        {
            if (req.Result != null)
            {
                //0:錯誤 OR (status = 0;result ={[[0,0]]})
                var items = ResourceManager.AddResourceItemsFromServer(req.Result);

                TipManager.ShowIResourceItemsTip(items);

                PBAudio.Play(AudioID.ReceiveReward);

                // The mail is marked as received, removed from the data, and UpdateUI then lowers
                // the count and the row total.
                mailStruct.HasGot = true;

                MailData.DeleteSingleMail(mailStruct.Id);

                UpdateUI();
            }
        }

    }

    //點擊信件單一列表
    public void SendCLickSingleMailRow(object[] param)
    {
        // param[0] must be a MailRow or null; a null entry logs a warning and sends nothing.
        var mailStruct = (MailRow)param[0];
        if (mailStruct == null)
        {
            DebugEx.LogWarning("err 領取單一信件錯誤");
            return;
        }
        CoroutineV2.StartCoroutine(ReceiveMailSingleItem(mailStruct));
    }

    #endregion
}
