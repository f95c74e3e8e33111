/*
 * Represents one food card in the enhancement screen. addObject creates the card under a parent
 * and passes it a player id, a click callback and a bonus flag through init. A tap sends the
 * stored id back through the callback as a one-element array, and a long press opens the large
 * card view for that id.
 */
using static Common.Data.PBDatas;
using Common.Players;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 強化食材卡片
/// </summary>
public class EnhanceFoodCard : MonoBehaviour
{
    #region 參數

    [HeavyDutyInspector.Comment("大頭")] public RawImage Head;
    [HeavyDutyInspector.Comment("同陣營加成")] public GameObject Extra;

    private System.Action<object[]> _callBack;

    private string _pid;

    #endregion

    #region function

    /// <summary>
    /// 初始化
    /// </summary>
    /// <param name="pid"></param>
    /// <param name="callback"></param>
    /// <param name="extra"></param>
    public void init(string pid, System.Action<object[]> callback, bool extra)
    {
        // OnClick and OnLongPress depend on these fields, which addObject sets right after the
        // card is created.
        _pid = pid;
        _callBack = callback;
        var player = PlayerData.GetPlayerByPlayerId(_pid);
        player.AddCardImage(PlayerImageSize.Small, Head);
        Extra.SetActive(extra);
    }

    /// <summary>
    /// 加物件
    /// </summary>
    /// <returns></returns>
    public static GameObject addObject(GameObject parent, System.Action<object[]> callback, string pid, bool extra = false)
    {
        // The prefab is loaded from Resources on every call. It must carry an EnhanceFoodCard
        // component, because GetComponent returns null otherwise.
        var o = Resources.Load("Enhance/Prefab/EnhanceFoodCard", typeof(GameObject)) as GameObject;
        var go = parent.ExAddChild(o);
        go.transform.GetComponent<EnhanceFoodCard>().init(pid, callback, extra);
        return go;
    }
    #endregion

    #region 事件

    /// <summary>
    /// 按下
    /// </summary>
    public void OnClick()
    {
        // The callback receives the id at index 0, the same shape that EnhanceMain.clickBoxCard
        // reads.
        object[] param = { _pid };
        _callBack(param);

    }

    /// <summary>
    /// 長按
    /// </summary>
    public void OnLongPress()
    {
        // An empty id means there is no player to show, so the long press does nothing.
        if (_pid.ExIsNullOrEmpty())
        {
            return;
        }
        var player = PlayerData.GetPlayerByPlayerId(_pid);
        player.AddBigCardObj(MainControl.NowCanvas);
    }
    #endregion

}
