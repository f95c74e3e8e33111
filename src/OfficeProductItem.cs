/*
 * Shows one mall product slot and buys it. SetItem fills the title, level and cover image and up
 * to three cost lines with icons. It records whether the held office points cover every cost, then
 * shows the first obtained item's icon. While enabled, the slot redraws on each OFFICE_POINT
 * change. BuyCallBack sends RID221 only when all costs are covered. On success it applies pay and
 * get, shows a reward tip and sound, and replaces the product list, then redraws the mall and the
 * bottom bar.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using Common.Settings;
using HeavyDutyInspector;
using Engine.Datas;
using Assets.Common.Scripts.Datas.UIData;
using System.Collections.Generic;
using Engine.Resource;
using Engine.Net;
using Engine.Utility;
using Common.Audio;
using Common.Data;
using Common.MaterialItem;

public class OfficeProductItem : MonoBehaviour
{
    [Comment("官廳控制器", CommentType.Info)]
    public OfficeController _officeController;

    [Comment("產品標題", CommentType.Info)]
    public Text _txtTitle;

    [Comment("產品顯示等級難度", CommentType.Info)]
    public Text _txtLV;

    [Comment("產包圖片", CommentType.Info)]
    public RawImage ImgCover;


    [Comment("資源消耗敘述 共三條", CommentType.Info)]
    public Text[] _txtDes;

    [Comment("資源消耗ICON 共三條", CommentType.Info)]
    public Image[] _costImgs;

    [Comment("資源獲得 容器", CommentType.Info)]
    public GameObject ResourceContainer;

    /// <summary>
    /// Null while the slot is hidden, so UpdateItem then skips redrawing.
    /// </summary>
    OfficeMallItamStruct ItemStruct;

    /// <summary>
    /// Recomputed on every SetItem; it stays true when the product has no cost items.
    /// </summary>
    bool EnoughtMoneyFlag { get; set; }

    void OnEnable()
    {
        if (NetManager.IsConnectToServer())
            PBDatas.UserData.UserEvent.AddCallback(UpdateUserData.Event.UpdateUserDataType.OFFICE_POINT, OnUpdateOfficePoint);

    }

    /// <summary>
    /// Any office point change redraws the slot, so affordability and cost colors follow the
    /// player's holdings.
    /// </summary>
    public void OnUpdateOfficePoint(object[] param = null)
    {
        UpdateItem();
    }

    void OnDisable()
    {
        if (NetManager.IsConnectToServer())
            PBDatas.UserData.UserEvent.RemoveCallback(UpdateUserData.Event.UpdateUserDataType.OFFICE_POINT, OnUpdateOfficePoint);
    }

    public void UpdateItem()
    {
        if (ItemStruct != null)
            SetItem(ItemStruct);
    }
    public void SetItem(OfficeMallItamStruct itemStruct)
    {
        gameObject.SetActive(true);

        ItemStruct = itemStruct;
        // The title format entry is 20 plus the product's OfficeType, for example type 3 reads
        // entry 23.
        string format = PBSettingsV3.OfficePoint.StringOfficePoint[20 + itemStruct.OfficeType].Msg;
        _txtTitle.text = format.ExCombineString(itemStruct.Title);
        //lv改成黑市等級
        _txtLV.text = itemStruct.ItemLV.ToString();
        ImgCover.ExSetTextureFromBundle(itemStruct.ImgURL, 1);

        // Clears every description line so lines beyond this product's cost count stay empty.
        _txtDes.ForEach(e => { e.text = string.Empty; });
        List<IResourceItem> currCostItem = itemStruct.CostItems();
        EnoughtMoneyFlag = true;
        // Every cost icon is first reset to type 6; the loop then overwrites only the slots in
        // use.
        _costImgs.ForEach(c => { MainControl.Instance.SourceManager.OfficePointIconSetting.SetOfficePoint(c, 6, false); });
        // The cost count must not exceed the three icon and description slots.
        for (int i = 0; i < currCostItem.Count; i++)
        {
            //準備比較條件
            OfficePointItemDB currItemDB = (OfficePointItemDB)currCostItem[i];
            // Each cost is cast to OfficePointItemDB for its point type and compared with what the
            // player holds.
            int Amount = PBDatas.UserData.GetOfficePointNum(currItemDB.OfficePointType);
            int CostAmount = currCostItem[i].Count;

            MainControl.Instance.SourceManager.OfficePointIconSetting.SetOfficePoint(_costImgs[i], (int)currItemDB.OfficePointType, false);
            // Holding 25 against a cost of 20 uses entry 210; holding 15 uses entry 211 and blocks
            // purchase, and any single short cost is enough to block it.
            if (Amount >= CostAmount)
            {

                _txtDes[i].text = StringExtension.ExCombineString(PBSettingsV3.OfficePoint.StringOfficePoint[210].Msg, new object[] { "-" + CostAmount.ToString() });
            }
            else
            {
                //Normal Text "-20 資源點數"

                _txtDes[i].text = StringExtension.ExCombineString(PBSettingsV3.OfficePoint.StringOfficePoint[211].Msg, new object[] { "-" + CostAmount.ToString() });
                EnoughtMoneyFlag = false;
            }
        }

        ShowObtain();
    }

    void ShowObtain()
    {
        // Only the first obtained item gets an icon.
        ResourceContainer.ExRemoveAllChildren();
        List<IResourceItem> ss = ItemStruct.GetItem;
        if (ss != null && ss.Count > 0)
        {
            GameObject clone = ss[0].AddIconObj(ResourceContainer);
        }
    }
    public void Hide()
    {
        ItemStruct = null;
        gameObject.SetActive(false);
    }
    /// <summary>
    /// 與伺服器資料扣額
    /// </summary>
    public void BuyCallBack()
    {
        // Uses the affordability from the last SetItem, which OFFICE_POINT updates keep current.
        if (EnoughtMoneyFlag)
        {
            CoroutineV2.StartCoroutine(GetMallInfo());
        }
        else
        {
            CommonMessage.createOkUI(PBSettingsV3.OfficePoint.StringOfficePoint[238].Msg);
        }
    }

    /// <summary>
    /// 假資料格式，目前先給假資料對獎，轉盤對過就不再送假格式
    /// </summary>
    /// <returns></returns>
    Json GetFackData()
    {
        Json fackData = new Json();
        // Array-shaped Json holding 221, then 0, then a dictionary.
        fackData.IsArray = true;

        fackData[0] = 221;//轉盤CMD
        fackData[1] = 0;

        string resultStr = string.Empty;
        //set cost
        for (int c = 1; c <= 3; c++)
        {

            // Reads cost slots 1 to 3 from the product's settings and stops at the first slot
            // whose type is 0.
            int typeNum = PBSettingsV3.OfficeMall[ItemStruct.ItemID].CostType(c);
            if (typeNum == 0)
                break;

            int cost = PBSettingsV3.OfficeMall[ItemStruct.ItemID].CostQuantity(c);
            int get = PBSettingsV3.OfficeMall[ItemStruct.ItemID].CostItem(c);


            // Example: type 2, item 5, quantity 20 gives "[2,[5,-20]]". A second slot is appended
            // after a comma.
            string costStr = "[" + typeNum + ",[" + get + "," + -cost + "]]";
            resultStr = c <= 1 ? resultStr + costStr : resultStr + "," + costStr;
        }
        DebugEx.Log(resultStr);
        // Only the pay entry depends on this product's costs; the lv, get and item entries are
        // fixed literals.
        fackData[2] = (Json)new Dictionary<string, object>()
        {

            {"lv",Json.Parse("[2,2,2,2,2]")},
            {"pay",Json.Parse("[" + resultStr + "]")},
            {"get",Json.Parse("[[17,[3,50]],[17,[2,20]]]")},
            {"item",Json.Parse("[[1,[[17,1,100]]],[12,[[17,2,100]]],[26,[[17,3,50]]]]")},
        };

        return fackData;
    }

    /// <summary>
    /// 如果沒有立即更新下方的資源欄位
    /// 直接交給下面資源欄位操作 _officeController.MainOfficeBottom.SetDetail();
    /// </summary>
    /// <returns></returns>
    IEnumerator GetMallInfo()
    {
        DebugEx.Log("SendRID221 : 官廳 購買");
        Json fackData = this.GetFackData();
        // The request carries the product id together with the Json built above.
        RID221Request req = new RID221Request(ItemStruct.ItemID, fackData);
        yield return NetManager.Send(req);
        if (req.IsResultCorrect())
        {
            if (req.Status == 0)
            {
                // 在req.Status == 0的狀況下，取得成功資訊，並記錄
                Json pay = req.Result["pay"];
                // Pay and get are each optional in the reply; a missing one is skipped.
                if (pay != null)
                {
                    ResourceManager.AddResourceItemsFromServer(pay);
                }
                Json get = req.Result["get"];
                if (get != null)
                {
                    ResourceManager.AddResourceItemsFromServer(get);
                    // The reward tip and sound play only when the reply has a get part.
                    TipManager.ShowComplexItemTip(get);
                    PBAudio.Play(AudioID.ReceiveReward);
                }
                //等待刷新Gacha物品欄，手動更新轉蛋
                OfficeData.MallData.SetAllProductData(req.Result["item"]);
                // Show refills every slot from the new list, including this one.
                _officeController.MainOfficeMallCentre.Show();
                _officeController.MainOfficeBottom.SetDetail();
            }
            else if (req.Status == 11)
            {
                // 購買金額不足
                CommonMessage.createOkUI(PBSettingsV3.OfficePoint.StringOfficePoint[238].Msg);
            }
            else if (req.Status == 12)
            {
                // 訊息顯示庫存不足
                CommonMessage.createOkUI(PBSettingsV3.OfficePoint.StringOfficePoint[239].Msg);

            }
            else
            {
                // Any other status shows a generic message.
                CommonMessage.createOkUI(PBSettingsV3.OfficePoint.StringOfficePoint[240].Msg);
            }
        }
    }
    OfficeUIData OfficeData
    {
        // Resolves the same OfficeUIData as OfficeController by its SID.
        get { return (OfficeUIData)Common.Data.PBDatas.UIDatas.UI(SID.OfficeController); }
    }
}
