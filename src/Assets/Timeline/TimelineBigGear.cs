/*
 * Turns a gear graphic from vertical pointer drags and carries on with decaying inertia. It snaps
 * to one of 20 slots 18 degrees apart and can spin in one direction to search, while a small gear
 * turns half as far the other way. Update runs one mode per frame in priority order: drag, bounce
 * (snap), search, inertia. Each mode reports the current slot upward as OnRotateBigGear and sends
 * OnTimelinePointerUp(false) when it stops. TotalRotation adds up every turn and is bounded by
 * UnitAngle - 1 and UnitAngle * YearsCount + 1, so the pointer cannot leave the year list. While
 * FixRotate animates, _fixingRotate pauses Update.
 */
using System.Collections;
using DG.Tweening;
using HeavyDutyInspector;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Assets.Timeline
{
    /// <summary>
    /// 大齒輪
    /// </summary>
    public class TimelineBigGear : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
    {
        /// <summary>
        /// 一個年輪節點
        /// </summary>
        public const int NODE = 20;

        /// <summary>
        /// 扶正的回調值
        /// </summary>
        private const float BOUNCE = 5;

        /// <summary>
        /// 這個值越大滑動時角度越大
        /// </summary>
        private const float SENSITIVITY = .4f;

        private const int _tolerance = 1;

        /// <summary>
        /// The TimelineAnnualRing
        /// </summary>
        public TimelineAnnualRing AnnualRing;

        /// <summary>
        /// <para>要旋轉的齒輪物件</para>
        /// </summary>
        [Comment("要旋轉的齒輪物件", HeavyDutyInspector.CommentType.Info, 0)]
        public GameObject ChildGroup;

        /// <summary>
        /// <para>要旋轉的小齒輪物件</para>
        /// </summary>
        [Comment("要旋轉的小齒輪物件", HeavyDutyInspector.CommentType.Info, 0)]
        public GameObject SmallGear;

        /// <summary>
        /// 滑鼠是否按住
        /// </summary>
        private bool _isTriggerPointerDown;

        /// <summary>
        /// 滑鼠起始位置
        /// </summary>
        private float _startY;

        /// <summary>
        /// 放開滑鼠後回彈的速度
        /// </summary>
        private float _speed;

        /// <summary>
        /// 扶正
        /// </summary>
        private bool _fixingRotate;

        /// <summary>
        /// 正在回彈
        /// </summary>
        private bool _bouncing;

        /// <summary>
        /// Integer division 360 / 20 gives 18 degrees per slot; StartAngle is half of that, 9.
        /// </summary>
        private float _unitAngle = 360 / NODE;
        private bool _searching;

        /// <summary>
        /// Degrees per frame while searching; SetSearch sets its sign. At 9 it stays below one
        /// 18-degree slot, so no slot is skipped.
        /// </summary>
        private int _searchSpeed = 9;

        /// <summary>
        /// <para>轉動總角度</para>
        /// </summary>
        public float TotalRotation
        {
            get;
            private set;
        }

        public float UnitAngle
        {
            get
            {
                return _unitAngle;
            }
        }

        /// <summary>
        /// <para>第1個節點的角度值</para>
        /// </summary>
        public float StartAngle
        {
            get
            {
                return UnitAngle / 2;
            }
        }

        /// <summary>
        /// <para>大齒輪是否正在旋轉</para>
        /// </summary>
        public bool IsRolling
        {
            get
            {
                // True while pressed, coasting (any non-zero speed), waiting to snap, or
                // searching.
                return _isTriggerPointerDown || _speed != 0 || _bouncing || _searching;
            }
        }

        #region IPointerDownHandler

        public void OnPointerDown(PointerEventData eventData)
        {
            if (!AnnualRing.IsRollable)
                return;

            if (_isTriggerPointerDown)
                return;

            // Touching the gear cancels a running search. The upward message with true removes the
            // pending year-data request in TimelineAnnualRing.
            _searching = false;
            _isTriggerPointerDown = true;
            _startY = Input.mousePosition.y;
            SendMessageUpwards("OnTimelinePointerUp", true, SendMessageOptions.DontRequireReceiver);
        }

        #endregion

        #region IPointerUpHandler

        public void OnPointerUp(PointerEventData eventData)
        {
            if (!AnnualRing.IsRollable)
                return;

            _isTriggerPointerDown = false;

            // A slow release snaps at once. A faster one is left to Update's inertia branch, which
            // snaps when the speed has decayed to 1 or less.
            if (Mathf.Abs(_speed) <= 1)
            {
                _speed = 0;
                int tx = NowPointTxt();
                CoroutineV2.StartCoroutine(FixRotate(tx));
                SendMessageUpwards("OnRotateBigGear", tx, SendMessageOptions.DontRequireReceiver);
            }

            // If the gear is still moving, TimelineAnnualRing only masks the search button. Its
            // request countdown starts when a later OnTimelinePointerUp(false) finds the gear
            // stopped.
            SendMessageUpwards("OnTimelinePointerUp", false, SendMessageOptions.DontRequireReceiver);
        }

        #endregion

        public void SetCurrentPoint(int index)
        {
            // Without animation the gear turns straight to the slot's angle.
            CoroutineV2.StartCoroutine(FixRotate(index, false));
        }

        public void SetRotatable(int maxItem)
        {
        }

        private void Update()
        {
            // Input and motion pause while FixRotate animates.
            if (!AnnualRing.IsRollable || _fixingRotate)
                return;

            if (_isTriggerPointerDown)
            {
                float endY = Input.mousePosition.y;
                float offest = endY - _startY;
                // The per-frame mouse delta is clamped to 18, giving at most 18 * 0.4 = 7.2
                // degrees per frame. Upward movement gives a negative speed, which moves toward
                // higher slots.
                if (Mathf.Abs(offest) > UnitAngle)
                    offest = offest > 0 ? UnitAngle : -1 * UnitAngle;
                _speed = -1 * offest * SENSITIVITY;

                // 主視覺起頭時該滑鼠下滾不會動畫
                if (TotalRotation < UnitAngle - 1 && offest > 0)
                {
                    // Stops at the ends of the list. While moving toward later years (negative
                    // rotation), it stops below UnitAngle - 1 = 17. While moving toward earlier
                    // years, it stops above 18 * YearsCount + 1, e.g. 55 with 3 years.
                    _speed = 0;
                    SendMessageUpwards("OnTimelinePointerUp", false, SendMessageOptions.DontRequireReceiver);
                    SendMessageUpwards("OnRotateBigGear", NowPointTxt(), SendMessageOptions.DontRequireReceiver);
                    return;
                }
                // 主視覺尾巴時該滑鼠上滾不會動畫
                else if (TotalRotation > UnitAngle * AnnualRing.YearsCount + 1 && offest < 0)
                {
                    _speed = 0;
                    SendMessageUpwards("OnTimelinePointerUp", false, SendMessageOptions.DontRequireReceiver);
                    SendMessageUpwards("OnRotateBigGear", NowPointTxt(), SendMessageOptions.DontRequireReceiver);
                    return;
                }

                SetRotate(_speed);

                // The next frame's delta is measured from here, so speed follows frame-to-frame
                // movement rather than the distance from the press.
                _startY = endY;
                SendMessageUpwards("OnRotateBigGear", NowPointTxt(), SendMessageOptions.DontRequireReceiver);
            }
            else if (_bouncing)
            {
                // 主視覺起頭向下滾不會動畫
                if (TotalRotation < UnitAngle - 1 && _speed < 0)
                {
                    _speed = 0;
                    SendMessageUpwards("OnTimelinePointerUp", false, SendMessageOptions.DontRequireReceiver);
                    SendMessageUpwards("OnRotateBigGear", NowPointTxt(), SendMessageOptions.DontRequireReceiver);
                    return;
                }
                // 主視覺尾巴向上滾不會動畫
                else if (TotalRotation > UnitAngle * AnnualRing.YearsCount + 1 && _speed > 0)
                {
                    _speed = 0;
                    SendMessageUpwards("OnTimelinePointerUp", false, SendMessageOptions.DontRequireReceiver);
                    SendMessageUpwards("OnRotateBigGear", NowPointTxt(), SendMessageOptions.DontRequireReceiver);
                    return;
                }

                // Bouncing lasts one frame: it clears itself, snaps to the nearest slot with
                // FixRotate and reports that slot. With nothing else active, IsRolling is false,
                // so TimelineAnnualRing starts its year-data countdown.
                _bouncing = false;
                _speed = 0;
                int tx = NowPointTxt();
                CoroutineV2.StartCoroutine(FixRotate(tx));
                SendMessageUpwards("OnTimelinePointerUp", false, SendMessageOptions.DontRequireReceiver);
                SendMessageUpwards("OnRotateBigGear", tx, SendMessageOptions.DontRequireReceiver);
            }
            else if (_searching)
            {
                // 主視覺起頭向下滾不會動畫
                if (TotalRotation < UnitAngle - 1 && _speed < 0)
                {
                    _speed = 0;
                    SendMessageUpwards("OnTimelinePointerUp", false, SendMessageOptions.DontRequireReceiver);
                    SendMessageUpwards("OnRotateBigGear", NowPointTxt(), SendMessageOptions.DontRequireReceiver);
                    return;
                }
                // 主視覺尾巴向上滾不會動畫
                else if (TotalRotation > UnitAngle * AnnualRing.YearsCount + 1 && _speed > 0)
                {
                    _speed = 0;
                    SendMessageUpwards("OnTimelinePointerUp", false, SendMessageOptions.DontRequireReceiver);
                    SendMessageUpwards("OnRotateBigGear", NowPointTxt(), SendMessageOptions.DontRequireReceiver);
                    return;
                }

                // 必須單一方向
                _speed = _searchSpeed;
                // Turns a fixed 9 degrees per frame until TimelineAnnualRing calls StopSearch at
                // the searched year or a bound stops it.
                SetRotate(_speed);

                int tx = NowPointTxt();
                // Sent every frame; IsRolling stays true while searching, so it only keeps the
                // search button masked.
                SendMessageUpwards("OnTimelinePointerUp", false, SendMessageOptions.DontRequireReceiver);
                SendMessageUpwards("OnRotateBigGear", tx, SendMessageOptions.DontRequireReceiver);
            }

            else if (Mathf.Abs(_speed) > 1)
            {
                // 主視覺起頭向下滾不會動畫
                if (TotalRotation < UnitAngle - 1 && _speed < 0)
                {
                    _speed = 0;
                    SendMessageUpwards("OnTimelinePointerUp", false, SendMessageOptions.DontRequireReceiver);
                    SendMessageUpwards("OnRotateBigGear", NowPointTxt(), SendMessageOptions.DontRequireReceiver);
                    return;
                }
                // 主視覺尾巴向上滾不會動畫
                else if (TotalRotation > UnitAngle * AnnualRing.YearsCount + 1 && _speed > 0)
                {
                    _speed = 0;
                    SendMessageUpwards("OnTimelinePointerUp", false, SendMessageOptions.DontRequireReceiver);
                    SendMessageUpwards("OnRotateBigGear", NowPointTxt(), SendMessageOptions.DontRequireReceiver);
                    return;
                }

                SetRotate(_speed);

                // Inertia decays by 3% per frame. From the 7.2 maximum it takes about 65 frames to
                // reach 1, after which the bounce branch snaps.
                _speed *= 0.97f;
                if (Mathf.Abs(_speed) <= 1)
                {
                    _bouncing = true;
                    SendMessageUpwards("OnRotateBigGear", NowPointTxt(), SendMessageOptions.DontRequireReceiver);
                }
                else
                {
                    SendMessageUpwards("OnRotateBigGear", NowPointTxt(), SendMessageOptions.DontRequireReceiver);
                }
            }
        }

        /// <summary>
        /// 目前指向數字編號 為0~19
        /// </summary>
        /// <returns></returns>
        private int NowPointTxt()
        {
            // Slot numbers fall as z grows. With 18-degree slots, z in [9, 27) gives 20 - floor((z
            // + 9) / 18) = 19 and z in [27, 45) gives 18. z below 9, or from 351 up, gives 0.
            if (-1 * ChildGroup.transform.rotation.eulerAngles.z > 360 - StartAngle || ChildGroup.transform.rotation.eulerAngles.z < StartAngle)
                return 0;
            return NODE - System.Convert.ToInt32(Mathf.Floor((ChildGroup.transform.rotation.eulerAngles.z + StartAngle) / UnitAngle));
        }

        /// <summary>
        /// 回部分位置。如果加上 animateTime 就越容易卡在單格
        /// </summary>
        private IEnumerator FixRotate(int pointTxt, bool showAnimation = true)
        {
            // Only one snap runs at a time; a call made while one is active is dropped.
            if (_fixingRotate)
                yield break;

            int nowPoint = pointTxt;
            _fixingRotate = true;
            // Slot n rests at (20 - n) * 18 degrees; temp is the shortest signed turn to it,
            // folded into -180 to 180.
            float finalz = (NODE - nowPoint) * UnitAngle;
            float temp = finalz - ChildGroup.transform.eulerAngles.z;
            if (temp > 180)
                temp -= 360;
            else if (temp < -180)
                temp += 360;

            float animateTime = 0.1f;
            bool moreBounce = false;
            int extraBounce = 5;
            // For turns of 5 or less, including every negative one, an extra 5 degrees (-5 when
            // negative) is added to the overshoot and taken back in the return step.
            if (temp <= extraBounce)
            {
                moreBounce = true;
                if (temp < 0)
                    extraBounce *= -1;
            }

            if (showAnimation)
            {
                float offset = 1.5f;

                // The two tweens, 1.5 * temp then -0.5 * temp, sum to temp, giving an overshoot
                // and return. E.g. temp 4 gives 4 * 1.5 + 5 = 11, then -2 - 5 = -7, net 4.
                // TotalRotation receives the same amounts so it stays in step.
                float newTemp = !moreBounce ? temp * offset : temp * offset + extraBounce;
                TotalRotation += newTemp;
                SmallGear.transform.DORotate(new Vector3(0, 0, newTemp / -2), animateTime, RotateMode.LocalAxisAdd);
                ChildGroup.transform.DORotate(new Vector3(0, 0, newTemp), animateTime, RotateMode.LocalAxisAdd);
                yield return new WaitForSeconds(animateTime);

                offset = -.5f;
                newTemp = !moreBounce ? temp * offset : temp * offset - extraBounce;
                TotalRotation += newTemp;
                SmallGear.transform.DORotate(new Vector3(0, 0, newTemp / -2), animateTime, RotateMode.LocalAxisAdd);
                ChildGroup.transform.DORotate(new Vector3(0, 0, newTemp), animateTime, RotateMode.LocalAxisAdd);
                yield return new WaitForSeconds(animateTime);
            }
            else
            {
                SetRotate(temp);
            }

            _fixingRotate = false;
        }

        /// <summary>
        /// <para>根據目標設定旋轉值</para>
        /// </summary>
        /// <param name="targetZ"></param>
        public void SetRotate(float targetZ)
        {
            // Only values above 180 are folded, e.g. 350 becomes -10. TotalRotation, the small
            // gear (half, opposite) and the main gear then move together.
            if (targetZ > 180)
                targetZ -= 360;

            TotalRotation += targetZ;
            SmallGear.transform.Rotate(0, 0, targetZ / -2);
            ChildGroup.transform.Rotate(0, 0, targetZ);
        }

        /// <summary>
        /// <para>設定搜尋方向要為正還負</para>
        /// </summary>
        /// <param name="prev">
        /// <para>true為倒退，否則向未來</para>
        /// </param>
        public void SetSearch(bool prev)
        {
            // Changes only the sign: prev true makes _searchSpeed negative and false makes it
            // positive, keeping its size at 9.
            _searching = true;
            if (!prev && _searchSpeed < 0)
            {
                _searchSpeed *= -1;
            }
            else if (prev && _searchSpeed > 0)
            {
                _searchSpeed *= -1;
            }
        }

        public void StopSearch()
        {
            // Hands over to the bounce branch, which snaps to the nearest slot on the next Update.
            _searching = false;
            _speed = 0;
            _bouncing = true;
        }
    }
}
