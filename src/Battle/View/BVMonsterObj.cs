/*
 * Draws one enemy monster on the battle field and plays the view side of battle actions aimed at
 * it. SetData binds the BDMonsterObj and must come first, since nearly every member reads
 * MonsterObj. Its IBVActionObj coroutines animate hits, heals, misses, CD changes, buffs and
 * buildings, updating the HP and CD widgets from the values passed in; CheckHp then compares those
 * widgets against the battle data and logs any mismatch. Several actions are empty for monsters.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using Battle.Data;
using Common.Settings.TablesV3;
using DG.Tweening;
using HeavyDutyInspector;

namespace Battle.View
{
    /// <summary>
    /// 戰鬥-怪物物件腳本
    /// </summary>
    public class BVMonsterObj : MonoBehaviour, IBVActionObj
    {
        [Comment("敵方角色圖")]
        public GameObject MonsterPoint;

        [Comment("血條物件")]
        public BVMonsterHpObj UIHpObj;

        [Comment("CD物件")]
        public BVMonsterCDObj UICdObj;

        [Comment("招式名稱")]
        public Text UISkillName;

        [Comment("目標鎖定位置")]
        public Transform TargetPoint;

        [Comment("建築資源位置")]
        public GameObject BuildingLayer;

        [Comment("特性icon圖層")]
        public GameObject AbilityIconLayer;

        [Comment("Buff狀態物件")]
        public BVBuffStateObj BuffStateObj;

        public BVController BController
        {
            get { return BVController.Instance; }
        }

        GameObject _content;
        /// <summary>
        /// Finds the child named Content once and caches it; the Animator and HurtTipLayer are both
        /// looked up under it.
        /// </summary>
        protected GameObject Content    // 轉接點
        {
            get
            {
                if(_content == null) { _content = transform.FindChild("Content").gameObject; }
                return _content;
            }
        }

        Animator _animator;
        protected Animator Animator     // 固定動畫
        {
            get
            {
                if(_animator == null) { _animator = Content.GetComponent<Animator>(); }
                return _animator;
            }
        }

        /// <summary>
        /// Used as a 2D effect scale, so a size 2 monster gives (2, 2, 1).
        /// </summary>
        public Vector3 EffectSize2D   // 依照怪物size設定2d的大小
        {
            get
            {
                int size = MonsterObj.BDMonster.Size;
                return new Vector3(size, size, 1);
            }
        }

        /// <summary>
        /// Sizes 2 and 3 scale trails to 0.8 and 1; any other size becomes the scale itself, e.g.
        /// size 1 gives (1, 1, 1).
        /// </summary>
        public Vector3 EffectTrailSize3D    // 依照怪物size設定子彈大小
        {
            get
            {
                 int size = MonsterObj.BDMonster.Size;
                switch (size)
                {
                    case 2: return new Vector3(0.8f, 0.8f, 0.8f);
                    case 3: return Vector3.one;
                    default: return new Vector3(size, size, size);
                }
            }
        }

        GameObject _hurtTipLayer;
        /// <summary>
        /// Parent for the hurt, critical, restore and miss tips, cached on first use.
        /// </summary>
        public GameObject HurtTipLayer
        {
            get
            {
                if(_hurtTipLayer == null) { _hurtTipLayer = Content.transform.FindChild("HurtTipLayer").gameObject; }
                return _hurtTipLayer;
            }
        }

        PlayerImageContainer _imageContainer;
        public BDMonsterObj MonsterObj { get; private set; }

        /// <summary>
        /// Must run before the other members, which read MonsterObj; the monster is placed at its
        /// CenterX and the HP bar starts hidden until SwitchInfo shows it.
        /// </summary>
        public void SetData(BDMonsterObj obj)
        {
            MonsterObj = obj;
            // The portrait starts with no effect; UpdateBufferLevel switches it to dizzy or poison
            // later.
            _imageContainer = PlayerImageContainer.Create(MonsterPoint, obj.BDMonster.KindRefId, PlayerImageSize.Big, obj.BDModel.Kind, UguiFxName.None);
            transform.localPosition = new Vector3(obj.CenterX, 0, 0);

            UIHpObj.gameObject.SetActive(false);
        }

        public void SetHpBar()
        {
            UIHpObj.SetData(MonsterObj);
        }

        public void SetAbilityIcon()
        {
            // Ability slots run from 1 to MaxDefAbilityNum inclusive; an empty slot is skipped and
            // each value in a slot adds one icon Image.
            for (int i=1; i<=MonsterObj.BDMonster.MaxDefAbilityNum; i++)
            {
                Json icons = MonsterObj.BDMonster.GetDefAbilityIcons(i);
                if (icons.ExIsNull()) { continue; }
                foreach (var kvp in icons)
                {
                    GameObject icon = AbilityIconLayer.ExAddNewObj("icon", typeof(Image));
                    BController.Source.AbilityIconSetting.Set(icon.GetComponent<Image>(), (int)kvp.Value);
                }
            }
        }

        public void UpdateAction()      // 更新行動力顯示
        {
            // An empty skill name tells the CD widget that no ability is in use, and ShowSkillName
            // then shows nothing.
            bool isUseAbility = !MonsterObj.SkillName.ExIsNullOrEmpty();
            UICdObj.SetData(isUseAbility, MonsterObj.CurrentCD);
            UISkillName.text = MonsterObj.SkillName;
        }

        public void SetCD(int num)      // 設定CD
        {
            UICdObj.CdTimeNum = num;
        }

        public void OnSelectTarget()    // 點擊目標顯示類別畫面
        {
            Common.Audio.PBAudio.Play(AudioID.SelectTarget);
            // The selection view is opened by the model's OrderId.
            CoroutineV2.Single(BController.RunSelectTarget(MonsterObj.BDModel.OrderId)).Start();
        }

        public void SwitchInfo(bool flag)
        {
            UIHpObj.gameObject.SetActive(flag);
            UICdObj.gameObject.SetActive(flag);
        }

        public IEnumerator UpdateBufferLevel()
        {
            // Daze takes priority over poison; with neither buffer the portrait effect is cleared.
            if (BuffStateObj != null) { BuffStateObj.NowStateV2 = MonsterObj.GetBufferLevel(); }

            if (MonsterObj.Buffer.GetBuffers(BufferType.Daze) != null)
            {
                _imageContainer.SetFxName(UguiFxName.Dizzy);
            }
            else if (MonsterObj.Buffer.GetBuffers(BufferType.Poison) != null)
            {
                _imageContainer.SetFxName(UguiFxName.Poison);
            }
            else
            {
                _imageContainer.SetFxName(UguiFxName.None);
            }

            yield break;
        }

        public IEnumerator ShowSkillName()
        {
            if (UISkillName.text != string.Empty)
            {
                Common.Audio.PBAudio.Play(AudioID.OpenMonsterSkill);
                // The name's parent panel is shown for 0.5 s after the sound.
                UISkillName.transform.parent.gameObject.SetActive(true);
                yield return new WaitForSeconds(0.5f);
                UISkillName.transform.parent.gameObject.SetActive(false);
            }
        }

        public IEnumerator RemoveBuilding()     // 移除建築
        {
            // Only the first building under BuildingLayer is removed; after its removal finishes
            // the HP bar is rebound to the monster alone.
            BVBuildingObj obj = BuildingLayer.GetComponentInChildren<BVBuildingObj>();
            if (obj != null)
            {
                yield return CoroutineV2.Single(obj.Remove()).Start();
                UIHpObj.SetData(MonsterObj);
            }
        }

        public IEnumerator Remove(TreasureType treasure)    // 怪物死亡時被移除
        {
            Common.Audio.PBAudio.PlayDelay(AudioID.Enemy_Dead);

            // The 0.5 s wait lets the remove animation play before the treasure drop and destroy.
            Animator.Play("remove");
            yield return new WaitForSeconds(0.5f);

            if (treasure != TreasureType.Null)    // 怪物死亡掉落寶藏
            {
                // The treasure drops 70 units below the monster, and the object is destroyed only
                // after the drop finishes.
                yield return CoroutineV2.Single(DropTreasure(new Vector3(transform.position.x, transform.position.y - 70, 0), treasure)).Start();
            }

            Destroy(gameObject);
        }

        private IEnumerator DropTreasure(Vector3 pos, TreasureType type)
        {
            Common.Audio.PBAudio.PlayDelay(AudioID.EnemyDropTreasure);

            GameObject obj = null;
            // obj is checked right after the effect coroutine starts, so the flight below runs
            // only when the callback has already set it; the effect name is built from the
            // treasure type's number.
            CoroutineV2.StartCoroutine(BController.EffectManager.AddEffect(BattleEffectType.Other, "EffectOther_DropTreasure" + (int)type, 1, pos, Vector3.one, (x) => { obj = x; }));
            if (obj != null)
            {
                yield return new WaitForSeconds(0.5f);

                // 寶藏位置
                Text treasure = BController.BattleInfoManager.GetTreasureText(type);
                if (treasure != null)
                {
                    // The drop flies to the matching treasure counter in 0.2 s, then that counter
                    // is updated.
                    yield return obj.transform.DOMove(treasure.transform.position, 0.2f).WaitForCompletion();
                    yield return BController.BattleInfoManager.SetTreasuresNum(type);
                }
            }
        }

        public IEnumerator OnAddBuilding(BDBuildingObj obj)
        {
            // The building view is created under BuildingLayer, the HP bar is bound to monster and
            // building, and the call waits for the building's show.
            BVBuildingObj buildingObj = BuildingLayer.ExAddChild(BController.MonsterManager.SourceBuilding).GetComponent<BVBuildingObj>();
            buildingObj.SetData(obj);

            UIHpObj.SetData(MonsterObj, obj);

            yield return CoroutineV2.Single(buildingObj.Show()).Start();
        }

        public void OnShowInfo()
        {
            // Shown through the message manager with this monster's data as the parameter.
            CoroutineV2.StartCoroutine(BController.BattleMsgManager.ShowMsg(BattleMsgType.InfoMsg, MonsterObj));
        }

        #region IBVActionObj

        public GameObject Obj
        {
            get { return gameObject; }
        }

        public BattleTargetType ObjType
        {
            get { return MonsterObj.ObjType; }
        }

        public int ObjIndex
        {
            get { return MonsterObj.ObjIndex; }
        }

        private List<HipPointType> _tipMoveOutPoints = new List<HipPointType>();
        /// <summary>
        /// Hands out the six Out points at random, removing each pick from the pool; once all six
        /// are used the pool is refilled.
        /// </summary>
        public HipPointType GetHipPoint()
        {
            if (_tipMoveOutPoints.Count == 0)
            {
                _tipMoveOutPoints = new List<HipPointType>()
                {
                    HipPointType.Out01,
                    HipPointType.Out02,
                    HipPointType.Out03,
                    HipPointType.Out04,
                    HipPointType.Out05,
                    HipPointType.Out06,
                };
            }

            int rdIndex = RandomEx.GetInt(0, _tipMoveOutPoints.Count);
            return _tipMoveOutPoints.ExRemoveAt(rdIndex);
        }

        public IEnumerator Attack(IBVActionObj target, int effectId, HipPointType hipPoint, PlayerAttribute attribute)
        {
            // The EffectHurt row for effectId picks the trail kind and attribute, and the call
            // waits until the trail from this monster reaches the target.
            BController.PlayAttackAudio(MonsterObj.Sep);
            Animator.Play("attack");

            BattleValueTable.EffectHurtTable.Row row = Common.Settings.PBSettingsV3.BattleValue.EffectHurt[effectId];
            yield return CoroutineV2.Single(BController.EffectManager.TrailToPlayer(row.GetTrailKind(), row.GetAttribute(attribute), Obj.transform.position, target.Obj.transform.position)).Start();
        }

        public IEnumerator Support(IBVActionObj target)
        {
            yield break;
        }

        public IEnumerator OnHurt(IBVActionObj target, int value, int effectId, HipPointType hipPoint = HipPointType.Center, bool isCritical = false, PlayerAttribute attribute = PlayerAttribute.Nil, RelationType relation = RelationType.Normal)
        {
            // The bar changes by the passed value instead of being re-read from data; CheckHp
            // reports any drift.
            UIHpObj.AddHp(-value);

            // Critical hits play their own animation and tip; neither the tip nor the hit effect
            // below is awaited.
            if (isCritical)
            {
                Animator.Play("critical_hit");
                CoroutineV2.Single(BController.TipManager.Critical(HurtTipLayer, hipPoint, value)).Start();
            }
            else
            {
                Animator.Play("hit");
                CoroutineV2.Single(BController.TipManager.Hurt(HurtTipLayer, hipPoint, value, attribute, relation)).Start();
            }

            BattleValueTable.EffectHurtTable.Row row = Common.Settings.PBSettingsV3.BattleValue.EffectHurt[effectId];
            // The effect kind depends on the attacker's data array, and it is placed at the hip
            // point offset from this monster.
            CoroutineV2.Single(BController.EffectManager.Hurt(row.GetKind(BController.ToBDActionObj(target).GetArray()), row.GetAttribute(attribute), Obj.transform.position + HipPointMethod.GetHurtPosition(hipPoint))).Start();
            yield break;
        }

        public IEnumerator OnRestore(IBVActionObj target, int value)
        {
            Common.Audio.PBAudio.PlayDelay(AudioID.Restore);

            UIHpObj.AddHp(value);
            // The restore tip always uses the Center point.
            CoroutineV2.Single(BController.TipManager.Restore(HurtTipLayer, HipPointType.Center, value)).Start();
            yield break;
        }

        public IEnumerator OnMiss(IBVActionObj target, HipPointType hipPoint = HipPointType.Center)
        {
            CoroutineV2.Single(BController.TipManager.Miss(HurtTipLayer, hipPoint)).Start();
            yield break;
        }

        public IEnumerator OnStrikeBack(IBVActionObj target, int value)
        {
            yield break;
        }

        public IEnumerator OnAddGas(IBVActionObj target, int value)
        {
            yield break;
        }

        public IEnumerator OnAddCD(IBVActionObj target, int value)
        {
            // Positive values show the CD-up effect, negative ones CD-down, zero neither; the
            // widget count changes by value in each case, e.g. 3 and -1 gives 2.
            if (value > 0)
            {
                Common.Audio.PBAudio.Play(AudioID.UpCD);
                // The callback receives the spawned effect and starts its flight to the CD display
                // without holding up this coroutine.
                yield return CoroutineV2.StartCoroutine(BController.EffectManager.AddEffect(BattleEffectType.Other, "EffectOther_CdUp", 0.7f, transform.position, Vector3.one, (x) => {
                    CoroutineV2.StartCoroutine(OnCdAnimComplete(x));
                }));
            }
            else if (value < 0)
            {
                Common.Audio.PBAudio.Play(AudioID.UpCD);
                yield return CoroutineV2.StartCoroutine(BController.EffectManager.AddEffect(BattleEffectType.Other, "EffectOther_CdDown", 0.7f, transform.position, Vector3.one, (x) => {
                    CoroutineV2.StartCoroutine(OnCdAnimComplete(x));
                }));
            }

            UICdObj.CdTimeNum += value;
        }

        IEnumerator OnCdAnimComplete(GameObject obj)
        {
            // A null effect skips the flight; otherwise it waits 0.5 s and moves to the normal CD
            // display in 0.15 s.
            if (obj == null) yield break;
            yield return new WaitForSeconds(0.5f);
            yield return obj.transform.DOMove(UICdObj.UINormalCd.transform.position, 0.15f).WaitForCompletion();
        }

        public IEnumerator OnChangeAttribute(IBVActionObj target, PlayerAttribute attribute)
        {
            yield break;
        }

        public IEnumerator OnAddBuffer(IBVActionObj target, BDBaseBuffer buffer)
        {
            Vector3 size = Vector3.one;

            // Sizes 2 and 3 enlarge the buff effect to 1.5 and 2; others keep 1. The EffectManager
            // coroutine is returned, not run here.
            int monsterSize = MonsterObj.BDMonster.Size;
            switch (monsterSize)
            {
                case 2: size = new Vector3(1.5f, 1.5f); break;
                case 3: size = new Vector3(2, 2); break;
            }

            return BController.EffectManager.AddBuffer(buffer.EffectKind, Obj.transform.position, size);
        }

        public IEnumerator OnAddFloor(IBVActionObj target, BDMapFloorObj obj)
        {
            yield break;
        }

        public IEnumerator OnAddBuilding(IBVActionObj target, BDBuildingObj obj)
        {
            // Same steps as the one-argument OnAddBuilding; target is not used.
            BVBuildingObj buildingObj = BuildingLayer.ExAddChild(BController.MonsterManager.SourceBuilding).GetComponent<BVBuildingObj>();
            buildingObj.SetData(obj);

            UIHpObj.SetData(MonsterObj, obj);

            yield return CoroutineV2.Single(buildingObj.Show()).Start();
        }

        public IEnumerator OnReset(IBVActionObj target)
        {
            yield break;
        }

        public void CheckHp()
        {
            // With a building, the bar is checked against the building's HP, otherwise the
            // monster's own; a mismatch is only logged with the OrderId and both value pairs.
            if (MonsterObj.IsHaveBuilding)
            {
                if (MonsterObj.BuildingObj.Hp != UIHpObj.Hp || MonsterObj.BuildingObj.MaxHp != UIHpObj.MaxHp)
                {
                    DebugEx.LogError(string.Format("怪物建築血量數值錯誤: {0} (資料:{1} / {2}) (顯示:{3} / {4})",
                        MonsterObj.BDModel.OrderId, MonsterObj.BuildingObj.Hp, MonsterObj.BuildingObj.MaxHp, UIHpObj.Hp, UIHpObj.MaxHp));
                }
            }
            else if (MonsterObj.Hp != UIHpObj.Hp || MonsterObj.MaxHp != UIHpObj.MaxHp)
            {
                DebugEx.LogError(string.Format("怪物血量數值錯誤: {0} (資料:{1} / {2}) (顯示:{3} / {4})",
                    MonsterObj.BDModel.OrderId, MonsterObj.Hp, MonsterObj.MaxHp, UIHpObj.Hp, UIHpObj.MaxHp));
            }
        }

        #endregion
    }
}
