/*
 * Keeps the battle view's enemy monster objects in a dictionary keyed by order id, creates them
 * from prefabs under BackRow, and plays their on-screen performances. Initial must run first
 * because it creates the dictionary. Restore and CreateArmy add a whole group with one short wait,
 * while CreateBoss adds bosses one by one with a warning and an optional boss line.
 * UpdateAllMonster applies a turn result in a fixed order: building removals, deaths, new
 * buildings, target arrow, then buffer levels. PlayFocus and StopFocus form a pair on the same
 * order id: one lifts the acting monster out of BackRow and shrinks the rest, the other undoes it.
 */
#region using

using System;
using System.Collections;
using System.Collections.Generic;
using Battle.Data;
using DG.Tweening;
using HeavyDutyInspector;
using UnityEngine;

#endregion

namespace Battle.View
{
    public class BVMonsterManager : BVBaseManager
    {
        #region Public - Var

        [Comment("建築資源來源", CommentType.Info)]
        public GameObject SourceBuilding;
        
        [Comment("後排", CommentType.Info)]
        public GameObject BackRow;

        [Comment("目標怪物", CommentType.Info)]
        public Transform Target;

        [Comment("怪物背景遮罩", CommentType.Info)]
        public GameObject MonsterMask;

        #endregion

        #region Private - Var

        /// <summary>
        /// Monster views keyed by BDModel.OrderId; filled by AddMonster and emptied by
        /// RemoveMonster and ClearAllMonster.
        /// </summary>
        private Dictionary<int, BVMonsterObj> _allMonsters;

        #endregion
        
        #region GetData API

        public Dictionary<int, BVMonsterObj> GetNewAllMonsters()
        {
            // A shallow copy, so callers can iterate it while this manager adds or removes
            // entries; the monster objects themselves are the same instances.
            return new Dictionary<int, BVMonsterObj>(_allMonsters);
        }

        #endregion

        #region Private - Function

        public override void Initial()
        {
            base.Initial();
            _allMonsters = new Dictionary<int, BVMonsterObj>();
        }

        public override void Delect()
        {
        }

        public override IEnumerator Restore()
        {
            // Waits for CreateArmy, including its 0.2 s delay, so every monster exists before its
            // action display is refreshed below.
            yield return CreateArmy(BData.Monster.GetAllMonsters()).Single().Start();

            foreach (var data in _allMonsters)
            {
                data.Value.UpdateAction();
            }
        }

        public override IEnumerator Preload()
        {
            DebugEx.Log("預載怪物");

            // Each image is preloaded and awaited before the next starts, across all monsters of
            // all steps.
            foreach (var step in BData.Steps.GetAllData())
            {
                foreach (var monster in step.Monsters)
                {
                    yield return PlayerImageMethod
                        .PreloadImage(monster.KindRefId, PlayerImageSize.Big, monster.Kind)
                        .Serial()
                        .Start();
                }
            }
        }

        public bool IsHaveMonster(int order)
        {
            return _allMonsters.ContainsKey(order);
        }

        public BVMonsterObj GetMonster(int order)
        {
            // Unknown order ids give null instead of throwing, which lets the batch updates below
            // skip ids that have no view.
            if (IsHaveMonster(order))
            {
                return _allMonsters[order];
            }

            return null;
        }

        public BVMonsterObj RemoveMonster(int order)
        {
            // Only detaches the view from the dictionary; the caller gets it back so it can play
            // the removal performance on it.
            if (IsHaveMonster(order))
            {
                var mv = _allMonsters[order];
                _allMonsters.Remove(order);
                return mv;
            }

            return null;
        }

        /// <summary>
        /// The prefab path ends with the string form of the monster's Size, so each size loads its
        /// own prefab. Dictionary.Add throws if the order id is already present, so an order id
        /// must not be added twice.
        /// </summary>
        BVMonsterObj AddMonster(Battle.Data.BDMonsterObj obj)
        {
            //把怪物放進怪物列表
            var source = Resources.Load(
                    "Battle/Monster/BVMonsterObj_"
                    + $"{obj.BDMonster.Size}", typeof(GameObject)) as GameObject;

            // New monsters are children of BackRow, the same parent StopFocus returns a focused
            // monster to.
            var monster = BackRow.ExAddChild(source).GetComponent<BVMonsterObj>();
            monster.SetData(obj);
            
            _allMonsters.Add(obj.BDModel.OrderId, monster);
            return monster;
        }

        #endregion

        #region On - Event

        /// <summary>
        /// 創造BOSS表演.
        /// </summary>
        public IEnumerator CreateBoss(List<Battle.Data.BDMonsterObj> boss)
        {
            // The warning message runs to completion before any boss appears.
            yield return BController.BattleMsgManager.ShowMsg(BattleMsgType.WarningMsg)
                                .Single()
                                .Start();
            var showBossTalk = true;
            var bossTalkId = 0;
            // Boss talk id stays 0, meaning no talk, unless the settings table has a row for the
            // current jigsaw id.
            if (Common.Settings.PBSettingsV3.Battle.ContainsRow(BData.Info.JigsawId))
            {
                bossTalkId = Common.Settings.PBSettingsV3.Battle[BData.Info.JigsawId].BossTalk;
            }

            //BOSS出場表演
            var bv = this;
            var bCount = boss.Count;

            for (int i = 0; i < bCount; i++)
            {
                var obj = bv.AddMonster(boss[i]);
                //BOSS出場表演時間: 0.2f
                yield return new WaitForSeconds(0.2f);
                // The talk is shown at most once, alongside the first boss added; later bosses
                // only get their waits.
                if (bossTalkId != 0)
                {
                    if (showBossTalk)
                    {
                        showBossTalk = false;
                        
                        yield return BController.BattleMsgManager.ShowMsg(
                                                                 BattleMsgType.BossTalkMsg,
                                                                 new object[]
                                                                 {
                                                                     boss[i], 
                                                                     Common.Settings.PBSettingsV3.Dialogue.String[bossTalkId].Msg
                                                                 })
                                                             .Single()
                                                             .Start();
                    }
                }

                // HP bar and ability icon are set after the first wait and any talk, so they
                // appear after the boss itself.
                obj.SetHpBar();
                obj.SetAbilityIcon();

                //BOSS出場表演時間: 0.2f
                yield return new WaitForSeconds(0.2f);
            }
        }

        /// <summary>
        /// 寫入敵方一般怪的資訊
        /// </summary>
        public IEnumerator CreateArmy(List<BDMonsterObj> army)
        {
            // All monsters are added in one frame and share a single 0.2 s wait at the end, unlike
            // CreateBoss, which waits per boss.
            int aCount = army.Count;
            for (int i = 0; i < aCount; i++)
            {
                var obj = AddMonster(army[i]);
                obj.SetHpBar();
                obj.SetAbilityIcon();
            }

            //怪物出現時間: 0.2f
            yield return new WaitForSeconds(0.2f);
        }

        /// <summary>
        /// 清空所有怪物.
        /// </summary>
        public IEnumerator ClearAllMonster()
        {
            foreach (var data in _allMonsters)
            {
                // Destroying inside the loop is allowed because the dictionary itself is only
                // changed after the loop ends.
                UnityEngine.Object.Destroy(data.Value.gameObject);
            }

            _allMonsters.Clear();
            yield break;
        }
        
        /// <summary>
        /// 設置目標(箭頭)
        /// </summary>
        public IEnumerator SetTargetMonster(int order)
        {
            // When the order id has no monster, for example after the target died, the arrow is
            // hidden and scaled to zero.
            if (IsHaveMonster(order))
            {
                Target.gameObject.SetActive(true);
                Target.position = _allMonsters[order].transform.position;
                Target.localScale = Vector3.one;
            }
            else
            {
                Target.gameObject.SetActive(false);
                Target.localScale = Vector3.zero;
            }

            yield break;
        }

        public IEnumerator SetActions(Json data)
        {
            foreach (var pair in data)
            {
                // Element 0 of each entry is the monster order id; ids with no view are skipped.
                var orderId = (int) pair.Value[0];
                var monster = GetMonster(orderId);

                if (monster != null)
                {
                    monster.UpdateAction();
                }
            }

            yield break;
        }

        public IEnumerator SetCDs(Json data)
        {
            foreach (var pair in data)
            {
                var orderId = (int) pair.Value[0];
                // Element 1 holds the cooldown value passed to SetCD.
                var cd = (int) pair.Value[1];
                var monster = GetMonster(orderId);

                if (monster != null)
                {
                    monster.SetCD(cd);
                }
            }

            yield break;
        }

        #endregion

        #region 表演 - 移到最前面

        public IEnumerator PlayFocus(int order)
        {
            // The order id must exist; the indexer below throws KeyNotFoundException otherwise.
            MonsterMask.SetActive(true);
            Target.gameObject.SetActive(false);

            yield return new WaitForSeconds(0.1f);

            // Reparenting to this manager's parent with worldPositionStays keeps the monster where
            // it is on screen but takes it out of BackRow.
            _allMonsters[order].transform
                              .SetParent(transform.parent
                                       , worldPositionStays: true);

            _allMonsters[order].SwitchInfo(flag: false);

            var coroutines = new List<IEnumerator>();
            BVMonsterObj bvTarget = null;

            foreach (var data in _allMonsters)
            {
                // Over 0.2 s the focused monster grows to 1.1 in x and y, while every other one
                // shrinks to 0.9 and moves to local y 50.
                if (data.Key == order)
                {
                    bvTarget = data.Value;
                    coroutines.Add(
                                   bvTarget.transform
                                           .DOScale(
                                                    new Vector3(1.1f, 1.1f, 1.0f)
                                                  , 0.2f)
                                           .ExWaitForCompletion()
                                  );
                }
                else
                {
                    coroutines.Add(data.Value.transform
                                      .DOScale(new Vector3(0.9f, 0.9f, 1.0f)
                                             , 0.2f)
                                      .ExWaitForCompletion()
                                  );

                    coroutines.Add(data.Value.transform
                                      .DOLocalMoveY(50.0f, 0.2f)
                                      .ExWaitForCompletion()
                                  );
                }
            }

            // Waits for all tweens together before the skill name appears.
            yield return CoroutineV2.Parallel(coroutines).Start();

            //技能文字秀出
            yield return bvTarget.ShowSkillName()
                                 .Single()
                                 .Start();
        }

        public IEnumerator StopFocus(int order)
        {
            var coroutines = new List<IEnumerator>();

            foreach (var data in _allMonsters)
            {
                var monster = data.Value;
          
                // Over 0.1 s every monster returns to scale 1 and every other monster returns to
                // local y 0, undoing PlayFocus.
                if (data.Key == order)
                {
                    coroutines.Add(
                                   monster.transform
                                          .DOScale(Vector3.one, 0.1f)
                                          .ExWaitForCompletion()
                                  );
                }
                else
                {
                    coroutines.Add(
                                   monster.transform
                                          .DOScale(Vector3.one, 0.1f)
                                          .ExWaitForCompletion()
                                  );
                    coroutines.Add(
                                   monster.transform.DOLocalMoveY(
                                                                  0
                                                                , 0.1f)
                                          .ExWaitForCompletion()
                                  );
                }
            }

            yield return CoroutineV2.Parallel(coroutines).Start();

            // Reparenting only after the tweens finish keeps the focused monster outside BackRow
            // while it shrinks back.
            _allMonsters[order].transform
                              .SetParent(BackRow.transform
                                       , worldPositionStays: true);

            _allMonsters[order].SwitchInfo(flag: true);

            // The mask stays on for a further 0.1 s after the monster is back in place.
            yield return new WaitForSeconds(0.1f);
            MonsterMask.SetActive(false);
            Target.gameObject.SetActive(true);
        }

        #endregion

        #region Update

        /// <summary>
        /// 建築物清除 在完成建築物之前的表演會清除建築物.
        /// </summary>
        private IEnumerator OnBuildingDead(List<int> bDead)
        {
            var routines = new List<IEnumerator>();

            // Plays RemoveBuilding on each listed monster in parallel; ids with no view are
            // skipped.
            foreach (var order in bDead)
            {
                var obj = GetMonster(order);

                if (obj != null)
                {
                    routines.Add(obj.RemoveBuilding());
                }
            }

            yield return routines.Parallel().Start();
        }

        /// <summary>
        /// 怪物清除時的表演-
        /// 原則上可以刪除擁有者在寶箱. 但要注意, 建築寶箱不算在這裏一起刪除.
        /// </summary>
        private IEnumerator OnMonsterDead(Dictionary<int, TreasureType> mDead)
        {
            var routines = new List<IEnumerator>();

            foreach (var data in mDead)
            {
                // Entries are removed from the dictionary before their removal performances run,
                // each with its treasure type.
                var obj = RemoveMonster(data.Key);

                if (obj != null)
                {
                    routines.Add(obj.Remove(data.Value));
                }
            }

            yield return routines.Parallel().Start();
        }

        /// <summary>
        /// 建築物生成.
        /// </summary>
        private IEnumerator OnMonsterAddBuilding(Dictionary<int, Battle.Data.BDBuildingObj> mab)
        {
            var routines = new List<IEnumerator>();

            // Each listed monster gets its new building data; all are played in parallel.
            foreach (var data in mab)
            {
                var obj = GetMonster(data.Key);

                if (obj != null)
                {
                    routines.Add(obj.OnAddBuilding(data.Value));
                }
            }

            yield return routines.Parallel().Start();
        }

        /// <summary>
        /// 針對對全部怪物做更新.
        /// </summary>
        public IEnumerator UpdateAllMonster(BDBaseState.MonsterUpdate result)
        {
            // 建築物清除 在完成建築物之前的表演會清除建築物
            if (result.BDead.Count > 0) yield return OnBuildingDead(result.BDead).Single().Start();

            // 怪物被消滅
            if (result.MDead.Count > 0) yield return OnMonsterDead(result.MDead).Single().Start();

            // 怪物生成建築物.
            if (result.MAddB.Count > 0) yield return OnMonsterAddBuilding(result.MAddB).Single().Start();

            // 更新目標位置
            yield return SetTargetMonster(result.TargetOrderId).Single().Start();

            // 更新每個怪物的Buffer等級
            var routineBuffers = new List<IEnumerator>();

            // Runs after the death step, so monsters removed this turn get no buffer-level update.
            foreach (var data in _allMonsters)
            {
                var obj = data.Value;
                routineBuffers.Add(obj.UpdateBufferLevel());
            }

            yield return routineBuffers.Parallel().Start();
        }

        public IEnumerator UpdatePoison(Dictionary<int, int> poisons)
        {
            var routines = new List<IEnumerator>();

            foreach (var data in poisons)
            {
                var monster = GetMonster(data.Key);

                if (monster != null)
                {
                    // Each poisoned monster is hurt with itself as the source, the poison amount
                    // as the value, no attribute and a normal relation.
                    routines.Add(
                                 monster.OnHurt(
                                                monster
                                              , data.Value
                                              , 1
                                              , attribute: PlayerAttribute.Nil
                                              , relation: RelationType.Normal)
                                );
                }
            }

            // Returns the combined parallel routine instead of yielding it, so the caller decides
            // when it runs.
            return routines.Parallel();
        }

        /// <summary>
        /// 檢查所有怪物的HP.
        /// </summary>
        public void CheckHp()
        {
            foreach (var data in _allMonsters)
            {
                data.Value.CheckHp();
            }
        }
        

        #endregion
    }
}
