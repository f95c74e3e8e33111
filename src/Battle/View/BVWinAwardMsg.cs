/*
 * Win sub-panel that animates money, experience and level gain, then opens the dropped treasure
 * chests. Initial reads the RID190Result, builds the chests and draws the EXP bar at its
 * pre-battle state. ShowImplementation counts money and gained EXP up from zero, runs the bar
 * through every level gained, opens the chests and, if the level rose, spawns the level-up
 * message. PBDatas.UserData.Frame is used as the post-battle EXP total, so it must already be
 * updated before Show runs.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Common.Data;
using Common.Settings;
using DG.Tweening;
using System;
using UnityEngine.UI;
using Common.Audio;
using HeavyDutyInspector;

namespace Battle.View
{
    public class BVWinAwardMsg : BVBaseWinSubMsg
    {
        [Comment("拼圖名稱", CommentType.Info)]
        public Text UIJigsawName;

        [Comment("關卡名稱", CommentType.Info)]
        public Text UIBattleName;

        [Comment("銀幣", CommentType.Info)]
        public Text UIMoney;

        [Comment("EXP", CommentType.Info)]
        public Text UIExp;

        [Comment("Level", CommentType.Info)]
        public Text UILevel;

        [Comment("EXP Bar", CommentType.Info)]
        public Image UIExpBar;

        [Comment("EXP剩餘數量", CommentType.Info)]
        public Text UIExpRemain;

        [Comment("掉落寶箱內容", CommentType.Info)]
        public GameObject TreasureAwardContent;

        [Comment("升級訊息資源", CommentType.Info)]
        public BVWinUpGradeMsg SourceUpGradeMsg;

        private int _money;
        private int _oldExp;
        private int _oldLv;
        private List<BVOpenTreasure> _dropTreasures = new List<BVOpenTreasure>();

        public override void Initial(object[] param)
        {
            RID190Result result = (RID190Result)param[0];
            _money = result.Money;
            _oldExp = result.OldExp;
            _oldLv = result.OldLevel;

            CreateAwardItem(result.AwardItemsV2);

            UIMoney.text = "0";
            UIExp.text = "0";

            UIJigsawName.text = BData.Info.JigsawName;
            UIBattleName.text = BData.Info.BattleName;

            // The bar shows progress inside the old level. If GetUserExp gives 100 for the old
            // level and 250 for the next, and old EXP is 160: oldLeftExp is 60, the span is 150,
            // the fill is 0.4 and the remaining text shows 90.
            int oldNextNeedExp = PBSettingsV3.Level.GetUserExp(_oldLv + 1) - PBSettingsV3.Level.GetUserExp(_oldLv);
            int oldLeftExp = _oldExp - PBSettingsV3.Level.GetUserExp(_oldLv);
            UIExpBar.fillAmount = (float)oldLeftExp / oldNextNeedExp;
            UILevel.text = "Lv." + _oldLv;
            UIExpRemain.text = (oldNextNeedExp - oldLeftExp).ExFormatNumberWithComma();
        }

        protected override IEnumerator ShowImplementation()
        {
            gameObject.SetActive(true);

            yield return new WaitForSeconds(1);
            PBAudio.Play(AudioID.NumberRun);
            // Tweens from 0 to _money over half a second, truncating each tick to int and
            // formatting it with commas.
            yield return DOVirtual.Float(0, _money, 0.5f, x => {
                UIMoney.text = ((int)x).ExFormatNumberWithComma();
            }).WaitForCompletion();
            
            PBAudio.Play(AudioID.NumberRun);
            yield return DOVirtual.Float(0, PBDatas.UserData.Frame - _oldExp, 0.5f, x =>
            {
                UIExp.text = ((int)x).ExFormatNumberWithComma();
            }).WaitForCompletion();
            // The level-by-level bar animation must finish before any chest opens.
            yield return CoroutineV2.StartCoroutine(RunExpAnum(_oldExp, PBDatas.UserData.Frame - _oldExp, _oldLv));
            
            // All chests open in the same frame, with no wait between them.
            for (int i = 0; i < _dropTreasures.Count; i++)
            {
                _dropTreasures[i].Open();
            }

            yield return new WaitForSeconds(0.6f);

            // The level-up message is started but not awaited, so ShowImplementation finishes
            // while it plays.
            if(PBDatas.UserData.Level > _oldLv)
            {
                yield return new WaitForSeconds(0.5f);
                BVWinUpGradeMsg msg = gameObject.ExAddChild(SourceUpGradeMsg.gameObject).GetComponent<BVWinUpGradeMsg>();
                CoroutineV2.StartCoroutine(msg.Show(_oldLv, PBDatas.UserData.Level));
            }
        }

        protected override IEnumerator HideImplementation()
        {
            MsgAnimator.Play("BattleWinPanel_Out");
            yield break;
        }

        private void CreateAwardItem(List<BVAwardItem> awardItem)
        {
            for (int i = 0; i < awardItem.Count; i++)
            {               
                _dropTreasures.Add(BVOpenTreasure.Create(TreasureAwardContent, awardItem[i]));
            }
        }

        #region Anum
        private IEnumerator RunExpAnum(int oldExp, int addExp, int oldLevel)
        {
            // Walks from the old level up to the current one, spending addExp level by level; the
            // loop does nothing once addExp is spent.
            for (int i = oldLevel; i <= PBDatas.UserData.Level; i++)
            {
                if (addExp > 0)
                {
                    // This is the EXP still needed to reach level i+1. Example, with thresholds
                    // 100 (lv3), 250 (lv4) and 450 (lv5), old level 3, oldExp 160 and addExp 200.
                    // At i=3, remainExp is 90, the bar fills, the text shows Lv.4 and 110 is left.
                    // At i=4, remainExp is 200; since 110 is less, oldExp becomes 360 and the bar
                    // goes to 110/200 = 0.55.
                    int remainExp = PBSettingsV3.Level.GetUserExp(i + 1) - oldExp;
                    if (addExp >= remainExp)
                    {
                        oldExp = oldExp + remainExp;
                        addExp = addExp - remainExp;
                        yield return RunBar(
                            (PBSettingsV3.Level.GetUserExp(i + 1) - PBSettingsV3.Level.GetUserExp(i)),
                            (PBSettingsV3.Level.GetUserExp(i + 1) - PBSettingsV3.Level.GetUserExp(i)),
                            remainExp).Single().Start();
                        UILevel.text = "Lv." + (i + 1);
                        // Once level i+1 reaches the value in PBSettingsV3.Fixed[48], the bar is
                        // left full and the walk stops, even if addExp remains.
                        if((i + 1) >= (int)PBSettingsV3.Fixed[48].Value)
                        {
                            UIExpBar.fillAmount = 1f;
                            break;
                        }
                        else
                        {
                            // Otherwise the bar is reset to empty for the next level.
                            UIExpBar.fillAmount = 0;
                        }
                    }
                    else
                    {
                        oldExp = oldExp + addExp;
                        addExp = 0;
                        yield return RunBar((oldExp - PBSettingsV3.Level.GetUserExp(i)),
                            (PBSettingsV3.Level.GetUserExp(i + 1) - PBSettingsV3.Level.GetUserExp(i)),
                            remainExp).Single().Start();
                    }
                }
            }
        }

        private IEnumerator RunBar(int nowExp, int maxExp, int remainExp)
        {
            float rate = (float)nowExp / maxExp;
            // Duration scales with the part of the bar still to fill: 0.5 s from empty, 0.3 s from
            // 0.4.
            float sec = (1f - UIExpBar.fillAmount) * 0.5f;

            // Bar fill and remaining-EXP counter run side by side, and both must finish. The
            // counter goes from remainExp down to maxExp - nowExp, so 200 down to 90 at the second
            // step of the example above.
            yield return CoroutineV2.Parallel(
                UIExpBar.DOFillAmount(rate, sec).ExWaitForCompletion(),
                DOVirtual.Float(remainExp, (maxExp - nowExp), sec, x => {
                    UIExpRemain.text = ((int)x).ExFormatNumberWithComma();
                }).ExWaitForCompletion()).Start();
        }
        #endregion
    }
}
