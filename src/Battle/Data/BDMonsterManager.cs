/*
 * Tracks the monsters on the field in a dictionary keyed by order id, along with the targeted
 * order id and the monsters that have already acted this round. UpdateAllMonster does two passes.
 * The first removes dead or removed monsters and records their drops and kills in the global
 * battle record. The second applies pending blockade buildings and refreshes skill and building
 * state, and a new target is picked afterwards if the old one died or none was set. CreateMonster
 * requires an empty roster. The turn helpers sort monsters left to right by CenterX, and
 * GetCanActionMonster marks each monster it returns until ResetByRound clears the marks.
 */
using System.Collections.Generic;
using UniLinq;
using UnityEngine;
using Common.Settings;

namespace Battle.Data
{
    /// <summary>
    /// BD怪物管理器
    /// </summary>
    public class BDMonsterManager
    {
        /// <summary>
        /// 是否清除了所有怪物
        /// </summary>
        public bool IsClearMonster { get; set; }

        /// <summary>
        /// 設定目標怪物的順序id, 將根據此順序id作為targetOrder目標順序
        /// </summary>
        public int TargetOrderId { get; set; }

        //---

        /// <summary>
        /// 全部怪物資訊
        /// </summary>
        private Dictionary<int, BDMonsterObj> _allMonsters;

        /// <summary>
        /// 已執行動作的allMonsterOrderId, 以執行過不再進行
        /// </summary>
        private List<int> _alreadyActionMonsters;

        /// <summary>
        /// 建構子
        /// </summary>
        public BDMonsterManager()
        {
            _allMonsters = new Dictionary<int, BDMonsterObj>();
            _alreadyActionMonsters = new List<int>();
            IsClearMonster = false;
            // -1 means no target; UpdateAllMonster calls SelectNextMonster whenever it sees this
            // value.
            TargetOrderId = -1;
        }

        /// <summary>
        /// 每個進程重製
        /// </summary>
        public void ResetByStep()
        {
        }

        /// <summary>
        /// 每個戰鬥回合重製
        /// </summary>
        public void ResetByRound()
        {
            // Clearing the marks lets GetCanActionMonster hand out every monster again in the new
            // round.
            _alreadyActionMonsters.Clear();
        }

        /// <summary>
        /// 取得所有最新面板
        /// </summary>
        /// <returns></returns>
        public IDictionary<int, BDMonsterObj> GetNewAllMonsters()
        {
            // Returns a new dictionary, so callers can add or remove entries without touching the
            // roster, but the monster objects themselves are shared.
            return new Dictionary<int, BDMonsterObj>(_allMonsters);
        }

        /// <summary>
        /// 更新怪物資訊
        /// </summary>
        /// <returns></returns>
        public BDBaseState.MonsterUpdate UpdateAllMonster()
        {
            var update = new BDBaseState.MonsterUpdate();
            // Set when the current target is removed, so a new target is chosen after both passes.
            var isSelected = false;

            //移除死亡怪物
            foreach (var kvp in new Dictionary<int, BDMonsterObj>(_allMonsters))
            {
                var orderId = kvp.Key;
                var monster = kvp.Value;

                //移除怪物的封鎖路線
                if (monster.IsBuildingDead)
                {
                    // A monster whose building died loses it and is reported in BDead; this check
                    // is separate, so the same monster can also land in MDead below.
                    monster.RemoveBuilding();
                    update.BDead.Add(orderId);
                }

                //移除死亡怪物
                if (monster.IsDead || monster.IsRemove)
                {
                    // Only notes the loss here, because reselecting before all removals finish
                    // could pick a monster that is about to be removed.
                    if (TargetOrderId == orderId)
                        isSelected = true;

                    // Removing inside the loop works because the loop enumerates a copy;
                    // enumerating _allMonsters itself would throw InvalidOperationException.
                    _allMonsters.Remove(orderId);
                    monster.OnDestroy();
                    BattleDataV2.Instance.Record.AddTreasure(monster.BDMonster.DropTreasure);
                    BattleDataV2.Instance.Record.KillMonsterNum += 1;

                    // This is set only when the last monster is removed, and nothing in this class
                    // sets it back to false after construction.
                    if (_allMonsters.Count == 0)
                        IsClearMonster = true;

                    // MDead maps each removed order id to its drop treasure.
                    update.MDead.Add(orderId, monster.BDMonster.DropTreasure);
                }
            }

            //添加buff及封鎖路線
            foreach (var kvp in new Dictionary<int, BDMonsterObj>(_allMonsters))
            {
                // This second pass only sees monsters that survived the removal pass.
                var orderId = kvp.Key;
                var monster = kvp.Value;

                //添加buff
                if (monster.CheckAddBuffs())
                {

                }

                //裝置封鎖路線
                if (monster.AddBuilding != null)
                {
                    // AddBuilding is a pending request: it is applied, reported in MAddB, then set
                    // to null so the next update does not apply it again.
                    monster.OnAddBuilding(monster.AddBuilding);
                    update.MAddB.Add(orderId, monster.AddBuilding);
                    monster.AddBuilding = null;
                }

                //移除舊的被動, 更新技能與建築圖示狀態做更新
                monster.ClearReadyPassive();
                monster.UpdateAbilityState();
                monster.UpdateBuildingState();
            }

            //捕捉與重置要鎖定的目標
            if (isSelected || TargetOrderId == -1)
                SelectNextMonster();

            // This holds the target after any reselection; it is -1 when no monsters remain.
            update.TargetOrderId = TargetOrderId;
            return update;
        }

        /// <summary>
        /// 更新狀態中毒
        /// </summary>
        public Dictionary<int, int> UpdatePoison()
        {
            // Maps order id to poison damage; monsters taking no damage are left out.
            var dict = new Dictionary<int, int>();

            foreach (var kvp in _allMonsters)
            {
                var hurt = BDBuffer_Poison.GetHurt(kvp.Value.Buffer.GetBuffers(BufferType.Poison));

                if (hurt > 0)
                {
                    // A negative amount lowers HP; a monster killed here is removed only by the
                    // next UpdateAllMonster pass.
                    kvp.Value.OnAddHp(-hurt);
                    dict.Add(kvp.Key, hurt);
                }
            }

            return dict;
        }
        
        /// <summary>
        /// 怪物的資料，會跟進程資料一起帶來(因為不是戰鬥開始前就顯示全部的怪物，依靠劇情)，在重新開始戰鬥時呼叫
        /// </summary>
        /// <param name="stepData"></param>
        /// <returns></returns>
        public Json CreateMonster(BDBaseStep stepData)
        {
            // A new step's monsters can only be created on an empty roster; otherwise this throws
            // NotSupportedException.
            if (_allMonsters.Count > 0)
                throw new System.NotSupportedException("還有怪物沒有被清除");

            var jso = new Json();

            for (int i = 0, max = stepData.Monsters.Count; i < max; i++)
            {
                var monster = stepData.Monsters[i];
                // Dictionary.Add throws ArgumentException if two monsters in the step share an
                // OrderId.
                _allMonsters.Add(monster.OrderId, new BDMonsterObj(monster));
                // Writes each order id at the next index, so the result lists ids in step order.
                jso[jso.Count] = monster.OrderId;
            }

            return jso;
        }

        /// <summary>
        /// 清除怪物資訊, 在重新開始戰鬥時呼叫
        /// </summary>
        public void ClearAllMonster()
        {
            // Only the roster is cleared; TargetOrderId, IsClearMonster and the acted list keep
            // their values.
            _allMonsters.Clear();
        }

        /// <summary>
        /// 選擇下個目標怪物
        /// </summary>
        public void SelectNextMonster()
        {
            //看看是否下個OrderId存在
            foreach (var kvp in _allMonsters)
            {
                // Prefers the next order id. For example, with target 3 and monsters 2, 4 and 5
                // alive, 4 is chosen; with target -1, order id 0 is tried first.
                if (kvp.Key == TargetOrderId + 1)
                {
                    TargetOrderId = kvp.Key;
                    return;
                }
            }

            //不存在則選中最左邊的怪物
            List<BDMonsterObj> resultMonsters = GetAllMonstersAndSort();

            if (resultMonsters.Count > 0)
            {
                // If there is no next id, the leftmost monster by CenterX becomes the target.
                TargetOrderId = resultMonsters[0].BDModel.OrderId;
            }
            else
            {
                TargetOrderId = -1;
            }
        }

        /// <summary>
        /// 設定所有怪物該輪動作
        /// </summary>
        /// <returns></returns>
        public Json SetActions()
        {
            var jso = new Json();
            jso.IsArray = true;

            foreach (var kvp in _allMonsters)
            {
                // Monsters that return null for their action add nothing to the array.
                var json = kvp.Value.SetAction();

                if (json != null)
                    jso[jso.Count] = json;
            }

            return jso;
        }

        /// <summary>
        /// 更新冷卻時間
        /// </summary>
        /// <returns></returns>
        public Json UpdateCDTime()
        {
            var jso = new Json();
            jso.IsArray = true;

            foreach (var kvp in _allMonsters)
            {
                // Dazed monsters are skipped, so their cooldowns do not advance on this call and
                // they add no entry.
                if (!kvp.Value.IsDaze())
                    jso[jso.Count] = kvp.Value.UpdateCdTime();
            }

            return jso;
        }

        /// <summary>
        /// 取得擁有開場技能的怪物
        /// </summary>
        public BDMonsterObj GetCanOpenActionMonster()
        {
            // Scans left to right, so the leftmost monster with an opening skill wins.
            List<BDMonsterObj> resultMonsters = GetAllMonstersAndSort();

            for (int i = 0, max = resultMonsters.Count; i < max; i++)
            {
                var monster = resultMonsters[i];

                if (monster.IsHaveOpenSkill)
                    return monster;
            }

            return null;
        }

        /// <summary>
        /// 取得怪物是否能未出手攻擊
        /// </summary>
        /// <returns></returns>
        public BDMonsterObj GetCanActionMonster()
        {
            List<BDMonsterObj> orders = GetAllMonstersAndSort();

            for (int i = 0, max = orders.Count; i < max; i++)
            {
                var monster = orders[i];

                // Returns the leftmost monster that can attack and has not acted, then marks it.
                // Repeated calls walk through the monsters until null is returned.
                if (!_alreadyActionMonsters.Contains(monster.BDModel.OrderId) && monster.IsCanAtk)
                {
                    _alreadyActionMonsters.Add(monster.BDModel.OrderId);
                    return monster;
                }
            }

            return null;
        }

        /// <summary>
        /// 針對指定位置怪物是否存在(只有是當前路線時可用)
        /// </summary>
        /// <param name="location"></param>
        /// <returns></returns>
        public bool IsEmpty(int location)
        {
            foreach (var kvp in _allMonsters)
            {
                // Returns false as soon as any monster's LocationRange covers the location; with
                // no monsters, it returns true.
                if (kvp.Value.LocationRange.Contains(location))
                    return false;
            }

            return true;
        }

        /// <summary>
        /// 場上是否存在Boss
        /// </summary>
        public bool IsHaveBoss()
        {
            foreach (var kvp in _allMonsters)
            {
                if (kvp.Value.BDMonster.IsBoss)
                    return true;
            }

            return false;
        }

        /// <summary>
        /// 取得怪物
        /// </summary>
        /// <param name="orderId"></param>
        /// <returns></returns>
        public BDMonsterObj GetMonster(int orderId)
        {
            // Returns null instead of throwing when the order id is absent.
            return _allMonsters.ContainsKey(orderId) ? _allMonsters[orderId] : null;
        }

        /// <summary>
        /// 取得預設目標怪物
        /// </summary>
        public BDMonsterObj GetDefaultMonster()
        {
            // Returns null when TargetOrderId is -1 or that monster is gone.
            return GetMonster(TargetOrderId);
        }

        /// <summary>
        /// 取得怪物(不論是選中前/後排，是就成功)
        /// </summary>
        /// <returns></returns>
        public T GetMonsterByColAnyway<T>(int A, int B = 0) where T : IBDActionObj
        {
            foreach (var kvp in _allMonsters)
            {
                // Takes the first match in dictionary enumeration order, or default(T) when none
                // matches.
                if (kvp.Value.IsInColRangeAnyway(A, B) && kvp.Value.ExIsFrom(typeof(T)))
                    return (T)(object)kvp.Value;
            }

            return default(T);
        }

        /// <summary>
        /// 取得所有怪物
        /// </summary>
        /// <returns></returns>
        public List<BDMonsterObj> GetAllMonsters()
        {
           return _allMonsters.Select(data => data.Value).ToList();
        }

        /// <summary>
        /// 取得所有怪物
        /// </summary>
        /// <returns></returns>
        public List<T> GetAllMonsters<T>() where T : IBDActionObj
        {
            // Keeps only monsters whose ExIsFrom accepts T, then casts each one through object.
            return _allMonsters.Where(data => data.Value.ExIsFrom(typeof(T))).Select(data => (T)(object)data.Value).ToList();
        }

        /// <summary>
        /// 取得活著的怪物並由左至右偏序
        /// </summary>
        /// <returns></returns>
        public List<BDMonsterObj> GetAllMonstersAndSort()
        {
            var orderlist = GetAllMonsters();
            // Sorts by ascending CenterX; List.Sort is unstable, so monsters with equal CenterX
            // have no fixed order.
            orderlist.Sort((BDMonsterObj x, BDMonsterObj y) => x.CenterX.CompareTo(y.CenterX));
            return orderlist;
        }

        public void InsertGlobalPassive(List<TimingType> timingTypes)
        {
            foreach (var kvp in _allMonsters)
            {
                // Every monster gets the same timing types, with null as the second argument.
                kvp.Value.InsertReadyPassiveGroup(timingTypes, null);
            }
        }
    }
}
