/*
 * Holds the ordered battle steps (waves) parsed from server JSON, with a 1-based NowStep cursor.
 * The constructor chooses PVE or PVP parsing by battle type. PVP parsing also counts enemy
 * attributes across all steps and gives each monster its step index and that count. NowStep starts
 * at 0, so GoNextStep must run before GetNowData or anything built on it. GoNextStep also replaces
 * the user object's ready passives with the new step's events.
 */
using System.Collections.Generic;
using UnityEngine;
using Common.Settings;

namespace Battle.Data
{
    /// <summary>
    /// BD進程管理器
    /// </summary>
    public class BDStepManager
    {
        //---屬性---
        public BattleDataV2 BData { get { return BattleDataV2.Instance; } }

        /// <summary>
        /// 目前進程步驟
        /// </summary>
        public int NowStep { get; set; }

        /// <summary>
        /// 總進程步驟數量
        /// </summary>
        public int MaxStep { get { return _stepDatas.Count; } }

        /// <summary>
        /// 是否還有下個進程
        /// </summary>
        public bool IsHaveNextStep { get { return NowStep < MaxStep; } }

        //---

        /// <summary>
        /// 存放每個進程的資訊
        /// </summary>
        private List<BDBaseStep> _stepDatas;

        /// <summary>
        /// 建構子
        /// </summary>
        /// <param name="type"></param>
        /// <param name="data"></param>
        public BDStepManager(BattleType type, Json data)
        {
            _stepDatas = new List<BDBaseStep>();
            // 0 means no step has started. With 3 steps, IsHaveNextStep stays true through NowStep
            // 0, 1 and 2, allowing three GoNextStep calls.
            NowStep = 0;

            switch (type)
            {
                case BattleType.PVE:
                case BattleType.TEACH_1:
                case BattleType.TEACH_2:
                case BattleType.TEACH_3:
                case BattleType.GUIDE_TASK_1:
                case BattleType.GUIDE_TASK_2:
                    ParsePVEStep(data);
                    break;
                case BattleType.PVP_CROSS:
                case BattleType.PVP_CITADEL:
                    ParsePVPStep(data);
                    break;
                default:
                    // Any battle type not listed above throws, so no manager is built for it.
                    throw new System.NotSupportedException("未定義的解析進程種類: " + type);
            }
        }

        /// <summary>
        /// 解析關卡進程
        /// </summary>
        /// <param name="data"></param>
        private void ParsePVEStep(Json data)
        {
            // "s" holds one entry per step, parsed in order.
            var json_s = data["s"];
            
            for (int i = 0, max = json_s.Count; i < max; i++)
            {
                _stepDatas.Add(new BDPVEStep(json_s[i]));
            }
        }

        /// <summary>
        /// 解析PVP進程
        /// </summary>
        /// <param name="data"></param>
        private void ParsePVPStep(Json data)
        {
            // The shared "buf" data is passed to every PVP step.
            var json_buf = data["buf"];
            var json_s = data["s"];

            var monsterCount = 0;
            PlayerAttribute playerAttr;
            //敵方種族屬性數量
            Dictionary<PlayerAttribute, int> monsterAttDict = new Dictionary<PlayerAttribute, int>();

            for (int i = 0, max = json_s.Count; i < max; i++)
            {
                _stepDatas.Add(new BDPVPStep(json_s[i], json_buf));

                // Reading _stepDatas[i] gives the step just added, because the list starts empty
                // in the constructor.
                monsterCount = _stepDatas[i].Monsters.Count;

                for (int m = 0; m < monsterCount; m++)
                {
                    // Tallies how many enemy monsters share each attribute across all steps.
                    playerAttr = _stepDatas[i].Monsters[m].Attribute;

                    if (!monsterAttDict.ContainsKey(playerAttr))
                    {
                        monsterAttDict.Add(playerAttr, 1);
                    }
                    else
                    {
                        monsterAttDict[playerAttr]++;
                    }
                }
            }

            //設置全局的巔峰之戰(敵方)
            for (int i = 0, max = json_s.Count; i < max; i++)
            {
                // This pass runs only after the tally is complete. For example, two monsters with
                // attribute A in step 0 and one in step 1 each receive count 3, plus step index 0
                // or 1. The cast throws if a monster is not a BDPVPMonster.
                for (int m = 0, mMax = _stepDatas[i].Monsters.Count; m < mMax; m++)
                {
                    ((BDPVPMonster)(object)_stepDatas[i].Monsters[m]).SetCitadelUpRate(i, monsterAttDict[_stepDatas[i].Monsters[m].Attribute]);
                }
            }
        }

        /// <summary>
        /// 取得當前進程訊息
        /// </summary>
        /// <returns></returns>
        public BDBaseStep GetNowData()
        {
            return GetData(NowStep);
        }

        /// <summary>
        /// 取得指定進程訊息
        /// </summary>
        /// <returns></returns>
        public BDBaseStep GetData(int step)
        {
            // Step numbers are 1-based; step 0 maps to index -1 and throws
            // ArgumentOutOfRangeException.
            return _stepDatas[step - 1];
        }

        /// <summary>
        /// 取得所有進程訊息
        /// </summary>
        /// <returns></returns>
        public List<BDBaseStep> GetAllData()
        {
            // Returns the internal list itself, so changes made by callers affect this manager.
            return _stepDatas;
        }

        /// <summary>
        /// 隊伍向前行進(下個process)
        /// </summary>
        public BDMapMoveResult RunMapMove()
        {
            var step = GetNowData();
            // Builds a default move result from the current step's direction and distance.
            var result = BDMapMoveResult.Default(step.MapMoveDirection, step.MapMoveNum);

            return result;
        }

        /// <summary>
        /// 執行開場技能(包含被動技能)
        /// </summary>
        public void RunOpenActions()
        {
            // Runs open actions for the monsters of every step, not just the current one.
            foreach (var data in _stepDatas)
            {
                foreach (var monster in data.Monsters)
                {
                    monster.RunOpenActions();
                }
            }
        }

        /// <summary>
        /// 取得回合開始時，有哪些技能可以使用
        /// </summary>
        /// <returns></returns>
        public List<BDActive> GetRoundStartSkillActives()
        {
            var resultSkill = new List<BDActive>();

            // Uses the current step's RoundStartSkill id to look up its skill group, then keeps
            // only Active entries.
            foreach (var skillData in PBSettingsV3.Skill.DefS[GetNowData().RoundStartSkill].GetStructs())
            {
                if (skillData.Type == ActionType.Active)
                {
                    BDActive bdAcitve = BDActive.Create(skillData.Id, BData.User.UserObj);

                    // Only skills the user can currently afford (IsEnough) are returned.
                    if (bdAcitve.IsEnough())
                    {
                        resultSkill.Add(bdAcitve);
                    }
                }
            }

            return resultSkill;
        }

        /// <summary>
        /// 切換下個進程
        /// </summary>
        /// <returns></returns>
        public int GoNextStep()
        {
            // Advances before reading, with no check against MaxStep; going past the last step
            // throws in GetData.
            NowStep++;
            var step = GetNowData();

            var boss = BData.User.UserObj;

            
            //清除舊進程被動
            boss.ClearReadyPassive();

            //添加之後的開場被動 由外部插入 而不是之後一步步處理
            
            foreach (var passive in step.Events)
            {
                // Each event of the new step becomes a ready passive on the user object, after the
                // old passives were cleared.
                boss.AddReadyPassive(BDPassive.Create(passive, boss));
            }
            
            //回傳進程
            return NowStep;
        }

        /// <summary>
        /// 波數文本
        /// </summary>
        /// <param name="nowStep"></param>
        /// <param name="format"></param>
        /// <returns></returns>
        public string WavaString(int nowStep, string format = "{0}/{1}")
        {
            var wavaSum = 0;
            var wavaNow = 0;

            // nowStep is treated as a 1-based count, so indices 0 to nowStep-1 count as reached.
            for (int i = 0, max = MaxStep; i < max; i++)
            {
                if (_stepDatas[i].Type != BattleStepType.Info)
                {
                    wavaSum++;

                    // Only battle steps (not Info) count as waves. Example: steps Normal, Info, Boss with
                    // nowStep 2 give "1/2".
                    if (i < nowStep)
                    {
                        wavaNow++;
                    }
                }
            }

            return string.Format(format, wavaNow, wavaSum);
        }

        /// <summary>
        /// 解析為文字
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            var steps = string.Empty;
            for (int i = 0, max = _stepDatas.Count; i < max; i++)
            {
                // Steps are labelled from 1 so the labels match NowStep values.
                steps += string.Format("\n進程{0}: {1}", (i + 1), _stepDatas[i].ToString());
            }

            return string.Format("[進程資料]\n總進程數: {0}\n{1}\n", MaxStep, steps);
        }
    }
}
