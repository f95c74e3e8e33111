/*
 * Food reward backed by a Food settings row that supplies id, name, ability id, amount (Mete) and
 * star. The tip, the usage text and the attribute name are all built from that row's ability id
 * and Mete. The icon and card methods load fixed prefabs from ResourcePool and pass this item to
 * them.
 */
using UnityEngine;
using Common.Settings;
using Common.Data;

/// <summary>
/// 食物物件
/// </summary> 
public class FoodItem : IResourceItem
{
    public FoodItem(int foodItemID)
    {
        // A missing id only logs an error, so SettingsData stays null and every property that
        // reads it depends on the lookup having succeeded.
        SettingsData = Common.Settings.PBSettingsV3.Food[foodItemID];

		if(SettingsData == null){
			DebugEx.LogError("Store Error : 出現未知的食物編號 <" , foodItemID , ">");
		}
    }

    public FoodItem(Json data) : this(data[1][0].IntValue)
    {
        // Json layout is [x, [id, count]]. For example, [x, [4, 2]] gives food 4 with Count 2.
        Count = data[1][1].IntValue;
    }

    public Common.Settings.TablesV3.FoodTable.Row SettingsData { get; protected set; }
    public int Count { get; set; }

    public ResourceItemType ResourceType { get { return ResourceItemType.FOOD; } }
    public string ResourceName { get { return Name; } }

    public void AddToResource()
    {
    }

    public void ShowTip(GameObject parent)
    {
        TipManager.ShowTip(Tip.TipID.ItemTip, TipMsg, new Vector3(parent.transform.position.x, parent.transform.position.y + 50, 0));
    }

    string TipMsg
    {
        get
        {
            // Produces the name, three spaces, then the attribute name, "+" and Mete. For example,
            // a name N with attribute A and Mete 20 gives "N   A+20".
            return string.Format("{0}   {1}+{2}", ResourceName, GetMeteStr, Mete);
        }
    }

    public GameObject AddIconObj(GameObject parent, object[] param = null)
    {
        var obj = ResourcePool.Instance.Load(parent,
            "prefabs/ResourceItem/Icon/FoodItemIcon", this, param);
        return obj.gameObject;
    }

    public GameObject AddSmallCardObj(GameObject parent, object[] param = null)
    {
        var obj = ResourcePool.Instance.Load(parent,
            "prefabs/ResourceItem/SmallCard/FoodSmallCard", this, param);
        return obj.gameObject;
    }

    public GameObject AddBigCardObj(GameObject parent, object[] param = null)
    {
        var obj = ResourcePool.Instance.Load(parent,
            "prefabs/ResourceItem/BigCard/ItemBigCard", this, param);
        return obj.gameObject;
    }


    public int Id { get { return SettingsData.Id; } }
    public string Name{ get { return SettingsData.Name; } }

    public int AbilityId { get { return SettingsData.AbilityId; } }
    public PlayerAttribute Ability
    {
        // Casts the row's ability id directly to PlayerAttribute, so the two numberings must line
        // up.
        get { return (PlayerAttribute)AbilityId; }
    }
    public int Mete {
        get { return SettingsData.Mete; }
    }
    public int Star {
        get { return SettingsData.Star; }
    }
    public string GetMeteStr {
        // Looks up the attribute's display name with the ability id as the AttributeEnhance index.
        get { return Common.Settings.PBSettingsV3.AttributeEnhance[AbilityId].Name; }
    }

    public string UsingTypeName
    {
        get
        {
            return Common.Settings.PBSettingsV3.Basic.StringBasic[(int)ResourceType].CnName;
        }
    }

    public string UsingTypeMsg
    {
        get
        {
            // Reads the attribute text at row 10 + AbilityId (AbilityId 2 reads row 12) and
            // combines it with Mete into the StringBasic template.
            return Common.Settings.PBSettingsV3.Basic.StringBasic[3016].CnName.ExCombineString(
                Common.Settings.PBSettingsV3.AttributeEnhance.StringAttributeEnhance[10 + AbilityId].Msg, 
                Mete);
        }
    }

    public string UsingDescriptionMsg
    {
        get
        {
            return Common.Settings.PBSettingsV3.Basic.StringBasic[1014].CnName;
        }
    }
}
