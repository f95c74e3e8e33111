/*
 * Holds the data behind the diplomacy screen: three FriendData lists (friends, unrequited, search
 * results) rebuilt from server Json, plus a nested FBFriendData cache of Facebook friends.
 * AddFriendData and DeleteFriendData copy a friend's Friendship onto every entry with the same
 * Aid. FBFriendData runs a callback-driven refresh begun by StartAskData. Stale game-side data
 * triggers an RID235 request, and a stale Facebook list triggers a Graph check of how many friends
 * use the app. When that count changes, me/friends pages are crawled at random, trimmed to at most
 * 200 names and posted back with RID236.
 */
using Common.Settings;
using Engine.Facebook;
using Facebook.Unity;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Assets.Common.Scripts.Datas.UIData
{
    public class DiplomacyUIData : BaseUIData
    {
        #region Field
        private DiplomacyPageType _currentPage;
        /// <summary>
        /// Sort setting, reset to SelectSort.F_LAST_TIME with a false flag whenever the friend or
        /// unrequited list is reloaded from Json; reloading search results leaves it as it was.
        /// </summary>
        public SortData _sortFriendData;
        /// <summary>
        /// These lists are cleared and refilled in place, so references handed out by the getters
        /// stay current across reloads; only SetSearchData(List) swaps the search list for another
        /// object.
        /// </summary>
        private List<FriendData> _friendDataList = new List<FriendData>();
        private List<FriendData> _unrequitedDataList = new List<FriendData>();
        private List<FriendData> _searchDataList = new List<FriendData>();
        /// <summary>
        /// Created once per instance, so the Facebook cache and its timers outlive reloads of the
        /// three lists.
        /// </summary>
        private FBFriendData _fbFriend = new FBFriendData();
        #endregion Field

        #region Method
        public DiplomacyUIData()
        {

        }

        public int SelfPuzzleAmount { get; set; }

        public bool UpdateFlag { get; set; }

        #region 目前頁面
        public DiplomacyPageType CurrentPage
        {
            get { return _currentPage; }
        }

        public void SetCurrPage(DiplomacyPageType page)
        {
            _currentPage = page;
        }
        #endregion 目前頁面

        /// <summary>
        /// Returns the live list, not a copy; callers that add or remove entries change this
        /// object's state directly.
        /// </summary>
        public List<FriendData> FriendDataList
        {
            get { return _friendDataList; }
        }

        public List<FriendData> UnrequitedDataList
        {
            get { return _unrequitedDataList; }
        }

        public List<FriendData> SearchDataList
        {
            get { return _searchDataList; }
        }

        public FBFriendData FBFriend
        {
            get { return _fbFriend; }
        }

        /// <summary>
        /// Rebuilds the friend list from every value of the Json object, one FriendData per entry,
        /// ignoring the keys; an empty Json leaves the list empty.
        /// </summary>
        public void SetData(Json friendLists)
        {
            _sortFriendData = new SortData(SelectSort.F_LAST_TIME, false);
            _friendDataList.Clear();

            foreach (var data in friendLists)
            {
                FriendData data2 = new FriendData(data.Value);
                _friendDataList.Add(data2);
            }
        }

        /// <summary>
        /// Same rebuild as SetData, but it fills the unrequited list and likewise resets the sort
        /// setting.
        /// </summary>
        public void SetUnrequitedData(Json friendLists)
        {
            _sortFriendData = new SortData(SelectSort.F_LAST_TIME, false);
            _unrequitedDataList.Clear();

            foreach (var data in friendLists)
            {
                FriendData data2 = new FriendData(data.Value);
                _unrequitedDataList.Add(data2);
            }
        }

        /// <summary>
        /// Rebuilds the search results from Json without touching _sortFriendData.
        /// </summary>
        public void SetSearchData(Json friendLists)
        {
            _searchDataList.Clear();

            foreach (var data in friendLists)
            {
                FriendData data2 = new FriendData(data.Value);
                _searchDataList.Add(data2);
            }
        }

        /// <summary>
        /// Keeps the caller's list object itself, so later changes on either side are shared and
        /// any SearchDataList reference taken earlier now points at the old list.
        /// </summary>
        public void SetSearchData(List<FriendData> friendsAidList)
        {
            _searchDataList = friendsAidList;
        }

        /// <summary>
        /// Merges by Aid: if an entry with the same Aid exists, only its Friendship is overwritten
        /// and the passed object is not stored; otherwise the object is appended. Example: adding
        /// Aid 7 twice leaves one entry carrying the second call's Friendship.
        /// </summary>
        public void AddFriendData(FriendData friend)
        {
            bool isSame = false;
            foreach (var oldFriend in FriendDataList)
            {
                if (oldFriend.Aid == friend.Aid)
                {
                    oldFriend.Friendship = friend.Friendship;
                    isSame = true;
                    break;
                }
            }
            if (!isSame) FriendDataList.Add(friend);

            // The Facebook list is only synced, never extended: an Aid not already in it is
            // skipped here.
            foreach (var oldFriend in FBFriend.FBFriendDataList)
            {
                if (oldFriend.Aid == friend.Aid)
                {
                    oldFriend.Friendship = friend.Friendship;
                    break;
                }
            }
        }

        /// <summary>
        /// Removes no entries; it copies the given Friendship onto the first entry with a matching
        /// Aid in each of the three lists, so the caller's Friendship value is what records the
        /// change.
        /// </summary>
        public void DeleteFriendData(FriendData friend)
        {
            foreach (var data in FriendDataList)
            {
                if (data.Aid == friend.Aid)
                {
                    data.Friendship = friend.Friendship;
                    break;
                }
            }

            foreach (var data in UnrequitedDataList)
            {
                if (data.Aid == friend.Aid)
                {
                    data.Friendship = friend.Friendship;
                    break;
                }
            }

            foreach (var data in FBFriend.FBFriendDataList)
            {
                if (data.Aid == friend.Aid)
                {
                    data.Friendship = friend.Friendship;
                    break;
                }
            }
        }
        #endregion Method

        #region FBFriend
        /// <summary>
        /// Facebook friend cache with two freshness countdowns, one for the game server's data and
        /// one for the Facebook-side list. A refresh is a chain of asynchronous steps that share
        /// CompleteCallback, AppFriendCount, the page bookkeeping and FBFriendNameMap. Gift
        /// counters combine HaveReceiveFBGiftAmount, the friend count and a cap from fixed
        /// settings.
        /// </summary>
        public class FBFriendData
        {
            #region Constants
            /// <summary>
            /// Length of the countdown started when the Facebook list is read as expired; while it
            /// runs, IsFBFriendListExpired reports false.
            /// </summary>
            private const int CHECK_FB_FRIEND_TIME = 300;   //秒數
            /// <summary>
            /// Used twice: a game-server list already holding this many friends skips the Facebook
            /// query, and a crawled name map larger than this is cut down to this many randomly
            /// chosen entries.
            /// </summary>
            public const int FRIEND_LIST_LIMIT = 200;
            /// <summary>
            /// Page size for me/friends queries and also the offset stride: page n starts at n *
            /// 500.
            /// </summary>
            private const int FBOnePageAreaLimit = 500;
            #endregion Constants

            #region Field
            private List<FriendData> _fBDataList;
            /// <summary>
            /// Filled from the "map" object of server replies: string keys mapped to string values.
            /// </summary>
            private Dictionary<string, string> _aidMapToFBPerson;
            /// <summary>
            /// Facebook id to name; the constructor makes its keys case-insensitive, but
            /// SetFBFriendList swaps in the caller's dictionary and its comparer.
            /// </summary>
            private Dictionary<string, string> _fBFriendNameMap;
            /// <summary>
            /// Page indexes already requested in the current crawl, so no page is fetched twice.
            /// </summary>
            private List<int> _fbOffsetPage = new List<int>();
            /// <summary>
            /// Working copy of ids while picking a random subset; entries are removed as they are
            /// chosen.
            /// </summary>
            private List<string> _fbFriendIds = new List<string>();

            /// <summary>
            /// Last friends-using-app count reported by Facebook; it starts at 0, so a first reply
            /// of 0 counts as unchanged and skips the crawl.
            /// </summary>
            public int AppFriendCount;
            /// <summary>
            /// Remaining seconds, mirrored once per second by a countdown; 0 means expired, so a
            /// new instance first asks the game server.
            /// </summary>
            private int _friendDataAlive;
            /// <summary>
            /// Remaining seconds for the Facebook list; 0 means the next StartAskData may query
            /// Facebook.
            /// </summary>
            private int _fBFriendListAlive;
            /// <summary>
            /// Number of 500-entry pages computed for the current crawl.
            /// </summary>
            private int _fbPageCount;
            #endregion Field

            #region Method
            public FBFriendData()
            {
                _fBDataList = new List<FriendData>();
                _aidMapToFBPerson = new Dictionary<string, string>();
                _fBFriendNameMap = new Dictionary<string, string>(System.StringComparer.OrdinalIgnoreCase);
            }
            public List<FriendData> FBFriendDataList
            {
                get
                {
                    return _fBDataList;
                }
            }

            public Dictionary<string, string> AidMapToFBPerson
            {
                get
                {
                    return _aidMapToFBPerson;
                }
            }

            public Dictionary<string, string> FBFriendNameMap
            {
                get
                {
                    return _fBFriendNameMap;
                }
            }

            public bool IsFriendDataExpired
            {
                get
                {
                    //資料過期
                    if (_friendDataAlive <= 0)
                    {
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }
            }

            /// <summary>
            /// Reading this property has a side effect: when it reports expired, it also starts a
            /// new 300-second countdown that feeds _fBFriendListAlive.
            /// </summary>
            public bool IsFBFriendListExpired
            {
                get
                {
                    //資料過期
                    if (_fBFriendListAlive <= 0)
                    {
                        TimerEx.Countdown(CHECK_FB_FRIEND_TIME)
                                    .On1Second(x => _fBFriendListAlive = (int)x)
                                    .OnCompleted(
                                        x =>
                                        {
                                            _fBFriendListAlive = 0;
                                            TimerEx.RemoveTimer(this);
                                        })
                                    .Start();
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }
            }

            /// <summary>
            /// Starts a countdown of sec seconds whose per-second ticks overwrite _friendDataAlive,
            /// ending at 0; called with the server's "alive" value after each full reload.
            /// </summary>
            public void SetFriendDataAlive(int sec)
            {
                TimerEx.Countdown(sec)
                    .On1Second(x => _friendDataAlive = (int)x)
                    .OnCompleted(
                    x =>
                    {
                        _friendDataAlive = 0;
                        TimerEx.RemoveTimer(this);
                    })
                    .Start();
            }

            /// <summary>
            /// Empties the current map and then replaces it with data, so anyone still holding the
            /// old FBFriendNameMap reference now sees an empty dictionary.
            /// </summary>
            public void SetFBFriendList(Dictionary<string, string> data)
            {
                if (_fBFriendNameMap != null)
                {
                    _fBFriendNameMap.Clear();
                }
                _fBFriendNameMap = data;
            }

            /// <summary>
            /// Full reload from a server reply that is expected to contain "map", "data", "got" and
            /// "alive"; both collections are cleared first, unlike UpdateFBFriendGameData, which
            /// merges.
            /// </summary>
            public void SetFBFriendGameData(Json data)
            {
                _aidMapToFBPerson.Clear();
                _fBDataList.Clear();
                //id的相關資料
                var fbMapData = data["map"];
                //好友的相關資料
                foreach (var map in fbMapData)
                {
                    // Add-or-overwrite, so a repeated key keeps the value seen last.
                    if (!_aidMapToFBPerson.ContainsKey(map.Key))
                        _aidMapToFBPerson.Add(map.Key, (string)map.Value);
                    else
                        _aidMapToFBPerson[map.Key] = (string)map.Value;
                }

                var jsonData = data["data"];
                foreach (var d in jsonData)
                {
                    FriendData fBFriendData = new FriendData(d.Value);
                    _fBDataList.Add(fBFriendData);
                }

                // The server's count of Facebook gifts already received replaces the local count,
                // dropping any AddReceiverFbGift increments.
                HaveReceiveFBGiftAmount = data["got"].IntValue;
                // Restarts game-side freshness with the server-given number of seconds.
                SetFriendDataAlive((int)data["alive"]);
            }

            public void AddReceiverFbGift(int add)
            {
                // Local-only adjustment, later overwritten by the next SetFBFriendGameData.
                HaveReceiveFBGiftAmount += add;
            }

            /// <summary>
            /// 已經領過的FB好友禮物總數
            /// </summary>
            public int HaveReceiveFBGiftAmount { get; private set; }

            /// <summary>
            /// 遊戲中FB好友上限
            /// </summary>
            public int FBFriendTotal { get { return FBFriendDataList.Count; } }

            /// <summary>
            /// FB好友是否都有領完
            /// </summary>
            public bool WholeReceiverDone { get { return HaveReceiveFBGiftAmount >= FBGiftMax; } }

            /// <summary>
            /// 是否可以領取FB好友禮物
            /// </summary>
            public bool CanReceiveFBGift
            {
                // Three gates in order: Facebook login, the gift cap and the friend count.
                // Example: cap 10, 4 friends, 4 received gives false at the third check; with 3
                // received it gives true.
                get
                {
                    // Read from global login data on every access, so switching platforms takes
                    // effect right away.
                    LoginPlatform loginType = global::Common.Data.PBDatas.LoginData.LoginPlatform;

                    //沒有FB登入
                    if (loginType != LoginPlatform.Facebook)
                    {
                        return false;
                    }
                    //領取量已達上限不可領取
                    if (HaveReceiveFBGiftAmount >= FBGiftMax)
                    {
                        return false;
                    }
                    //FB好友領取量已達好友數不可領取
                    if (HaveReceiveFBGiftAmount >= FBFriendTotal)
                    {
                        return false;
                    }
                    return true;
                }
            }

            /// <summary>
            /// FB禮物上限收取量
            /// </summary>
            public int FBGiftMax { get { return (int)PBSettingsV3.Fixed[127].Value; } }

            /// <summary>
            /// FB 好友 累計但未領量
            /// </summary>
            public int NewFriendNotReceiveYet
            {
                get
                {
                    if (!CanReceiveFBGift) return 0;
                    // Claimable = min(friend count, cap) minus received. Example: 12 friends, cap
                    // 10, 7 received gives 3. When CanReceiveFBGift is true, received is below
                    // both limits, so the result is positive.
                    var maxHave = FBFriendTotal < FBGiftMax ? FBFriendTotal : FBGiftMax;
                    return maxHave - HaveReceiveFBGiftAmount;
                }
            }

            /// <summary>
            /// 原本的資料存更新
            /// </summary>
            /// <param name="data"></param>
            public void UpdateFBFriendGameData(Json data)
            {
                //id的相關資料
                var fbMapData = data["map"];
                //好友的相關資料
                foreach (var map in fbMapData)
                {
                    if (!_aidMapToFBPerson.ContainsKey(map.Key))
                        _aidMapToFBPerson.Add(map.Key, (string)map.Value);
                    else
                        _aidMapToFBPerson[map.Key] = (string)map.Value;
                }
                // Merge rather than reload: nothing is removed, and "got" and "alive" are not
                // read.
                var jsonData = data["data"];
                foreach (var d in jsonData)
                {
                    FriendData fBFriendData = new FriendData(d.Value);
                    FriendData temp = fBFriendData;
                    // Matching is by Aid; if several old entries share it, only the first is
                    // replaced, and it keeps its position in the list.
                    var target = _fBDataList.Where(x => x.Aid == temp.Aid).ToArray();
                    if (target.Length != 0)
                    {   //舊好友
                        _fBDataList[_fBDataList.IndexOf(target[0])] = temp;
                    }
                    else
                    { //新好友
                        _fBDataList.Add(fBFriendData);
                    }
                }
            }

            public delegate void OnRequestDataComplete();

            /// <summary>
            /// Set by StartAskData and invoked at the end of the refresh chain; RefreshLongToken
            /// passes it back into StartAskData, so the same callback survives a re-login.
            /// </summary>
            public OnRequestDataComplete CompleteCallback;

            /// <summary>
            /// Picks one starting point. Stale game-side data leads to an RID235 request, which may
            /// continue to Facebook. Fresh game data with a stale Facebook list leads straight to
            /// the Facebook check. If both are fresh, the callback runs at once.
            /// IsFBFriendListExpired, with its timer side effect, is only evaluated when game data
            /// is fresh.
            /// </summary>
            public void StartAskData(OnRequestDataComplete callback)
            {
                CompleteCallback = callback;
                if (IsFriendDataExpired)
                {
                    //從遊戲端問到使用app的FB好友ID清單
                    CoroutineV2.StartCoroutine(GetFriendListsData());
                }
                else if (IsFBFriendListExpired)
                {
                    //從FB端問到使用app的FB好友ID清單
                    CheckFBFriendNumber();
                }
                else
                {
                    CompleteCallback();
                }
            }

            /// <summary>
            /// 發出遊戲側的FB好友列表需求
            /// </summary>
            /// <returns></returns>
            private IEnumerator GetFriendListsData()
            {
                DebugEx.Log("SendRID235 : 大使館開始要求FB好友清單資料");
                // Only a correct reply with status 0 continues the chain; it replaces the local
                // game-side data and restarts its countdown.
                RID235Request req = new RID235Request();
                yield return Engine.Net.NetManager.Send(req);
                if (req.IsResultCorrect() && req.Status == 0)
                {
                    //成功直接用返回值更新狀態，
                    SetFBFriendGameData(req.Result);
                    // With FRIEND_LIST_LIMIT or more friends already known, the Facebook count
                    // check and crawl are skipped.
                    if (FBFriendDataList.Count >= FRIEND_LIST_LIMIT)
                    {
                        if (CompleteCallback != null)
                            CompleteCallback();
                    }
                    else
                    {
                        CheckFBFriendNumber();
                    }
                }
            }

            /// <summary>
            /// 發出FB端的FB好友列表需求
            /// </summary>
            private void CheckFBFriendNumber()
            {
                // Without a Facebook login there is nothing to query, so the chain finishes here.
                if (global::Common.Data.PBDatas.LoginData.LoginPlatform == LoginPlatform.Facebook)
                {
                    // An uninitialised SDK goes through OnFBInitComplete and LoginFB; that either
                    // finishes or logs in and restarts StartAskData.
                    if (!FacebookManager.IsInitialized)
                    {
                        FacebookManager.Init(OnFBInitComplete);
                    }
                    else
                    {
                        AskFriendData();
                    }
                }
                else if (CompleteCallback != null)
                {
                    CompleteCallback();
                }
            }
            /// <summary>
            /// FB初始化完成則嘗試登入
            /// </summary>
            private void OnFBInitComplete()
            {
                LoginFB();
            }

            /// <summary>
            /// 向FB詢問使用app的好友數
            /// </summary>
            private void AskFriendData()
            {
                // Graph request on the app node for its context field; the reply is read for
                // friends_using_app.summary.total_count.
                string appFriendUsersNumberID = FacebookManager.AppID + "?fields=context";
                // The loading mask shown here is hidden by whichever later step ends the chain.
                MainControl.Instance.ShowLoadingMask();
                FacebookManager.API(appFriendUsersNumberID, HttpMethod.GET, CompareFBFreindNumber);
            }

            /// <summary>
            /// 得到使用app的好友數,這邊檢查是否有跟上一次不一樣,有則重抓
            /// </summary>
            /// <param name="result"></param>
            private void CompareFBFreindNumber(IGraphResult result)
            {
                DebugEx.Log("CheckFBFriendNumber result = " + result.ToString());
                // Any error string or an "error" key in the reply sends the flow to LoginFB
                // instead of reading a count.
                if (result.Error != null && result.Error != string.Empty || result.ResultDictionary.ContainsKey("error"))
                {
                    LoginFB();
                    return;
                }

                var tempJson = Json.Parse(result.ResultDictionary["context"]);
                if (!tempJson.ContainsKey("friends_using_app"))
                {
                    LoginFB();
                    return;
                }
                var tempJson2 = tempJson["friends_using_app"]["summary"];
                int num = (int)tempJson2["total_count"];
                // Only a changed count triggers the crawl. Example: stored 0, reply 35 stores 35
                // and crawls; a later reply of 35 just completes.
                if (num != AppFriendCount)
                {
                    AppFriendCount = num;
                    AskFriendList(num);
                }
                else
                {
                    if (CompleteCallback != null)
                        CompleteCallback();
                    MainControl.Instance.HideLoadingMask();
                }
            }

            /// <summary>
            /// 使用FB api進入FB server询问FB好友清单
            /// </summary>
            /// <param name="totalFriend"></param>
            private void AskFriendList(int totalFriend)
            {
                // Page count is total / 500 rounded up, with at least 1 page: 0 gives 1, 500 gives
                // 1, 501 gives 2, 1000 gives 2.
                int nextPageIndex = 0;
                if (totalFriend != 0 && totalFriend % FBOnePageAreaLimit == 0)
                    _fbPageCount = totalFriend / FBOnePageAreaLimit;
                else
                    _fbPageCount = totalFriend / FBOnePageAreaLimit + 1;

                // Resets crawl state; the first page index is chosen at random with
                // RandomEx.GetInt(0, page count) and recorded as visited.
                _fbOffsetPage.Clear();
                nextPageIndex = RandomEx.GetInt(0, _fbPageCount);
                _fbOffsetPage.Add(nextPageIndex);

                // The name map is emptied before crawling, so it ends up holding only this crawl's
                // results.
                FBFriendNameMap.Clear();
                string query = "me/friends?limit=" + FBOnePageAreaLimit + "&offset=" + nextPageIndex * FBOnePageAreaLimit;
                FacebookManager.API(query, HttpMethod.GET, RecieveFBFriendList);
            }

            /// <summary>
            /// 爬回所有的FB好友清单,資料處理
            /// </summary>
            /// <param name="result"></param>
            private void RecieveFBFriendList(IGraphResult result)
            {
                DebugEx.Log("RecieveFBFriendList result: " + result.ToString());
                // On an error, names gathered from earlier pages are still sent to the server;
                // with none gathered, the chain just finishes.
                if (result.Error != null)
                {
                    DebugEx.Log(result.Error);

                    if (FBFriendNameMap.Count > 0)
                    {
                        CoroutineV2.Serial(
                            SendFBIDToServer(),
                            CoroutineV2.Action(MainControl.Instance.HideLoadingMask)
                        ).Start();
                    }
                    else
                    {
                        MainControl.Instance.HideLoadingMask();
                        if (CompleteCallback != null)
                            CompleteCallback();
                    }

                    return;
                }

                Json answered = Json.Parse(result.ResultDictionary["data"]);
                foreach (var index in answered)
                {
                    // Dictionary.Add throws if the id is already in the map.
                    FBFriendNameMap.Add((string)index.Value["id"], (string)index.Value["name"]);
                }

                // Keeps crawling while fewer than 500 names are held, more than one page exists
                // and some page is unvisited. Example: 1200 friends make 3 pages; if the first
                // random page yields 200 names, another unvisited page is fetched, and 700 names
                // then stop the crawl.
                if (FBFriendNameMap.Count < FBOnePageAreaLimit && _fbPageCount > 1 && _fbOffsetPage.Count < _fbPageCount)
                {
                    // Builds the list of unvisited pages by removing each recorded index from
                    // 0..page count-1.
                    List<int> remainder = new List<int>();
                    for (int i = 0; i < _fbPageCount; i++)
                    {
                        remainder.Add(i);
                    }
                    //排除已經搜尋過的頁數
                    foreach (var unnedPage in _fbOffsetPage)
                    {
                        if (remainder.Contains(unnedPage))
                            remainder.Remove(unnedPage);
                    }
                    int nextPageIndex = RandomEx.GetInt(0, remainder.Count);
                    int nextPageValue = remainder[nextPageIndex];
                    _fbOffsetPage.Add(nextPageValue);
                    string query = "me/friends?limit=" + FBOnePageAreaLimit + "&offset=" + nextPageValue * FBOnePageAreaLimit;
                    FacebookManager.API(query, HttpMethod.GET, RecieveFBFriendList);
                }
                else
                {
                    int allNumber = FBFriendNameMap.Count;
                    // Over 200 names: draws 200 distinct ids at random into a new map.
                    if (allNumber > FRIEND_LIST_LIMIT)
                    {
                        Dictionary<string, string> newFbFriendNameMap = new Dictionary<string, string>();
                        int nextIndex = 0;
                        string nextobj = string.Empty;
                        _fbFriendIds = new List<string>(FBFriendNameMap.Keys);
                        for (int i = 0; i < FRIEND_LIST_LIMIT; i++)
                        {
                            if (allNumber <= 0) break;
                            nextIndex = RandomEx.GetInt(0, _fbFriendIds.Count);
                            nextobj = _fbFriendIds[nextIndex];
                            newFbFriendNameMap.Add(nextobj, FBFriendNameMap[nextobj]);
                            // Removing the chosen id from both the id list and the old map keeps
                            // it from being drawn twice.
                            _fbFriendIds.Remove(nextobj);
                            FBFriendNameMap.Remove(nextobj);
                        }
                        // The trimmed map replaces the old one; lookups then use that dictionary's
                        // default comparer.
                        SetFBFriendList(newFbFriendNameMap);
                    }
                    MainControl.Instance.HideLoadingMask();
                    CoroutineV2.StartCoroutine(SendFBIDToServer());
                }
            }

            /// <summary>
            /// 封包送出FB好友清单到遊戲server
            /// </summary>
            private IEnumerator SendFBIDToServer()
            {
                int FBFriendCount = FBFriendNameMap.Count;
                // With no ids the coroutine ends here, before reaching the callback line.
                if (FBFriendCount <= 0) yield break;
                string[] ids = new string[FBFriendCount];
                FBFriendNameMap.Keys.CopyTo(ids, 0);
                RID236Request req = new RID236Request(ids);
                yield return Engine.Net.NetManager.Send(req);
                // A good status-0 reply is merged in; the callback below runs whether or not the
                // request succeeded.
                if (req.IsResultCorrect())
                {
                    if (req.Status == 0)
                    {
                        UpdateFBFriendGameData(req.Result);
                    }
                }
                if (CompleteCallback != null)
                    CompleteCallback();
            }

            /// <summary>
            /// 讓使用者登入FB
            /// </summary>
            /// <param name="param"></param>
            private void LoginFB(object[] param = null)
            {
                // Already logged in means a relogin cannot help, so the chain finishes; otherwise
                // ExLogin reports to OnLoginFBResult.
                if (FacebookManager.IsLogined)
                {
                    MainControl.Instance.HideLoadingMask();
                    if (CompleteCallback != null)
                        CompleteCallback();
                }
                else
                {
                    FacebookManager.ExLogin(OnLoginFBResult);
                }
            }

            private void OnLoginFBResult(bool success)
            {
                MainControl.Instance.HideLoadingMask();
                // Success refreshes the long-lived token and reruns StartAskData. Failure shows an
                // OK dialog built from string table entries and ends the chain.
                if (success)
                {
                    CoroutineV2.StartCoroutine(RefreshLongToken());
                }
                else
                {
                    CommonMessage.createOkUI(PBSettingsV3.String[16019].Msg, null, PBSettingsV3.String[16001].Msg);
                    if (CompleteCallback != null)
                        CompleteCallback();
                }
            }

            private IEnumerator RefreshLongToken()
            {
                yield return CoroutineV2.StartCoroutine(FacebookManager.RequestLongLivedToken());
                // Rerunning StartAskData re-evaluates both expiry checks, so only the parts still
                // stale are fetched again.
                StartAskData(CompleteCallback);
            }

            public delegate void OnRequestFBNameComplete(string fbid);
            /// <summary>
            /// Single slot: a second GetUserName call before the first reply overwrites the first
            /// caller's callback.
            /// </summary>
            public OnRequestFBNameComplete GotNameCallBack;

            /// <summary>
            /// 取得單一FB好友資料
            /// </summary>
            /// <param name="fbid"></param>
            /// <param name="callback"></param>
            public void GetUserName(string fbid, OnRequestFBNameComplete callback)
            {
                string fbFriendQuery = fbid + "?field=name";
                GotNameCallBack = callback;
                FacebookManager.API(fbFriendQuery, HttpMethod.GET, GetUserNameComplete);
            }

            private void GetUserNameComplete(IResult result)
            {
                // Acts only when the reply has both name and id; Add throws if that id is already
                // in FBFriendNameMap, and the callback receives the id.
                if (result.ResultDictionary != null && result.ResultDictionary.ContainsKey("name") &&
                                                       result.ResultDictionary.ContainsKey("id"))
                {
                    if (FBFriendNameMap != null)
                    {
                        FBFriendNameMap.Add((string)result.ResultDictionary["id"], (string)result.ResultDictionary["name"]);
                    }
                    if (GotNameCallBack != null)
                        GotNameCallBack((string)result.ResultDictionary["id"]);
                }
            }

            #endregion Method

            #region FBFriendPersonData
            /// <summary>
            /// Plain holder pairing a Facebook id with a nickname, which starts empty.
            /// </summary>
            public class FBFriendPersonData
            {
                public string Nickname = string.Empty;   //FBFriend玩家暱稱
                public string FBId = string.Empty;

                public FBFriendPersonData(string id)
                {
                    FBId = id;
                    Nickname = string.Empty;
                }
            }
            #endregion FBFriendPersonData
        }
        #endregion FBFriend
    }
}
