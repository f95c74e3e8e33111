/*
 * Plays an intro animation on the current canvas showing the opponent's head card and name.
 * MotionComplete then runs the callback and destroys the whole prefab. The component sits on the
 * child "CrossPrepare", so init receives the root object in order to destroy all of it.
 */
using System;
using DG.Tweening;
using UnityEngine;
using Common.Data;
using Common.Players;
using Common.Resource;
using Common.Settings;
using Engine.Utility;
using HeavyDutyInspector;
using Json = System.Collections.Generic.Dictionary<string, object>;
using JsonArray = System.Collections.Generic.List<System.Collections.Generic.Dictionary<string, object>>;
using UnityEngine.UI;

/// <summary>
/// 戰鬥敵人UI
/// </summary>
public class CrossTargetMotion : MonoBehaviour
{
    [Comment("對手大圖顯示", CommentType.Info)]
    public RawImage PlayerBigImg;

    [Comment("介面文字狀態", CommentType.Info)]
    public Text UserName;
    
    private Action _callBack;
    private GameObject _obj;

    public static GameObject addObject(CrossInfoData info, Action callback)
    {
        var prefab = Resources.Load("Cross/Prefab/CrossTargetMotion", typeof(GameObject)) as GameObject;
        var obj = MainControl.NowCanvas.ExAddChild(prefab);
        // The FindChild lookup fails if the prefab has no child named "CrossPrepare".
        obj.transform.FindChild("CrossPrepare").GetComponent<CrossTargetMotion>().init(obj, info, callback);
        return obj;
    }

    private void init(GameObject obj, CrossInfoData info, Action cancel)
    {
        _obj = obj;
        _callBack = cancel;

        var player = new PlayerBase(info.HeadId);
        player.AddCardImage(PlayerImageSize.Big, PlayerBigImg);
        UserName.text = info.UserName;

        // This plays the "Cross_Prepare" state on this object's own Animator.
        gameObject.transform.GetComponent<Animator>().Play("Cross_Prepare");
    }

    // 動畫播完呼叫成功
    public void MotionComplete()
    {
        // The callback runs before the prefab is destroyed; a null callback throws here.
        _callBack();
        DestroyObject(_obj);
    }

}
