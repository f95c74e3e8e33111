/*
 * Fills an item detail card. It replaces the icon in ItemContainer with a new icon for Item and
 * writes the name and description. The type name and function text are prefixed with basic strings
 * 2001 and 2002. The owned count appears only when the settings entry for the item's resource type
 * has LeftAmount set.
 */
using UnityEngine;
using Common.Data;
using Common.Players;
using Common.Resource;
using Common.Settings;
using Engine.Resource;
using Engine.Utility;
using HeavyDutyInspector;
using UnityEngine.UI;


public class ItemBigCard : BaseResourceObj
{
    [Comment("資源空間")]
    public GameObject ItemContainer;

    [Comment("詳細資訊")]
    public Text TitleTxt;

    [Comment("資源Name")]
    public Text NameTxt;

    [Comment("類型名稱")]
    public Text UsingTypeNameTxt;

    [Comment("道具功能")]
    public Text UsingTypeMsgTxt;

    [Comment("道具內容敘述")]
    public Text UsingDescriptionMsgTxt;

    [Comment("道具庫存文字")]
    public Text OwnTxt;

    protected override void InitialUIInfo()
    {
        base.InitialUIInfo();

        // Clearing first keeps repeated initialisation from stacking icons.
        ItemContainer.ExRemoveAllChildren();
        var it = Item.AddIconObj(ItemContainer);
        // The new icon's own long-press event is reset with null.
        it.GetComponent<BaseResourceObj>().ResetLongPressDownEvent(null);

        NameTxt.text = Item.ResourceName;

        UsingTypeNameTxt.text = PBSettingsV3.Basic.StringBasic[2001].CnName.ExCombineString(Item.UsingTypeName);
        UsingTypeMsgTxt.text = PBSettingsV3.Basic.StringBasic[2002].CnName.ExCombineString(Item.UsingTypeMsg);
        UsingDescriptionMsgTxt.text = Item.UsingDescriptionMsg;
        // The else branch blanks the text so a count from a previous item does not remain.
        if (ShowLeftAmount) OwnTxt.text = "庫存：" + PBDatas.UserData.GetUserResourceNum(Item);
        else OwnTxt.text = string.Empty;
    }

    private bool ShowLeftAmount
    {
        // Indexes the basic settings by the item's ResourceType cast to int.
        get { return PBSettingsV3.Basic[(int)Item.ResourceType].LeftAmount; }
    }
}
