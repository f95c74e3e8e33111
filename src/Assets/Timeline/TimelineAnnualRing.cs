/*
 * Keeps a ring of year labels in step with a rotating gear by mapping the gear's pointer slot to
 * an index in a list of years. TimelineBigGear reports each slot the pointer reaches through
 * OnRotateBigGear. That call steps _currentIdxYear by one, refreshes the two labels that change,
 * updates the title and reward colouring, and stops a running search when it reaches the searched
 * year. SetYearData must run first: Initialize puts the last year under slot 19 and fills the
 * labels. After the gear settles, a short countdown sends OnTimelineAskYearData upward with the
 * selected year, and a new press cancels it.
 */
using System.Collections.Generic;
using Common.Audio;
using Common.Data;
using HeavyDutyInspector;
using Tip;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Timeline
{
    /// <summary>
    /// 年輪
    /// </summary>
    public class TimelineAnnualRing : MonoBehaviour
    {
        /// <summary>
        /// ColorTagHead and ColorTagEnd are exactly the two halves of RewardTextColor, so
        /// UpdateThisYearReward can strip a reward label back to its plain year and rebuild it.
        /// </summary>
        private const string ColorTagHead = "<color=#9F60A0>";
        private const string ColorTagEnd = "</color>";
        private const string RewardTextColor = "<color=#9F60A0>{0}</color>";

        /// <summary>
        /// <para>TimelineController</para>
        /// </summary>
        public TimelineController Controller;

        /// <summary>
        /// <para>小齒輪</para>
        /// </summary>
        [Comment("小齒輪", HeavyDutyInspector.CommentType.Info, 0)]
        public GameObject GObjSmallGear;

        /// <summary>
        /// <para>大齒輪</para>
        /// </summary>
        [Comment("大齒輪", HeavyDutyInspector.CommentType.Info, 0)]
        public TimelineBigGear GObjBigGear;

        /// <summary>
        /// <para>齒輪年份</para>
        /// </summary>
        [Comment("齒輪年份", HeavyDutyInspector.CommentType.Info, 0)]
        public Text[] TxYear;

        /// <summary>
        /// <para>當前年份</para>
        /// </summary>
        [Comment("當前年份", HeavyDutyInspector.CommentType.Info, 0)]
        public Text TxCurrentYear;

        /// <summary>
        /// <para>當前年份標題</para>
        /// </summary>
        [Comment("當前年份標題", HeavyDutyInspector.CommentType.Info, 0)]
        public Text TxCurrentTitle;

        /// <summary>
        /// <para>搜尋年份</para>
        /// </summary>
        [Comment("搜尋年份", HeavyDutyInspector.CommentType.Info, 0)]
        public Text TxSearchYear;
        /// <summary>
        /// Active while the search button must not be used; SetSearchInteractable sets it to the
        /// opposite of the flag it receives.
        /// </summary>
        [Comment("不能點搜尋時，放的透明物件擋住", HeavyDutyInspector.CommentType.Info, 0)]
        public GameObject GObjBtnMask;

        private Assets.Common.Scripts.Datas.UIData.TimelineUIData _uiData;
        private ITimer _timer;
        /// <summary>
        /// Index into _years of the year under the pointer; -1 until SetYearData runs, and also
        /// after it when the year list is empty (Count - 1).
        /// </summary>
        private int _currentIdxYear = -1;
        private List<int> _years = new List<int>();

        /// <summary>
        /// Year a search is heading for; -1 means no search has been requested. OnRotateBigGear
        /// compares against it on every slot change.
        /// </summary>
        private int _searchYear = -1;

        /// <summary>
        /// <para>當前顯示年份的 IDX</para>
        /// </summary>
        public int CurrentIdxYear
        {
            get
            {
                return _currentIdxYear;
            }
        }

        /// <summary>
        /// <para>當前 Text 的 IDX</para>
        /// </summary>
        public int CurrentIdxTx
        {
            // Slot 0-19 of TxYear under the pointer. It starts at the default 0, so the first move
            // to slot 19 in Initialize is not skipped by the equality check in OnRotateBigGear.
            get;
            private set;
        }

        /// <summary>
        /// <para>年份個數</para>
        /// </summary>
        public int YearsCount
        {
            get
            {
                return _years.Count;
            }
        }

        /// <summary>
        /// <para>
        /// 年輪是否可動
        /// <para>當打開其他視窗時，年輪無法轉動</para>
        /// </para>
        /// </summary>
        public bool IsRollable
        {
            get
            {
                return Controller.IsRollable;
            }
        }

        /// <summary>
        /// <para>設定年份資料</para>
        /// </summary>
        public void SetYearData(Assets.Common.Scripts.Datas.UIData.TimelineUIData uiData)
        {
            // _years refers to the same list object as uiData.Years, not a copy.
            _uiData = uiData;
            _years = _uiData.Years;
            Initialize();
        }

        /// <summary>
        /// <para>初始化</para>
        /// </summary>
        private void Initialize()
        {
            // Start on the last year and put it under slot 19; initial = true keeps
            // _currentIdxYear from being stepped by the move.
            _currentIdxYear = _years.Count - 1;
            OnRotateBigGear(19, true);
            // Turns the gear without animation to slot 19's angle, (20 - 19) * 18 = 18 degrees.
            GObjBigGear.SetCurrentPoint(CurrentIdxTx);

            // 計算還差幾個 添加至不足10個
            int idxMin = 20 - _years.Count - 1;

            // 計算起始的Ui年份，10格以上顯示準確年份，不足則為0
            int idxShow = _years.Count <= 10 ? 0 : 10;
            int currentTxIdx = _currentIdxYear;
            // Walks from slot 19 down, giving slots 19..10 the year indices current, current - 1,
            // ... current - 9; e.g. 3 years give slot 19 the last year, slots 18 and 17 the two
            // before it, and slots 16-10 negative indices, which leave them blank.
            for (int i = TxYear.Length - 1; i >= 0; --i )
            {
                if (i >= 10)
                {
                    SetTextYear(i, currentTxIdx);
                }
                else
                {
                    // Slots 0-9 are the ten positions after slot 19 once wrapped, so they all get
                    // the end-of-list text.
                    SetTextYear(i, _years.Count);
                }
                currentTxIdx--;
            }

            // Slot 19's label is only filled now, so copy it again and apply the reward colour.
            TxCurrentYear.text = TxYear[CurrentIdxTx].text;
            UpdateThisYearReward();
        }

        /// <summary>
        /// <para>旋轉大齒輪</para>
        /// <para>指定某Idx Tx</para>
        /// </summary>
        public void OnRotateBigGear(int idxTx)
        {
            OnRotateBigGear(idxTx, false);
        }

        /// <summary>
        /// <para>旋轉大齒輪</para>
        /// <para>指定某Idx Tx</para>
        /// </summary>
        public void OnRotateBigGear(int idxTx, bool initial)
        {
            // The gear reports its slot every frame; only an actual slot change does any work.
            if (idxTx == CurrentIdxTx)
                return;

            // Show again the label that was hidden under the pointer.
            if (CurrentIdxTx >= 0)
                TxYear[CurrentIdxTx].gameObject.SetActive(true);

            // 判斷當前年份index
            if (!initial)
            {
                // Each call moves one slot, so the year index moves by one. A higher slot means a
                // later year, the 19-to-0 wrap counts as forward and 0-to-19 as back. A jump of
                // more than one slot would still change the index by only one, so the gear keeps
                // each frame's turn below one 18-degree slot.
                if (CurrentIdxTx == 19 && idxTx == 0)
                {
                    _currentIdxYear++;
                }
                else if (CurrentIdxTx == 0 && idxTx == 19)
                {
                    _currentIdxYear--;
                }
                else if (CurrentIdxTx > idxTx)
                {
                    _currentIdxYear--;
                }
                else if (CurrentIdxTx < idxTx)
                {
                    _currentIdxYear++;
                }
            }

            //更新Idx Tx
            CurrentIdxTx = idxTx;

            //隱藏當前Idx Tx
            TxYear[idxTx].gameObject.SetActive(false);
            // The slot under the pointer is hidden because TxCurrentYear shows its text instead.
            TxCurrentYear.text = TxYear[idxTx].text;

            //取得事件名稱TEXT
            int eventId = 0;
            // A year index outside the list leaves eventId at 0, which clears the title below.
            if (_currentIdxYear >= 0 && _currentIdxYear < _years.Count)
                eventId = _uiData.GetYearSettingsId(_years[_currentIdxYear]);

            //判斷是否有獎勵
            UpdateThisYearReward();

            // 搜尋年份
            if (_searchYear != -1 && _searchYear == _years[_currentIdxYear])
            {
                // Reaching the searched year switches the gear from searching to bouncing, so it
                // snaps onto this slot.
                GObjBigGear.StopSearch();
            }

            //更新當前顯示年份事件名稱
            if (eventId != 0)
                TxCurrentTitle.text = global::Common.Settings.PBSettingsV3.Timeline[eventId].Name;
            else
                TxCurrentTitle.text = string.Empty;

            //更新Ui年份
            int txIdx = idxTx - 9;
            // The 20 labels hold year indices _currentIdxYear - 9 to _currentIdxYear + 10. After a
            // step, only the slot 9 behind and the slot 10 ahead change. E.g. with the pointer at
            // slot 3 and year index 12, slot 14 (3 - 9 + 20) gets index 3 and slot 13 gets index
            // 22.
            if (txIdx < 0)
                txIdx += 20;
            SetTextYear(txIdx, _currentIdxYear - 9);

            txIdx = idxTx + 10;
            if (txIdx >= 20)
                txIdx -= 20;
            SetTextYear(txIdx, _currentIdxYear + 10);

            // Plays once per slot change.
            PBAudio.Play(AudioID.InCrease);
        }

        /// <summary>
        /// <para>放下時年輪該位置</para>
        /// <para>當搜尋年份按鈕按下時</para>
        /// </summary>
        /// <param name="year"></param>
        private void SetRingRotate(int year)
        {
            // Only the direction is set here. A later target (positive gap) passes true, which
            // makes the gear's search speed negative, and negative rotation moves the pointer to
            // higher slots, i.e. later years. The search runs until OnRotateBigGear meets
            // _searchYear.
            int nextYearEventIdx = _years.IndexOf(year);
            if (nextYearEventIdx == -1)
                return;

            int gap = nextYearEventIdx - _currentIdxYear;
            GObjBigGear.SetSearch(gap > 0);
        }

        /// <summary>
        /// 初始化顯示惹幾年
        /// </summary>
        /// <param name="txIdx"></param>
        /// <param name="yearIdx"></param>
        private void SetTextYear(int txIdx, int yearIdx)
        {
            // Below the list start the label is blank. Past its end it shows a fixed settings
            // string. Otherwise it shows the year, wrapped in the reward colour when its event
            // detail reports a reward.
            if (yearIdx < 0)
            {
                TxYear[txIdx].text = string.Empty;
            }
            else if (yearIdx >= _years.Count)
            {
                TxYear[txIdx].text = global::Common.Settings.PBSettingsV3.String[1823].Msg;
            }
            else
            {
                var data = _uiData.GetYearEventDetail(_years[yearIdx]);

                if (data != null && data.HasReward)
                {
                    TxYear[txIdx].text = string.Format(RewardTextColor, _years[yearIdx]);
                }
                else
                {
                    TxYear[txIdx].text = _years[yearIdx].ToString();
                }
            }
        }

        /// <summary>
        /// <para>指針放開時發生事件</para>
        /// </summary>
        public void OnTimelinePointerUp(bool isPress)
        {
            // A press (isPress true) removes OnAskYearData from the pending countdown, so a drag
            // does not request data.
            if (isPress && _timer != null)
            {
                _timer.RemoveEvent(OnAskYearData);
            }

            // While the gear still moves, mask the search button and skip the countdown. The gear
            // sends this message again with false once it has stopped, and that call starts it.
            if (GObjBigGear.IsRolling)
                SetSearchInteractable(false);

            if (GObjBigGear.IsRolling)
                return;

            // The year is asked for only after this 0.3 countdown completes without a new press.
            _timer = TimerEx.Countdown(0.3f).OnCompleted(OnAskYearData).Start();
        }

        /// <summary>
        /// <para>當指針停住時要求年份資料</para>
        /// </summary>
        private void OnAskYearData(float time)
        {
            // Year 0 stands for an out-of-range index, and then nothing is sent.
            int year = _currentIdxYear < 0 || _currentIdxYear >= _years.Count ? 0 : _years[_currentIdxYear];
            if (year == 0)
                return;

            // Delivered to this GameObject and its ancestors, with no error if none handles it.
            SendMessageUpwards("OnTimelineAskYearData", year, SendMessageOptions.DontRequireReceiver);
        }

        /// <summary>
        /// <para>設定搜尋年份鈕可用/不可用</para>
        /// </summary>
        public void SetSearchInteractable(bool interactable)
        {
            GObjBtnMask.SetActive(!interactable);
        }

        /// <summary>
        /// <para>更改當前獎勵年份文字顏色</para>
        /// </summary>
        public void UpdateThisYearReward()
        {
            // Strips the colour tags to get the plain year. A label that is not a plain number
            // (blank or end-of-list text) is left as it is.
            string strYear = TxYear[CurrentIdxTx].text.Replace(ColorTagHead, string.Empty).Replace(ColorTagEnd, string.Empty);

            int yearValue;
            if (!int.TryParse(strYear, out yearValue))
            {
                TxCurrentYear.text = TxYear[CurrentIdxTx].text;
                return;
            }

            var data = _uiData.GetYearEventDetail(yearValue);

            bool hasReward = data != null && data.HasReward;

            // Rebuilds from the plain year so the label ends up tagged at most once; e.g. a
            // reward-coloured 2001 becomes "2001" and is rewrapped only if HasReward.
            TxYear[CurrentIdxTx].text = strYear;
            if (hasReward)
            {
                TxYear[CurrentIdxTx].text = string.Format(RewardTextColor, TxYear[CurrentIdxTx].text);
            }
            TxCurrentYear.text = TxYear[CurrentIdxTx].text;
        }


        /// <summary>
        /// 按下搜尋年份時
        /// </summary>
        public void OnClickSerchYear()
        {
            // Searching with an empty field does nothing.
            if (TxSearchYear.text == string.Empty)
                return;

            int searchYear = System.Convert.ToInt32(TxSearchYear.text);

            // Searching for the year already shown only shows a tip 30 units above the input
            // field.
            if (searchYear == _years[_currentIdxYear])
            {
                TipManager.ShowTip(TipID.NormalTip, global::Common.Settings.PBSettingsV3.String[1831].Msg, new Vector2(TxSearchYear.transform.position.x, TxSearchYear.transform.position.y + 30));
                return;
            }

            if (_years.Contains(searchYear))
            {
                // Stored before the search starts, because OnRotateBigGear checks it on each slot
                // change.
                _searchYear = searchYear;
                SetRingRotate(searchYear);
            }
            else
            {
                TipManager.ShowTip(TipID.NormalTip, global::Common.Settings.PBSettingsV3.String[1830].Msg, new Vector2(TxSearchYear.transform.position.x, TxSearchYear.transform.position.y + 30));
                PBAudio.Play(AudioID.Cancel);
            }
        }

        private void OnDestroy()
        {
            if (_timer != null)
            {
                // Detaches OnAskYearData from the last countdown started.
                _timer.RemoveEvent(OnAskYearData);
            }
        }
    }
}
