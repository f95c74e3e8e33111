/*
 * Builds the data for one battle step: its kind, map movement, monsters, events and round-start
 * skill. The abstract base sets the defaults: a normal step, a move of one cell upward, empty
 * monster and event lists, and skill 0. The PVE parser reads the Json together with the step
 * settings row chosen by the Json's step index. The PVP parser builds only the monsters. Both
 * constructors throw NotSupportedException when no monster results, and PVE also throws when the
 * Json monster count differs from the table's.
 */
using Common.Settings;
using Common.Settings.TablesV3;
using System;
using System.Collections.Generic;

namespace Battle.Data
{
    /// <summary>
    /// 敵人出現類型
    /// </summary>
    public enum BattleStepType
    {
        /// <summary> 一般戰鬥 </summary>
        Normal = 0,

        /// <summary> Boss 戰鬥 </summary>
        Boss = 1,

        /// <summary> boss資訊 </summary>
        Info = 2
    }

    /// <summary>
    /// 戰鬥步驟的資料工廠
    /// </summary>
    public abstract class BDBaseStep
    {
        public BDBaseStep()
        {
            Monsters = new List<BDMonster>();
            Type = BattleStepType.Normal;
            MapMoveDirection = DirectionType.Up;
            MapMoveNum = 1;

            Events = new List<int>();

            RoundStartSkill = 0;
        }
        /// <summary>
        /// 戰鬥類型
        /// </summary>
        public BattleStepType Type { get; protected set; }
        /// <summary>
        /// 地圖移動方向
        /// </summary>
        public DirectionType MapMoveDirection { get; protected set; }
        /// <summary>
        /// 地圖移動格數
        /// </summary>
        public int MapMoveNum { get; protected set; }
        /// <summary>
        /// 出場的怪物
        /// </summary>
        public List<BDMonster> Monsters { get; protected set; }
        /// <summary>
        /// 事件
        /// </summary>
        public List<int> Events { get; private set; }
        /// <summary>
        /// 回合開始時要開啟的技能ID
        /// </summary>
        public int RoundStartSkill { get; protected set; }

        /// <summary>
        /// 取得 boss
        /// </summary>
        public virtual BDMonster GetBoss()
        {
            // Base steps report no boss; the PVE step overrides this and scans its monsters.
            return null;
        }

        public override string ToString()
        {
            string monster = string.Empty;
            for (int j = 0, f = Monsters.Count; j < f; j++)
            {
                // Each monster starts on a new line, so the text begins with a newline when there
                // are monsters and is empty when there are none.
                monster += "\n" + Monsters[j].ToString();
            }
            return string.Format("種類: {0}\n怪物: {1}\n", Type, monster);
        }
    }

    /// <summary>
    /// PVE的步驟分析器
    /// </summary>
    public class BDPVEStep : BDBaseStep
    {
        public BDPVEStep(Json data)
        {
            int stepIndex = data["i"].IntValue;
            var StepSettings = PBSettingsV3.Battle.Step[stepIndex];

            // 戰鬥類型
            Type = (BattleStepType)(int)data["t"];

            
            // The movement is read only when the table gives exactly two entries, direction then
            // cell count; otherwise the defaults (up, 1) stay.
            if (StepSettings.MapMove != null && StepSettings.MapMove.Count == 2)
            {
                MapMoveDirection = (DirectionType)(int)StepSettings.MapMove[0];
                MapMoveNum = (int)StepSettings.MapMove[1];
            }
            

            var maList = data["m"];
            // The table fixes how many monsters the step has, and a Json list of a different
            // length stops construction.
            if (StepSettings.MonsterNum != maList.Count) { throw new NotSupportedException("進程[" + stepIndex + "]的怪物數量對應錯誤"); }
                
            // 出場的怪物
            for (int j = 0, f = maList.Count; j < f; j++)
            {
                var ma = maList[j];
                // Table lookups use 1-based slots, so Json entry 0 reads slot 1.
                int sid = j + 1;
                Monsters.Add(
                    new BDPVEMonster(
                        j,
                        (int)ma[0],
                        StepSettings.MonsterLocation(sid),
                        StepSettings.MonsterSize(sid),
                        StepSettings.PreparationTime,
                        StepSettings.MonsterGLevel(sid),
                        StepSettings.MonsterLevel(sid),
                        StepSettings.MonsterBreak(sid),
                        StepSettings.MonsterHp(sid),
                        (TreasureType)(int)ma[1]
                        )
                    );
            }
            // This can only trigger when both the table count and the Json list are zero, because
            // any mismatch has already thrown.
            if (Monsters.Count == 0) { throw new NotSupportedException("進程[" + stepIndex + "]內沒有怪物"); }

            // Events are also 1-based: EventQuantity 3 appends GetEvent(1), (2), (3) in order, and
            // 0 adds none.
            for (int i = 1; i <= StepSettings.EventQuantity; i++)
            {
                Events.Add(StepSettings.GetEvent(i));
            }

            RoundStartSkill = StepSettings.RoundStartSkill;
        }

        public override BDMonster GetBoss()
        {
            for (int i = 0, max = Monsters.Count; i < max; i++)
            {
                // Returns the first monster in list order that is flagged as a boss, or null when
                // none is.
                if (Monsters[i].IsBoss) { return Monsters[i]; }
            }

            return null;
        }
    }

    /// <summary>
    /// PVP的步驟分析器
    /// </summary>
    public class BDPVPStep : BDBaseStep
    {
        /// <summary>
        /// Each Json entry gives an id, a second int, the player record and the treasure type, and
        /// buf is passed to every monster.
        /// </summary>
        public BDPVPStep(Json data, Json buf)
        {
            var maList = data["m"];
            for (int j = 0; j < maList.Count; j++)
            {
                var ma = maList[j];
                Monsters.Add(
                    new BDPVPMonster(
                        j,
                        ma[0].IntValue,
                        ma[1].IntValue,
                        data.ContainsKey("pt")? (int)data["pt"] : 0,
                        new PlayerDBData(ma[2]),
                        buf,
                        (TreasureType)(int)ma[3]
                        )
                );
            }
            if (Monsters.Count == 0) { throw new NotSupportedException("PVP內沒有怪物"); }
        }

    }
}
