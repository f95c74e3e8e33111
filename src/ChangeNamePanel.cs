/*
 * Runs the nickname-change dialog. AddObj builds the panel under the current canvas and fills in
 * the cost and the free or paid notice. Each input change stores the typed name without spaces.
 * OnCheckNickName checks gold, banned words, symbols and sameness on the client, asks for
 * confirmation, and then starts CheckNickName. That sends request 405 and, on success, updates the
 * stored nickname, the first-change flag, the resources and the top-menu label. Otherwise it shows
 * the message for the server's status code.
 */
using Assets.Main.Scripts;
using Common.Data;
using Common.Settings;
using static Common.Settings.PBSettingsV3;
using Engine;
using Engine.Net;
using Engine.Resource;
using HeavyDutyInspector;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class ChangeNamePanel : MonoBehaviour
{
    [Comment("免費設定文字", CommentType.Info)]
    public GameObject FreeText;
    [Comment("花資源改名文字", CommentType.Info)]
    public GameObject SpendResText;
    [Comment("資源數量文字", CommentType.Info)]
    public Text ResText;
    [Comment("提示文字", CommentType.Info)]
    public Text AlertText;
    [Comment("名字輸入元件", CommentType.Info)]
    public AllianceInputTxtObj InputNameObj;

    /// <summary>
    /// Holds the space-stripped input. It starts empty, so a check made before any typing falls to
    /// the empty-name message.
    /// </summary>
    private string _newName;

    /// <summary>
    /// 創建
    /// </summary>
    /// <returns></returns>
    public static GameObject AddObj()
    {
        var res = Resources.Load("Common/Prefab/ChangeNamePanel", typeof(GameObject)) as GameObject;
        var obj = MainControl.NowCanvas.ExAddChild(res);
        var panel = obj.GetComponent<ChangeNamePanel>();
        panel.Initialize();
        return obj;
    }

    private void Initialize()
    {
        // The free notice or the paid notice is shown, picked by whether this is the user's first
        // name change. The cost text always shows the configured price.
        _newName = string.Empty;
        InputNameObj.Init(PBSettingsV3.String[(int)StringSetting.RE_NAME_MSG].Msg, UpdateName);
        AlertText.text = string.Empty;
        ResText.text = PBSettingsV3.Fixed[(int)FixedSetting.ResetNickNameCost].Value.ToString();

        FreeText.SetActive(false);
        SpendResText.SetActive(false);
        var isFirstChange = PBDatas.UserData.IsFirstChangeName;
        var icallOBj = isFirstChange ? FreeText : SpendResText;
        icallOBj.SetActive(true);
    }

    private void UpdateName()
    {
        // Every space is removed, not only the ends. For example, "Ab c" is stored as "Abc".
        var name = InputNameObj.AllianceInpute.text.Replace(" ", string.Empty);
        _newName = name;
    }

    /// <summary>
    /// 關閉
    /// </summary>
    public void OnClose()
    {
        Destroy(this.gameObject);
    }

    /// <summary>
    /// 驗證名字
    /// </summary>
    public void OnCheckNickName()
    {
        AlertText.gameObject.SetActive(true);

        //判斷資源是否足夠
        if (PBDatas.UserData.Gold < PBSettingsV3.Fixed[(int)FixedSetting.ResetNickNameCost].Value && !PBDatas.UserData.IsFirstChangeName)
        {
            AlertText.text = PBSettingsV3.String[(int)StringSetting.NO_MONEY].Msg;
            CommonMessage.NotEnoughGold();
            return;
        }

        if (string.Empty != _newName)
        {
            if (PBSettingsV3.FilterZhTw.checkDirtyWord(_newName) || _newName.ExIncludeSpecialSymbol())
            {
                AlertText.text = PBSettingsV3.String[(int)StringSetting.NAME_RULE_MSG].Msg.ExCombineString(_newName);
            }
            else if (_newName == PBDatas.UserData.NickName)
            {
                AlertText.text = PBSettingsV3.String[(int)StringSetting.SAME_NAME_ERROR_MSG].Msg;
            }
            else
            {
                AlertText.gameObject.SetActive(false);
                var msgIndex = PBDatas.UserData.IsFirstChangeName ? (int)StringSetting.REALLY_FIRST_RE_NAME_MSG : (int)StringSetting.REALLY_RE_NAME_MSG;
                // The confirmation text differs for a first change and a paid change. Only the
                // confirm branch sends the request.
                CommonMessage.createYesNoUI(PBSettingsV3.String[msgIndex].Msg,
                    _ =>
                    {
                        CoroutineV2.StartCoroutine(CheckNickName());
                    },
                    null,string.Empty,string.Empty,string.Empty);
            }
        }
        else
        {
            AlertText.text = PBSettingsV3.String[16016].Msg;
        }
    }

    /// <summary>
    /// 和Server驗證暱稱
    /// </summary>
    /// <returns></returns>
    private IEnumerator CheckNickName()
    {
        // 送request
        DebugEx.Log("SendRID405 : 檢查暱稱");
        var req = new RID405Request(_newName);
        yield return NetManager.Send(req);
        DebugEx.Log("收到rid405回傳資料: status:", req.Status, "data:", req.Result);
        // 解析回傳訊息
        if (!req.IsResultCorrect())
            yield break;
        // Status 0 means success. Any nonzero status falls through to the failure messages below.
        if (req.Status == 0)
        {
            // 暱稱改變成功
            PBDatas.UserData.IsFirstChangeName = false;
            PBDatas.UserData.NickName = _newName;
            // Any resource payload the server returns is applied through ResourceManager. On a
            // paid change this is how the gold cost reaches local data.
            if (req.Result["pay"] != null)
                ResourceManager.AddResourceItemsFromServer(req.Result["pay"]);
            GameObject.Find("MainMenuController").transform.FindChild("MainMenuTop").GetComponent<MainMenuTop>().UserName.text =
                PBDatas.UserData.NickName;
            // Destroy takes effect at the end of the frame, so the success dialog below still
            // opens.
            Destroy(this.gameObject);
            CommonMessage.createOkUI(PBSettingsV3.String[(int)StringSetting.RE_NAME_SUCCESSFUL].Msg,null,string.Empty,string.Empty);
            yield break;
        }
        // 暱稱改變失敗
        var msg = PBSettingsV3.String[(int)StringSetting.NAME_SET_FAIL].Msg;
        switch (req.Status)
        {
            case 11: //重複的輸入
                msg = PBSettingsV3.String[(int)StringSetting.NAME_REPEAT].Msg;
                break;
            case 12: //暱稱已被使用過
                msg = PBSettingsV3.String[(int)StringSetting.NAME_USED].Msg;
                break;
            case 13: //內含違禁詞
                msg = PBSettingsV3.String[(int)StringSetting.NAME_RULE_MSG].Msg.ExCombineString(_newName);
                break;
            case 14: //不可以是空值
                msg = PBSettingsV3.String[(int)StringSetting.NAME_IS_NULL].Msg;
                break;
            case 21: //和原暱稱相同
                msg = PBSettingsV3.String[(int)StringSetting.SAME_NAME_ERROR_MSG].Msg;
                break;
            case 22: //金幣不足
                msg = PBSettingsV3.String[(int)StringSetting.NO_MONEY].Msg;
                CommonMessage.NotEnoughGold();
                break;
        }
        // The alert may have been hidden before the confirmation dialog, so it is shown again
        // here.
        AlertText.gameObject.SetActive(true);
        AlertText.text = msg;
    }
}
