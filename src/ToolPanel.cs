/*
 * Test panel that sends request 998 each time it is enabled and shows the result as text. A button
 * sends request 999 and appends a success marker to the same text.
 */
using Engine.Net;
using HeavyDutyInspector;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using static Common.Data.PBDatas;

public class ToolPanel : MonoBehaviour
{
    [Comment("測試FeedBack文字", CommentType.Info)]
    public Text _feedBackText;

    public static GameObject Show()
    {
        var res = Resources.Load("Common/Prefab/SettingPanel/ToolPanel", typeof(GameObject)) as GameObject;
        var obj = MainControl.NowCanvas.ExAddChild(res);
        var panel = obj.GetComponent<ToolPanel>();
        panel.Initialize();
        return obj;
    }

    public void Initialize()
    {

    }

    public void OnClose()
    {
        Destroy(this.gameObject);
    }

    /// <summary>
    /// This runs on every enable, not only when the panel is first shown, so each reactivation
    /// sends another 998 request.
    /// </summary>
    public void OnEnable()
    {
        StartCoroutine(SendInGame());
    }

    public void OnClickCall()
    {
        // This runs on CoroutineV2 rather than on this component's StartCoroutine.
        CoroutineV2.StartCoroutine(Send999());
    }

    public IEnumerator Send999()
    {
        // 送request
        DebugEx.Log("SendRID999 : 開始呼叫999");
        var req = new RID999Request();
        yield return NetManager.Send(req);
        // 解析回傳訊息
        if (!req.IsResultCorrect())
            yield break;
        if (req.Status == 0)
        {
            // 設定成功
            DebugEx.Log("呼叫999成功");
            // The marker is appended, so repeated successful calls stack it after the existing
            // text.
            _feedBackText.text = _feedBackText.text + "   成功";
        }
    }

    public IEnumerator SendInGame()
    {
        // 送request
        DebugEx.Log("SendRID998 : 開始呼叫998");
        var req = new RID998Request();
        yield return NetManager.Send(req);


        if (!req.IsResultCorrect())
            yield break;
        if (req.Status == 0)
        {
            if (req.Result == null)
            {
                _feedBackText.text = "FeedBack == null!";
            }
            else
            {
                // The result is cast straight to string, so a non-string result would throw here.
                _feedBackText.text = "FeedBack: " + (string)req.Result;
            }
        }
    }
}
