/*
 * Keeps the signed-in player's profile and resource counts in memory: currencies, pools that
 * refill over time (stamina, cross key, rob point, internal, office points), per-id item tallies
 * held in Json maps, a token dictionary and per-category record lists. SetData loads the server
 * profile, reads each pool's refill interval from the fixed settings and registers a one-tick
 * timer that counts each pool's duration down. When a duration setter reaches zero it adds to its
 * pool, and the pool setter then either restarts the duration or zeroes it at the cap, so each
 * pair of setters drives the other. Most setters raise UserEvent callbacks with a total or a
 * difference so listeners can refresh. ResetTimeData, hooked to app restore, asks the server for
 * the refilling resources again and passes the differences on. Clear removes the timer, the
 * restore handler and the callbacks, then resets the fields, so it belongs between two SetData
 * loads.
 */
using UnityEngine;
using System.Collections;
using Common.MaterialItem;
using Common.Resource;
using UpdateUserData.Event;
using System.Collections.Generic;
using Common.Players;
using Assets.Alliance.Scripts;
using Assets.Alliance.Scripts.Enums;
using Engine.Net;

namespace Common.Data
{
    /// <summary>
    /// Record lookups and writes go through PBDatas.UserData rather than this, so they act on that
    /// shared instance whichever UserData they are called on.
    /// </summary>
    public class UserData : IGameDatas
    {
        /// <summary>
        /// Maps each RecordType except NONE to the ids recorded for it; the constructor fills every
        /// such key, so indexing by those types finds a list.
        /// </summary>
        Dictionary<RecordType, List<int>> _records;

        public UserData()
        {
            UserEvent = new UpdateUserDataEvent();

            _records = new Dictionary<RecordType, List<int>>();
            
            // Skips enum value 0 (NONE), leaving five keys, STORY through GUIDE_OPERATE_UI.
            foreach (var t in System.Enum.GetValues(typeof(RecordType)))
            {
                if((int)t == 0)
                    continue;
                _records.Add((RecordType)t, new List<int>());
            }
        }

        //Reload or Emit Event
        public UpdateUserDataEvent UserEvent { get; private set; }
        /// <summary>
        /// Raw "node" value from the profile Json, set only by SetData.
        /// </summary>
        public Json Token { get; private set; }
        public bool IsFirstChangeName { get; set; }
        public string URLParam { get; private set; }

        #region 廣告相關

        public int AdsCount { get; private set; }
        ITimer AdsTimer;
        ITimer AdsRefreshTimer;

        public bool AdsOpen { get; set; }

        public Vector3 AdsPosition { get; set; }

        /// <summary>
        /// Expects an array of [remaining ad count, cooldown, refresh time]; for example [3, 30,
        /// 600] gives AdsCount 3, AdsOpen false, a 30 cooldown and a 600 refresh countdown.
        /// ADS_COOLCOUNT_OVER is dispatched even while the cooldown still runs, so listeners need
        /// to read AdsOpen.
        /// </summary>
        public void SetAdsInfo(Json data)
        {
            AdsCount = data[0].IntValue;
            float nCoolDownTime = data[1].FloatValue;
            float nRefreshTime = data[2].FloatValue;

            // Ads are open only when the cooldown is zero or below.
            AdsOpen = (nCoolDownTime > 0) ? false : true;
            SetAdsTimer(nCoolDownTime);
            SetRefreshTimer(nRefreshTime);

            UserEvent.DispatchCallback(UpdateUserDataType.ADS_COOLCOUNT_OVER);
        }

        /// <summary>
        /// Drops any running cooldown timer first, so at most one exists; a value of exactly zero
        /// leaves no timer.
        /// </summary>
        public void SetAdsTimer(float num)
        {
            resetAdsStatus();

            if (num == 0)
                return;

            // The timer is built in startCount at the end of the frame, so AdsTimer stays null
            // until then.
            CoroutineV2.Single(startCount(num)).Start();
        }

        /// <summary>
        /// Same pattern as SetAdsTimer, for the timer that triggers a fresh ad-count request.
        /// </summary>
        public void SetRefreshTimer(float num)
        {
            resetAdsRefreshStatus();

            if (num == 0)
                return;

            CoroutineV2.Single(startRefreshCount(num)).Start();
        }

        void resetAdsRefreshStatus()
        {
            if (AdsRefreshTimer != null)
            {
                AdsRefreshTimer.RemoveEvent(AdsRefreshCountComplete);
                AdsRefreshTimer.Remove();
                AdsRefreshTimer = null;
            }
        }

        /// <summary>
        /// When the refresh countdown ends the timer is discarded and a new ad-count request is
        /// started through MainControl.
        /// </summary>
        void AdsRefreshCountComplete(float time)
        {
            resetAdsRefreshStatus();

            CoroutineV2.Single(MainControl.GetUserAdsCount()).Start();
        }

        IEnumerator startRefreshCount(float num)
        {
            yield return new WaitForEndOfFrame();
            // Keeps the timer handle so resetAdsRefreshStatus can unhook and remove it later.
            AdsRefreshTimer = TimerEx.Countdown(num).OnCompleted(AdsRefreshCountComplete).Start();
        }
        
        IEnumerator startCount(float num)
        {
            yield return new WaitForEndOfFrame();
            AdsTimer = TimerEx.Countdown(num).OnCompleted(AdsCoolDownCountComplete).Start();
        }

        /// <summary>
        /// Cooldown finished: drop the timer, open ads, and tell listeners.
        /// </summary>
        void AdsCoolDownCountComplete(float time)
        {
            resetAdsStatus();

            AdsOpen = true;

            UserEvent.DispatchCallback(UpdateUserDataType.ADS_COOLCOUNT_OVER);
        }

        /// <summary>
        /// Unhooks the completion handler before removing the timer, then nulls the field; it does
        /// nothing when no timer is held.
        /// </summary>
        void resetAdsStatus()
        {
            if (AdsTimer != null)
            {
                AdsTimer.RemoveEvent(AdsCoolDownCountComplete);
                AdsTimer.Remove();
                AdsTimer = null;
            }
        }

        #endregion

        public string Id { get; private set; }
        public string NickName { get; set; }

        /// <summary>
        /// Alliance values are not stored here; each access reads AllianceConfig.ThisUIData.
        /// </summary>
        public int AllianceId
        {
            get { return AllianceConfig.ThisUIData.UserDta.AllianceId; }
        }

        public PositionType AlliancePosition
        {
            get { return AllianceConfig.ThisUIData.UserDta.Position; }
        }

        public int AllianceBadgeId
        {
            get { return AllianceConfig.ThisUIData.UserDta.AllianceData.Info.Badge; }
        }

        int _gold;
        /// <summary>
        /// The setter dispatches GOLD with the new total and the difference, e.g. 100 to 150 sends
        /// (150, 50). AddGold and SubtractGold both go through it.
        /// </summary>
        public int Gold
        {
            get { return _gold; }
            set
            {
                var buy = value - _gold;
                _gold = value;
                UserEvent.DispatchCallback(UpdateUserDataType.GOLD, _gold, buy);
            }
        }

        int _money;
        /// <summary>
        /// Same as Gold: dispatches MONEY with the total and the difference.
        /// </summary>
        public int Money
        {
            get { return _money; }
            set
            {
                var buy = value - _money;
                _money = value;
                UserEvent.DispatchCallback(UpdateUserDataType.MONEY, _money, buy);
            }
        }

        int _wishstone;
        /// <summary>
        /// Unlike Gold and Money, WishStone, FriendStone and EventKey setters store the value
        /// without raising any UserEvent callback.
        /// </summary>
        public int WishStone
        {
            get { return _wishstone; }
            set
            {
                var buy = value - _wishstone;
                _wishstone = value;
            }
        }

        int _friendstone;
        public int FriendStone
        {
            get { return _friendstone; }
            set
            {
                var buy = value - _friendstone;
                _friendstone = value;
            }
        }

        int _eventKey;
        public int EventKey
        {
            get { return _eventKey; }
            set
            {
                var buy = value - _eventKey;
                _eventKey = value;
            }
        }

        /// <summary>
        /// Refill interval for one stamina point, read from the settings in SetData.
        /// </summary>
        int _staminaPerSec;
        int _stamina;
        /// <summary>
        /// Set from the level table whenever Level is assigned.
        /// </summary>
        public int StaminaMax { get; private set; }

        /// <summary>
        /// Clamp(value, 0, value) only floors at zero; there is no upper cap here. At or above
        /// StaminaMax the duration is zeroed; below it a stopped duration restarts at the full
        /// interval. The dispatched count is the requested value minus the old value, taken before
        /// clamping.
        /// </summary>
        public int Stamina
        {
            get { return _stamina; }
            set
            {
                var count = value - _stamina;
                // Assigning StaminaDuration below can re-enter this setter through the duration
                // setter, so the order of store-then-duration matters.
                _stamina = Mathf.Clamp(value, 0, value);
                if (_stamina >= StaminaMax)
                {
                    StaminaDuration = 0;
                }
                else
                {
                    if (StaminaDuration == 0)
                        StaminaDuration = _staminaPerSec;
                }
                UserEvent.DispatchCallback(UpdateUserDataType.STAMINA, count);
            }
        }

        int _staminaDuration;

        /// <summary>
        /// Reaching zero while under the cap adds one stamina, and the Stamina setter then restarts
        /// the interval. Trace with max 10: stamina 9, duration hits 0, stamina becomes 10, the
        /// Stamina setter assigns duration 0 again, and since 10 is not below 10 this setter
        /// dispatches STAMINA_EXTRA_TIME instead. If the interval is 0, each restart adds another
        /// point at once until the cap.
        /// </summary>
        public int StaminaDuration
        {
            get { return _staminaDuration; }
            set
            {
                _staminaDuration = value;
                if (_staminaDuration == 0 && Stamina < StaminaMax)
                {
                    Stamina += 1;
                }
                else
                {
                    UserEvent.DispatchCallback(UpdateUserDataType.STAMINA_EXTRA_TIME);
                }
            }
        }

        /// <summary>
        /// Time until full is the points still missing after the current one, times the interval,
        /// plus what is left of the current countdown. Example: max 10, stamina 7, interval 300,
        /// remaining 120 gives 2 × 300 + 120 = 720.
        /// </summary>
        public int StaminaTotalDuration
        {
            get
            {
                if (Stamina >= StaminaMax)
                    return 0;

                return (StaminaMax - Stamina - 1) * _staminaPerSec + StaminaDuration;
            }
        }
        
        /// <summary>
        /// Read from the fixed settings on every access, not cached.
        /// </summary>
        public int CrossKeyMax
        {
            get { return (int)Settings.PBSettingsV3.Fixed[2405].Value; }
        }

        int _crossKeyPerSec;
        int _crossKey;

        /// <summary>
        /// Same refill pattern as Stamina, with the cap from CrossKeyMax. At or above the cap it
        /// also marks the Fight report for update, and it does so each time the setter runs while
        /// full.
        /// </summary>
        public int CrossKey
        {
            get { return _crossKey; }
            set
            {
                var count = value - _crossKey;
                _crossKey = Mathf.Clamp(value, 0, value);
                //新的設定(體力滿時，發霸王時間戳記)
                if (_crossKey >= CrossKeyMax)
                {
                    CrossKeyDuration = 0;
                    PBDatas.UpdateData.SetMainReportByUpdate(ReportInfoType.Fight, true);
                }
                else
                {
                    if (CrossKeyDuration == 0)
                        CrossKeyDuration = _crossKeyPerSec;
                }
                UserEvent.DispatchCallback(UpdateUserDataType.CROSS_KEY, count);
            }
        }
        int _crossKeyDuration;

        /// <summary>
        /// Mirrors StaminaDuration: zero under the cap adds one cross key, otherwise
        /// CROSS_KEY_EXTRA_TIME is dispatched.
        /// </summary>
        public int CrossKeyDuration
        {
            get { return _crossKeyDuration; }
            set
            {
                _crossKeyDuration = value;
                if (_crossKeyDuration == 0 && CrossKey < CrossKeyMax)
                {
                    CrossKey += 1;
                }
                else
                {
                    UserEvent.DispatchCallback(UpdateUserDataType.CROSS_KEY_EXTRA_TIME);
                }
            }
        }

        /// <summary>
        /// Same formula as StaminaTotalDuration, using the cross key interval and cap.
        /// </summary>
        public int CrossKeyTotalDuration
        {
            get
            {
                if (CrossKey >= CrossKeyMax)
                    return 0;

                return (CrossKeyMax - CrossKey - 1) * _crossKeyPerSec + CrossKeyDuration;
            }
        }
        
        public int RobPointMax
        { get { return (int)Settings.PBSettingsV3.Fixed[2041].Value; } }

        int _robPointPerSec;
        int _robPoint;

        /// <summary>
        /// The floor comes from a fixed setting instead of zero. At the cap the backing field
        /// _robPointDuration is written directly, so the duration setter, with its dispatch and
        /// refill logic, is skipped there; below the cap a stopped duration is restarted through
        /// the property.
        /// </summary>
        public int RobPoint
        {
            get
            {
                return _robPoint;
            }
            set
            {
                var count = value - _robPoint;
                _robPoint = (int)Mathf.Clamp(value, Settings.PBSettingsV3.Fixed[2035].Value, value);
                if (_robPoint >= RobPointMax)
                {
                    _robPointDuration = 0;
                    //體力滿時，發強搶時間戳記
                    PBDatas.UpdateData.SetMainReportByUpdate(ReportInfoType.Fight, true);
                }
                else
                {
                    if (_robPointDuration == 0)
                        RobPointDuration = _robPointPerSec;
                }
                UserEvent.DispatchCallback(UpdateUserDataType.ROB_POINT, count);
            }
        }

        int _robPointDuration;

        /// <summary>
        /// When the countdown reaches zero under the cap, RobPointRecoverPoint is added but capped
        /// at the max. Example: max 20, points 18, recovery 5: 18 + 5 = 23 ≥ 20, so RobPoint
        /// becomes 20.
        /// </summary>
        public int RobPointDuration
        {
            get { return _robPointDuration; }
            set
            {
                _robPointDuration = value;
                if (_robPointDuration == 0 && RobPoint < RobPointMax)
                {
                    if (RobPoint + RobPointRecoverPoint >= RobPointMax)
                        RobPoint = RobPointMax;//體力防呆
                    else
                        RobPoint += RobPointRecoverPoint;//體力回復量
                }
                else
                {
                    UserEvent.DispatchCallback(UpdateUserDataType.ROB_POINT_EXTRA_TIME);
                }
            }
        }

        /// <summary>
        /// Points restored per completed interval, read from the fixed settings on each access.
        /// </summary>
        int RobPointRecoverPoint { get { return (int)Settings.PBSettingsV3.Fixed[2039].Value; } }

        /// <summary>
        /// The missing points after the current batch are divided by the recovery size with integer
        /// division. Example: max 20, points 11, recovery 3, interval 600, remaining 100: (20 − 11
        /// − 1) / 3 = 2, so 2 × 600 + 100 = 1300, which matches 11→14→17→20.
        /// </summary>
        public int RobPointTotalDuration
        {
            get
            {
                if (RobPoint >= RobPointMax)
                    return 0;

                return ((RobPointMax - RobPoint - 1) / RobPointRecoverPoint) * _robPointPerSec + RobPointDuration;
            }
        }

        int _level;
        /// <summary>
        /// Changing the level recomputes StaminaMax, dispatches LEVEL with the difference and
        /// PACKET (MaxCardSlot depends on level). When the office is unlocked it restarts any
        /// stopped internal or office point countdowns, since their caps also come from the level.
        /// </summary>
        public int Level
        {
            get { return _level; }
            set
            {
                var buy = value - _level;
                _level = value;
                // StaminaMax changes here without touching StaminaDuration; the stamina countdown
                // only restarts on the next Stamina assignment.
                StaminaMax = Common.Settings.PBSettingsV3.Level.GetUserStamina(Level);

                UserEvent.DispatchCallback(UpdateUserDataType.LEVEL, buy);
                UserEvent.DispatchCallback(UpdateUserDataType.PACKET);


                if (OfficeBtn.UnLockYet)
                {
                    UpdateOfficeDurationWileLevelUp();
                }
            }
        }


        int _frame;

        /// <summary>
        /// Dispatches FRAME with the difference only, not the new total.
        /// </summary>
        public int Frame
        {
            get { return _frame; }
            set
            {
                var buy = value - _frame;
                _frame = value;
                UserEvent.DispatchCallback(UpdateUserDataType.FRAME, buy);
            }
        }

        /// <summary>
        /// Fields are reset through their backing fields, so no setter logic or events run for
        /// them, apart from Internal.
        /// </summary>
        public void Clear()
        {
            // Removes the repeating tick that SetData registered with this instance as owner.
            TimerEx.RemoveTimer(this);
            ApplicationEx.OnAppRestore -= ResetTimeData;

            // Done before the resets, so any event raised by the Internal assignment below reaches
            // no listener.
            UserEvent.RemoveAllCallbacks();

            AdsCount = 0;
            resetAdsStatus();

            _level = 1;
            _gold = 0;
            _money = 0;
            _stamina = 0;
            _staminaPerSec = 0;
            StaminaMax = 0;
            _staminaDuration = 0;
            _frame = 0;
            _crossKeyPerSec = 0;
            _crossKey = 0;
            _crossKeyDuration = 0;
            _soulItem = new Json();
            _friendstone = 0;
            _officePoint = new Json();
            _bookItem = new Json();
            // Internal goes through its property, so its setter logic runs; the next two lines
            // then overwrite the interval and the duration it may have set.
            Internal = 0;
            _internalPerSec = 0;
            _internalDuration = 0;
            _weaponItem = new Json();
            _lightStoneItem = new Json();
            _enhanceFoodItem = new Json();
            _itemUpItem = new Json();
            _armyChipItem = new Json();
            _heroChipItem = new Json();
            _commonChipItem = new Json();
            _cardSlot = 0;
            _robPointPerSec = 0;
            _robPoint = 0;
            _robPointDuration = 0;
            _mapOfficePointDuration.Clear();
            _officePointPerSec = 0;
            _wishstone = 0;
            _buildingMaterialItem = new Json();
            _token.Clear();
            _eventKey = 0;
            _friendSlot = 0;
        }

        /// <summary>
        /// Runs on app restore. It does nothing when there is no server connection; otherwise it
        /// re-requests resources and building states, so locally counted values are replaced by
        /// server values.
        /// </summary>
        public void ResetTimeData()
        {
            if (NetManager.IsConnectToServer())
            {
                CoroutineV2.StartCoroutine(UpdateUserResources());
                AllBuildStatus.RequestAllBuildsInfos();
            }
        }


        
        /// <summary>
        /// Requests the refilling resources by their lowercase type names, plus "office". For each
        /// result entry it turns the server's absolute count into a difference from the local
        /// value, then passes the whole result on. Example: server stamina 40 with local 35 makes
        /// the entry 5.
        /// </summary>
        System.Collections.IEnumerator UpdateUserResources()
        {
            var req = new RID10Request(
              ResourceItemType.STAMINA.ToString().ToLower(),
              ResourceItemType.CROSS_KEY.ToString().ToLower(),
              ResourceItemType.OFFICE_POINT.ToString().ToLower(),
              "office",
              ResourceItemType.ROB_POINT.ToString().ToLower(),
              ResourceItemType.ATTRIBUTE_FOOD.ToString().ToLower(),
              ResourceItemType.ATTRIBUTE_ITEM_UP.ToString().ToLower(),
              ResourceItemType.BUFF.ToString().ToLower()

                );


            yield return NetManager.Send(req);
            // Stops quietly on a bad result; a nonzero status shows an error message and also
            // stops, leaving local values unchanged.
            if (!req.IsResultCorrect())
                yield break;

            if (req.Status != 0)
            {
                MainControl.ShowNetErrorMsg("收到rid10錯誤回傳資料: status:" + req.Status + "data:" + req.Result.ToString());
                yield break;
            }

            foreach (var pair in req.Result)
            {
                var res = pair.Value;
                
                // Each entry's first element is the resource type as an int; its second element is
                // either a count or a [sub id, count] pair.
                var type = (ResourceItemType)(int)res[0];
                if (type == ResourceItemType.STAMINA)
                {
                    res[1] = (int)res[1] - Stamina;

                }
                else if (type == ResourceItemType.CROSS_KEY)
                {
                    res[1] = (int)res[1] - CrossKey;

                }
                else if (type == ResourceItemType.INTERNAL)
                {
                    res[1] = (int)res[1] - Internal;
                }
                else if (type == ResourceItemType.OFFICE_POINT)
                {
                    // Office point entries carry [office type, count], so only the inner count is
                    // rewritten.
                    var officeType = (OfficePointItemType)(int)res[1][0];
                    res[1][1] = (int)res[1][1] - GetOfficePointNum(officeType);

                }
                else if (type == ResourceItemType.ROB_POINT)
                {
                    //因為後端有機制控管，體力回復已經包在體力數值裡
                    //也就是說，每次連線回來的值就是最正確值
                    res[1] = (int)res[1] - RobPoint;

                }
                else if (type == ResourceItemType.BUFF)
                {
                    // BUFF entries are handed over one at a time here, before the batch call
                    // below.
                    Engine.Resource.ResourceManager.AddResourceItemFromServer(res);

                }

                else if (type == ResourceItemType.ATTRIBUTE_FOOD)
                {
                    // ATTRIBUTE_FOOD and ATTRIBUTE_ITEM_UP also use [id, count] pairs, compared
                    // against the per-id local counts.
                    var amount = GetEnhanceFoodItemNum((int)res[1][0]);
                    res[1][1] = (int)res[1][1] - amount;
                }

                else if (type == ResourceItemType.ATTRIBUTE_ITEM_UP)
                {
                    var amount = GetItemUpNum((int)res[1][0]);
                    res[1][1] = (int)res[1][1] - amount;
                }
            }

            Engine.Resource.ResourceManager.AddResourceItemsFromServer(req.Result);
        }
      

        /// <summary>
        /// Intervals are read before Level is assigned, because the Level setter can restart
        /// internal and office countdowns using _internalPerSec and _officePointPerSec.
        /// </summary>
        public void SetData(Json data)
        {
            _staminaPerSec = (int)Settings.PBSettingsV3.Fixed[1].Value;
            _crossKeyPerSec = (int)Settings.PBSettingsV3.Fixed[2404].Value;
            _internalPerSec = (int)Settings.PBSettingsV3.Fixed[2532].Value;
            _officePointPerSec = (int)Settings.PBSettingsV3.Fixed[2533].Value;

            //新體力的初始條件
            _robPointPerSec = (int)Settings.PBSettingsV3.Fixed[2038].Value;

            Id = data["a_id"].StringValue;
            NickName = data["nickname"].StringValue;
            Level = data["level"].IntValue;
            // A missing or null newbie_state starts the tutorial at START.
            TutorialId = !data["newbie_state"].ExIsNull() ? (TutorialStep)(int)data["newbie_state"] : TutorialStep.START;

            Token = data["node"];

            IsFirstChangeName = data["cn"].ConvertTo<bool>();
            
            URLParam = data["ann"].StringValue;

            // "records" is an array indexed by RecordType value minus one, each element a string
            // of ids; for example STORY (value 1) reads index 0. A null or empty "records" leaves
            // the existing lists untouched.
            var window = "records";
            if (!data[window].ExIsNull() && (string)data[window] != string.Empty)
            {
                var k = 0;
                foreach (var t in System.Enum.GetValues(typeof(RecordType)))
                {
                    if ((int)t == 0)
                        continue;

                    // Cleared first, so a type whose element is null or empty ends up with no ids
                    // instead of keeping old ones.
                    _records[(RecordType)t].Clear();
                    k = (int)t - 1;
                    if (data[window][k].ExIsNull() || (string)data[window][k] == string.Empty)
                        continue;

                    // This replaces the stored list object, so a list obtained earlier from
                    // GetRecord is no longer the one being updated.
                    _records[(RecordType)t] = data[window][k].StringValue.ExAnalyticsStringNum();
                }
            }

            // Repeating callback with interval 1, owned by this instance, that moves each running
            // countdown down by one. Driving a duration to zero through its setter is what
            // triggers the refill.
            TimerEx.OnTimer(this, 1, x =>
            {
                if (StaminaDuration > 0)
                {
                    StaminaDuration -= 1;
                }

                if (CrossKeyDuration > 0)
                {
                    CrossKeyDuration -= 1;
                }

                if (RobPointDuration > 0)
                {
                    RobPointDuration -= 1;
                }

                // Internal and office point countdowns advance only while the office is unlocked.
                if (OfficeBtn.UnLockYet)
                {
                    if (InternalDuration > 0)
                    {
                        InternalDuration -= 1;
                        UserEvent.DispatchCallback(UpdateUserDataType.INTERNAL_EXTRA_TIME);
                    }

                    UpdateOfficePointTime();
                }
            });

            // Added on every SetData call; Clear removes it, so a second load without Clear
            // registers both the handler and the tick again.
            ApplicationEx.OnAppRestore += ResetTimeData;
        }

        /// <summary>
        /// Counts each of the five office types down by one. GetOfficePointDuration returns the
        /// full interval for a type not yet in the map, so such a type starts counting from the
        /// full interval on its first tick.
        /// </summary>
        void UpdateOfficePointTime()
        {
            int nTime = GetOfficePointDuration(OfficePointItemType.ARMY);

            if (nTime > 0)
            {
                SetOfficePointDuration(OfficePointItemType.ARMY, (nTime - 1));
            }


            nTime = GetOfficePointDuration(OfficePointItemType.SKILL);

            if (nTime > 0)
            {
                SetOfficePointDuration(OfficePointItemType.SKILL, (nTime - 1));
            }


            nTime = GetOfficePointDuration(OfficePointItemType.POLICE);

            if (nTime > 0)
            {
                SetOfficePointDuration(OfficePointItemType.POLICE, (nTime - 1));
            }


            nTime = GetOfficePointDuration(OfficePointItemType.BUSINESS);

            if (nTime > 0)
            {
                SetOfficePointDuration(OfficePointItemType.BUSINESS, (nTime - 1));
            }


            nTime = GetOfficePointDuration(OfficePointItemType.FARM);

            if (nTime > 0)
            {
                SetOfficePointDuration(OfficePointItemType.FARM, (nTime - 1));
            }

            //目前的最上層畫面
            if (PBStage.SubUISID == SID.OfficeController)
                UserEvent.DispatchCallback(UpdateUserDataType.OFFICE_POINT_EXTRA_TIME);
        }

        /// <summary>
        /// Called after a level-up: restarts the internal countdown if it is stopped and there is
        /// room under the new cap. For each office type that is not full with a stopped countdown,
        /// SetOfficePointDuration(type, 0) grants one recovery at once and restarts the interval.
        /// </summary>
        void UpdateOfficeDurationWileLevelUp()
        {
            if (Internal < InternalMax)
            {
                if (InternalDuration <= 0)
                    InternalDuration = _internalPerSec;
            }

            // Covers office type values 1 through 5, the same range IsAllOfficePointFull and
            // IsAnyOfficePointFull check.
            for (int i = 1; i <= 5; ++i)
            {
                OfficePointItemType type = (OfficePointItemType)i;
                if (!IsOfficePointFull(type))
                {
                    if (GetOfficePointDuration(type) <= 0)
                        SetOfficePointDuration(type, 0);
                }
            }
        }

        public void AddGold(int buy)
        {
            Gold += buy;
        }

        /// <summary>
        /// A spend larger than the balance is logged and reduced to the balance, so Gold reaches
        /// zero rather than going negative. Example: gold 30, spend 50 gives an error log, Gold 0
        /// and a GOLD event with −30.
        /// </summary>
        public void SubtractGold(int spend)
        {
            if (spend > Gold)
            {
                DebugEx.LogError("要扣的Gold超過了擁有的金額[ ", spend, " ]");
                spend = Gold;
            }
            Gold -= spend;
        }

        public void AddMoney(int buy)
        {
            Money += buy;
        }

        /// <summary>
        /// Same capping as SubtractGold, for Money.
        /// </summary>
        public void SubtractMoney(int spend)
        {
            if (spend > Money)
            {
                DebugEx.LogError("要扣的Money超過了擁有的金額[ ", spend, " ]");
                spend = Money;
            }
            Money -= spend;
        }

        int _cardSlot;
        /// <summary>
        /// Extra card slots on top of the level's slots; the setter dispatches PACKET because
        /// MaxCardSlot changes with it.
        /// </summary>
        public int CardSlot
        {
            get { return _cardSlot; }
            //-> receive from server "MyExtraCardSlot" : None or available
            set
            {
                _cardSlot = value;
                UserEvent.DispatchCallback(UpdateUserDataType.PACKET);
            }
        }

        public int MaxCardSlot
        {
            get { return Settings.PBSettingsV3.Level.GetUserCardSlot(Level) + CardSlot; }
        }

        /// <summary>
        /// Rejects only when the new total would exceed the capacity. With capacity 100 and 95
        /// cards, adding 5 passes and adding 6 shows the full-packet message and returns false.
        /// </summary>
        public bool CheckPacketNum(int add)
        {
            if (PBDatas.PlayerData.GetPlayerNum + add > MaxCardSlot)
            {   //卡冊已滿
                CommonMessage.NotEnoughPacketSpace();
                return false;
            }
            return true;
        }

        #region 認知白板
        /// <summary>
        /// Id-to-count map for this item kind; ids are Json keys and are parsed back with
        /// Convert.ToInt32 when listed.
        /// </summary>
        Json _soulItem = new Json();

        /// <summary>
        /// Returns null, not an empty list, when the Json has no key collection, so callers must
        /// check for null.
        /// </summary>
        public List<int> GetSoulItemIds()
        {
            List<int> ids = new List<int>();
            if (_soulItem.Keys == null)
            {
                return null;
            }
            for (int i = 0; i < _soulItem.Keys.Length; ++i)
            {
                int id = System.Convert.ToInt32(_soulItem.Keys[i]);
                ids.Add(id);
            }

            return ids;
        }

        /// <summary>
        /// An id that was never added counts as 0.
        /// </summary>
        public int GetSoulItemNum(int id)
        {
            if (_soulItem.ContainsKey(id))
            {
                return (int)_soulItem[id];
            }

            return 0;
        }

        /// <summary>
        /// Creates the entry or adds to it; a negative value subtracts, and nothing here keeps the
        /// count at or above zero.
        /// </summary>
        public void AddSoulItem(int id, int value)
        {
            DebugEx.Log("AddSoulItem id = " + id + " [" + value + " ]");
            if (!_soulItem.ContainsKey(id))
            {
                _soulItem[id] = value;
            }
            else
            {
                _soulItem[id] = (int)_soulItem[id] + value;
            }
        }
        #endregion

        #region 光之卡牌
        /// <summary>
        /// Same id-to-count layout and null-on-no-keys listing as the soul items.
        /// </summary>
        Json _lightStoneItem = new Json();

        public List<int> GetLightStoneItemIds()
        {
            List<int> ids = new List<int>();
            if (_lightStoneItem.Keys == null)
            {
                return null;
            }
            for (int i = 0; i < _lightStoneItem.Keys.Length; ++i)
            {
                int id = System.Convert.ToInt32(_lightStoneItem.Keys[i]);
                ids.Add(id);
            }

            return ids;
        }

        public int GetLightStoneItemNum(int id)
        {
            if (_lightStoneItem.ContainsKey(id))
            {
                return (int)_lightStoneItem[id];
            }

            return 0;
        }

        /// <summary>
        /// Accumulates like AddSoulItem, with no floor on negative values.
        /// </summary>
        public void AddLightStoneItem(int id, int value)
        {
            DebugEx.Log("AddLightStonelItem id = " + id + " [" + value + " ]");
            if (!_lightStoneItem.ContainsKey(id))
            {
                _lightStoneItem[id] = value;
            }
            else
            {
                _lightStoneItem[id] = (int)_lightStoneItem[id] + value;
            }
        }
        #endregion

        #region 藏書閣
        /// <summary>
        /// Same id-to-count layout as the soul items, including the null return from
        /// GetBookItemIds.
        /// </summary>
        Json _bookItem = new Json();

        public List<int> GetBookItemIds()
        {
            List<int> ids = new List<int>();
            if (_bookItem.Keys == null)
            {
                return null;
            }
            for (int i = 0; i < _bookItem.Keys.Length; ++i)
            {
                int id = System.Convert.ToInt32(_bookItem.Keys[i]);
                ids.Add(id);
            }

            return ids;
        }

        public int GetBookItemNum(int id)
        {
            if (_bookItem.ContainsKey(id))
            {
                return (int)_bookItem[id];
            }

            return 0;
        }

        public void AddBookItem(int id, int value)
        {
            DebugEx.Log("AddBookItem id = " + id + " [" + value + " ]");
            if (!_bookItem.ContainsKey(id))
            {
                _bookItem[id] = value;
            }
            else
            {
                _bookItem[id] = (int)_bookItem[id] + value;
            }
        }
        #endregion


        #region 內政
        /// <summary>
        /// The cap comes from the level table, so it changes with Level.
        /// </summary>
        public int InternalMax
        {
            get { return Settings.PBSettingsV3.Level.GetUserInternalMax(Level); }
        }

        int _internal;
        int _internalPerSec;
        /// <summary>
        /// Same refill pattern as Stamina. At the cap the City report is marked for update, but
        /// only while the office is unlocked.
        /// </summary>
        public int Internal
        {
            get
            {
                return _internal;
            }
            set
            {
                var count = value - _internal;
                _internal = Mathf.Clamp(value, 0, value);
                //新的設定(內政達上限發白天更新時間戳記)
                if (_internal >= InternalMax)
                {
                    InternalDuration = 0;//時間機制停止

                    //內政有開啟才會記內政的時間戳記
                    if (OfficeBtn.UnLockYet)
                        PBDatas.UpdateData.SetMainReportByUpdate(ReportInfoType.City, true);
                }
                else
                {
                    if (InternalDuration == 0)
                        InternalDuration = _internalPerSec;
                }
                UserEvent.DispatchCallback(UpdateUserDataType.INTERNAL, count);
            }
        }

        int _internalDuration;
        /// <summary>
        /// Zero under the cap adds one internal point; otherwise INTERNAL_EXTRA_TIME is dispatched.
        /// The per-tick code in SetData dispatches that event itself as well.
        /// </summary>
        public int InternalDuration
        {
            get { return _internalDuration; }
            set
            {
                _internalDuration = value;
                if (_internalDuration == 0 && Internal < InternalMax)
                {
                    Internal += 1;
                }
                else
                {
                    UserEvent.DispatchCallback(UpdateUserDataType.INTERNAL_EXTRA_TIME);
                }
            }
        }

        /// <summary>
        /// Same formula as StaminaTotalDuration, using the internal cap and interval.
        /// </summary>
        public int InternalTotalDuration
        {
            get
            {
                if (Internal >= InternalMax)
                    return 0;

                return (InternalMax - Internal - 1) * _internalPerSec + InternalDuration;
            }
        }

        public bool DoesGetOfficePointFlag { get; set; }


        int _officePointPerSec;
        Json _officePoint = new Json();
        /// <summary>
        /// Remaining countdown per office type; a type missing from the map is treated as having a
        /// full interval left.
        /// </summary>
        Dictionary<OfficePointItemType, int> _mapOfficePointDuration = new Dictionary<OfficePointItemType, int>();
        public int OfficePointMax
        {
            get { return Settings.PBSettingsV3.Level.GetUserOfficePointMax(Level); }
        }

        /// <summary>
        /// The table key is the type value times 100 plus the level, e.g. type 2 at level 3 gives
        /// 203. The base recovery is adjusted by the TIME office buff, then converted to int with
        /// ExCeiling.
        /// </summary>
        public int RecoveryByTypeLv(OfficePointItemType Type, int lv)
        {
            int id = (int)Type * 100 + lv;
            int baseOut = Settings.PBSettingsV3.OfficeMall.Skill[id].Recovery;

            float buffOut = PBDatas.BuffData.GetOfficeBuff(Type, OfficeBuffType.TIME, baseOut);

            return buffOut.ExCeiling();
        }

        /// <summary>
        /// Same key scheme as RecoveryByTypeLv, using the Output column and the OPERATION buff.
        /// </summary>
        public int OutPutByTypeLv(OfficePointItemType Type, int lv)
        {
            int id = (int)Type * 100 + lv;
            int baseOut = Settings.PBSettingsV3.OfficeMall.Skill[id].Output;

            float buffOut = PBDatas.BuffData.GetOfficeBuff(Type, OfficeBuffType.OPERATION, baseOut);

            return buffOut.ExCeiling();
        }

        public int GetOfficePointDuration(OfficePointItemType type)
        {
            return _mapOfficePointDuration.ContainsKey(type) ? _mapOfficePointDuration[type] : _officePointPerSec;
        }

        /// <summary>
        /// The value is stored even when the office is locked, but refills happen only when it is
        /// unlocked. At zero, a type below the cap gains its recovery for the level held in the
        /// office UI data, trimmed so it lands exactly on the cap. The countdown then stays 0 if
        /// full or restarts at the interval. Example: cap 100, points 95, recovery 8 adds 5.
        /// </summary>
        public void SetOfficePointDuration(OfficePointItemType type, int nTime)
        {
            _mapOfficePointDuration[type] = nTime;

            //內政沒有開啟就不記錄內政資訊
            if (!OfficeBtn.UnLockYet)
                return;

            if (_mapOfficePointDuration[type] == 0)
            {
                if (!IsOfficePointFull(type))
                {
                    var uiData = (Assets.Common.Scripts.Datas.UIData.OfficeUIData)PBDatas.UIDatas.UI(SID.OfficeController);
                    var iLv = uiData.PointLV[type];
                    float rec = RecoveryByTypeLv(type, iLv);
                    var orgPoint = GetOfficePointNum(type);

                    if (orgPoint + rec > OfficePointMax)
                        AddOfficePoint((int)type, OfficePointMax - orgPoint);
                    else
                        AddOfficePoint((int)type, rec.ExCeiling());
                }

                if (IsOfficePointFull(type))
                {
                    _mapOfficePointDuration[type] = 0;
                }
                else
                {
                    _mapOfficePointDuration[type] = _officePointPerSec;
                }
            }
        }

        /// <summary>
        /// Office point counts are keyed by the type's int value; a missing key reads as 0.
        /// </summary>
        public int GetOfficePointNum(OfficePointItemType type)
        {
            if (_officePoint.ContainsKey((int)type))
            {
                return (int)_officePoint[(int)type];
            }

            return 0;
        }

        /// <summary>
        /// A result at or above the cap marks the City report and stops the countdown. A result
        /// below the cap that started at or above it, as when spending from full, restarts the
        /// countdown. There is no cap applied here, so adds can exceed the max. Example: cap 100,
        /// points 100, value −20 gives 80 and a restarted interval.
        /// </summary>
        public void AddOfficePoint(int id, int value)
        {
            var orgPoint = (int)_officePoint[id];
            if (!_officePoint.ContainsKey(id))
            {
                _officePoint[id] = value;
            }
            else
            {
                if((int)_officePoint[id] + value >= OfficePointMax)
                {
                    //如果滿的話要觸發白天更新，所以打上更新時間戳記
                    PBDatas.UpdateData.SetMainReportByUpdate(ReportInfoType.City, true);
                    _mapOfficePointDuration[(OfficePointItemType)id] = 0;
                    _officePoint[id] = (int)_officePoint[id] + value;
                }
                else
                {
                    if (orgPoint >= OfficePointMax)
                    {
                        _mapOfficePointDuration[(OfficePointItemType)id] = _officePointPerSec;
                    }

                    _officePoint[id] = (int)_officePoint[id] + value;
                }
            }

            // The event carries the actual change and fires only while the office screen is the
            // current sub UI.
            var num = (int)_officePoint[id] - orgPoint;
            //目前的最上層畫面
            if(PBStage.SubUISID == SID.OfficeController)
                UserEvent.DispatchCallback(UpdateUserDataType.OFFICE_POINT, id, num);
        }

        /// <summary>
        /// Full means at or above OfficePointMax.
        /// </summary>
        bool IsOfficePointFull(OfficePointItemType type)
        {
            if (GetOfficePointNum(type) < OfficePointMax)
            {
                return false;
            }

            return true;
        }

        public bool IsAllOfficePointFull
        {
            get
            {
                for (int i = 1; i <= 5; ++i)
                {
                    if (GetOfficePointNum((OfficePointItemType)i) < OfficePointMax)
                        return false;
                }

                return true;
            }
        }

        public bool IsAnyOfficePointFull
        {
            get
            {
                for (int i = 1; i <= 5; ++i)
                {
                    if (GetOfficePointNum((OfficePointItemType)i) >= OfficePointMax)
                        return true;
                }
                return false;
            }
        }
        #endregion

        #region 兵器鍊成
        Json _weaponItem = new Json();

        /// <summary>
        /// Unlike the other id lists, this returns an empty list instead of null and leaves out ids
        /// whose count is zero or below.
        /// </summary>
        public List<int> GetWeaponItemIds()
        {
            List<int> ids = new List<int>();
            if (_weaponItem.Keys == null)
            {
                return (new List<int>());
            }
            for (int i = 0; i < _weaponItem.Keys.Length; ++i)
            {
                int id = System.Convert.ToInt32(_weaponItem.Keys[i]);
                if (GetWeaponItemNum(id) > 0)
                {
                    ids.Add(id);
                }
            }

            return ids;
        }

        public int GetWeaponItemNum(int id)
        {
            if (_weaponItem.ContainsKey(id))
            {
                return (int)_weaponItem[id];
            }

            return 0;
        }

        public void AddWeaponItem(int id, int value)
        {
            DebugEx.Log("AddWeaponItem id = " + id + " [" + value + " ]");
            if (!_weaponItem.ContainsKey(id))
            {
                _weaponItem[id] = value;
            }
            else
            {
                _weaponItem[id] = (int)_weaponItem[id] + value;
            }
        }
        #endregion

        #region 軍資強化
        /// <summary>
        /// Per-id counts; Add accumulates, while Set overwrites the count outright.
        /// </summary>
        Json _enhanceFoodItem = new Json();

        public int GetEnhanceFoodItemNum(int id)
        {
            if (_enhanceFoodItem.ContainsKey(id))
            {
                return (int)_enhanceFoodItem[id];
            }

            return 0;
        }

        public void AddEnhanceFoodItem(int id, int value)
        {
            if (!_enhanceFoodItem.ContainsKey(id))
            {
                _enhanceFoodItem[id] = value;
            }
            else
            {
                _enhanceFoodItem[id] = (int)_enhanceFoodItem[id] + value;
            }
        }

        public void SetEnhanceFoodItem(int id, int value)
        {
            _enhanceFoodItem[id] = value;
        }
        #endregion

        #region 數值強化
        /// <summary>
        /// Same Add and Set pair as the enhance food items.
        /// </summary>
        Json _itemUpItem = new Json();

        public int GetItemUpNum(int id)
        {
            if (_itemUpItem.ContainsKey(id))
            {
                return (int)_itemUpItem[id];
            }

            return 0;
        }

        public void AddItemUpItem(int id, int value)
        {
            DebugEx.Log("Add_ItemUpItemItem id = " + id + " [" + value + " ]");
            if (!_itemUpItem.ContainsKey(id))
            {
                _itemUpItem[id] = value;
            }
            else
            {
                _itemUpItem[id] = (int)_itemUpItem[id] + value;
            }
        }

        public void SetItemUpItem(int id, int value)
        {
            _itemUpItem[id] = value;
        }
        #endregion

        #region 軍師研究所 - ArmyChipItem
        /// <summary>
        /// Same id-to-count layout as the soul items; GetArmyChipItemIds returns null when there
        /// are no keys.
        /// </summary>
        Json _armyChipItem = new Json();

        public List<int> GetArmyChipItemIds()
        {
            List<int> ids = new List<int>();
            if (_armyChipItem.Keys == null)
            {
                return null;
            }
            for (int i = 0; i < _armyChipItem.Keys.Length; ++i)
            {
                int id = System.Convert.ToInt32(_armyChipItem.Keys[i]);
                ids.Add(id);
            }

            return ids;
        }

        public int GetArmyChipItemNum(int nChipID)
        {
            if (_armyChipItem.ContainsKey(nChipID))
            {
                return (int)_armyChipItem[nChipID];
            }

            return 0;
        }

        public void AddArmyChipItem(int nTecID, int value)
        {
            if (!_armyChipItem.ContainsKey(nTecID))
            {
                _armyChipItem[nTecID] = value;
            }
            else
            {
                _armyChipItem[nTecID] = (int)_armyChipItem[nTecID] + value;
            }
        }
        #endregion

        #region 名將玄武殿 - HeroChipItem
        /// <summary>
        /// Same layout as the army chips, keyed by hero id.
        /// </summary>
        Json _heroChipItem = new Json();

        public List<int> GetHeroChipItemIds()
        {
            List<int> ids = new List<int>();
            if (_heroChipItem.Keys == null)
            {
                return null;
            }
            for (int i = 0; i < _heroChipItem.Keys.Length; ++i)
            {
                int id = System.Convert.ToInt32(_heroChipItem.Keys[i]);
                ids.Add(id);
            }

            return ids;
        }

        public int GetHeroChipItemNum(int nHeroID)
        {
            if (_heroChipItem.ContainsKey(nHeroID))
            {
                return (int)_heroChipItem[nHeroID];
            }

            return 0;
        }

        public void AddHeroChipItem(int nHeroID, int value)
        {
            if (!_heroChipItem.ContainsKey(nHeroID))
            {
                _heroChipItem[nHeroID] = value;
            }
            else
            {
                _heroChipItem[nHeroID] = (int)_heroChipItem[nHeroID] + value;
            }
        }
        #endregion

        #region 共通武裝- CommonChipItem
        /// <summary>
        /// Same layout as the army chips.
        /// </summary>
        Json _commonChipItem = new Json();

        public List<int> GetCommonChipItemIds()
        {
            List<int> ids = new List<int>();
            if (_commonChipItem.Keys == null)
            {
                return null;
            }
            for (int i = 0; i < _commonChipItem.Keys.Length; ++i)
            {
                int id = System.Convert.ToInt32(_commonChipItem.Keys[i]);
                ids.Add(id);
            }

            return ids;
        }

        public int GetCommonChipItemNum(int nChipID)
        {
            if (_commonChipItem.ContainsKey(nChipID))
            {
                return (int)_commonChipItem[nChipID];
            }

            return 0;
        }

        public void AddCommonChipItem(int nChipID, int value)
        {
            if (!_commonChipItem.ContainsKey(nChipID))
            {
                _commonChipItem[nChipID] = value;
            }
            else
            {
                _commonChipItem[nChipID] = (int)_commonChipItem[nChipID] + value;
            }
        }
        #endregion

        #region 忠誠點
        /// <summary>
        /// Same id-to-count layout, with a null return from the id list when there are no keys.
        /// </summary>
        Json _buildingMaterialItem = new Json();

        public List<int> GetBuildingMaterialIds()
        {
            List<int> ids = new List<int>();
            if (_buildingMaterialItem.Keys == null)
            {
                return null;
            }
            for (int i = 0; i < _buildingMaterialItem.Keys.Length; ++i)
            {
                int id = System.Convert.ToInt32(_buildingMaterialItem.Keys[i]);
                ids.Add(id);
            }

            return ids;
        }

        public int GetBuildingMaterialNum(int nBuildingMaterialID)
        {
            if (_buildingMaterialItem.ContainsKey(nBuildingMaterialID))
            {
                return (int)_buildingMaterialItem[nBuildingMaterialID];
            }

            return 0;
        }

        public void AddBuildingMaterialItem(int nBuildingMaterialID, int value)
        {
            if (!_buildingMaterialItem.ContainsKey(nBuildingMaterialID))
            {
                _buildingMaterialItem[nBuildingMaterialID] = value;
            }
            else
            {
                _buildingMaterialItem[nBuildingMaterialID] = (int)_buildingMaterialItem[nBuildingMaterialID] + value;
            }
        }
        #endregion

        #region 各種令符
        /// <summary>
        /// Token counts by sub id; a missing sub id reads as 0, and AddToken creates the entry or
        /// adds to it.
        /// </summary>
        Dictionary<int, int> _token = new Dictionary<int, int>();

        public void AddToken(int subid, int amount)
        {
            if (!_token.ContainsKey(subid))
            {
                _token.Add(subid, amount);
                return;
            }

            _token[subid] += amount;
        }

        public int GetToken(int subid)
        {
            if (!_token.ContainsKey(subid))
            {
                return 0;
            }

            return _token[subid];
        }
        #endregion

        #region 好友數量
        /// <summary>
        /// The level's friend limit plus any extra slots.
        /// </summary>
        public int FriendMax
        {
            get { return Settings.PBSettingsV3.Level.GetUserMaxFriend(Level) + FriendSlot; }
        }

        int _friendSlot;
        public int FriendSlot
        {
            get { return _friendSlot; }
            set
            {
                _friendSlot = value;
            }
        }
        #endregion

        #region 新手教學
        TutorialStep _tutorialId;
        public TutorialStep TutorialId
        {
            get { return _tutorialId; }
            set { _tutorialId = value; }
        }

        /// <summary>
        /// The tutorial counts as finished only when the step's int value equals
        /// Tutorial.TotalKeysNum; any other value, including START, needs more steps.
        /// </summary>
        public bool NeedTutorialStep
        {
            get { return (int)TutorialId != Settings.PBSettingsV3.Tutorial.TotalKeysNum; }
        }
        #endregion

        public bool ActivityBoardInGameFlag { get; set; }

        #region method
        /// <summary>
        /// Builds a packaged resource item for the type and sub id so it can be looked up through
        /// the same switch as any other item.
        /// </summary>
        public int GetUserResourceNumByType(ResourceItemType resourceItemType, int subCurrency = 0)
        {
            var resItem = PBResource.GetResoureItemFromPackage(resourceItemType, 0, subCurrency);
            return GetUserResourceNum(resItem);
        }

        /// <summary>
        /// Enough when the held amount is at least item.Count; DoesEnoughtResource computes the
        /// same result.
        /// </summary>
        public bool IsEnoughResource(IResourceItem item)
        {
            int num = GetUserResourceNum(item);
            return num >= item.Count;
        }

        /// <summary>
        /// Each keyed case casts the item to its concrete class, so an item whose class does not
        /// match its ResourceType throws InvalidCastException. Types without a case, CROSS_KEY
        /// among them, report 0.
        /// </summary>
        public int GetUserResourceNum(IResourceItem item)
        {
            switch (item.ResourceType)
            {
                case ResourceItemType.GOLD:
                    return Gold;
                case ResourceItemType.MONEY:
                    return Money;
                case ResourceItemType.STAMINA:
                    return Stamina;
                case ResourceItemType.SOUL:
                    return GetSoulItemNum(((SoulItemBase)item).Id);
                case ResourceItemType.FRIEND_STONE:
                    return FriendStone;
                case ResourceItemType.EVENT_KEY:
                    return EventKey;
                case ResourceItemType.LIGHT_STONE:
                    return GetLightStoneItemNum(((LightStoneItemBase)item).Id);
                case ResourceItemType.BOOK:
                    return GetBookItemNum(((BookItemBase)item).Id);
                case ResourceItemType.INTERNAL:
                    return Internal;
                case ResourceItemType.OFFICE_POINT:
                    {
                        var point = (OfficePointItemBase)item;
                        OfficePointItemType type = (OfficePointItemType)point.Id;
                        return GetOfficePointNum(type);
                    }
                case ResourceItemType.WEAPON:
                    return GetWeaponItemNum(((PlayerWeaponBase)item).Id);
                case ResourceItemType.ATTRIBUTE_FOOD:
                    return GetEnhanceFoodItemNum(((AttributeFoodItem)item).Id);
                case ResourceItemType.ATTRIBUTE_ITEM_UP:
                    return GetItemUpNum(((AttributeItemUpItem)item).Id);
                case ResourceItemType.ARMY_CHIP:
                    return GetArmyChipItemNum(((ArmyChipDB)item).ItemID);
                case ResourceItemType.HERO_CHIP:
                    return GetHeroChipItemNum(((HeroChipDB)item).ItemID);
                case ResourceItemType.COMMON_CHIP:
                    return GetCommonChipItemNum(((CommonChipDB)item).Id);
                case ResourceItemType.CARD_SLOT:
                    // Reads the shared PBDatas.UserData instance, not this one.
                    return PBDatas.UserData.CardSlot;
                case ResourceItemType.ROB_POINT:
                    return RobPoint;
                case ResourceItemType.WISH_STONE:
                    return WishStone;
                case ResourceItemType.BUILDING_MATERIALS:
                    return GetBuildingMaterialNum(((BuildingMaterialItem)item).Id);
                case ResourceItemType.TOKEN:
                    return GetToken(((TokenItem)item).Id);
                default:
                    return 0;
            }
        }

        public bool DoesEnoughtResource(IResourceItem item)
        {
            int num = GetUserResourceNum(item);
            return item.Count - num <= 0;
        }


        /// <summary>
        /// Read from the cross screen's UI data on each access, not stored here.
        /// </summary>
        public int CrossTime
        {
            get
            {
                var CrossUIData = (Assets.Common.Scripts.Datas.UIData.CrossUIData)PBDatas.UIDatas.UI(SID.CrossController);
                return CrossUIData.CrossCount;
            }
        }

        /// <summary>
        /// Rob weak and protect states come from the rob screen's UI data on each access.
        /// </summary>
        public RobWeakStatus RobWeak
        {
            get
            {
                var RobUIData = (Assets.Common.Scripts.Datas.UIData.RobUIData)PBDatas.UIDatas.UI(SID.RobController);
                return RobUIData.RobStatus.WeakStatus;
            }
        }

        public bool IsRobProtect
        {
            get
            {
                var RobUIData = (Assets.Common.Scripts.Datas.UIData.RobUIData)PBDatas.UIDatas.UI(SID.RobController);
                return RobUIData.RobStatus.ProtectStatus;
            }
        }

        #endregion

        #region userdata紀錄檔
        /// <summary>
        /// NONE (0) has no list; each other value v matches index v − 1 of the server's "records"
        /// array.
        /// </summary>
        public enum RecordType
        {
            NONE,
            STORY,
            GUIDE,
            ONCE_DIALOGUE,
            UNLOCK_MAP, //BOOK GET
            GUIDE_OPERATE_UI,
        }

        /// <summary>
        /// Returns the stored list itself, so changes to it change the record; types without a
        /// list, such as NONE, get a fresh empty list.
        /// </summary>
        public List<int> GetRecord(RecordType type)
        {
            if (!PBDatas.UserData._records.ContainsKey(type))
            {
                return new List<int>();
            }
            return PBDatas.UserData._records[type];
        }

        /// <summary>
        /// The id is added locally before the request is sent and stays even if the send fails. An
        /// id that is already present sends nothing. This has to run as a coroutine to send
        /// anything.
        /// </summary>
        public IEnumerator SetRecord(RecordType type, int id)
        {
            if(PBDatas.UserData._records[type].Contains(id))
                yield break;
            PBDatas.UserData._records[type].Add(id);

            RID404Request req404 = new RID404Request((int)type, id);
            yield return NetManager.SendNoMask(req404);
        }

        /// <summary>
        /// Wraps SetRecord in a coroutine with the guide page's int value as the id.
        /// </summary>
        public void SetGuideRecord(GuideBook.SubPageType type)
        {
            CoroutineV2.Single(SetRecord(UserData.RecordType.GUIDE, (int)type)).Start();
        }

        /// <summary>
        /// False for types without a list as well as for ids not yet recorded.
        /// </summary>
        public bool IsInRecord(RecordType type, int id)
        {
            if (!PBDatas.UserData._records.ContainsKey(type))
            {
                return false;
            }

            return PBDatas.UserData._records[type].Contains(id);
        }

        public bool IsInGuideRecord(GuideBook.SubPageType type)
        {
            return IsInRecord(RecordType.GUIDE, (int)type);
        }

        public bool IsInGuideOperateUI(GuideStep type)
        {
            return IsInRecord(RecordType.GUIDE_OPERATE_UI, (int)type);
        }

        /// <summary>
        /// Same as SetGuideRecord, but records under GUIDE_OPERATE_UI.
        /// </summary>
        public void SetGuideOperateUIRecord(GuideStep type)
        {
            CoroutineV2.Single(SetRecord(UserData.RecordType.GUIDE_OPERATE_UI, (int)type)).Start();
        }
        #endregion
    }
}
