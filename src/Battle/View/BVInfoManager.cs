/*
 * Keeps the battle HUD in step with the battle data: the treasure counts, the step text, the round
 * number, a countdown timer and the predicted-shape icons. Initial binds the three treasure labels
 * by child path and picks the treasure or round panel for the battle type. Restore then pushes the
 * current BData values into those widgets. SetTimer runs a per-second countdown on UITime and,
 * when it finishes, starts BController.UpdateBattleTimer; Delect removes that timer.
 */
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Battle.Data;
using HeavyDutyInspector;

namespace Battle.View {

    public class BVInfoManager : BVBaseManager {

        [Comment("進程", CommentType.Info)]
        public Text UIStep;

        [Comment("回合資訊", CommentType.Info)]
        public Text UIRound;

        [Comment("倒數資訊", CommentType.Info)]
        public Text UITime;

        [Comment("寶箱介面", CommentType.Info)]
        public GameObject TreasurePanel;

        [Comment("屬性相剋圖", CommentType.Info)]
        public GameObject AttributeImage;

        [Comment("Debug介面", CommentType.Info)]
        public GameObject DebugController;

        [Comment("Debug按鈕", CommentType.Info)]
        public GameObject DebugButton;

        [Comment("預判拼圖", CommentType.Info)]
        public Image[] PredictShapes;

        /// <summary>
        /// Holds only the three types bound in Initial. UpdateTreasureNum skips types that have no
        /// entry and GetTreasureText returns null for them, but SetTreasuresNum indexes directly
        /// and throws KeyNotFoundException for an unbound type.
        /// </summary>
        IDictionary<TreasureType, Text> _treasureTexts = new Dictionary<TreasureType, Text>();

        public override void Initial() {
            _treasureTexts.Add(TreasureType.Type1, transform.ExBindComponent<Text>("TreasurePanel/Treasure1/Text"));
            _treasureTexts.Add(TreasureType.Type2, transform.ExBindComponent<Text>("TreasurePanel/Treasure2/Text"));
            _treasureTexts.Add(TreasureType.Type3, transform.ExBindComponent<Text>("TreasurePanel/Treasure3/Text"));

            //
            // 設定UI狀態
            //
            switch (BData.Type) {
                case BattleType.PVE:
                    TreasurePanel.SetActive(true);
                    UIRound.transform.parent.gameObject.SetActive(false);
                    break;
                case BattleType.TEACH_1:
                case BattleType.TEACH_2:
                case BattleType.TEACH_3:
                case BattleType.GUIDE_TASK_1:
                case BattleType.GUIDE_TASK_2:
                    TreasurePanel.SetActive(true);
                    UIRound.transform.parent.gameObject.SetActive(false);
                    break;
                case BattleType.PVP_CROSS:
                case BattleType.PVP_CITADEL:
                    TreasurePanel.SetActive(false);
                    UIRound.transform.parent.gameObject.SetActive(true);
                    break;
            }
            // The countdown stays hidden until SetTimer first runs; the debug button is always
            // hidden at start.
            UITime.transform.parent.gameObject.SetActive(false);
            DebugButton.gameObject.SetActive(false);
        }

        public override void Delect() {
            TimerEx.RemoveTimer(UITime);
        }

        /// <summary>
        /// Yields nothing, so all four updates run on the first MoveNext call.
        /// </summary>
        public override IEnumerator Restore() {
            SetStep(BData.Steps.NowStep);
            SetRound(BData.NowRound);
            UpdatePredictShape();
            UpdateTreasureNum();
            yield break;
        }

        /// <summary>
        /// Update Treasures UI Number
        /// </summary>
        void UpdateTreasureNum() {
            // Walks every TreasureType value but writes only to labels that Initial bound.
            foreach (TreasureType type in Enum.GetValues(typeof(TreasureType))) {
                if (_treasureTexts.ContainsKey(type)) {
                    _treasureTexts[type].text = "x " + BData.Record.GetTreasuresNum(type);
                }
            }
        }

        /// <summary>
        /// Update Round UI Number
        /// </summary>
        void UpdateRoundNum() {
            foreach (TreasureType type in Enum.GetValues(typeof(TreasureType))) {
                if (_treasureTexts.ContainsKey(type)) {
                    _treasureTexts[type].text = "x " + BData.Record.GetTreasuresNum(type);
                }
            }
        }

        public Text GetTreasureText(TreasureType type) {
            return _treasureTexts.ContainsKey(type) ? _treasureTexts[type] : null;
        }

        public void SetStep(int step) {
            UIStep.text = BData.Steps.WavaString(step, "{0}/{1}");
        }

        public void SetRound(int round) {
            UIRound.text = round.ToString();
        }

        public void SetTimer(int sec) {
            // Clears any earlier countdown on this label first, so repeated calls never stack two
            // timers.
            TimerEx.RemoveTimer(UITime);
            UITime.transform.parent.gameObject.SetActive(true);
            UITime.text = sec.ExFormatTimeMMSS();
            // For zero or a negative value the label shows that value and no countdown starts, so
            // UpdateBattleTimer is not triggered from here.
            if (sec > 0) {
                TimerEx.Countdown(UITime, (float)sec)
                    .On1Second((x) => {
                        // The cast truncates the remaining time; for example, 59.7 is shown as 59.
                        UITime.text = ((int)x).ExFormatTimeMMSS();
                    })
                    .OnCompleted(x => {
                        // 強制切換下一回合或下一波
                        TimerEx.RemoveTimer(UITime);
                        // Removing the timer before starting the battle-timer coroutine means a
                        // later SetTimer call starts from a clean label.
                        CoroutineV2.Single(BController.UpdateBattleTimer()).Start();
                    })
                    .Start();
            }

        }

        /// <summary>
        /// 動態播放寶箱數量文字變化
        /// </summary>
        public IEnumerator SetTreasuresNum(TreasureType type) {
            // The count text is set before the animation starts, so the zoom plays on the new
            // number. The label needs an Animator component.
            _treasureTexts[type].text = "x " + BData.Record.GetTreasuresNum(type);
            var anim = _treasureTexts[type].GetComponent<Animator>();
            anim.enabled = true;
            anim.Play("ZoomIn");
            // The Animator runs for only 0.5 s and is then disabled, which leaves the label on
            // whatever frame the clip reached.
            yield return new WaitForSeconds(0.5f);
            anim.enabled = false;
        }

        /// <summary>
        /// 更新預判消除拼圖
        /// </summary>
        public void UpdatePredictShape() {
            // Icon slots are filled from BData.Box.PredictShapes in order. For example, with three
            // slots and two predictions, slots 0 and 1 are set and shown and slot 2 is hidden.
            // Predictions beyond the slot count are ignored.
            for (int i = 0; i < PredictShapes.Length; i++) {
                if (i < BData.Box.PredictShapes.Count) {
                    var item = BData.Box.PredictShapes[i];
                    // The last argument, false, is passed through to MapAttributeSetting.Set
                    // unchanged.
                    BController.Source.MapAttributeSetting.Set(PredictShapes[i], item.Attribute, false);
                    PredictShapes[i].gameObject.SetActive(true);
                }
                else {
                    PredictShapes[i].gameObject.SetActive(false);
                }
            }
        }

        public void OnOpenSettings() {
            CoroutineV2.StartCoroutine(
                BController.BattleMsgManager.ShowMsg(BattleMsgType.SettingMsg)
            );
        }

        public void OnAttributeGuide() {
            CoroutineV2.StartCoroutine(
                BController.BattleMsgManager.ShowMsg(BattleMsgType.AttributeGuideMsg)
            );
        }

        public void OnOpenDebugPanel() { }

    }
}
