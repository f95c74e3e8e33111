/*
 * In-battle settings menu. It shows the current wave and round, music and sound toggles, a battle
 * info panel chosen by battle type, and a leave button. Initial fills the texts and subscribes
 * UpdateStep to step events. It then asynchronously loads the info panel. Show refreshes the
 * panel, the round and whether leaving is allowed. Leaving asks for confirmation, then closes the
 * menu and starts the give-up flow. Delect removes the step subscription.
 */
using UnityEngine;
using System.Collections;
using Cyrevio.UI;
using Engine.Message;
using Engine.AudioV2;
using Battle.Data;
using Common.Data;
using UnityEngine.UI;

namespace Battle.View
{
    public class BVSettingMsg : BVBaseMsg
    {
        [HeavyDutyInspector.Comment("進程", HeavyDutyInspector.CommentType.Info)]
        public Text UIStep;
        [HeavyDutyInspector.Comment("回合", HeavyDutyInspector.CommentType.Info)]
        public Text UIRound;
        [HeavyDutyInspector.Comment("戰鬥資訊介面", HeavyDutyInspector.CommentType.Info)]
        public GameObject InfoPanel;

        [HeavyDutyInspector.Comment("確認離開訊息", HeavyDutyInspector.CommentType.Info)]
        public Text CheckLeaveTxt;
        [HeavyDutyInspector.Comment("音樂開關", HeavyDutyInspector.CommentType.Info)]
        public TabButton UIMusic;
        [HeavyDutyInspector.Comment("音效開關", HeavyDutyInspector.CommentType.Info)]
        public TabButton UISound;
        [HeavyDutyInspector.Comment("離開戰鬥按鈕", HeavyDutyInspector.CommentType.Info)]
        public ButtonEx2 LeaveBattleBtn;

        private BVBaseInfoMsg _baseInfoPanel;

        #region 層級操作

        public override System.Collections.IEnumerator Initial()
        {
            UpdateRound();
            UpdateStep();
            UpdateSettingPanel();
            // Paired with RemoveCallback in Delect, so the wave text updates only while this menu
            // exists.
            BData.BattleEvent.AddCallback(BattleEventType.Step, UpdateStep);

            return CreateInfoPanel();
        }

        public override void Delect()
        {
            base.Delect();
            BData.BattleEvent.RemoveCallback(BattleEventType.Step, UpdateStep);
        }

        public override System.Collections.IEnumerator Show(object[] param = null)
        {
            // Null until CreateInfoPanel has finished loading.
            if (_baseInfoPanel != null)
                _baseInfoPanel.Show();

            UpdateRound();
            // The round is re-read on every open because Initial reads it only once.
            UpdateBtnStatus();

            gameObject.SetActive(true);
            yield break;
        }

        private void UpdateBtnStatus()
        {
            //教學關不能離開
            LeaveBattleBtn.interactable = !Common.Data.PBDatas.UserData.NeedTutorialStep;
        }

        #endregion

        private IEnumerator CreateInfoPanel()
        {
            ResourceRequest req = null;

            // Citadel battles reuse the cross-server info panel.
            switch (BData.Type)
            {
                case BattleType.PVE:
                case BattleType.TEACH_1:
                case BattleType.TEACH_2:
                case BattleType.TEACH_3:
                case BattleType.GUIDE_TASK_1:
                case BattleType.GUIDE_TASK_2:
                    req = Resources.LoadAsync("Battle/Msg/SettingMsg/BVPVEInfoPanel", typeof(GameObject));
                    yield return req;
                    break;
                case BattleType.PVP_CROSS:
                case BattleType.PVP_CITADEL:
                    req = Resources.LoadAsync("Battle/Msg/SettingMsg/BVPVPCrossInfoPanel", typeof(GameObject));
                    yield return req;
                    break;
            }

            var info = InfoPanel.ExAddChild((GameObject)req.asset);
            _baseInfoPanel = info.GetComponent<BVBaseInfoMsg>();
            _baseInfoPanel.Initial();
        }

        private void UpdateRound()
        {
            UIRound.text = BData.NowRound.ToString();
            // The colour is reapplied on every update.
            UIRound.color = ColorEx.GetColorFromRGB(236, 216, 165);
        }

        /// <summary>
        /// The parameter is ignored; it exists only so the method matches the battle event callback
        /// signature.
        /// </summary>
        private void UpdateStep(object[] param = null)
        {
            UIStep.text = BData.Steps.WavaString(BData.Steps.NowStep);
        }


        private void UpdateSettingPanel()
        {
            // Toggles are set from the audio manager once in Initial; the switch handlers below
            // write changes back.
            UIMusic.IsOn = AudioManagerV2.MusicOn;
            UISound.IsOn = AudioManagerV2.SoundOn;
        }

        public void OnClose()
        {
            CoroutineV2.StartCoroutine(Hide());
        }

        public void OnShowCheckLeave()
        {
            MessageNormalData msg = null;
            var str = string.Empty;
            // Citadel battles use their own leave warning text.
            if (BData.Type == BattleType.PVP_CITADEL)
            {
                str = Common.Settings.PBSettingsV3.String[5005].Msg;
            }
            else
            {
                str = Common.Settings.PBSettingsV3.String[16050].Msg;
            }
            // Only the yes answer leaves the battle.
            msg = MessageNormalMethod.CreateYesNo(str, (x) => { OnLeaveBattle(); });
            msg.TitleName = "確定要離開戰鬥嗎?";
            MessageManager.AddMessage(gameObject, msg);
        }

        public void OnLeaveBattle()
        {
            // The menu is hidden before the give-up flow starts.
            OnClose();
            CoroutineV2.Single(BController.RunGiveUp()).Start();
        }
        #region 系統設定

        public void OnSwitchMusic()
        {
            AudioManagerV2.MusicOn = UIMusic.IsOn;
        }

        public void OnSwitchSound()
        {
            AudioManagerV2.SoundOn = UISound.IsOn;
        }

        public void OnSetMusic(int id)
        {
        }

        #endregion

    }
}
