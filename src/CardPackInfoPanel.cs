/*
 * Shows the details of one card pack: its activity date range and description, and a scrolling
 * list of the items it can give. Create adds the prefab under the current canvas and calls Show,
 * which stores the MallDB, fills the activity texts and sizes the scroll view from the pack's
 * probability list. The scroll view then calls SetCardInfo for each visible row, which hands the
 * row's entry to its CardPackItem. Fixed setting 803 decides both whether chances are shown and
 * which row height is used.
 */
using Common.Mall;
using Common.Resource;
using Common.Settings;
using DG.Tweening;
using HeavyDutyInspector;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CardPackInfoPanel : MonoBehaviour
{
    [Comment("SP Obj", CommentType.Info)]
    public GameObject SPObj;
	[Comment("SP TItle", CommentType.Info)]
    public Text SPDateTitleTxt; 
	[Comment("SP Date", CommentType.Info)]
    public Text SPDateTxt;
	[Comment("SP Info", CommentType.Info)]
    public Text SPInfoTxt;
	[Comment("標題", CommentType.Info)]
    public Text TitleTxt;
   
    [Comment("Scroll 卷軸控制器", CommentType.Info)]
    public ScrollRectV2 _ScrollRect;

    private MallDB MallDatas { get; set; }
    /// <summary>
    /// Filled by Show from the pack's probability form. Row indexes from the scroll view are read
    /// from this list.
    /// </summary>
    private IList<ProbabilityFormStruct> ItemSet { get; set; }
    /// <summary>
    /// 自動建立新的卡包資訊
    /// </summary>
    /// <param name="data"></param>
    /// <returns></returns>
    public static GameObject Create(MallDB data)
    {        
        GameObject prefab = Resources.Load("CardPack/Prefab/CardPackInfoPanel", typeof(GameObject)) as GameObject;
        GameObject obj = MainControl.NowCanvas.ExAddChild(prefab);
        obj.transform.GetComponent<CardPackInfoPanel>().Show(data);

        return obj;
    }

    /// <summary>
    /// 傳入卡包資訊
    /// </summary>
    /// <param name="data"></param>
    public void Show(MallDB data)
    {
        MallDatas = data;
        InitialActivity();
        ItemSet = MallDatas.GetProbabilityFormContent;
		// Row height comes from a fixed setting: entry 805 when chances are shown, 804 when they
		// are not. The width stays at 154.
		int _size = showChanceObj ? 805 : 804;
		float _itemHeight = PBSettingsV3.Fixed[_size].Value;
		_ScrollRect.itemSize = new Vector2 (154, _itemHeight);
		// Setting itemCount makes the scroll view build rows, each filled through SetCardInfo.
		_ScrollRect.itemCount = ItemSet.Count;
    }
	private void InitialActivity()
	{
        // Prefab variants without the activity block skip this step.
        if (SPObj == null)
        {
            return;
        }
		SPObj.SetActive(MallDatas.IsActivity);
		if (MallDatas.IsActivity) {
			SPDateTitleTxt.text = PBSettingsV3.String [1412].Msg;
			// Shows the range as the up time, then " ~", then the down time, with no space after
			// the tilde.
			SPDateTxt.text = MallDatas.UpTime + " ~" + MallDatas.DownTime;
			SPInfoTxt.text = MallDatas.Description;
		}
	}

    /// <summary>
    /// 抽機率級別的TableView
    /// </summary>
    /// <param name="index"></param>
    /// <param name="go"></param>
	public void SetCardInfo(int index, GameObject go)
	{
        // Guards against row callbacks that come before Show has stored the data.
        if (MallDatas == null || ItemSet == null)
        {
            return;
        }
        
        go.GetComponent<CardPackItem>().SetItem(ItemSet[index], showChanceObj);
	}
       

    /// <summary>
    /// 是否顯示機率供玩家參考
    /// </summary>
    private bool showChanceObj 
    {
        get 
        {
            // Converts the fixed setting's value with Convert.ToBoolean. It is read again on every
            // use, not cached.
            return Convert.ToBoolean(PBSettingsV3.Fixed[803].Value);
        }
    }

    public void OnClose()
    {
        GameObject.Destroy(this.gameObject);        
    }

    
}
