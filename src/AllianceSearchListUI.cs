/*
 * Runs a paged alliance list for search or recommendation: results from a server request are
 * appended into a scroll list, with one flag per page so loaded pages are not fetched again. init
 * sets up state and asks for the first page. Scrolling past the end asks for the next page, and
 * OnSearch resets paging only when the conditions differ from the last ones sent. _searchNewData
 * gathers edits from the input box and condition panel, while _searchData holds the last submitted
 * conditions plus the current page index. _endFlag turns off once a short page arrives, which
 * stops further requests.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Assets.Alliance.Scripts;
using Assets.Alliance.Scripts.Enums;
using Common.Settings;
using Engine.Net;
using HeavyDutyInspector;
using UnityEngine;
using UnityEngine.UI;
using Engine.Utility;


public class AllianceSearchListUI : MonoBehaviour
{
	[Comment("選單物件", CommentType.Info)]
	public ScrollRectV2_Resource LayoutGroup;

	[Comment("進階搜詢面版上下圖", CommentType.Info)]
	public GameObject[] ConditionArrowObj;

	[Comment("搜尋結果", CommentType.Info)]
	public Text HintTxt;

	[Comment("文字輸入元件", CommentType.Info)]
	public AllianceInputTxtObj InputObj;

    private AllianceSerchData _searchData;
    private AllianceSerchData _searchNewData;
    private List<AllianceRowInfoData> _allianceLists;
    /// <summary>
    /// Entry i is true while page i+1 still needs fetching and false once it has been loaded.
    /// </summary>
    private List<bool> _pageFlag;
    /// <summary>
    /// True while more pages may exist; set false when the server returns less than a full page.
    /// </summary>
    private bool _endFlag;
    private bool _conditionStatus;
    private AllianceRowInfoUIType _uiType;
    private string _searchName;
    private AllianceSearchCondition _searchUI;

	public static GameObject addObject(GameObject parent, AllianceRowInfoUIType type)
	{
		var obj = Resources.Load("Alliance/Prefab/AllianceSearchListUI", typeof(GameObject)) as GameObject;
		
		if (obj == null)
		{
			return null;
		}

		var Tar = parent.ExAddChild(obj);
		
		Tar.transform.GetComponent<AllianceSearchListUI>().init(type);

		return Tar;
	}

    protected void init(AllianceRowInfoUIType type)
	{
        _uiType = type;
        _searchData = new AllianceSerchData();
        _searchNewData = new AllianceSerchData();
        _allianceLists = new List<AllianceRowInfoData>();
        _pageFlag = new List<bool>();
        _endFlag = true;
        _conditionStatus = false;

        InputObj.Init(PBSettingsV3.League.String[251].Msg, UpdateSearchName);
        GetAllianceLists();
    }

    private void UpdateSearchName()
    {
        // Spaces are stripped, so "a b" is searched as "ab". The name only reaches a request once
        // OnSearch copies it into the conditions.
        var name = InputObj.AllianceInpute.text.Replace(" ", string.Empty);
        _searchName = name;
    }
    
    private bool isNeedGetListFromServer
    {
        get
        {
            // PageIndex is 1-based while the flag list is 0-based. checkFlagList adds the entry
            // for the current page if needed before it is read.
            var ArrayIndex = _searchData.PageIndex - 1;
            checkFlagList(ArrayIndex);
            return _pageFlag[ArrayIndex];
        }
    }

    private void checkFlagList(int index)
    {
        // index must be at most Count. Only index == Count grows the list, by one entry that
        // starts true, meaning not yet fetched.
        if (_pageFlag.Count == index)
        {
            _pageFlag.Add(true);
        }
    }

    private void setFlagGet()
    {
        var index = _searchData.PageIndex - 1;
        checkFlagList(index);
        _pageFlag[index] = false;
    }

    private void SetListeInfo()
    {
        HintTxt.gameObject.SetActive(false);

        var count = _allianceLists.Count;
        
        LayoutGroup.itemCount = count;
        if (count > 0)
        {
            // Scrolls so newly loaded rows show near the top while keeping three earlier rows in
            // view. With S rows per page, page 3 scrolls to item 2*S - 3, and page 1 starts at 0.
            var pageScroll = ((_searchData.PageIndex == 1) ? 0 : ((_searchData.PageIndex - 1) * AllianceConfig.SINGLE_LIST_NUMS - 3));

            LayoutGroup.ScrollToItem(pageScroll, true);
        }
        else
        {
            HintTxt.gameObject.SetActive(true);
            HintTxt.text = PBSettingsV3.League.String[270].Msg;
        }
    }

    //查詢
    public void OnSearch()
    {
        var searchName = _searchName;

        _searchNewData.SearchName = searchName;

        //檢查關鍵字有無髒字
        if (!searchName.ExIsNullOrEmpty())
        {
            if (PBSettingsV3.FilterZhTw.checkDirtyWord(searchName) || searchName.ExIncludeSpecialSymbol())
            {
                CommonMessage.createOkUI(PBSettingsV3.League.String[151].Msg, null);

                return;
            }
        }

        if (_searchUI != null)
        {
            OnClickCondition(); //關閉進階搜詢面版
        }

        //不是重覆搜尋  才能送查
        if (_searchData.EqualsObject(_searchNewData) == false)
        {
            // The list and page flags are cleared and _endFlag restored before the new conditions
            // replace _searchData and a fetch starts.
            resetListsData();
            _searchData = _searchNewData.DeepClone();

            GetAllianceLists();
        }
        else
        { 
            // Same conditions as last time, so no request is sent; the list only scrolls back to
            // the top.
            LayoutGroup.ScrollToItem(0, false);
        }
    }

    private void resetListsData()
    {
        _searchData.PageIndex = 1;

        _allianceLists.Clear();
        _pageFlag.Clear();
        
        _endFlag = true; 
    }

    private void GetAllianceLists()
    {
        // Fetches only when the current page is not loaded yet and more pages may still exist.
        if (isNeedGetListFromServer && _endFlag)
        {
            CoroutineV2.Single(GetAllianceList()).Start(this);
        }
    }

    //高級搜詢開關
    public void OnClickCondition()
    {
        // All arrows are hidden, then the one at index 0 (closed) or 1 (open) is shown, because
        // Convert.ToInt16 maps false to 0 and true to 1.
        ConditionArrowObj.ForEach(x => x.SetActive(false));

        _conditionStatus = !_conditionStatus;
        ConditionArrowObj[System.Convert.ToInt16(_conditionStatus)].SetActive(true);

        if (_conditionStatus)
        {
            // The panel edits _searchNewData directly, so its changes are used on the next
            // OnSearch.
            _searchUI = AllianceSearchCondition.addObject(gameObject, _searchNewData).GetComponent<AllianceSearchCondition>();
        }
        else
        {
            _searchUI.CloseUI();
            _searchUI = null;
        }
    }

    private void OnDisable()
    {
        // Paging state is dropped and this component's coroutines are stopped when the object is
        // disabled.
        _allianceLists = null;
        _searchData = null;
        _pageFlag = null;
        CoroutineV2.StopCoroutinesBy(this, true);
    }

	/// <summary>
	/// Fills one visible row from the entry at index in _allianceLists. With an empty list the row
	/// is left untouched.
	/// </summary>
	public void SetRewardBox(int index, GameObject go)
	{
		if (_allianceLists.Count <= 0)
		{
			return;
		}

		var info = _allianceLists[index];

        go.GetComponent<AllianceListRow>().SetInfo(info, _uiType);
	}

    /// <summary>
    /// Only a positive pos.y leads to a request, and only while more pages may exist.
    /// </summary>
    public void SetOnExceedBoundsAndRebound(Vector2 pos)
    {
        if (!_endFlag)
        {
            return;
        }

        if (pos.y <= 0)
        {
            return;    
        }

        // A page that is still unfetched is asked for again instead of moving on.
        if (!isNeedGetListFromServer)
        {
            // A loaded page moves on to the next index. Its flag entry starts true, so
            // GetAllianceLists then fetches it.
            _searchData.PageIndex += 1;
        }
		GetAllianceLists();
    }

    private IEnumerator GetAllianceList()
    {
        DebugEx.Log("SendRID 452 : 聯盟列表");

        // Recommend and invite views ask for recommended alliances; every other view type sends a
        // search.
        int type = (_uiType == AllianceRowInfoUIType.RECOMMAND || _uiType == AllianceRowInfoUIType.INVITE) ? (int)AllianceGetType.ALLIANCE_RECOMMEND : (int)AllianceGetType.ALLIANCE_SEARCH;
		var req = new RID452Request(type, _searchData);

        yield return NetManager.Send(req);

        if (req.IsResultCorrect())
        {
            if (req.Status == 0)
            {         
                var lists = new Json();

                lists.IsArray = true;
                lists = req.Result;    

                if (lists.Count > 0)
                {
                    // Rows are appended to the existing list, so pages build up. The page is
                    // flagged as loaded only after its rows are added.
                    foreach (var item in lists)
                    {
                            var data = item.Value;

                            _allianceLists.Add(new AllianceRowInfoData(data));
                    }

                    SetListeInfo();
                    setFlagGet();
                }

                // An empty first page still refreshes the list so the no-result hint appears. An
                // empty later page leaves the list as it is.
                if (_searchData.PageIndex == 1 && lists.Count == 0)
                {
                    _allianceLists.Clear();
                    SetListeInfo();
                }

                // A short page ends paging. With S rows per page, receiving fewer than S rows sets
                // _endFlag false, so no more requests go out until a new search resets it.
                if (lists.Count < AllianceConfig.SINGLE_LIST_NUMS || lists.Count == 0)
                { 
                    _endFlag = false;
                }
            } 
            else
            {
                // Any non-zero status shows the same generic message.
                int error = 152;

                CommonMessage.createOkUI(PBSettingsV3.League.String[error].Msg, null);
            }
        }
    }
}
