/*
 * Runs the tutorial name entry. Typed input has its spaces stripped, a button fetches a random
 * name from the server, and confirming checks the name locally before asking the server to accept
 * it. Only on acceptance is the tutorial step saved, the nickname stored and shown in the top
 * menu, the prompt destroyed and the callback run. Every rejection shows an OK message taken from
 * the string table.
 */
using UnityEngine;
using System.Collections;
using HeavyDutyInspector;
using Common.Settings;
using Common.Data;
using Assets.Main.Scripts;
using UnityEngine.UI;
using Engine;

public class GuideEnterName : MonoBehaviour
{
    [Comment("輸入文字", CommentType.Info)]
    public InputField PlayerName;

    GameObject _parent;
    System.Action _callBack;

    public static GameObject addObject(GameObject parent, System.Action callBack)
    {
        var obj = Resources.Load("prefabs/Guide/GuideEnterName") as GameObject;
        var guide = parent.ExAddChild(obj);

        guide.GetComponent<GuideEnterName>().init(parent, callBack);

        return guide;
    }

    void init(GameObject parent, System.Action callBack)
    {
        _parent = parent;
        _callBack = callBack;
    }

    public void OnInputChange(string str)
    {
        global::DebugEx.Log(str);
        // Writing the text back with spaces removed keeps typed spaces out of the name.
        var content = str.Replace(" ", string.Empty);
        PlayerName.text = content;
    }

    public void OnRandomName()
    {
        CoroutineV2.StartCoroutine(GetRandomName());
    }

    public IEnumerator GetRandomName()
    {
        global::DebugEx.Log("SendRID403 : 取得取得隨機名稱");
        var req = new RID403Request();
        yield return Engine.Net.NetManager.Send(req);

        global::DebugEx.Log("收到rid403回傳資料: status:", req.Status, "data:", req.Result);
        if (req.IsResultCorrect())
        {

            // Status 0 with a result fills the field; a null result is only logged and ends the
            // coroutine.
            if (req.Status == 0)
            {
                if (req.Result == null) { global::DebugEx.LogError("rid403 is NULL"); yield break; }
                PlayerName.text = req.Result.StringValue;
            }
            else
            {
                // Any other status shows the general name error entry, except status 11, which has
                // its own entry.
                int error = 16009;

                switch (req.Status)
                {
                    case 11:
                        error = 16010;
                        break;
                }
                CommonMessage.createOkUI(PBSettingsV3.String[error].Msg, null);
            }
        }
    }

    public IEnumerator CheckNickName()
    {
        global::DebugEx.Log("SendRID401 : 檢查暱稱");
        var req = new RID401Request(PlayerName.text);
        yield return Engine.Net.NetManager.Send(req);
        global::DebugEx.Log("收到rid401回傳資料: status:", req.Status, "data:", req.Result);

        if (req.IsResultCorrect())
        {



            if (req.Status == 0)
            {

                // Saved only after the server accepts the name, so a rejected name leaves the
                // tutorial step unsaved.
                MainMenuController.SaveTutorialId(TutorialStep.NAME);
                PBDatas.UserData.NickName = PlayerName.text;

                GameObject.Find("MainMenuController").transform.FindChild("MainMenuTop").GetComponent<MainMenuTop>().UserName.text = PBDatas.UserData.NickName;

                // Unity destroys the object at the end of the frame, so the callback below still
                // runs.
                Destroy(this.gameObject);
                _callBack();
            }
            else
            {
                // Statuses 11 to 14 each map to their own message entry; all other statuses fall
                // back to the general one.
                int error = 16009;

                switch (req.Status)
                {
                    case 11:
                        error = 16011;
                        break;
                    case 12:
                        error = 16012;
                        break;
                    case 13:
                        error = 16013;
                        break;
                    case 14:
                        error = 16014;
                        break;
                }
                CommonMessage.createOkUI(PBSettingsV3.String[error].Msg, null);
            }
        }
    }

    public void OnCheckNickName()
    {
        var playerName = PlayerName.text;

        // Empty names, and names that fail the dirty-word or special-symbol checks, are refused
        // locally without sending a request.
        if (playerName != string.Empty)
        {
            if (PBSettingsV3.FilterZhTw.checkDirtyWord(playerName) || playerName.ExIncludeSpecialSymbol())
            {
                CommonMessage.createOkUI(PBSettingsV3.String[16015].Msg, null);
            }
            else
            {
                CoroutineV2.StartCoroutine(CheckNickName());
            }
        }
        else
        {
            CommonMessage.createOkUI(PBSettingsV3.String[16016].Msg, null);
        }
    }
}
