/*
 * Builds and runs the map buff status popup. addObject creates the prefab under the current canvas
 * and calls init, which shows the no-buff layout or the buff layout depending on whether a temple
 * buff exists. With a buff, init fills in the buff icon and name, starts a one-second timer that
 * redraws the remaining time, and shows the jigsaw the buff is tied to. The buff and its jigsaw
 * row are read from shared data on every access. The timer is removed on disable, and GoToJg
 * destroys the popup before opening that jigsaw's map.
 */
using HeavyDutyInspector;
using System;
using System.Linq;
using Common.Settings;
using TablesV3 = Common.Settings.TablesV3;
using UnityEngine;
using UnityEngine.UI;
using Common.Data;
using Common.MaterialItem;
using Common;

public class MapBuffState : MonoBehaviour {
    #region 內容
    [Comment("拼圖名稱", CommentType.Info)]
    public Text JgNameTxt;

    [Comment("拼圖位置", CommentType.Info)]
    public Text JsPosNameTxt;

    [Comment("拼圖編號", CommentType.Info)]
    public Text JsIndexTxt;

    [Comment("拼圖容器", CommentType.Info)]
    public GameObject JgContainer;

    [Comment("Buff Name", CommentType.Info)]
    public Text BuffNameTxt;

    [Comment("未開啟Buff 提示文字", CommentType.Info)]
    public Text NoBuffTxt;

    [Comment("倒數介面 Buff Time", CommentType.Info)]
    public Text CountBuffCountTxt;

    [Comment("UI 狀態", CommentType.Info)]
    public GameObject[] UIMode;

    [Comment("屬性 (0官廳類,1能力,2打寶率,3銀幣獲取)", CommentType.Info)]
    public Image UIBuff;

    [Comment("拼圖屬性底圖", CommentType.Info)]
    public Image AttributeBg;
    #endregion
    /// <summary>
    /// 實作碼
    /// </summary>
    #region Instance
    private static Action<GameObject> _onOpenXMapBuffComplete;  // 開啟XMapBuff UI完成
    
    /// <summary>
    /// 實作碼
    /// </summary>
    public static GameObject addObject()
    {
        GameObject _prefab = Resources.Load("Map/Prefab/MapBuffState", typeof(GameObject)) as GameObject;
        GameObject UI = MainControl.NowCanvas.ExAddChild(_prefab);
        UI.transform.GetComponent<MapBuffState>().init();
        return UI;
    }


    private void init()
    {
        NoBuffTxt.text = PBSettingsV3.String[1604].Msg;
        UIMode.ForEach(x => {
            x.gameObject.SetActive(false);
        });

        // UIMode needs at least two entries: index 0 is the no-buff layout and index 1 the buff
        // layout. Every entry is hidden first, so exactly one ends up active.
        int _state = (BuffDbData == null) ? 0 : 1 ; // 0 => 目前沒有 Buff 1=>有 Buff    
        UIMode[_state].SetActive(true);

        if(BuffDbData != null)
        {
            SetBuff();            
            SetCout();
            SetJgInfo();
        }
    }

    /// <summary>
    /// 設置拼圖資訊
    /// </summary>
    private void SetJgInfo()
    {
        JgNameTxt.text = this.JgData.Name;
        JsPosNameTxt.text = PBSettingsV3.Map.MapName(JgData.MapId);
        JsIndexTxt.text = PBSettingsV3.String[1568].Msg.ExCombineString(JgData.Index);

        JgContainer.ExRemoveAllChildren();

        // The background degree is the first digit of the jigsaw id, e.g. id 31205 gives "3" and
        // so degree 3.
        int _degree = Convert.ToInt16(JgData.Id.ToString().Substring(0, 1));
        MainControl.Instance.SourceManager.AttributeJgBgIconSetting.Set(AttributeBg, _degree);
        JigsawController.LoadJigsawPrefab(JgContainer, JgData.Id).Single().Start();
    }
    
    /// <summary>
    /// Valid only while a buff exists. With BuffDbData null, reading JigsawId throws, which is why
    /// init guards every Set call.
    /// </summary>
    public TablesV3.MapTable.JigsawTable.Row JgData
    {
        get
        {
            return PBSettingsV3.Map.Jigsaw[BuffDbData.JigsawId];
        }
    }
    

    public BuffItemDB BuffDbData {
        get
        {
            // Read from shared data on each access; null means there is no buff.
            return PBDatas.BuffData.TempleBuff;
        }
    }
    /// <summary>
    /// 設置Buff
    /// </summary>
    private void SetBuff()
    {        
        MainControl.Instance.SourceManager.BuffIconSetting.Set(this.UIBuff, this.BuffDbData.BuffType);
        this.BuffNameTxt.text = this.BuffDbData.Name;
    }

    /// <summary>
    /// 設置倒數時間
    /// </summary>
    private void SetCout()
    {        
        // The time is drawn once right away, so the text is correct before the first tick a second
        // later.
        CountBuffCountTxt.text = this.BuffDbData.BuffTime.ExFormatTimeHHMMSS();
        setTimerCount();
    }

    /// <summary>
    /// 每秒減少剩餘時間
    /// </summary>
    private void setTimerCount()
    {
        // Clearing any existing timer for this object first keeps repeated calls from stacking
        // several one-second callbacks.
        TimerEx.RemoveTimer(this);
        // Each tick re-reads BuffTime and reformats it. Once the temple buff is gone, the timer
        // removes itself and the last text stays.
        TimerEx.OnTimer(this, 1F, (x) =>
        {
            if (PBDatas.BuffData.TempleBuff != null)
            {
                CountBuffCountTxt.text = this.BuffDbData.BuffTime.ExFormatTimeHHMMSS();
            }
            else
            {
                TimerEx.RemoveTimer(this);
            }
        });
    }


    /// <summary>
    /// Stops the tick when the popup is hidden or destroyed, so the callback no longer writes to
    /// its text.
    /// </summary>
    private void OnDisable()
    {
        TimerEx.RemoveTimer(this);
    }



    /// <summary>
    /// 關閉自己 
    /// </summary>
    public void OnClose()
    {
        GameObject.Destroy(this.gameObject);
    }

    /// <summary>
    /// 關閉自己後，打開該拼圖大 地圖UI (區域)
    /// </summary>
    public void GoToJg()
    {
        this.OnClose();
        JigsawController.OpenJigsawMap(JgData.MapId, JgData.Index, SID.MainMenuController);
    }
    #endregion
}
