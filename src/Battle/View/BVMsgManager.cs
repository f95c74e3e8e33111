/*
 * Routes battle messages by BattleMsgType to message views, most of which are loaded from
 * Resources the first time they are shown. Initial fills a fixed table in which only ComboMsg is
 * wired in advance, and starts Initial on each view already present. ShowMsg builds a serial
 * routine that turns Mask on, creates the view if needed, shows it, and turns Mask off again.
 * HideMsg and TryGetMsg read the same table, and an unknown type gets a warning and an empty
 * routine. ShowWinMsg chains a firework effect, the win music, a 1.2 s wait and the win message,
 * then clears the effect layer.
 */
#region using

using System;
using System.Collections;
using System.Collections.Generic;
using Battle.Data;
using Common.Audio;
using HeavyDutyInspector;
using UnityEngine;

#endregion

namespace Battle.View
{
    public class BVMsgManager : BVBaseManager
    {
        #region Public - Var

        [Comment("Ch技發動訊息資源", CommentType.Info)]
        public GameObject SourceChStart;

        [Comment("Combo訊息", CommentType.Info)]
        public BVBaseMsg ComboMsg;

        [Comment("主要遮罩", CommentType.Info)]
        public GameObject Mask;
        #endregion

        #region Private - Var

        /// <summary>
        /// Only the types listed in Initial have keys; a null value means that view has not been
        /// loaded yet.
        /// </summary>
        private IDictionary<BattleMsgType, BVBaseMsg> _dicMsg;

        #endregion

        #region Private - Function

        public override void Initial()
        {
            _dicMsg = new Dictionary<BattleMsgType, BVBaseMsg>
                      {
                          {BattleMsgType.MissionStartMsg, null},
                          {BattleMsgType.MainSkillCheckMsg, null},
                          {BattleMsgType.DumpSkillCheckMsg, null},
                          {BattleMsgType.ComboMsg, ComboMsg},
                          {BattleMsgType.WaveMsg, null},
                          {BattleMsgType.ActiveSkillMsg, null},
                          {BattleMsgType.InfoMsg, null},
                          {BattleMsgType.FloorInfoMsg, null},
                          {BattleMsgType.SettingMsg, null},
                          {BattleMsgType.SupportMsg, null},
                          {BattleMsgType.WinMsg, null},
                          {BattleMsgType.LoseMsg, null},
                          {BattleMsgType.WarningMsg, null},
                          {BattleMsgType.AttributeGuideMsg, null},
                          {BattleMsgType.BossTalkMsg, null},
                      };

            foreach (var data in _dicMsg)
            {
                // Each view's Initial is started but not awaited, since this method is not a
                // coroutine.
                if (data.Value != null)
                {
                    data.Value.Initial()
                        .Single()
                        .Start();
                }
            }
        }

        public override void Delect()
        {
            foreach (var data in _dicMsg)
            {
                if (data.Value != null)
                {
                    data.Value.Delect();
                }
            }
        }

        public IEnumerator ShowMsg(BattleMsgType type, params object[] param)
        {
            if (_dicMsg.ContainsKey(type))
            {
                // Each routine is wrapped in a Func so it is created only when invoked; the Show
                // step therefore reads _dicMsg[type] after CreateMsg has stored the new view.
                IList<Func<IEnumerator>> routines = new List<Func<IEnumerator>>();

                // 開始時-開啟遮罩
                routines.Add(()=>CoroutineV2.Action(()=>{ Mask.SetActive(true);}, 0f));
                
                // Checked while building the sequence, so the first call for a type adds the load
                // step and later calls skip it.
                if (_dicMsg[type].ExIsNull())
                {
                    routines.Add(() => CreateMsg(type));
                }

                routines.Add(() => _dicMsg[type].Show(param));
                
                // 結束時-關閉遮罩
                routines.Add(()=>CoroutineV2.Action(()=>{ Mask.SetActive(false);}, 0f));
                // Returned without starting; the caller starts it, as CreateBoss does.
                return routines.Serial();
            }

            DebugEx.LogWarning("沒有這個訊息介面 : ", type);
            return new EmptyRoutine();
        }

        public IEnumerator HideMsg(BattleMsgType type, params object[] param)
        {
            // A type that exists but has not been loaded yet also gets the warning and an empty
            // routine.
            if (_dicMsg.ContainsKey(type) && !_dicMsg[type].ExIsNull() )
            {
                return _dicMsg[type].Hide(param);
            }

            DebugEx.LogWarning("沒有這個訊息介面 : ", type);
            return new EmptyRoutine();
        }

        public BVBaseMsg TryGetMsg(BattleMsgType type)
        {
            // Gives null both for types not in the table and for views not loaded yet.
            if(_dicMsg.ContainsKey(type))
            {
                return _dicMsg[type];
            }
            return null;
        }

        private IEnumerator CreateMsg(BattleMsgType type)
        {
            // The path is "Battle/Msg/BV" plus the enum name; for WinMsg that is
            // "Battle/Msg/BVWinMsg".
            var req = Resources.LoadAsync("Battle/Msg/BV" + type, typeof(GameObject));

            yield return req;

            var msg = gameObject.ExAddChild(req.asset as GameObject);
            // The new view stays inactive until its Show runs.
            msg.SetActive(false);
            // Replaces the null entry so later calls reuse this view instead of loading it again.
            _dicMsg[type] = msg.GetComponent<BVBaseMsg>();
            yield return _dicMsg[type].Initial()
            .Single()
            .Start();
        }

        #endregion

        #region On - Event

        public IEnumerator ShowWinMsg(params object[] param)
        {
            var routines = new List<IEnumerator>
                           {
                               BVEffectManager.Create(
                                                      BController.Effect3DLayer
                                                    , BattleEffectType.Other
                                                    , "EffectOther_VictoryFirework"
                                                    , 0
                                                    , new Vector3(0, 144f, 0)
                                                    , new Vector3(200, 200, 1)
                                                    , null)
                             , PBAudio.EnumeratorPlay(AudioID.BG_ResultWin)
                             , CoroutineV2.WaitTime(1.2f)
                             , ShowMsg(BattleMsgType.WinMsg, param)
                           };

            yield return routines.Serial().Start();
            // Runs after the win message finishes, removing the firework and anything else on the
            // effect layer.
            BController.Effect3DLayer.ExRemoveAllChildren();
        }

        #endregion

        #region 額外傷害時間

        /// <summary>
        /// 依設定判斷是否開啟額外傷害時間(有些模式不會有)
        /// </summary>
        public IEnumerator ShowExHurtTimeMsg()
        {
            // The round comes from settings for BData.ExHurtStep; a positive value only logs, and
            // both paths return an empty routine.
            var round = Common.Settings.PBSettingsV3.BattleValue.GetExHurtRound(BData.ExHurtStep);

            //判斷現在的現場回合是否開啟額外傷羞時間
            if (round > 0)
            {
                DebugEx.Log("第", round, "回合開啟額外傷害時間");

                return new EmptyRoutine();
            }

            return new EmptyRoutine();
        }

        #endregion
    }
}
