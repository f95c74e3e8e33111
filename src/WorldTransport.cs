/*
 * Adds a world picker whose tabs load one world map prefab at a time under Pos. addObject loads
 * and attaches the picker. init hides markers and world buttons, then selects the tab for the
 * current world. Choosing an island in the loaded map runs updateUI, which calls the caller's
 * callback and then tries to close the picker.
 */
using System;
using Common.Data;
using HeavyDutyInspector;
using UnityEngine;

/// <summary>
/// WorldTransport 世界地圖切換
/// </summary>
public class WorldTransport : MonoBehaviour
{
    #region Comment
    /// <summary>
    /// 世界列表
    /// </summary>
    [Comment("世界按鈕", CommentType.Info)]
    public GameObject[] WorldBtnSet;
    /// <summary>
    /// 世界地圖位置
    /// </summary>
    [Comment("世界地圖", CommentType.Info)]
    public GameObject Pos;
    /// <summary>
    /// 切換世界元件
    /// </summary>
    [Comment("切換類型", CommentType.Info)]
    public Cyrevio.UI.TabButton[] TabButtons;
    /// <summary>
    /// 新事件提示
    /// </summary>
    [Comment("新事件提示", CommentType.Info)]
    public GameObject[] WorldNew;
    #endregion

    private Action _updateUICallback;

    /// <summary>
    /// 產生新物件
    /// </summary>
    public static GameObject addObject(GameObject parent,Action updateUI = null)
    {
        GameObject prefab = Resources.Load("Map/Prefab/world/WorldTransport", typeof(GameObject)) as GameObject;
        GameObject obj = parent.ExAddChild(prefab);
        obj.transform.GetComponent<WorldTransport>().init(updateUI);

        return obj;
    }
    /// <summary>
    /// 初始化
    /// </summary>
    private void init(Action updateUI)
    {
        // 先設定世界按鈕
        SetWorldBtn();

        // 選取目前所在的世界
        TabButtons.ForEach((x) => { x.IsOnWithoutDispatchEvent = false; });
        // WorldIndex is 1-based, so world 1 selects TabButtons[0]. IsOn is used here instead of
        // IsOnWithoutDispatchEvent, so this tab's event is not suppressed.
        TabButtons[MapController.ThisUIData.WorldIndex - 1].IsOn = true;

        // The callback is stored after the tab is selected; it is read only by updateUI when an
        // island is clicked.
        _updateUICallback = updateUI;
    }
    /// <summary>
    /// 切換類型
    /// </summary>
    public void SwitchType(Cyrevio.UI.TabButton btn)
    {
        // A tab named 'Button3' yields 3, which loads the prefab World3.
        string txt = btn.name.Replace("Button", string.Empty); // 將世界作字串的切割，把index抓出來
        SetWorldMap(Convert.ToInt16(txt));
    }
    /// <summary>
    /// 設定關卡按鈕
    /// </summary>
    private void SetWorldBtn()
    {
        // 關閉新事件提示
        WorldNew.ForEach(x => { x.SetActive(false); });

        // 設定每個世界的關卡按鈕
        WorldBtnSet.ForEach(x => { x.SetActive(false); });
    }
    /// <summary>
    /// 設定世界地圖
    /// </summary>
    /// <param name="index"></param>
    private void SetWorldMap(int index)
    {
        // The previous map is removed first so only one world map sits under Pos.
        Pos.ExRemoveAllChildren(); //先移除子物
        GameObject prefab = Resources.Load("Map/Prefab/world/World" + index, typeof(GameObject)) as GameObject;
        GameObject obj = Pos.ExAddChild(prefab);
        obj.transform.GetComponent<WorldMapBase>().Init(index,updateUI);
    }
    private void updateUI()
    {
        _updateUICallback?.Invoke();
        OnClose();
    }

    /// <summary>
    /// 關閉
    /// </summary>
    public void OnClose()
    {
        // The picker is destroyed only when IsInGuideOperateUI returns true for this guide step;
        // otherwise OnClose does nothing.
        if(!PBDatas.UserData.IsInGuideOperateUI(GuideStep.OPERATION_101)){return;}

        Destroy(this.gameObject);
    }
}
