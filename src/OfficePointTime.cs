/*
 * Office-point duration reward backed by an OfficePoint settings row. AddToResource sets the
 * duration for the point type whose number equals the row Id, using Count. It has no name, tip,
 * icon or card view, and the view methods log an error and return null. ResourceIcon loads a
 * texture by a path built from Id.
 */
using UnityEngine;
using Common.Settings;
using Common.Data;

/// <summary>
/// 派遣時間物件
/// </summary> 
public class OfficePointTime : IResourceItem
{
	public OfficePointTime(int officeItemID)
    {
        // The result is stored without a null check, so Id and AddToResource need the lookup to
        // have found a row.
        SettingsData = Common.Settings.PBSettingsV3.OfficePoint[officeItemID];
    }

    public OfficePointTime(Json data) : this(data[1][0].IntValue)
    {
        // Json layout is [x, [id, count]], as in the other item types.
        Count = data[1][1].IntValue;
    }

	public Common.Settings.TablesV3.OfficePointTable.Row SettingsData { get; protected set; }
	public int Count { get; set; }

	public ResourceItemType ResourceType { get { return ResourceItemType.OFFICE_POINT_TIME; } }
	public string ResourceName { get { return string.Empty; } }

	public void  AddToResource (){
        // Casts the row Id to OfficePointItemType and passes Count as that type's duration.
        PBDatas.UserData.SetOfficePointDuration((OfficePointItemType)Id , Count );
	}
	
	public Texture ResourceIcon { 
		get {
			// Builds the path from the literal 17 and Id. For example, Id 3 loads
			// "images/items/item_17_3".
			return (Texture)Resources.Load ("images/items/item_" + 17 + "_" + Id);
		}
	}
	
	public void ShowTip(GameObject parent){
    }
	
	public GameObject AddIconObj(GameObject parent, object[] param = null){
		DebugEx.LogError ("[" + ResourceType + "]資源沒有對應的Icon物件!");
		return null;
	}
	
	public GameObject AddSmallCardObj(GameObject parent ,object[] param = null){
		DebugEx.LogError ("[" + ResourceType + "]資源沒有對應的小卡!");
		return null;
	}

	public GameObject AddBigCardObj(GameObject parent,object[] param = null){
		DebugEx.LogError ("[" + ResourceType + "]資源沒有對應的大卡!");
		return null;
	}

	public int Id{ get { return SettingsData.Id; } }
	
	public string UsingTypeName{
		get {
			return string.Empty;
		}
	}
	
	public string UsingTypeMsg{
		get {
			return string.Empty;
		}
	}
	
	public string UsingDescriptionMsg{
		get {
			return string.Empty;
		}
	}
}
