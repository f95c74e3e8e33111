/*
 * Shows the guide book as an overlay. Show loads the controller prefab asynchronously under the
 * current canvas, builds the map from main pages to sub pages and selects the requested page.
 * While the book is open, the other canvas children are moved to the canvas's parent; OnClose
 * moves them back and destroys the overlay. Main tab clicks go through SetMainPage, and sub tab
 * clicks go through ResetPageSelector. Both then pass through OnSendPageChangedMessage to
 * OnChangePage, which loads the page image listed in the BookImg row for the current sub page.
 * _currentData holds the selection that all of these steps read and write.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Cyrevio;
using Cyrevio.UI;
using UnityEngine;
using HeavyDutyInspector;
using Common;
using Common.Settings;
using Engine;
using Engine.Datas;
using Engine.Resource;
using UnityEngine.UI;
using static Common.Settings.TablesV3.GuideBookTable;

namespace GuideBook
{
	public class GuideBookController : MonoBehaviour
	{
		[Comment("主頁籤", CommentType.Info)]
		public TabButton[] MainPageTabBtn;
		[Comment("副頁籤", CommentType.Info)]
		public ScrollRectV2 SubTabBtnScrollRect;
		[Comment("內容頁圖片的容器", CommentType.Info)]
		public RawImage ImgPage;
		[Comment("切頁元件", CommentType.Info)]
		public CommonPageSelector PageSelector;
		[Comment("操作導引按鈕", CommentType.Info)]
		public GameObject ObjOperator;

		/// <summary>
		/// Shared selection state; SubPageTypeList points at the same list object stored in
		/// _pageSetting.
		/// </summary>
		private GuideBookData _currentData = new GuideBookData();
		
		/// <summary>
		/// Filled by Initialize; a main page missing from this map has no sub tabs and no content.
		/// </summary>
		private Dictionary<MainPageType, List<SubPageType>> _pageSetting;
		
		private readonly int QUEUE_MAX = 10;

		/// <summary>
		/// Canvas children taken out of the canvas while the book is open, to be put back by
		/// OnClose.
		/// </summary>
		private List<GameObject> _canvasObjList = new List<GameObject>(); 

		/// <summary>
		/// Returns before the controller exists, because all setup runs in the ExAddChildAsync
		/// callback. A NONE main page falls back to EDIT_TEAM.
		/// </summary>
		public static void Show (MainPageType mainPage, SubPageType subPage, int pageNo = 1)
		{
			var obj = Resources.Load("GuideBook/Prefab/GuideBookController", typeof(GameObject)) as GameObject;
			var canvas = MainControl.NowCanvas;

			if (mainPage == MainPageType.NONE)
			{
				mainPage = MainPageType.EDIT_TEAM;
			}
			
			GuideBookController controller = null;
			
			GameObjectExtension.ExAddChildAsync(canvas, obj, go =>
			{
				controller = go.transform.GetComponent<GuideBookController>();
				// The name is set before scanning the canvas so that the loop below can skip this
				// object by name.
				controller.name = SID.GuideBookController.ToString();
				controller.Initialize();
				// Passing false sets the tab through IsOnWithoutDispatchEvent, so the tab's click
				// handler does not run during setup.
				controller.SetMainPage(mainPage, subPage, pageNo, false);
			
				// Children are collected first and reparented in a second loop, so the canvas
				// transform is not changed while it is being enumerated.
				foreach(Transform childTransform in canvas.transform)
				{
					var childObj =childTransform.gameObject;
					// do not catch guidebook itself
					if (childObj.name != SID.GuideBookController.ToString())
					{
						controller._canvasObjList.Add(childObj);
					}
				}
				var parentTransform = canvas.transform.parent;
				foreach (var x in controller._canvasObjList)
				{
					x.transform.SetParent(parentTransform);
				}
			});
		}

		/// <summary>
		/// Must run before SetMainPage, which reads _pageSetting; it also turns every main tab off.
		/// </summary>
		void Initialize ()
		{
			/* -------------------- 建立顯示導引書頁面的設定 -------------------- */
			_pageSetting = new Dictionary<MainPageType, List<SubPageType>>();
                
			// The order of each list is the sub tab order, and its first entry is the default when
			// no sub page is given.
			_pageSetting.Add(MainPageType.BATTLE, new List<SubPageType>());
			_pageSetting[MainPageType.BATTLE].Add(SubPageType.Battle_Competitor);
			_pageSetting[MainPageType.BATTLE].Add(SubPageType.Battle_Self);
			_pageSetting[MainPageType.BATTLE].Add(SubPageType.Battle_Skill);
			_pageSetting.Add(MainPageType.EDIT_TEAM, new List<SubPageType>());
			_pageSetting[MainPageType.EDIT_TEAM].Add(SubPageType.EditTeam);
			_pageSetting[MainPageType.EDIT_TEAM].Add(SubPageType.Enhance);
			_pageSetting[MainPageType.EDIT_TEAM].Add(SubPageType.Grant);
			_pageSetting[MainPageType.EDIT_TEAM].Add(SubPageType.Evolution);
			_pageSetting[MainPageType.EDIT_TEAM].Add(SubPageType.Awake);
			_pageSetting[MainPageType.EDIT_TEAM].Add(SubPageType.Tech);
			_pageSetting[MainPageType.EDIT_TEAM].Add(SubPageType.BigCard);
			_pageSetting.Add(MainPageType.CITY, new List<SubPageType>());
			_pageSetting[MainPageType.CITY].Add(SubPageType.Office);
			_pageSetting[MainPageType.CITY].Add(SubPageType.HeroExchange);
			_pageSetting[MainPageType.CITY].Add(SubPageType.TimeLine);
			_pageSetting.Add(MainPageType.WORLD, new List<SubPageType>());
			_pageSetting[MainPageType.WORLD].Add(SubPageType.Area);
			_pageSetting[MainPageType.WORLD].Add(SubPageType.JigsawType);
			_pageSetting.Add(MainPageType.FIGHT, new List<SubPageType>());
			_pageSetting[MainPageType.FIGHT].Add(SubPageType.Citadel);
			_pageSetting[MainPageType.FIGHT].Add(SubPageType.Cross);
			_pageSetting.Add(MainPageType.ALLIANCE, new List<SubPageType>());
			_pageSetting[MainPageType.ALLIANCE].Add(SubPageType.Alliance);
			_pageSetting[MainPageType.ALLIANCE].Add(SubPageType.AllianceShrine);
		    
			/* -------------------- 初始化 -------------------- */
			MainPageTabBtn.ForEach(x => x.IsOn = false);
		}

		/// <summary>
		/// The tab index is the enum value minus one, so main page value 1 turns on
		/// MainPageTabBtn[0]; the tab array must follow enum order.
		/// </summary>
		void SetMainPage(MainPageType mainPage, SubPageType subPageType = SubPageType.None, int pageNumber = 1, bool dispartureAudio = true)
		{
			_currentData.MainPage = mainPage;

			if (mainPage != MainPageType.NONE)
			{
				if (dispartureAudio)
				{
					MainPageTabBtn[(int)mainPage - 1].IsOn = true;
				}
				else
				{
					MainPageTabBtn[(int)mainPage - 1].IsOnWithoutDispatchEvent = true;
				}
			}
			
			// For an unknown main page, MainPageExist clears the sub tab list and the current
			// image is left as it was.
			if (!MainPageExist(mainPage))
			{
				return;
			}
			
			// 抓出頁籤設定
			_currentData.SubPageTypeList = _pageSetting[mainPage];
			
			// 找不到副選單的顯示位置，則顯示第一個副選單
			if (subPageType == SubPageType.None)
			{
				// Relies on every list built in Initialize having at least one entry.
				_currentData.SubPage = _currentData.SubPageTypeList[0];
			}
			else
			{
				_currentData.SubPage = subPageType;
			}


			// 副選單不存在
			if (!SubPageExist(mainPage, _currentData.SubPage))
			{
				return;
			}

			// 切資料
			SubTabBtnScrollRect.itemCount = _currentData.SubPageTypeList.Count;
			// BookImg must have a row for this sub page, because ResetPageSelector indexes it
			// without checking.
			ResetPageSelector(pageNumber);

			// The operate button appears only when OperatingImg has a row for the sub page, the
			// same test CreateOperate uses.
			ObjOperator.SetActive(PBSettingsV3.GuideBook.OperatingImg.ContainsRow((int)(_currentData.SubPage)));
		}

		/// <summary>
		/// As a side effect, empties the sub tab scroll list when the main page is not in the map.
		/// </summary>
		bool MainPageExist (MainPageType mainPage)
		{
			if (!_pageSetting.ContainsKey(mainPage))
			{
				SubTabBtnScrollRect.itemCount = 0;
				return false;
			}
			return true;
		}
		
		bool SubPageExist (MainPageType mainPage, SubPageType subPage)
		{
			if (!MainPageExist(mainPage))
			{
				return false;
			}
			if (_pageSetting[mainPage] == null || !_pageSetting[mainPage].Contains(subPage))
			{
				return false;
			}
			return true;
		}
		
		/// <summary>
		/// Called per visible sub tab with its index, which must be below the list count; the tab
		/// matching the current sub page is switched on.
		/// </summary>
		public void UpdateSubPageBtn(int index, GameObject obj)
		{
			var sid = _currentData.SubPageTypeList[index];
			obj.GetComponent<SubTabBtn>().SetData(sid, _currentData.SubPage);
		}

		#region 輸入事件

		public void OnClickMainPageTabBtn (TabButton tabButton)
		{
			// The seventh character of the tab's name (index 6) is read as the main page value; a
			// '2' there selects value 2, and a non-digit makes Convert throw.
			var pageNo = Convert.ToInt32(tabButton.name.Substring(6, 1));
			SetMainPage((MainPageType)pageNo);
		}

		/// <summary>
		/// Keeps the current main page and tab list, changes only the sub page and restarts at page
		/// 1.
		/// </summary>
		public void OnClickSubPageTabBtn (TabButton tabButton)
		{
			var subTabBtn = tabButton.gameObject.GetComponent<SubTabBtn>();
			_currentData.SubPage = subTabBtn.Type;
			subTabBtn.TabBtn.IsOn = true;
			ResetPageSelector();

			ObjOperator.SetActive(PBSettingsV3.GuideBook.OperatingImg.ContainsRow((int)(_currentData.SubPage)));
		}

		#endregion

		/// <summary>
		/// -1 stands for "no page given" and becomes page 1; TotalPage is the number of files in
		/// the sub page's BookImg row.
		/// </summary>
		public void ResetPageSelector(int pageNumber = -1)
		{
			pageNumber = pageNumber != -1 ? pageNumber : 1;
			PageSelector.CurrentPage = pageNumber;
			PageSelector.TotalPage = PBSettingsV3.GuideBook.BookImg[(int)_currentData.SubPage].FileList.Count;
			
			// Goes through the range check in OnSendPageChangedMessage, so a page outside
			// 1..TotalPage, or any page when TotalPage is 0, leaves the previous image shown.
			OnSendPageChangedMessage(new object[]{ pageNumber });
		}

		//切換完頁數後,換圖片
		public void OnSendPageChangedMessage(object[] param = null)
		{
			// A null or empty parameter array means page 1; otherwise the first element must be a
			// boxed int, or the cast throws.
			int pageNumber = 1;
			if (param == null)
			{
				pageNumber = 1;
			}
			else if(param.Length == 0)
			{
				pageNumber = 1;
			}
			else
			{
				pageNumber = (int)param[0];
			}

			if (pageNumber < 1 || pageNumber > PageSelector.TotalPage)
			{
				return;
			}

			OnChangePage(pageNumber);
		}

		protected readonly string UrlImageFolder = "images/GuideBook/Images/Explain/";
		
		/// <summary>
		/// Page N uses FileList[N - 1]. Column 0 is the file name, so an entry "abc" gives
		/// images/GuideBook/Images/Explain/abc.jpg. Column 1 is cast to int and passed as the
		/// second argument of ExSetTextureFromBundle.
		/// </summary>
		public void OnChangePage(int pageNumber)
		{
			var subPageId = (int) _currentData.SubPage;
			if (!PBSettingsV3.GuideBook.BookImg.ContainsRow(subPageId))
			{
				return;
			}
			
			if (pageNumber < 0 || pageNumber > PBSettingsV3.GuideBook.BookImg[subPageId].FileList.Count)
			{
				return;
			}
			
			// 這時候把url弄出來吧
			var url = UrlImageFolder + PBSettingsV3.GuideBook.BookImg[subPageId].FileList[pageNumber - 1][0] + ".jpg";
			var cache = (int)PBSettingsV3.GuideBook.BookImg[subPageId].FileList[pageNumber - 1][1];
			
			ImgPage.ExSetTextureFromBundle(url, cache, StorageType.Not);
		}
	
		/// <summary>
		/// Starts the operation guide for the current sub page on the current canvas, without
		/// checking or setting the user's guide record.
		/// </summary>
		public void OnClickOperate()
		{
			CoroutineV2.Single(GuideOperatePanel.CreateOperate(MainControl.NowCanvas, _currentData.SubPage)).Start();
		}
		
		#region 關閉

		/// <summary>
		/// Objects destroyed while the book was open fail the Unity bool check and are skipped; the
		/// rest go back under MainControl.NowCanvas.
		/// </summary>
		public void OnClose()
		{
			foreach (var x in _canvasObjList)
			{
				if (x)
				{
					x.transform.SetParent(MainControl.NowCanvas.transform);	
				}
			}

			Destroy(this.gameObject);
		}

		#endregion
	}

	/// <summary>
	/// Awake builds a resource from inspector values as JSON. Item-like types use
	/// [Type,[Items,Count]], so Items 5 and Count 3 give "[Type,[5,3]]". CARD builds nothing, and
	/// every other type uses [Type,Count].
	/// </summary>
	public class GuideBookCountItem : GuideBookItemBase
	{
		[Comment("資源主類型", CommentType.Info)]
		public int Type = -1;		
		[Comment("資源副類型", CommentType.Info)]
		public int Items;		
		[Comment("數量", CommentType.Info)]
		public int Count;		
		[Comment("要顯示的物件類型(icon, 大卡, 小卡)", CommentType.Info)]
		public ItemGameObjectType gameObjectType;		
		
		void Awake () 
		{
			var type = (ResourceItemType)Type;
			Json item;
			switch (type)
			{
				case ResourceItemType.BOOK:
				case ResourceItemType.FOOD:
				case ResourceItemType.AWAKE:
				case ResourceItemType.CONSUME:
				case ResourceItemType.BUFF:
				case ResourceItemType.ITEM_UP:
				case ResourceItemType.HERO_CHIP:
				case ResourceItemType.COMMON_CHIP:
				case ResourceItemType.ARMY_CHIP:
				case ResourceItemType.SOUL:
				case ResourceItemType.ATTRIBUTE_FOOD:
				case ResourceItemType.ATTRIBUTE_ITEM_UP:
				case ResourceItemType.OFFICE_POINT:
				case ResourceItemType.LIGHT_STONE:
					item = Json.Parse("[" + Type + ",[" + Items + "," + Count + "]]");
					break;
				case ResourceItemType.CARD:
					item = null;
					break;
				default:
					item = Json.Parse("[" + Type + "," + Count + "]");
					break;
			}

			if (item == null)
			{
				return;
			}
			
			AddObj(ResourceManager.GetResoureItemFromServer(item), gameObjectType);
		}
	}
	
	/// <summary>
	/// Adds the item's icon, big card or small card under this GameObject; a null item, or any
	/// other display type, adds nothing.
	/// </summary>
	public class GuideBookItemBase : MonoBehaviour
	{
		protected void AddObj(IResourceItem item, ItemGameObjectType type)
		{
			if (item == null)
			{
				return;
			}

			switch (type)
			{
				case ItemGameObjectType.ICON:
					item.AddIconObj(gameObject);
					break;
				case ItemGameObjectType.BIG_CARD:
					item.AddBigCardObj(gameObject);
					break;
				case ItemGameObjectType.SMALL_CARD:
					item.AddSmallCardObj(gameObject);
					break;
			}
		}
	}
	
	/// <summary>
	/// Each character of AwakeStatus above '0' sets bit i for position i, so "10100" gives 1 + 4 =
	/// 5. That state goes with the inherited card fields into a PlayerBase.
	/// </summary>
	public class GuideBookPlayerCard : GuideBookArmy
	{
		[Comment("突破次數", CommentType.Info)]
		public int Break = 1;		
		[Comment("覺醒資料 1有覺醒 0沒覺醒 (10100)", CommentType.Info)]
		public string AwakeStatus = "10100";

		void Awake () 
		{
			var awakeArray = AwakeStatus.ToCharArray();
			
			var state = 0;
			for (var i = 0 ; i < awakeArray.Length ; i ++)
			{
				if (awakeArray[i] - '0' > 0)
				{
					state += 1 << i;
				}
			}
			
			var player = new Common.Players.PlayerBase(CardId, Born, Level, Break, state);
			if (player == null)
			{
				return;
			}

			AddObj(player, gameObjectType);
		}
	}

	/// <summary>
	/// Holds a main page, sub page and page number in the same shape as Show's arguments.
	/// </summary>
	public class GuideBookPointerData
	{
		public MainPageType MainPage;
		public SubPageType SubPage;
		public int PageNumber = 1;
		public GuideBookPointerData (MainPageType mainPage, SubPageType subPage, int pageNumber = 1)
		{
			MainPage = mainPage;
			SubPage = subPage;
			PageNumber = pageNumber;
		}
	}
}
