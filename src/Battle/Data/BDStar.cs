/*
 * Decides whether one star condition of the battle is met. The condition id and up to five
 * parameters come from the star table row for StarId, read again on every property access.
 * IsEnough switches on the condition id and compares parameters with live battle data: the round,
 * remaining HP, max combo, team heroes, main-skill uses, continue and dump counts, or an attribute
 * rate. An unknown id logs an error and counts as not met.
 */
using System;
using UnityEngine;
using Common.Settings;

namespace Battle.Data
{
    /// <summary>
    /// 星星數據處理
    /// </summary>
    public class BDStar
    {
        public BDStar(int id)
        {
            StarId = id;
        }
        public BattleDataV2 BData
        {
            get { return BattleDataV2.Instance; }
        }

        public Common.Settings.TablesV3.StarTable.Row SettingsData
        {
            get { return PBSettingsV3.Star[StarId]; }
        }

        public int StarId { get; private set; }
        public int ConditionId { get { return SettingsData.ConditionId; } }
        public int Param1 { get { return SettingsData.Param1; } }
        public int Param2 { get { return SettingsData.Param2; } }
        public int Param3 { get { return SettingsData.Param3; } }
        public int Param4 { get { return SettingsData.Param4; } }
        public int Param5 { get { return SettingsData.Param5; } }
        public string Name { get { return SettingsData.Name; } }

        public bool IsEnough()
        {
            switch (ConditionId)
            {
                // Met while the current round is at most Param1; Param1 5 holds through round 5
                // and fails from round 6.
                case 1: return Param1 >= BData.NowRound;
                case 2: return BData.User.UserObj.GetRemainHpPercent() >= Param1;
                case 3: return BData.Record.MaxCombo >= Param1;
                // Condition 4 is always met.
                case 4: return true;
                case 5:
                    {
                        foreach (var h in BData.Teams.GetAllHeroData())
                        {
                            // 指定怪物被打倒 (Param1:怪物ID)
                            if (h.TableId == Param1 && h.DBData.Break >= Param2 && !h.IsFriend) { return true; }
                        }
                        return false;
                    }
                case 6:
                    {
                        // 指定屬性、副屬性、種類的員工被打倒	(若值=0時，則無論幾個都可以達成)
                        var temp = BData.Teams.GetAllHeroData();
                        temp = temp.FilterAttributeObj((FilterAttributeType)Param3);
                        temp = temp.FilterSepTypeObj((FilterSepType)Param4);
                        temp = temp.FilterKindTypeObj((FilterKindType)Param5);
                        // Each filter narrows the team hero list, and the remaining count is
                        // compared with Param2 using the comparison chosen by Param1.
                        return MathMethod.IsEquation(temp.Count , (EquationType)Param1, Param2);
                    }
                case 7:
                    {
                        // 主動技到了幾百
                        return MathMethod.IsEquation(BData.Record.UseMainSkill, (EquationType)Param1, Param2);
                    }
                case 8:
                    {
                        // Met only while NowContinueCount is zero.
                        return BData.Record.NowContinueCount == 0;
                    }
                case 9:
                    {
                        int star = 0;
                        foreach(var h in BData.Teams.GetAllHeroData())
                        {
                            // Sums Star over every team hero before the comparison.
                            star += h.Star;
                        }
                        return MathMethod.IsEquation(star, (EquationType)Param1, Param2);
                    }
                case 10:
                    {
                        // Met only while DumpNum is zero.
                        return BData.Record.DumpNum == 0;
                    }
                case 11:
                    {
                        // Here the parameters shift: Param1 picks the attribute, Param2 the
                        // comparison and Param3 the value to compare the rate against.
                        return MathMethod.IsEquation(BData.Teams.UserData.AttributeRate.GetRate(SelectMethodV2.Attribute((SelectAttributeType)Param1)), (EquationType)Param2,Param3);
                    }
                default:
                    DebugEx.LogError("未定義的星星條件 : ", ConditionId);
                    return false;
            }
        }
    }
}
