/*
 * Queues passive skills with the condition parameters they were triggered with. A single
 * RunPassive call keeps the entries whose conditions hold, empties the queue, runs the kept
 * entries and returns their combined results.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Battle.Data
{
    public class BDPassiveContainer
    {
        /// <summary>
        /// Pending passive and parameter pairs, filled by AddPassive and emptied on each
        /// RunPassive.
        /// </summary>
        public List<BDReadyPassive> _readyPassives = new List<BDReadyPassive>();

        public BDPassiveContainer()
        {
            _readyPassives.Clear();
        }

        /// <summary>
        /// 加入被動技能buff
        /// </summary>
        public void AddPassive(BDPassive passive, BDConditionParam param)
        {
            _readyPassives.Add(new BDReadyPassive(passive, param));
        }


        /// <summary>
        /// 加入被動技能buff，一個被動技能或本身有多個技能條件
        /// </summary>
        public void AddPassives(List<BDPassive> passives, BDConditionParam param)
        {
            foreach (var passive in passives)
            {
                // Every passive in the list shares the same param object.
                AddPassive(passive, param);
            }
        }


        public List<BDBaseActionResult> RunPassive()
        {
            List<BDReadyPassive> PassiveBuff = new List<BDReadyPassive>();
            foreach (var readyPassive in _readyPassives)
            {
                if (readyPassive.IsEnough())
                {
                    PassiveBuff.Add(readyPassive);
                }
            }

            // The queue is emptied before any passive runs, so entries whose conditions failed are
            // dropped, and anything queued while the kept ones run waits for the next call.
            _readyPassives.Clear();

            List<BDBaseActionResult> results = new List<BDBaseActionResult>();
            foreach (var PB in PassiveBuff)
            {
                // Results are concatenated in queue order; an empty queue returns an empty list.
                results.AddRange(PB.Run());
            }

            return results;
        }

        /// <summary>
        /// 單一被動技能條件與Action
        /// </summary>
        public class BDReadyPassive
        {
            private BDPassive _passive;
            private BDConditionParam _param;

            public BDReadyPassive(BDPassive passive, BDConditionParam param)
            {
                _passive = passive;
                _param = param;
            }

            public bool IsEnough()
            {
                return _passive.IsEnough(_param);
            }

            public List<BDBaseActionResult> Run()
            {
                return _passive.RunAction(_param);
            }
        }
    }
}
