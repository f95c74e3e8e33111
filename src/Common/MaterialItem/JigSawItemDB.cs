/*
 * Represents a held jigsaw piece with a display flag and an optional countdown; when the countdown
 * ends, the piece is removed from jigsaw data.
 */
using System.Collections.Generic;

namespace Common.MaterialItem
{
    public class JigSawItemDB : JigSawItemBase
    {
        private ITimer _timer;

        public JigSawItemDB(int configID, bool display, int time = -1) : base(configID)
        {
            Display = display;
            SetJgTimer(time);
        }

        public JigSawItemDB(Json db) : base(db[1][0].IntValue)
        {
            Display = (bool) db[1][1];
            // The remaining time is optional, and a two-element payload starts no timer.
            if (db[1].Count >= 3)
                SetJgTimer((int) db[1][2]);
        }

        public ITimer ActivityTimer
        {
            get { return _timer; }
        }

        private void SetJgTimer(int time)
        {
            // Only a positive time starts a countdown; -1, 0 and negative values leave
            // ActivityTimer null.
            if (time != -1 && time > 0)
                _timer = TimerEx.Countdown(time).OnCompleted(RemoveResource).Start();
        }

        public bool Display { get; set; }

        public override void AddToResource()
        {
            Data.PBDatas.JigsawData.AddJigsaw(this);
        }

        /// <summary>
        /// The unused float parameter lets this method be passed to OnCompleted and RemoveEvent as
        /// a method group.
        /// </summary>
        public void RemoveResource(float time = 0)
        {
            Data.PBDatas.JigsawData.RemoveJigsaw(this);
        }

        public void RemoveTimerEvent()
        {
            // This needs an existing timer, so call it only when ActivityTimer is not null.
            _timer.RemoveEvent(RemoveResource);
            _timer.Remove();
            _timer = null;
        }
    }
}
