/*
 * Keeps the client-side state of the rob feature: the current step, target, status, reports and
 * two countdowns, with changes announced through RobEvent. SetRobTimer uses Step to choose which
 * countdown to restart. Each start clears the previous timer, waits for the end of the frame, then
 * starts a TimerEx countdown and dispatches an update. When a countdown completes, it clears
 * itself and runs RobController.GetRobStep to fetch the step again. RegisterLongPolling subscribes
 * PollingBack to RPCManagerEx, which maps pushed resource codes to RobController fetches that run
 * in parallel.
 */
using Assets.Common.Scripts.RPC;
using System;
using System.Collections;
using System.Collections.Generic;

namespace Assets.Common.Scripts.Datas.UIData
{
    public class RobUIData : BaseUIData
    {
        public bool MotonFlag { get; set; }

        public bool IsLpRegister { get; set; }
        private string _channel { get; set; }
        public bool FirstRp { get; set; }
        public bool HasNewReport { get; set; }

        public RobUIData()
        {
            MotonFlag = false;
            FirstRp = true;
            IsLpRegister = false;

            // Every event and data holder is created here, so each is non-null from construction
            // onward; RobLPEvent and RobEvent cannot be replaced from outside because their
            // setters are private.
            RobLPEvent = new LongPollingDataEvent();
            RobEvent = new RobDataEvent();
            RobTarget = new RobTargetData();
            RobStatus = new RobStatusData();
            // Left at its initial true: nothing fetches the step before the first visit, so that
            // visit fetches step, weak/protect state and target as a visit after a battle does.
            AfterBattleUpdate = new ServerUpdateData();
            GiveUp = false;

            ReportInfo = new RobReportInfo();
        }

        public LongPollingDataEvent RobLPEvent { get; private set; }

        public RobDataEvent RobEvent { get; private set; }
        public RobStep Step { get; set; }
        public RobTargetData RobTarget { get; set; }
        public RobStatusData RobStatus { get; set; }
        public RobBattleTyp RobType { get; set; }

        public ServerUpdateData AfterBattleUpdate { get; set; }

        public RobReportInfo ReportInfo { get; set; }

        public bool BackKill { get; set; }

        public Action AfterFindTargetAction { get; set; }

        public bool GiveUp { get; set; }

        public ITimer RobBattleTimer;

        public ITimer RobLockTimer;

        public void SetRobTimer(int time)
        {
            // NORMAL restarts both countdowns with the same time, FIGHTING restarts only the
            // battle one and LOCK only the lock one; any other step leaves both timers untouched.
            switch (Step)
            {
                case RobStep.NORMAL:
                    SetRobLockTimer(time);
                    SetRobBattleTimer(time);
                    break;
                case RobStep.FIGHTING:
                    SetRobBattleTimer(time);
                    break;
                    
                case RobStep.LOCK:
                    SetRobLockTimer(time);
                    break;
            }
        }

        public void SetRobLockTimer(float num)
        {
            resetLockTimer();

            // A value of -1 only clears: the old lock timer is removed and no new one is started.
            if (num == -1)
                return;

            // The countdown starts inside a coroutine after a frame wait, so RobLockTimer is still
            // null for the rest of the current frame.
            CoroutineV2.Single(startCountLock(num)).Start();
        }

        IEnumerator startCountLock(float num)
        {
            //有時報告會提早回來 但發生動作是在鎖定前 故等一幀在計時
            yield return new UnityEngine.WaitForEndOfFrame();
            // The lock countdown runs 2 longer than the value passed, for example 30 becomes 32,
            // whereas the battle countdown uses its value as given.
            RobLockTimer = TimerEx.Countdown(num + 2).OnCompleted(robLockCountComplete).Start();
            RobEvent.DispatchCallback(RobDataType.LOCK_TIME_UPDATE);
        }

        public void resetLockTimer()
        {
            if (RobLockTimer != null)
            {
                // The completion handler is detached and the field is set to null, so a second
                // call to resetLockTimer does nothing.
                RobLockTimer.RemoveEvent(robLockCountComplete);
                RobLockTimer.Remove();
                RobLockTimer = null;
            }
        }

        void robLockCountComplete(float time)
        {
            resetLockTimer();
            // Once the lock countdown ends, the current step is fetched again through
            // RobController.
            CoroutineV2.Single(RobController.GetRobStep()).Start();
        }

        public void SetRobBattleTimer(float num)
        {
            // Unlike the lock path, resetStepStatus always dispatches ROB_STEP_UPDATE with false,
            // so listeners are told of a stop even when num is -1 or no timer was running.
            resetStepStatus();
            if (num == -1)
                return;

            CoroutineV2.Single(startCount(num)).Start();
        }

        IEnumerator startCount(float num)
        {
            //有時報告會提早回來 但發生動作是在鎖定前 故等一幀在計時
            yield return new UnityEngine.WaitForEndOfFrame();
            RobBattleTimer = TimerEx.Countdown(num).OnCompleted(robBattleCountComplete).Start();
            // On a restart, listeners first receive false from the reset and then this true at the
            // end of the frame.
            RobEvent.DispatchCallback(RobDataType.ROB_STEP_UPDATE , true);
        }

        void robBattleCountComplete(float time)
        {
            resetStepStatus();

            CoroutineV2.Single(RobController.GetRobStep()).Start();
        }

        void resetStepStatus()
        {
            if (RobBattleTimer != null)
            {
                RobBattleTimer.RemoveEvent(robBattleCountComplete);
                RobBattleTimer.Remove();
                RobBattleTimer = null;
            }

            RobEvent.DispatchCallback(RobDataType.ROB_STEP_UPDATE , false);
        }

        public void RegisterLongPolling(string channel)
        {
            // Each call adds PollingBack to the static event again, so after two calls every push
            // is handled twice.
            IsLpRegister = true;
            _channel = channel;

            RPCManagerEx.OnUpdateRidReceived += PollingBack;
        }

        public List<string> ReportIdList
        {
            get
            {
                // Returns null, not an empty list, when there are no reports; otherwise it returns
                // a new list of ReportIDs in ReportLists order.
                List<string> reportIdList = null;
                if (ReportInfo.ReportLists.Count > 0)
                {
                    reportIdList = new List<string>();

                    foreach (var reportData in ReportInfo.ReportLists)
                        reportIdList.Add(reportData.ReportID);
                }
                return reportIdList;
            }
        }

        void PollingBack(Json obj)
        {
            List<IEnumerator> iterator = new List<IEnumerator>();

            // The payload is treated as an array and each value is read as an integer resource
            // code. Codes other than 152 and 155 are ignored, and a repeated code queues its fetch
            // more than once.
            obj.IsArray = true;
            foreach (KeyValuePair<string, Json> info in obj)
            {
                int resourceType = (int)info.Value;
                switch (resourceType)
                {
                    case 152:
                        iterator.Add(RobController.GetRobWeakProtectInfo());
                        break;
                    case 155:
                        iterator.Add(RobController.GetRobRpStatus());
                        break;
                }
            }

            // The queued fetches are copied into an array because CoroutineV2.Parallel is given an
            // array.
            IEnumerator[] massages = new IEnumerator[iterator.Count];
            for (int i = 0; i < iterator.Count; i++)
            {
                massages[i] = iterator[i];
            }

            // If no known code arrived, no coroutine is started.
            if (massages.Length > 0)
            {
                CoroutineV2.Parallel(massages).Start(this);
            }
        }

        public override void clear()
        {
            // Only the RobEvent callbacks are removed; the timers, the long-polling subscription
            // and the data fields stay as they are.
            RobEvent.RemoveAllCallbacks();
        }
    }
}
