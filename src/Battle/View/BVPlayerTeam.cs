/*
 * Drives one hero's portrait button in the battle team bar. Init must run first: it binds a team
 * slot, copies that hero's gas and max gas, and sets the portrait and attribute icon. After that
 * the view keeps its own Gas copy, which changes only through AddGas, ClearGas or the animated
 * PlayAddGas, and it redraws the bar and the skill-ready effect after each change. CheckGas logs
 * when that copy drifts from the hero data. UpdateMask records whether the hero has a map block,
 * which both darkens the button and gates OnOpenSkill.
 */
using Battle;
using Battle.Data;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Common.Audio;
using HeavyDutyInspector;

namespace Battle.View
{
    /// <summary>
    /// 戰鬥角色隊伍 左下方
    /// </summary>
    public class BVPlayerTeam : MonoBehaviour
    {
        /// <summary>
        /// 頭像位置
        /// </summary>
        [Comment("頭像位置", CommentType.Info)]
        public RawImage UIHead;

        /// <summary>
        /// 集氣條
        /// </summary>
        [Comment("集氣條", CommentType.Info)]
        public Image GasBar;

        /// <summary>
        /// 屬性資源 0水 1火 2木 3雷
        /// </summary>
        [Comment("屬性資源 0水 1火 2木 3雷", CommentType.Info)]
        public Image UIAttribute;

        /// <summary>
        /// 主動技特效
        /// </summary>
        [Comment("主動技特效", CommentType.Info)]
        public GameObject SkillFire;

        /// <summary>
        /// 按鈕壓黑圖
        /// </summary>
        [Comment("按鈕壓黑圖", CommentType.Info)]
        public Image BtnMask;

        public BVController BController
        {
            get { return BVController.Instance; }
        }

        public BattleDataV2 BData
        {
            get { return BattleDataV2.Instance; }
        }

        /// <summary>
        /// Team slot index from Init. It is used to look up the hero in the team data and also as
        /// the hero id when searching map blocks.
        /// </summary>
        public int TeamOrderID
        {
            get;
            private set;
        }

        /// <summary>
        /// Displayed gas, kept within 0 to MaxGas by AddGas. It is separate from the hero data and
        /// changes only through this class.
        /// </summary>
        public int Gas
        {
            get;
            private set;
        }

        public int MaxGas
        {
            get;
            private set;
        }

        /// <summary>
        /// Set only in UpdateMask and false until that runs, so OnOpenSkill does nothing before the
        /// mask has been updated once.
        /// </summary>
        private bool _isOnStage;

        public void Init(int teamOrderID)
        {
            TeamOrderID = teamOrderID;
            BDHero hero = BData.Teams.GetHero(TeamOrderID);

            Gas = hero.Gas;
            MaxGas = hero.MaxGas;

            PlayerImageMethod.AddImage(UIHead, hero.TableId, PlayerImageSize.Small, hero.Kind);

            BController.Source.AttributeSmallIconSetting.Set(UIAttribute, hero.Attribute);

            UpdateGas();
        }

        /// <summary>
        /// 集氣條更新
        /// </summary>
        private void UpdateGas()
        {
            // Example: Gas 95 of 100 gives 0.95, which is drawn as 0.9. Only 100 of 100 reaches 1,
            // so a nearly full bar stays visibly short of the full state that turns on SkillFire.
            float fill = (float)Gas / (float)MaxGas;
            // 0.9 優化特效
            if (fill < 1 && fill > 0.9)
            {
                fill = 0.9f;
            }
            GasBar.fillAmount = fill;

            SkillFire.SetActive(Gas >= MaxGas);
        }

        /// <summary>
        /// 增減Gas
        /// </summary>
        /// <param name="gas">數值</param>
        public void AddGas(int gas)
        {
            // Clamps after adding. With MaxGas 100, Gas 80 plus 30 ends at 100, and Gas 10 minus
            // 30 ends at 0.
            Gas += gas;
            if (Gas < 0)
            {
                Gas = 0;
            }
            else if (Gas > MaxGas)
            {
                Gas = MaxGas;
            }

            UpdateGas();
        }

        /// <summary>
        /// 清空Gas
        /// </summary>
        public void ClearGas()
        {
            Gas = 0;

            UpdateGas();
        }

        /// <summary>
        /// 播放GasBar增加
        /// </summary>
        /// <param name="num">數值</param>
        public System.Collections.IEnumerator PlayAddGas(int num)
        {
            // Zero counts as a gain. The two branches differ only in effect name and sound. Each
            // waits 0.4 times PlayTimeRate before changing gas, so the bar and the number tip
            // appear partway through the effect, then waits 0.2 more before the coroutine ends.
            if (num >= 0)
            {
                CoroutineV2.Single(BVEffectManager.CreateDefault(gameObject, BattleEffectType.Other, "EffectOther_GasPlus", 0.8f, null)).Start(null);
                yield return new WaitForSeconds(0.4f * BattleParam.PlayTimeRate);
                PBAudio.PlayDelay(AudioID.UpGas);
                AddGas(num);
                CoroutineV2.Single(BController.TipManager.Gas(GasBar.gameObject, HipPointType.Center, num)).Start(null);
                yield return new WaitForSeconds(0.2f * BattleParam.PlayTimeRate);
            }
            else
            {
                CoroutineV2.Single(BVEffectManager.CreateDefault(gameObject, BattleEffectType.Other, "EffectOther_GasMinus", 0.8f, null)).Start(null);
                yield return new WaitForSeconds(0.4f * BattleParam.PlayTimeRate);
                PBAudio.PlayDelay(AudioID.DownGas);
                AddGas(num);
                CoroutineV2.Single(BController.TipManager.Gas(GasBar.gameObject, HipPointType.Center, num)).Start(null);
                yield return new WaitForSeconds(0.2f * BattleParam.PlayTimeRate);
            }
        }

        /// <summary>
        /// 更新按鈕黑圖
        /// </summary>
        public void UpdateMask()
        {
            // A hero counts as on stage when the map has a block for it. Off-stage heroes get a 60
            // percent black overlay; on-stage heroes get a fully transparent one.
            BDMapBlock block = BData.Map.GetBlockByHeroOID(TeamOrderID);
            _isOnStage = block != null;
            if (_isOnStage)
            {
                BtnMask.color = new Color(0, 0, 0, 0);
            }
            else
            {
                BtnMask.color = new Color(0, 0, 0, 0.6f);
            }
        }

        public void OnOpenSkill()
        {
            if (_isOnStage)
            {
                // The skill confirmation message receives just the slot index, while the info
                // message below receives the hero data object.
                CoroutineV2.StartCoroutine(BController.BattleMsgManager.ShowMsg(BattleMsgType.MainSkillCheckMsg, TeamOrderID));
            }
        }

        public void OnShowInfoMsg()
        {
            CoroutineV2.StartCoroutine(BController.BattleMsgManager.ShowMsg(BattleMsgType.InfoMsg, BData.Teams.GetHero(TeamOrderID)));
        }

        /// <summary>
        /// Debug consistency check: it only logs when displayed gas or max gas differs from the
        /// hero's data, and it never corrects either side.
        /// </summary>
        public void CheckGas()
        {
            BDHero hero = BData.Teams.GetHero(TeamOrderID);
            if (hero.Gas != Gas || hero.MaxGas != MaxGas)
            {
                DebugEx.LogError(string.Format("氣數值錯誤: (資料:{0} / {1}) (顯示:{2} / {3})", hero.Gas, hero.MaxGas, Gas, MaxGas));
            }
        }
    }
}
