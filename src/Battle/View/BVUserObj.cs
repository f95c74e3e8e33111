/*
 * Shows the player's own hit points in battle as a filled bar, a trailing back bar and a "Hp /
 * MaxHp" label, and answers the battle view's IBVActionObj calls for this target. SetData copies
 * the starting values from a BDUserObj, and later changes go through AddHp, which clamps the
 * value, redraws through UpdateHp and plays a flash animation. UpdateHp also restarts
 * DelayScaleBar, so the back bar catches up with the front bar a moment after each change. OnHurt
 * and OnRestore add sound and a floating tip through the controller's TipManager. Most other
 * interface handlers end at once without doing anything.
 */
using System.Collections;
using Battle.Data;
using Common.Audio;
using HeavyDutyInspector;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace Battle.View
{
    public class BVUserObj : MonoBehaviour, IBVActionObj
    {
        #region 參數(Heavy Duty Inspector 製作)
        /// <summary>血條</summary>
        [Comment("血條", CommentType.Info)]
        public Image HpBar;
        /// <summary>後面血條</summary>
        [Comment("後面血條", CommentType.Info)]
        public Image HpBarBack;
        /// <summary>血量</summary>
        [Comment("血量", CommentType.Info)]
        public TextMeshProUGUI HpText;
        /// <summary>受傷Tip位置</summary>
        [Comment("受傷Tip位置", CommentType.Info)]
        public GameObject HurtTipPoint;
        #endregion
        #region 參數
        /// <summary>Animator</summary>
        private Animator _animator;
        #endregion
        #region 屬性        
        /// <summary>BVController 的快捷式</summary>
        public BVController BController => BVController.Instance;
        /// <summary>動畫元件</summary>
        protected Animator Animator
        {
            get
            {
                // The Animator is looked up on first use with ExBindComponent and "Content", then
                // kept in _animator so later reads skip the lookup.
                if (_animator == null)
                {
                    _animator = transform.ExBindComponent<Animator>("Content");
                }

                return _animator;
            }
        }
        /// <summary>使用者資料</summary>
        public BDUserObj UserObj { get; private set; }
        /// <summary>血量</summary>
        public int Hp { get; private set; }
        /// <summary>最大血量</summary>
        public int MaxHp { get; private set; }
        #endregion
        #region -----↓↓↓↓ 方法區 ↓↓↓↓-----
        /// <summary>設定基本資料</summary>
        public void SetData(BDUserObj modelObj)
        {
            // The data object is kept so CheckHp can later compare it with the values shown here.
            UserObj = modelObj;
            Hp = modelObj.Hp;
            MaxHp = modelObj.MaxHp;

            // SetData must run before AddHp or any interface handler, because those read MaxHp and
            // UserObj.
            UpdateHp();
        }
        /// <summary>加血/扣血</summary>
        public void AddHp(int AddHp)
        {
            //加算血量
            Hp += AddHp;

            //上下限
            if (Hp < 0)
            {
                // Clamping runs before UpdateHp, so the bar never gets a fill below 0 or above 1.
                // For example, with Hp 30 and MaxHp 100, AddHp(-50) gives -20, which is stored as
                // 0.
                Hp = 0;
            }
            else if (Hp > MaxHp)
            {
                Hp = MaxHp;
            }

            UpdateHp();

            //扣血閃
            if (AddHp < 0)
            {
                // The flash depends only on the sign of the requested change, not on the clamped
                // result. A hit on a bar already at 0 still plays the damage flash, and AddHp(0)
                // redraws without any flash.
                Animator.Play("Battle_PlayerHp");
            }
            //加血閃
            else if (AddHp > 0)
            {
                Animator.Play("Battle_PlayerHp_Back");
            }
        }
        /// <summary>復活</summary>
        public IEnumerator Revive()
        {
            // Revive restores full Hp without a flash, and the coroutine ends on its first step.
            Hp = MaxHp;
            UpdateHp();

            yield break;
        }
        /// <summary>檢查血量是否正確</summary>
        public void CheckHp()
        {
            //如果客戶端與伺服器端端資訊數值不同，伺服器為主
            if (UserObj.Hp != Hp ||
                UserObj.MaxHp != MaxHp)
            {
                // A mismatch is only logged. The displayed Hp and MaxHp are left unchanged.
                DebugEx.LogError($"本體血量數值錯誤: " +
                                $"(資料:{UserObj.Hp} / {UserObj.MaxHp}) " +
                                $"(顯示:{Hp} / {MaxHp})");
            }
        }
        /// <summary>更新Hp</summary>
        private void UpdateHp()
        {
            // The float cast keeps the division from being integer division. For example, 45 / 60
            // gives 0.75 rather than 0. MaxHp needs to be nonzero for the ratio to mean anything.
            HpBar.fillAmount = (float)Hp / MaxHp;
            HpText.text = $"{Hp} / {MaxHp}";

            // The coroutines bound to this gameObject are stopped before a new DelayScaleBar
            // starts. This way, rapid changes restart the one-second wait instead of stacking
            // several tweens on the back bar.
            CoroutineV2.StopCoroutinesBy(gameObject, true);
            CoroutineV2.Single(DelayScaleBar()).Start(gameObject);
        }
        /// <summary>延遲縮放殘影血條</summary>
        private IEnumerator DelayScaleBar()
        {
            yield return new WaitForSeconds(1);
            // HpBar.fillAmount is read after the wait, so the back bar tweens over 0.4 seconds
            // toward the latest front value.
            HpBarBack.DOFillAmount(HpBar.fillAmount, 0.4f);
        }
        #endregion

        #region -----↓↓↓↓ 介面 (IBVActionObj) ↓↓↓↓-----
        /// <summary>整個物件</summary>
        public GameObject Obj => gameObject;

        /// <summary>被攻擊時 對應的受攻擊掛點</summary>
        public HipPointType GetHipPoint()
        {
            // This target always reports its center as the hit point.
            return HipPointType.Center;
        }

        /// <summary>目標種類</summary>
        public BattleTargetType ObjType => UserObj.ObjType;

        /// <summary>目標編號</summary>
        public int ObjIndex => UserObj.ObjIndex;
        
        /// <summary>攻擊</summary>
        public IEnumerator Attack
            (IBVActionObj target, int effectId, HipPointType hipPoint, PlayerAttribute attribute)
        {
            yield break;
        }

        /// <summary>支援</summary>
        public IEnumerator Support(IBVActionObj target)
        {
            yield break;
        }

        /// <summary> 受到攻擊時 </summary>
        public IEnumerator OnHurt(IBVActionObj target, int value, int effectId,
            HipPointType hipPoint = HipPointType.Center, bool isCritical = false,
            PlayerAttribute attribute = PlayerAttribute.Nil, RelationType relation = RelationType.Normal)
        {
            // The incoming value is treated as a positive damage amount and negated for AddHp. The
            // tip coroutine is started separately, so OnHurt returns without waiting for it.
            PBAudio.Play(AudioID.CoreHurt);

            AddHp(value * -1);
            CoroutineV2.Single(BController.TipManager.Hurt(HurtTipPoint, hipPoint, value, attribute, relation)).Start();

            yield break;
        }

        /// <summary>回復</summary>
        public IEnumerator OnRestore(IBVActionObj target, int value)
        {
            PBAudio.Play(AudioID.CoreRestore);

            AddHp(value);
            // Restore tips always use the center point, whatever hit point an attack would use.
            CoroutineV2.Single(BController.TipManager.Restore(HurtTipPoint, HipPointType.Center, value)).Start();

            yield break;
        }

        /// <summary>Miss</summary>
        public IEnumerator OnMiss(IBVActionObj target, HipPointType hipPoint = HipPointType.Center)
        {
            // A miss only shows a tip. Hp, the flash and the sound are all left unchanged.
            CoroutineV2.Single(BController.TipManager.Miss(HurtTipPoint, hipPoint)).Start();
            yield break;
        }

        /// <summary>反擊</summary>
        public IEnumerator OnStrikeBack(IBVActionObj target, int value)
        {
            yield break;
        }

        /// <summary>葛斯</summary>
        public IEnumerator OnAddGas(IBVActionObj target, int value)
        {
            yield break;
        }

        /// <summary>CD</summary>
        public IEnumerator OnAddCD(IBVActionObj target, int value)
        {
            yield break;
        }

        /// <summary>屬性改變</summary>
        public IEnumerator OnChangeAttribute(IBVActionObj target, PlayerAttribute attribute)
        {
            yield break;
        }

        /// <summary>賦予Buffer</summary>
        public IEnumerator OnAddBuffer(IBVActionObj target, BDBaseBuffer buffer)
        {
            yield break;
        }

        /// <summary>賦予格子</summary>
        public IEnumerator OnAddFloor(IBVActionObj target, BDMapFloorObj obj)
        {
            yield break;
        }

        /// <summary>賦予地物</summary>
        public IEnumerator OnAddBuilding(IBVActionObj target, BDBuildingObj obj)
        {
            yield break;
        }

        /// <summary>回合剛開始時</summary>
        public IEnumerator OnReset(IBVActionObj target)
        {
            yield break;
        }
        #endregion
    }
}
