/*
 * Implements a horizontal pager that shows pageNum pages with only three recycled panels (left,
 * center, right) under a Content RectTransform. SetPage lays them out for a page. Drags, flicks
 * and arrow buttons call OnLastPage or OnNextPage, which rotate the panel array, move the panel
 * that went off one side to the other, and resize Content. Update then eases Content toward the
 * new resting x and reports STOP once it arrives. Each change is broadcast as a
 * ScrollViewPageEvent to registered callbacks, such as ScrollViewPagePoint, which moves a marker
 * over page dots, and ExampleScrollViewPage, which relabels panels and tunes speed and flick
 * threshold at runtime.
 */
using System;
using HeavyDutyInspector;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// 用戶可以操作的範例
/// </summary>
public class ExampleScrollViewPage : MonoBehaviour
{
    /// <summary>
    /// Found by GameObject name in Start, so the scene needs an object named
    /// ScrollViewPage_SomeItem carrying the pager.
    /// </summary>
    private ScrollViewPage_SomeItem script;

    //文字區域
    private Text _timeFrequency;

    /// <summary>
    /// The UI labels are likewise looked up by the names "TimeFrequency" and "Delta".
    /// </summary>
    private Text _deltaSide;
    /// <summary>
    /// Updated only from events, so it holds the page of the last GoAssignPage, GoLastPage or
    /// GoNextPage received.
    /// </summary>
    private int CurrentPage;

    private void Start()
    {
        script = GameObject.Find("ScrollViewPage_SomeItem").GetComponent<ScrollViewPage_SomeItem>();
        //註冊事件
        script.AddCallback(this.OnScrollEvent);

        _timeFrequency = GameObject.Find("TimeFrequency").GetComponent<Text>();
        _deltaSide = GameObject.Find("Delta").GetComponent<Text>();
        _timeFrequency.text = script.deltaTimeFrequency.ToString();
        _deltaSide.text = script.deltaSide.ToString();
    }

    #region 網頁操作事件

    /// <summary>
    /// 快速調整甩動頻率
    /// </summary>
    public void UpDeltaTimeFrequency()
    {
        // The pager reads deltaTimeFrequency every Update as its easing speed, so the change takes
        // effect on the next frame; no bound is applied.
        script.deltaTimeFrequency += 1;
        _timeFrequency.text = script.deltaTimeFrequency.ToString();
    }

    /// <summary>
    /// 快速調整甩動頻率
    /// </summary>
    public void DownDeltaTimeFrequency()
    {
        script.deltaTimeFrequency -= 1;
        _timeFrequency.text = script.deltaTimeFrequency.ToString();
    }

    /// <summary>
    /// 快速調整緩衝值
    /// </summary>
    public void UpDeltaSide()
    {
        // deltaSide is the per-frame drag distance a release must exceed to count as a flick; no
        // bound is applied.
        script.deltaSide += 1;
        _deltaSide.text = script.deltaSide.ToString();
    }

    /// <summary>
    /// 快速調整緩衝值
    /// </summary>
    public void DownDeltaSide()
    {
        script.deltaSide -= 1;
        _deltaSide.text = script.deltaSide.ToString();
    }

    #endregion

    #region 收集滑動事件

    /// <summary>
    /// 收集滑動訊息
    /// </summary>
    /// <param name="evt"></param>
    public void OnScrollEvent(ScrollViewPageEvent evt)
    {
        // STOP is not handled. Each panel needs a child named "num" holding a Text.
        switch (evt.State)
        {
            // A jump lays out all three panels, so every label is rewritten.
            case ScrollViewPageState.GoAssignPage:
                foreach (var item in evt.ScrollItems)
                {
                    item.Panel.transform.FindChild("num").GetComponent<Text>().text = item.Index.ToString();
                }
                CurrentPage = evt.CurrentPage;
                DebugEx.Log("設定頁面資訊, 目前頁面 : ", evt.CurrentPage);
                break;
            case ScrollViewPageState.GoLastPage:
                // After OnLastPage rotates, only slot 0 has been moved and given a new Index, so
                // only its label changes.
                evt.ScrollItems[0].Panel.transform.FindChild("num").GetComponent<Text>().text = evt.ScrollItems[0].Index.ToString();
                CurrentPage = evt.CurrentPage;
                DebugEx.Log("前往上一頁, 目前頁面 : ", evt.CurrentPage);
                break;
            case ScrollViewPageState.GoNextPage:
                // After OnNextPage rotates, only slot 2 is the moved panel with a new Index.
                evt.ScrollItems[2].Panel.transform.FindChild("num").GetComponent<Text>().text = evt.ScrollItems[2].Index.ToString();
                CurrentPage = evt.CurrentPage;
                DebugEx.Log("前往下一頁, 目前頁面 : ", evt.CurrentPage);
                break;
        }
    }

    #endregion

    #region 點擊按鈕事件

    /// <summary>
    /// Logs the page last reported by the pager.
    /// </summary>
    public void OnClickBtn0()
    {
        DebugEx.Log("按下Btn 0, 目前頁面 : ", CurrentPage);
    }

    public void OnClickBtn1()
    {
        DebugEx.Log("按下Btn 1, 目前頁面 : ", CurrentPage);
    }

    public void OnClickBtn2()
    {
        DebugEx.Log("按下Btn 2, 目前頁面 : ", CurrentPage);
    }

    #endregion
}

/// <summary>
/// 目前滑動的狀態。
/// </summary>
public enum ScrollViewPageState
{
    /// <summary>
    /// 目前狀態
    /// </summary>
    STOP,
    /// <summary>
    /// 下一頁
    /// </summary>
    GoNextPage,
    /// <summary>
    /// 上一頁
    /// </summary>
    GoLastPage,
    /// <summary>
    /// 跳到指定的頁面
    /// </summary>
    GoAssignPage
}

/// <summary>
/// 事件傳遞給用戶的資訊(若用戶要做一些特效，紀錄滑動狀態，控制serverImagePoint等等可使用此資訊)
/// </summary>
public class ScrollViewPageEvent
{
    /// <summary>
    /// scrollItems is the pager's own array reference, so a listener that keeps it sees later
    /// rotations too.
    /// </summary>
    public ScrollViewPageEvent(ScrollViewPageState state, int currentPage, ScrollItemStruct[] scrollItems)
    {
        State = state;
        CurrentPage = currentPage;
        ScrollItems = scrollItems;
    }

    /// <summary>
    /// 滑動狀態
    /// </summary>
    public ScrollViewPageState State { get; private set; }

    /// <summary>
    /// 目前是第幾頁
    /// </summary>
    public int CurrentPage { get; private set; }

    /// <summary>
    /// 滑動的Panel物件
    /// </summary>
    public ScrollItemStruct[] ScrollItems { get; set; }
}

/// <summary>
/// 手動把Point加到滑動物件內，就能控制小點跟著滑動移動
/// </summary>
public class ScrollViewPagePoint : MonoBehaviour
{
    [Comment("當前頁面的圖式")]
    public GameObject _mainPoint;

    [Comment("其他頁面的圖式(數量記得要和ScrollView的Page數量相等)")]
    public GameObject[] _subPoints;

    /// <summary>
    /// Fails when either field is unset or there are fewer sub points than pages. The pager
    /// subscribes OnScrollEvent only when this returns true.
    /// </summary>
    public virtual bool Initialize(int pageNum)
    {
        if (_mainPoint == null || _subPoints == null)
        {
            DebugEx.LogError("_mainPoint == null || _subPoints == null");
            return false;
        }

        if (pageNum > _subPoints.Length)
        {
            DebugEx.LogError("pageNum > _subPoints.Length");
            return false;
        }

        SetPage(pageNum);
        return true;
    }

    /// <summary>
    /// Any page change moves the marker one frame later; STOP is ignored.
    /// </summary>
    public void OnScrollEvent(ScrollViewPageEvent evt)
    {
        switch (evt.State)
        {
            case ScrollViewPageState.GoAssignPage:
            case ScrollViewPageState.GoLastPage:
            case ScrollViewPageState.GoNextPage:
                StartCoroutine(DelaySetMainPointPos(evt.CurrentPage));
                break;
        }
    }

    /// <summary>
    /// 設定頁面數量
    /// </summary>
    public void SetPage(int pageNum)
    {
        // Only the first pageNum dots are shown. With pageNum 0 the marker is hidden and not
        // positioned.
        for (int i = 0; i < _subPoints.Length; ++i)
        {
            _subPoints[i].SetActive(i < pageNum);
        }
        _mainPoint.SetActive(pageNum > 0);

        if (_mainPoint.activeSelf)
        {
            StartCoroutine(DelaySetMainPointPos());
        }
    }

    /// <summary>
    /// 跳轉指定頁數
    /// </summary>
    public void GoToPage(int nowNum)
    {
        StartCoroutine(DelaySetMainPointPos(nowNum));
    }

    /// <summary>
    /// 延遲一禎設定目標座標
    /// </summary>
    private System.Collections.IEnumerator DelaySetMainPointPos(int pos = 0)
    {
        // The marker is placed one frame later onto the dot whose index is pos; pos must be a
        // valid index into _subPoints.
        yield return null;
        _mainPoint.transform.localPosition = _subPoints[pos].transform.localPosition;
    }
}

/// <summary>
/// 滑動的內容物
/// </summary>
public class ScrollItemStruct
{
    public ScrollItemStruct()
    {
    }

    /// <summary>
    /// 物件
    /// </summary>
    public GameObject Panel { get; set; }

    /// <summary>
    /// 第號幾頁
    /// </summary>
    public int Index { get; set; }

    //開發者可擴充一些你想要提供的資訊
}

/// <summary>
/// 橫向滑動頁面, 共3個Items(左中右)
/// </summary>
[RequireComponent(typeof(ScrollRect))]
[RequireComponent(typeof(RectTransform))]
public class ScrollViewPage_SomeItem : MonoBehaviour, IBeginDragHandler, IEndDragHandler
{
    /// <summary>
    /// When set, Awake initializes with the inspector pageNum. Otherwise a caller must call
    /// Initialize before any other use, since _scrollRect and the panels are set up there.
    /// </summary>
    [Comment("立即執行")]
    public bool RunStart = false;

    /// <summary>
    /// 設定頁面總數量
    /// </summary>
    [Comment("設定頁面總數量")]
    public int pageNum = 3;

    /// <summary>
    /// 設定頁面的換頁速度
    /// </summary>
    [Comment("設定頁面的換頁速度,值愈大愈快")]
    public int deltaTimeFrequency = 10;

    /// <summary>
    /// 設定頁面快速換頁判定值,值愈大判定距離愈長
    /// </summary>
    [Comment("設定頁面快速換頁判定值,值愈大判定距離愈長")]
    public int deltaSide = 2;

    [Comment("被滑動的物件, 每一頁都會是由這個物件Copy過來")]
    public GameObject scrollItem; //被滑動的物件

    /// <summary>
    /// The y that a side panel is moved to in non-loop mode when there is no page beyond that edge.
    /// </summary>
    [Comment("遊戲場景的高")]
    public int StageHeight = 800; //遊戲場景高度

    [Comment("往右按鈕(非必要)")]
    public GameObject RightBtn;

    [Comment("往左按鈕(非必要)")]
    public GameObject LeftBtn;

    [Comment("是否要循環")]
    public bool isLoop;

    [Comment("增加目前頁面的小提示")]
    public ScrollViewPagePoint scrollPoint;

    //關於ScrollViewPanel
    private RectTransform _content;

    /// <summary>
    /// Lazily found as the child named "content" and then cached.
    /// </summary>
    private RectTransform Content
    {
        get
        {
            if (_content == null)
            {
                _content = transform.FindChild("content").GetComponent<RectTransform>();
            }

            return _content;
        }
    }

    //關於自定義ScrollView
    private ScrollRect _scrollRect;

    /// <summary>
    /// The viewport's width and height; x is one page width and the unit of every Content offset.
    /// </summary>
    private Vector2 scrollRectRange;

    //頁面狀態 
    private int _currentPage = -1;

    /// <summary>
    /// How many page widths Content is shifted; the resting x is -width * _offsetCount. Unlike
    /// _currentPage it is not wrapped in loop mode, so it can go negative or reach past pageNum.
    /// </summary>
    private int _offsetCount;

    //items
    private ScrollItemStruct[] _scrollItems = new ScrollItemStruct[3];
    /// <summary>
    /// Multicast delegate built by AddCallback; null when nobody is registered.
    /// </summary>
    private Action<ScrollViewPageEvent> _callback;

    public int CurrentPage
    {
        get { return _currentPage; }
    }

    public bool Enabled
    {
        // _scrollRect is assigned in Initialize, so this property needs Initialize to have run.
        get { return this.enabled && _scrollRect.enabled; }
        set { enabled = value; _scrollRect.enabled = value; }
    }

    private void Awake()
    {
        if (RunStart)
        {
            DebugEx.Log("立即執行滑動介面");
            Initialize(pageNum);
        }
    }

    /// <summary>
    /// The steps run in order. Sizes and scrollPos must be known before SetPage, which uses both to
    /// place panels, and the point must be subscribed before SetPage and UpdateBtnStatus move its
    /// marker.
    /// </summary>
    public void Initialize(int MaxPage)
    {
        //============================== 設定頁數
        pageNum = MaxPage >= 0 ? MaxPage : 0;

        //============================== 設定ScrollView
        _scrollRect = transform.GetComponent<ScrollRect>();
        _scrollRect.horizontalScrollbar = null; //水平(x)方向的滾動條
        _scrollRect.verticalScrollbar = null; //垂直(y)方向的滾動條

        scrollRectRange.x = transform.GetComponent<RectTransform>().rect.width;
        scrollRectRange.y = transform.GetComponent<RectTransform>().rect.height;

        //============================== 設定ScrollPage
        for (var i = 0; i < _scrollItems.Length; ++i)
        {
            _scrollItems[i] = new ScrollItemStruct();
        }

        //把原本的item放到content下面
        scrollItem.transform.parent = Content.transform;
        _scrollItems[0].Panel = scrollItem;
        _scrollItems[1].Panel = Content.gameObject.ExAddChild(scrollItem, null, true);
        _scrollItems[2].Panel = Content.gameObject.ExAddChild(scrollItem, null, true);
        scrollPos.x = scrollItem.transform.localPosition.x;
        scrollPos.y = scrollItem.transform.localPosition.y;

        //把圖示加到Panel內
        if (scrollPoint != null && scrollPoint.Initialize(pageNum))
        {
            AddCallback(scrollPoint.OnScrollEvent);
        }

        //============================== 初始化到第1頁
        SetPage(0);
        UpdateBtnStatus();
    }

    /// <summary>
    /// 總數量額外調整
    /// </summary>
    public void ResetMaxPage(int max)
    {
        // pageNum is clamped at zero, but the raw max goes to the point. If the current page falls
        // outside the new count it jumps to the last page. With max 0, SetPage(-1) only logs an
        // error. No event is sent and the buttons are not refreshed here.
        pageNum = max >= 0 ? max : 0;
        if (scrollPoint != null)
        {
            scrollPoint.SetPage(max);
        }

        if (_currentPage >= max)
        {
            SetPage(max - 1);
        }
    }

    /// <summary>
    /// 設定要跳轉的頁面
    /// </summary>
    private void SetPage(int num)
    {
        // Negative pages are rejected. Too-large pages are clamped to the last page, which with
        // pageNum 0 makes num -1.
        if (num < 0)
        {
            DebugEx.LogError("SetScrollPage < 0");
            return;
        }

        if (num > pageNum - 1)
            num = pageNum - 1;

        _currentPage = num;
        _offsetCount = _currentPage;

        SetScrollRange(num); // 設定目前滑動範圍

        // Content is moved so the target page sits in the viewport, and the three panels are
        // placed at Content-local x around it. For example, with width 800 and page 2, Content x
        // is -1600 and the panels go to 800, 1600 and 2400.
        Content.localPosition = new Vector3(-scrollRectRange.x * _currentPage, 0, 0);
        var contentPosX = Content.localPosition.x;
        var offsetList = new[]
        {
            new Vector3(-contentPosX - scrollRectRange.x, scrollPos.y, 0),
            new Vector3(-contentPosX, scrollPos.y, 0),
            new Vector3(-contentPosX + scrollRectRange.x, scrollPos.y, 0)
        };

        //計算位置和Index
        for (var i = 0; i < _scrollItems.Length; ++i)
        {
            _scrollItems[i].Panel.transform.localPosition = offsetList[i];
            // Slot 0 shows the previous page and slot 2 the next, wrapping around. For example,
            // with pageNum 5 and num 0 the indices are 4, 0 and 1.
            _scrollItems[i].Index = pageNum > 0 ? (num + i - 1 + pageNum)%pageNum : 0;
        }

        // Both side panels first return to the normal y. Then the one past an edge with no page
        // behind it is lifted to StageHeight.
        if (!isLoop)
        {
            _scrollItems[0].Panel.transform.localPosition = new Vector3(_scrollItems[0].Panel.transform.localPosition.x, scrollPos.y, 0);
            _scrollItems[2].Panel.transform.localPosition = new Vector3(_scrollItems[2].Panel.transform.localPosition.x, scrollPos.y, 0);
            if (_currentPage == 0)
            {
                _scrollItems[0].Panel.transform.localPosition = new Vector3(_scrollItems[0].Panel.transform.localPosition.x, StageHeight, 0);
            }
            if (_currentPage == pageNum - 1)
            {
                _scrollItems[2].Panel.transform.localPosition = new Vector3(_scrollItems[2].Panel.transform.localPosition.x, StageHeight, 0);
            }
        }
    }

    public void ToTargetPage(int num)
    {
        SetPage(num);
        UpdateBtnStatus();

        // GoAssignPage is sent even when SetPage rejected or clamped the number; it carries the
        // page actually set.
        this.DispatchEvent(new ScrollViewPageEvent(ScrollViewPageState.GoAssignPage, _currentPage, _scrollItems));
    }

    /// <summary>
    /// 設定Scroll範圍
    /// </summary>
    private void SetScrollRange(int num)
    {
        // Content width is 3 widths plus 2 widths per page offset. For example, num 0 gives 3w and
        // num 2 gives 7w.
        var contentWidth = scrollRectRange.x + 2*(scrollRectRange.x*(num + 1));
        Content.sizeDelta = new Vector2(contentWidth, scrollRectRange.y);
    }

    /// <summary>
    /// 增加滑動範圍
    /// </summary>
    private void AddScrollRange()
    {
        // Add and Subtract change the current width by two pages. The callers choose between them
        // by the sign of _offsetCount so the width keeps matching 3w + 2w * |_offsetCount|.
        float contentWidth = Content.rect.width + 2*scrollRectRange.x;
        Content.sizeDelta = new Vector2(contentWidth, scrollRectRange.y);
    }

    /// <summary>
    /// 減少滑動範圍
    /// </summary>
    private void SubtractScrollRange()
    {
        float contentWidth = Content.rect.width - 2*scrollRectRange.x;
        Content.sizeDelta = new Vector2(contentWidth, scrollRectRange.y);
    }

    #region 手指控制

    public void OnBeginDrag(PointerEventData eventData)
    {
        // Stops Update's easing so the drag alone moves Content.
        isUpdate = false;
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        isUpdate = true;

        //判斷快速減重是否超過判定值
        if (eventData.delta.x > deltaSide)
        {
            OnLastPage();
            return;
        }
        else if (eventData.delta.x < -deltaSide)
        {
            OnNextPage();
            return;
        }

        //開始偵測轉動是否已經超過容許比例, 如果超過就移動到上一頁/下一頁
        var contentX = Content.localPosition.x - -scrollRectRange.x*_offsetCount;

        // A drag beyond a quarter page changes page; for example, with width 800 a 250 drag right
        // passes 200. Anything shorter just eases back, since isUpdate is already on.
        if (contentX > scrollRectRange.x/4)
        {
            OnLastPage();
        }
        else if (contentX < -(scrollRectRange.x/4))
        {
            OnNextPage();
        }
    }

    /// <summary>
    /// isUpdate is on outside drags once a drag or button has set it, and lets Update ease Content.
    /// isStop is cleared by every page change and set again when STOP is sent.
    /// </summary>
    private bool isUpdate;
    private Vector2 scrollPos;
    private bool isStop = true;

    /// <summary>
    /// While not stopped, Content that has come within 1 unit of rest is snapped exactly there and
    /// STOP is sent once. The easing moves a deltaTime * deltaTimeFrequency share of the remaining
    /// gap each frame; for example, about 1/6 at 60 fps with 10.
    /// </summary>
    private void Update()
    {
        if (Content != null)
        {
            if (!isStop)
            {
                var pos = Content.localPosition;
                var posx = pos.x - -scrollRectRange.x*_offsetCount;
                if (posx < 1)
                {
                    if (Content.localPosition.x - -scrollRectRange.x*_offsetCount > -1)
                    {
                        Content.localPosition = new Vector3(-scrollRectRange.x*_offsetCount, 0, 0);
                        this.DispatchEvent(new ScrollViewPageEvent(ScrollViewPageState.STOP, _currentPage, _scrollItems));
                        isStop = true;
                    }
                }
            }

            if (isUpdate)
            {
                Content.localPosition = Vector3.Lerp(Content.localPosition, new Vector3(-scrollRectRange.x*_offsetCount, 0, 0), Time.deltaTime*deltaTimeFrequency); //讓它平滑的滑動
            }
        }
    }

    #endregion

    /// <summary>
    /// 外部控制往前一頁
    /// </summary>
    public void ToLastPage()
    {
        // isUpdate is set so a button press eases Content even if no drag has happened yet.
        isUpdate = true;
        OnLastPage();
    }

    /// <summary>
    /// Page and offset step back together. In non-loop mode, going below page 0 restores both and
    /// returns without an event, so Content simply eases back.
    /// </summary>
    private void OnLastPage()
    {
        _currentPage--;
        _offsetCount--;
        if (_currentPage < 0)
        {
            if (!isLoop)
            {
                _currentPage = 0;
                _offsetCount = 0;
                return;
            }
            // In loop mode only the page wraps; _offsetCount keeps going negative so Content keeps
            // sliding the same way.
            _currentPage = (pageNum - 1);
        }

        //right <- center <- left
        var tmpItem = _scrollItems[2];
        _scrollItems[2] = _scrollItems[1];
        _scrollItems[1] = _scrollItems[0];
        _scrollItems[0] = tmpItem;

        _scrollItems[0].Panel.transform.localPosition = new Vector3(_scrollItems[1].Panel.transform.localPosition.x - scrollRectRange.x, scrollPos.y, 0);
        _scrollItems[0].Index = (_currentPage - 1 + pageNum)%pageNum;

        // At page 0 in non-loop mode, the new left panel is lifted out since there is no page
        // before it.
        if (!isLoop)
        {
            if (_currentPage == 0)
            {
                _scrollItems[0].Panel.transform.localPosition = new Vector3(_scrollItems[0].Panel.transform.localPosition.x, StageHeight, 0);
            }
        }

        if (_offsetCount < 0)
        {
            AddScrollRange();
        }
        else if (_offsetCount == 0)
        {
            SetScrollRange(0);
        }
        else
        {
            SubtractScrollRange();
        }

        UpdateBtnStatus();

        //dispatch current page status!
        this.DispatchEvent(new ScrollViewPageEvent(ScrollViewPageState.GoLastPage, _currentPage, _scrollItems));

        // Lets Update detect arrival and send STOP.
        isStop = false;
    }

    /// <summary>
    /// 外部控制往下一頁
    /// </summary>
    public void ToNextPage()
    {
        isUpdate = true;
        OnNextPage();
    }

    /// <summary>
    /// Mirrors OnLastPage. In non-loop mode, reaching past the last page clamps both counters and
    /// returns without an event.
    /// </summary>
    private void OnNextPage()
    {
        _currentPage++;
        _offsetCount++;
        if (_currentPage >= pageNum)
        {
            if (!isLoop)
            {
                _currentPage = (pageNum - 1);
                _offsetCount = (pageNum - 1);
                return;
            }
            _currentPage = 0;
        }

        //left <- center <- right
        var tmpItem = _scrollItems[0];
        _scrollItems[0] = _scrollItems[1];
        _scrollItems[1] = _scrollItems[2];
        _scrollItems[2] = tmpItem;

        _scrollItems[2].Panel.transform.localPosition = new Vector3(_scrollItems[1].Panel.transform.localPosition.x + scrollRectRange.x, scrollPos.y, 0);
        _scrollItems[2].Index = (_currentPage + 1)%pageNum;

        if (!isLoop)
        {
            if (_currentPage == pageNum - 1)
            {
                _scrollItems[2].Panel.transform.localPosition = new Vector3(_scrollItems[2].Panel.transform.localPosition.x, StageHeight, 0);
            }
        }

        // Moving forward grows Content when the offset is positive and shrinks it when negative,
        // keeping the width at 3w + 2w * |_offsetCount|.
        if (_offsetCount < 0)
        {
            SubtractScrollRange();
        }
        else if (_offsetCount == 0)
        {
            SetScrollRange(0);
        }
        else
        {
            AddScrollRange();
        }

        UpdateBtnStatus();

        //dispatch current page status!
        this.DispatchEvent(new ScrollViewPageEvent(ScrollViewPageState.GoNextPage, _currentPage, _scrollItems));

        isStop = false;
    }

    #region 手動操作下一頁/上一頁

    /// <summary>
    /// 右邊箭頭 - 往右滑
    /// </summary>
    public void OnRight()
    {
        ToNextPage();
    }

    /// <summary>
    /// 左邊箭頭 - 往左滑
    /// </summary>
    public void OnLeft()
    {
        ToLastPage();
    }

    #endregion


    /// <summary>
    /// Both arrows are shown, then the one at an edge is hidden in non-loop mode. The point marker
    /// is also moved to the current page.
    /// </summary>
    public void UpdateBtnStatus()
    {
        //判斷按鈕是否要出現
        if (RightBtn != null)
        {
            RightBtn.SetActive(true);
        }
        if (LeftBtn != null)
        {
            LeftBtn.SetActive(true);
        }

        if (_currentPage == 0 && !isLoop && LeftBtn != null)
        {
            LeftBtn.SetActive(false);
        }

        if (_currentPage == pageNum - 1 && !isLoop && RightBtn != null)
        {
            RightBtn.SetActive(false);
        }

        //顯示現在頁數(optional)
        if (scrollPoint != null)
        {
            scrollPoint.GoToPage(_currentPage);
        }
    }

    #region Events

    /// <summary>
    /// 添加回調函式
    /// </summary>
    public void AddCallback(Action<ScrollViewPageEvent> callback)
    {
        // The same delegate added twice is called twice; RemoveCallback removes one of those.
        _callback += callback;
    }

    public void RemoveCallback(Action<ScrollViewPageEvent> callback)
    {
        _callback -= callback;
    }

    /// <summary>
    /// 派送目前Scroll狀態
    /// </summary>
    private void DispatchEvent(ScrollViewPageEvent data)
    {
        // Listeners run synchronously inside the page change, after the panels and counters have
        // been updated.
        if (_callback != null)
        {
            _callback(data);
        }
    }

    #endregion
}
