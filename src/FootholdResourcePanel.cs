/*
 * Shows a resource foothold: its daily output for the current or next level in a scroll list, the
 * materials needed to upgrade, and an upgrade request. The level lives in _info.Data[0]. AfterInit
 * rebuilds the whole view from it and resets to the current level, NextLevelInfo toggles between
 * the two levels, and SetItem fills each scroll row for whichever level NextLevelMode selects.
 * OnUpgrade sends RID84, writes the new level back into _info.Data and calls AfterInit again;
 * OnDisable reports the level through the jigsaw event.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Common.Resource;
using Common.Settings;
using Engine.Net;
using Engine.Resource;
using UnityEngine;
using UnityEngine.UI;
using Common.Data;
using Settings = Common.Settings;
using Common.UI;

public class FootholdResourcePanel : FootholdUIBase
{

    [HeavyDutyInspector.Comment("無限捲軸 ", HeavyDutyInspector.CommentType.Info)]
    public ScrollRectV2 _ScrollRect;
    [HeavyDutyInspector.Comment("每日產出資源", HeavyDutyInspector.CommentType.Info)]
    public Text ResTitle;
    [HeavyDutyInspector.Comment("儲存升級消耗素材的容器", HeavyDutyInspector.CommentType.Info)]
    public GameObject ItemContainer;
    [HeavyDutyInspector.Comment("升級特效容器", HeavyDutyInspector.CommentType.Info)]
    public GameObject UpgradeContainer;
    [HeavyDutyInspector.Comment("升級特效", HeavyDutyInspector.CommentType.Info)]
    public GameObject UpgradeEffect;
    [HeavyDutyInspector.Comment("等級最高", HeavyDutyInspector.CommentType.Info)]
    public GameObject MaxMask;
    [HeavyDutyInspector.Comment("升級按鈕", HeavyDutyInspector.CommentType.Info)]
    public Button UpgradeBtn;
    [HeavyDutyInspector.Comment("通用進階資源Prefab", HeavyDutyInspector.CommentType.Info)]
    public GameObject CommonItemObj;
    [HeavyDutyInspector.Comment("下一等級按鈕", HeavyDutyInspector.CommentType.Info)]
    public ButtonEx2 NextLevelBtn;
    [HeavyDutyInspector.Comment("上一等級按鈕", HeavyDutyInspector.CommentType.Info)]
    public ButtonEx2 LastLevelBtn;

    #region ===================================================================================

    /// <summary>
    /// Settings id of the resource foothold, set from the map table in AfterInit and NextLevelInfo;
    /// SetItem and OnUpgrade read it.
    /// </summary>
    int ResourceFootholdID { get; set; }
    /// <summary>
    /// Read live from _info.Data[0], so writing that slot changes the level for every reader at
    /// once.
    /// </summary>
    int ResourceFootholdLV { get { return (int)_info.Data[0]; } }
    /// <summary>
    /// True while the list shows the next level's output instead of the current one.
    /// </summary>
    bool NextLevelMode { get; set; }
    #endregion
    

    #region ============================= INIT ================================================

    /// <summary>
    /// 新增GameObject
    /// </summary>   
    public static GameObject addObject(GameObject parent, FootholdData data, Action callBack = null)
    {
        // Loads the panel prefab, parents it under parent and hands data to init.
        GameObject prefab = Resources.Load("Jigsaw/Prefab/foothold/FootholdResourcePanel", typeof(GameObject)) as GameObject;
        GameObject tempObject = parent.ExAddChild(prefab);
        tempObject.transform.GetComponent<FootholdResourcePanel>().init(data);
        return tempObject;
    }

    public void SetItem(int index, GameObject item)
    {
        //利用升級消耗素材的劃面來顯示內容
        //若不是顯示下一等級的話，把升級消耗素材劃面顯示當前的獎勵內容
        var level = NextLevelMode ? ResourceFootholdLV + 1 : ResourceFootholdLV;
        // Rebuilds the reward list for the chosen level on each call and takes entry index, so
        // index must stay below that list's length, which is what itemCount is set to.
        var tmpGift = Settings.PBSettingsV3.FootholdResource[ResourceFootholdID].GetGift(level);
        IResourceItem[] tmp = PBResource.GetResoureItemsFromPackage(tmpGift);
        tmp[index].AddIconObj(item);
    }
    #endregion

    #region ===================================================================================
    protected override bool CheckUpdate
    {
        get { return false; }
    }

    protected override void AfterInit()
    {
        ItemContainer.ExRemoveAllChildren();  //清除，不然會重複物件
        // Every rebuild returns to the current-level view.
        NextLevelMode = false;
        ResTitle.text = "每日產出資源 <color=#a40000>" + "Lv." + ResourceFootholdLV + "(當前等級)</color>";
        // The id is set here before any settings lookup below relies on it.
        ResourceFootholdID = Settings.PBSettingsV3.Map.Foothold[_info.JigsawId].Id1;
        if (ResourceFootholdLV >= Settings.PBSettingsV3.FootholdResource[ResourceFootholdID].LvMax)
        {
            //達到等級上限時，將按鈕關閉，然後通用圖示選單改為顯示當前等級的獎勵項目
            var giftID = Settings.PBSettingsV3.FootholdResource[ResourceFootholdID].GetGift(ResourceFootholdLV);
            IResourceItem[] rewardItmes = PBResource.GetResoureItemsFromPackage(giftID);
            // At max level the list shows the current output, and both level buttons are hidden.
            _ScrollRect.itemCount = rewardItmes.Length;
            UpgradeBtn.interactable = false;
            MaxMask.SetActive(true);
            NextLevelBtn.gameObject.SetActive(false);
            LastLevelBtn.gameObject.SetActive(false);
        }
        else
        {
            var tmpGift = Settings.PBSettingsV3.FootholdResource[ResourceFootholdID].GetGift(ResourceFootholdLV);
            IResourceItem[] tmp = PBResource.GetResoureItemsFromPackage(tmpGift);
            _ScrollRect.itemCount = tmp.Length;

            // Upgrade is allowed only when each cost item reports enough; an empty cost list
            // leaves it enabled.
            bool buyCheck = true;
            // These are the costs of reaching the next level.
            List<IResourceItem> _buyItemList = Common.Resource.PBResource.GetCostItemsFromResourceFoothold(ResourceFootholdID, ResourceFootholdLV + 1);
            foreach (IResourceItem _item in _buyItemList)
            {
                GameObject _newObj = ItemContainer.ExAddChild(CommonItemObj);
                CommonItemEx _itemEx = _newObj.GetComponent<CommonItemEx>();
                _itemEx.Initial(_item);
                if (!_itemEx.Enought)
                    buyCheck = false;
            }
            UpgradeBtn.interactable = buyCheck;
            MaxMask.SetActive(false);
            // NextLevelMode is false here, so Next is on and Last is off.
            NextLevelBtn.interactable = !NextLevelMode;
            LastLevelBtn.interactable = NextLevelMode;
        }
    }
    #endregion

    #region ===================================================================================
    /// <summary>
    /// 下一等級按鈕
    /// </summary>    
    public void OnClickNext()
    {
        NextLevelInfo();
    }

    private void NextLevelInfo()
    {
        // Recomputes the id and stops at max level, the state in which the level buttons are
        // hidden.
        ResourceFootholdID = Settings.PBSettingsV3.Map.Foothold[_info.JigsawId].Id1;
        if (ResourceFootholdLV >= Settings.PBSettingsV3.FootholdResource[ResourceFootholdID].LvMax)
            return;

        // Each call flips the view, from current to next or from next back to current.
        NextLevelMode = !NextLevelMode;
        int itemGroup = 0;
        if (NextLevelMode)
        {
            ResTitle.text = "每日產出資源 <color=#a40000>" + "Lv." + (ResourceFootholdLV + 1) + "(下階等級)</color>";
            itemGroup = Settings.PBSettingsV3.FootholdResource[ResourceFootholdID].GetGift(ResourceFootholdLV + 1);
        }
        else
        {
            ResTitle.text = "每日產出資源 <color=#a40000>" + "Lv." + ResourceFootholdLV + "(當前等級)</color>";
            itemGroup = Settings.PBSettingsV3.FootholdResource[ResourceFootholdID].GetGift(ResourceFootholdLV);
        }

        // Only the button that leads to the other view is enabled.
        NextLevelBtn.interactable = !NextLevelMode;
        LastLevelBtn.interactable = NextLevelMode;

        // itemCount is set after NextLevelMode changes because SetItem reads the flag to pick
        // which level's rewards to show.
        IResourceItem[] items = PBResource.GetResoureItemsFromPackage(itemGroup);
        _ScrollRect.itemCount = items.Length;
    }

    /// <summary>
    ///  強化資源升級 (給Inspector里的按鈕事件調用)
    /// </summary>    
    public void OnUpgrade()
    {
        // No request is sent once the level is at or above LvMax.
        if (ResourceFootholdLV >= Settings.PBSettingsV3.FootholdResource[ResourceFootholdID].LvMax)
            return;

        CoroutineV2.StartCoroutine(RequestUpgrading());
    }
    #endregion

    #region ============================= PROTOCOL ==============================================
    /// <summary>
    /// [RID:84]強化資源等級提升
    /// </summary>
    IEnumerator RequestUpgrading()
    {
        // Without a connection nothing is sent and no message is shown.
        if (!NetManager.IsConnectToServer())
            yield break;

        RID84Request req = new RID84Request(_info.JigsawId);
        yield return NetManager.Send(req);
        if (req.IsResultCorrect())
        {
            if (req.Status == 0)
            {
                // The server's resource changes are applied before the level is advanced locally.
                Engine.Resource.ResourceManager.AddResourceItemsFromServer(req.Result);
                int nLV = ResourceFootholdLV + 1;
                // Writing Data[0] moves ResourceFootholdLV, so the effect label below already
                // shows the new level, e.g. 3 becomes Lv.4.
                _info.Data[0] = nLV;
                GameObject effect = UpgradeContainer.ExAddChild(UpgradeEffect);
                effect.GetComponentInChildren<Text>().text = "Lv." + ResourceFootholdLV;
                // Rebuilds the panel for the new level, including the cost items and the max-level
                // state.
                AfterInit();
                // Stored jigsaw data is updated only if it already holds this foothold.
                bool bReset = PBDatas.JigsawData.DoesContainFoothold(_info.JigsawId);
                if (bReset)
                {
                    PBDatas.JigsawData.SaveFootholdResourceInfo(_info.JigsawId, nLV);
                }
                // The effect stays for 1.3 seconds; the check skips Destroy if the object no
                // longer exists.
                yield return new WaitForSeconds(1.3f);
                if (effect)
                {
                    Destroy(effect);
                }
            }
            else
            {
                /*11 : 無此據點
                12 已達最大等級
                13 資源不足*/
                if(req.Status == 11)
                {
                    // Statuses other than 11, 12 and 13 show no message.
                    CommonMessage.createOkUI("無此據點", null, string.Empty, string.Empty);
                }
                if(req.Status == 12)
                {
                    CommonMessage.createOkUI("已達最大等級", null, string.Empty, string.Empty);
                }
                if(req.Status == 13)
                {
                    CommonMessage.createOkUI("資源不足", null, string.Empty, string.Empty);
                }
            }

        }
    }
    #endregion

    void OnDisable()
    {

        //手動關閉，再次開啟會無法更新點擊地標顯示紅點
        if (!NetManager.IsConnectToServer())
            return;
        // Sends the current level for this JigsawId to jigsaw event listeners.
        JigsawController.JgUIData.JigsawEvent.DispatchCallback(JigsawDataType.FH_RESOURCE, _info.JigsawId, ResourceFootholdLV);
    }

}
