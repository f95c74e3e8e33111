/*
 * Shows one PlayerSep1 row's list of entries four at a time and labels the row with that value's
 * name and icon. The current page is read from the shared TechnologyUIData. SetData stores the
 * list and draws it; UpdateArmyByPage alone redraws after a page change.
 */
using System.Collections.Generic;
using Assets.Common.Scripts.Datas.UIData;
using Common.Data;

public class TechnologyRow : UnityEngine.MonoBehaviour
{
    /// <summary>
    /// 屬性名稱 第三個格子空間 
    /// </summary>
    [HeavyDutyInspector.Comment("名稱提示", HeavyDutyInspector.CommentType.Info, order = 0)]
    public UnityEngine.UI.Text Name;

    /// <summary>
    /// 職業提示Icon
    /// </summary>
    [HeavyDutyInspector.Comment("職業提示Icon", HeavyDutyInspector.CommentType.Info, order = 0)]
    public UnityEngine.UI.Image PositionIcon;

    /// <summary>
    /// 四個格子
    /// </summary>
    [HeavyDutyInspector.Comment("ArmyContainer 4個", HeavyDutyInspector.CommentType.Info, order = 0)]
    public UnityEngine.GameObject[] AmyContainerList;

    /// <summary>
    /// 小卡元素 RAW
    /// </summary>
    [HeavyDutyInspector.Comment("科技院小卡資源", HeavyDutyInspector.CommentType.Info, order = 0)]
    public TechnologyArmyCard ArmyItem;

    /// <summary>
    /// 該差數這職業的清單
    /// </summary>
    List<TechnologyMainStruct> ArmyList;

    /// <summary>
    /// 設定成這職業
    /// </summary>
    public void SetData(List<TechnologyMainStruct> list, PlayerSep1 type)
    {
        // Kept by reference; later page changes redraw from this list.
        ArmyList = list;


        // 當換頁，只要去更新小卡就好
        UpdateArmyByPage();
        // 改這職業的職別上面的小卡與名稱
        Name.text = Common.Settings.PBSettingsV3.Card.StringSep[(int)type].Name;

        MainControl.Instance.SourceManager.SepIconSetting.Set(PositionIcon, type);


    }

    /// <summary>
    /// 根據頁碼顯示記錄
    /// </summary>
    public void UpdateArmyByPage()
    {
        var CellMax = 4;

        // Index of the first entry on the page: page 2 starts at (2 - 1) * 4 = 4.
        int indexMax = (Data.CurrentPage - 1) * CellMax;


        // All cells are hidden first, so cells past the end of the list stay hidden. E.g. 6
        // entries on page 2 show entries 4 and 5 in cells 0 and 1.
        AmyContainerList.ForEach(c => c.SetActive(false));
        for (int i = 0; i < CellMax; i++)
        {
            if (ArmyList.Count > indexMax + i)
            {
                // A card is created in a cell only the first time and reused afterwards. The
                // search includes inactive children because the cells were just hidden.
                var instance = AmyContainerList[i].GetComponentInChildren<TechnologyArmyCard>(true);
                if (instance == null )
                {
                    instance = AmyContainerList[i].ExAddChild(ArmyItem.gameObject).GetComponent<TechnologyArmyCard>();
                }
                instance.SetData(ArmyList[indexMax + i]);
                AmyContainerList[i].SetActive(true);
            }
        }

    }

    /// <summary>
    /// 科技院UIData抓取
    /// </summary>
    TechnologyUIData Data
    {
        get
        {
            var misc = (TechnologyUIData)PBDatas.UIDatas.UI(SID.TechnologyController);
            return misc;
        }
    }
}
