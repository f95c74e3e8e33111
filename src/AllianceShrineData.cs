/*
 * Holds the alliance shrine screen state: which sub-view is shown, the update and exchange flags,
 * the donation totals and refresh time, the item list and the sort choice. The shrine UI reads and
 * sets UIType to switch views. ResetData returns everything to its defaults except the totals.
 */
using System.Collections.Generic;
using Assets.Alliance.Scripts;
using Assets.Alliance.Scripts.Enums;
using System;

[Serializable]
public class AllianceShrineData
{
	public AllianceShrineData() {
		UIType = ShrineUIType.MAIN;
		UpdteFlag = true;
		ExchangeFlag = true;
        IsEnhance = false;
		ItemList = new List<AllianceShrineItemData>();
        SortData = new SortData(SelectSort.STAR_ALL, false);
	}

	public ShrineUIType UIType {get;set;}
	public bool UpdteFlag {get;set;}
	public int TotalDonate { get; set; }
	public double RefreshTimeStamp { get; set; }
	public int Deduction { get; set; }
	public bool ExchangeFlag {get;set;}
    public bool IsEnhance {get;set;}
	public List<AllianceShrineItemData> ItemList { get; set; }
    public SortData SortData { get; set; }
	

	public void ResetData() {
		UIType = ShrineUIType.MAIN;
		UpdteFlag = true;
		ExchangeFlag = true;
        IsEnhance = false;
		ItemList.Clear();
        SortData = new SortData(SelectSort.STAR_ALL, false);
	}

	/// <summary>
	/// 設置道具資訊
	/// </summary>
	public void SetItemData(Json data) {
		// The list is cleared first, so each call replaces it with one item per Json element.
		ItemList.Clear();
		foreach(var temp in data) {
			var itemData = new AllianceShrineItemData(temp.Value);
			ItemList.Add(itemData);
		}
	}

    /// <summary>
    /// 購买道具
    /// </summary>
    public void BuyItem(int id) {
        // Lowers the stock by one on the first item with this id only; an unknown id changes
        // nothing.
        foreach (var item in ItemList) {
            if (item.ItemId == id) {
                item.InStock -= 1;
                break;
            }
        }
    }

	/// <summary>
	/// 聯盟資訊
	/// </summary>
	public void SetAllianceInfo(Json data) {
		// Reads the keys ld, nr and du into the donation total, the refresh timestamp and the
		// deduction.
		TotalDonate = (int)data["ld"];
		RefreshTimeStamp = (double)data["nr"];
		Deduction = (int)data["du"];
	}
}
