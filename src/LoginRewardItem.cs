/*
 * Shows one day of the login reward board. SetData takes that day's reward from the sub
 * structure's list and rebuilds the cell: it picks a background, dims rewards already collected
 * and fills in the amount text. Hero chips get an extra layer with a star and a chip icon above
 * the normal resource icon. Status is read from the login reward data every time it is used, so
 * the cell follows the current data rather than a value stored when it was set.
 */
using UnityEngine;
using HeavyDutyInspector;
using Common.GameDatas;
using Engine.Resource;
using Common.Players;
using Engine.Datas;
using Common.Settings;
using UnityEngine.UI;

/// <summary>
/// 單個禮物的物件
/// </summary>
public class LoginRewardItem : MonoBehaviour
{
    #region Component

    //顯示數量
    [Comment("Amount")]
    public Text AmountTxt;
    
    //共用資源物件container
    [Comment("共用資源物件Container")]
    public GameObject ResourceContainer;

    //共用資源物件container
    [Comment("共用資源物件Container")]
    public RawImage ResourceImg;

    //碎片物件container
    [Comment("碎片物件Container")]
    public GameObject ChipObj;

    //碎片星星圖
    [Comment("碎片星星圖")]
    public Image ChipStar;

    //碎片圖
    [Comment("碎片圖")]
    public RawImage ChipImage;
    
    /// <summary>
    /// The array is indexed by (int)Status - 1, so its order must match status values 1 to 4; a
    /// cell with tempStatus always uses element 0.
    /// </summary>
    [Comment(" 1:需要補簽  2:尚未領取 3:已領取 4:當日已領取")]
    public GameObject[] ItemBgs;

    [Comment(" ItemLight")]
    public GameObject Light;
    #endregion

    //子結構
    public SubLoginRewardStruct SubStruct;

    //禮物內容
    public IResourceItem Resource;

    /// <summary>
    /// Day is 1-based. SetData reads AllRewardList[Day - 1], so day 1 takes element 0.
    /// </summary>
    public int Day { get; private set; } //1 ~ 28


    public void SetData(SubLoginRewardStruct subStruct, int day, bool tempStatus = false)
    {
        Day = day;

        SubStruct = subStruct;

        // Day must be between 1 and the list count, or this index throws.
        Resource = SubStruct.AllRewardList[Day - 1];

        InitialItemByStatus(tempStatus);
    }

    void InitialItemByStatus(bool tempStatus)
    {
        // The cell is reused and cloned, so the backgrounds, old icons and amount are cleared
        // before the new state is drawn.
        ItemBgs.ForEach(c => c.SetActive(false));
        ResourceContainer.ExRemoveAllChildren();
        AmountTxt.text = string.Empty;

         var isChip = Resource.ResourceType == ResourceItemType.HERO_CHIP;
         ChipObj.SetActive(isChip);

         if (isChip)
         {
             var playerID = ((IResourceID) Resource).ItemID;
             var playerbase = new PlayerBase(playerID);
             MainControl.Instance.SourceManager.StarIconSetting.Set(ChipStar, playerbase.Star);
             
             var iconid =  PBSettingsV3.CommonChip[playerbase.Star].IconId;

             // The texture path puts the chip icon id from the CommonChip entry for the hero's
             // star count into a fixed item path.
             ChipImage.ExSetTexture(string.Format("images/items/item_" + 33 + "_{0}", iconid), 1, StorageType.WeakSave);
             
             var chipCanvasGroup = ChipObj.GetComponent<CanvasGroup>();
             if (chipCanvasGroup)
             {
                 // Collected chips are drawn at half opacity and all others at full opacity; the
                 // same rule is used for the resource image below.
                 chipCanvasGroup.alpha = (Status == LoginRewardStatus.GOT) ? 0.5f : 1;
             }
         }
        
        // The icon built here is only used for its texture when it has a RawImage. The texture is
        // copied into ResourceImg and the built object is destroyed; otherwise the built icon
        // stays in the container.
        var resSet = Resource.AddIconObj(ResourceContainer);

        var rawImage = resSet.GetComponentInChildren<RawImage>();

        if (rawImage)
        {
            ResourceImg.texture = rawImage.texture;
            Destroy(resSet);
            ResourceImg.gameObject.SetActive(true);

            var resCanvasGroup = ResourceImg.GetComponent<CanvasGroup>();
            if (resCanvasGroup)
            {
                resCanvasGroup.alpha = (Status == LoginRewardStatus.GOT) ? 0.5f : 1;
            }
        }

        // tempStatus marks the day being awarded in this pass. It shows background 0 and the
        // amount even though the data already reports GOT; PlayAnima later calls SetData with
        // false to show the collected state.
        if (Status != LoginRewardStatus.GOT || tempStatus)
        {
            
            // Not-collected days show the reward count from element 2 of the day's reward setting,
            // for example "x5".
            if (tempStatus)
                ItemBgs[0].SetActive(true);
            else
                ItemBgs[(int) Status - 1].SetActive(true);

            //文字顯示
            AmountTxt.text = "x" + SubStruct.SubSetting.GetDayReward(Day)[2].IntValue.ToString();
        }
        else
        {
            // Collected days show only their background, with no amount text.
            ItemBgs[(int) Status - 1].SetActive(true);
        }
        
    }
    
    public void OnClick()
    {
        if(Resource == null)
            return;
        if(Status == LoginRewardStatus.GOT)
            return;
    }
    
    /// <summary>
    /// A long press opens the big card on the current canvas. It does nothing when there is no
    /// reward or the day is already collected.
    /// </summary>
    public void OnLongPress()
    {
        if(Resource == null)
            return;
        if(Status == LoginRewardStatus.GOT)
            return;
        
        Resource.AddBigCardObj(MainControl.NowCanvas);
    }

    //狀態
    public LoginRewardStatus Status
    {
        // This is recomputed on every read from the shared login reward data for this Day.
        get { return Common.Data.PBDatas.LoginRewardData.GetStatusByDate(Day); }
    }
    
}
