/*
 * Adds live shelf state to a mall pack: a remaining-time value that a TimerEx countdown updates
 * once per second, with each change announced through a lazily created MallEvent. Listeners get
 * TIME_COUNTDOWN_UPDATE on every set and TIME_OUT whenever the value is zero or below, each
 * carrying the pack ID.
 */
using Common.Event;

namespace Common.Mall
{
    public class MallDB : MallBase
    {
        private MallEvent _event;
        private int _shelvesRemainTime;

        public MallDB(int configID) : base(configID) { }

        public MallDB(int configID, int shelvesRemainTime, bool isActivity = false) : base(configID)
        {                        
            SetRemainTime(shelvesRemainTime);
            IsActivity = isActivity;
        }

        public MallEvent Event
        {
            get
            {
                // Created on first access, so every listener and every dispatch shares this one
                // instance.
                if (_event == null)
                    _event = new MallEvent();
                return _event;
            }
        }

        /// <summary>
        /// -1為永久
        /// 0為下架
        /// 大於0為架上可購買
        /// </summary>
        public int ShelvesRemainTime
        {
            get { return _shelvesRemainTime; }
            set {
                _shelvesRemainTime = value;
                Event.DispatchCallback(MallEventType.TIME_COUNTDOWN_UPDATE, new object[]{ID});
                // Any value at or below zero, including -1, stops the timer and raises TIME_OUT
                // after the update event.
                if (_shelvesRemainTime <= 0)
                {
                    RemoveTimer();
                    Event.DispatchCallback(MallEventType.TIME_OUT, new object[]{ID});
                }
            }
        }

        public bool IsShelves
        {
            get { return _shelvesRemainTime == 0; }
        }

        public bool IsFixedCardPack
        {
            get { return _shelvesRemainTime == -1; }
        }

        public bool IsActivity { get; set; }

        public void SetRemainTime(int shelvesRemainTime)
        {
            ShelvesRemainTime = shelvesRemainTime;
            // Only a positive time starts a countdown; each per-second tick goes back through the
            // setter, so each tick raises an update event.
            if (shelvesRemainTime > 0)
            {
                TimerEx.Countdown(ShelvesRemainTime)
                    .On1Second(x => { ShelvesRemainTime = (int)x; })
                    .OnCompleted(x =>
                        {
                            ShelvesRemainTime = 0;
                            TimerEx.RemoveTimer(this);
                        })
                    .Start();
            }
        }

        public void RemoveTimer()
        {
            TimerEx.RemoveTimer(this);
        }

        public bool IsEnoughResource(int num)
        {
            if (Data.PBDatas.UserData.GetUserResourceNumByType(Currency , SubCurrency) >= GetCaPackCurrency(num))
                return true;
            return false;
        }

        private int GetCaPackCurrency(int num)
        {
            // Exactly 10 selects the ten-draw price; any other count, e.g. 5, is charged the
            // single price, not a multiple of it.
            return num == 10 ? MoneyTen : Money;
        }
    }
}
