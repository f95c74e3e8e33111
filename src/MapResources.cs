using System;
using System.Collections;
using Common.Audio;
using Engine.Net;
using Engine.Resource;
using HeavyDutyInspector;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 收取資源: a pop-up over the map resource data (RID82 reply, "g" nonzero while there is
/// something to collect). Receive collects it (RID83), adds the items to the player's stores,
/// shows them and then runs the caller's callback.
/// </summary>
public class MapResources : MonoBehaviour
{
    [Comment("收取按鈕", CommentType.Info)]
    public Button ReceiveBtn;

    private Action _afterReceive;

    public static GameObject addObject(Json resData, Action afterReceive)
    {
        GameObject prefab = Resources.Load("Map/Prefab/MapResources", typeof(GameObject)) as GameObject;
        GameObject ui = MainControl.NowCanvas.ExAddChild(prefab);
        ui.transform.GetComponent<MapResources>().init(resData, afterReceive);
        return ui;
    }

    private void init(Json resData, Action afterReceive)
    {
        _afterReceive = afterReceive;
        if (ReceiveBtn)
        {
            ReceiveBtn.interactable = resData != null && Convert.ToBoolean((int)resData["g"]);
        }
    }

    public void OnReceive()
    {
        StartCoroutine(Receive());
    }

    private IEnumerator Receive()
    {
        DebugEx.Log("SendRID83 : 收取資源");
        RID83Request req = new RID83Request();
        yield return NetManager.Send(req);
        if (req.IsResultCorrect() && req.Status == 0)
        {
            ResourceManager.AddResourceItemsFromServer(req.Result);
            PBAudio.Play(AudioID.ReceiveReward);
            TipManager.ShowComplexItemTip(req.Result);
            if (_afterReceive != null)
            {
                _afterReceive();
            }
        }
        OnClose();
    }

    public void OnClose()
    {
        GameObject.Destroy(this.gameObject);
    }
}
