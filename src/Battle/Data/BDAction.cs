/*
 * Turns a battle action table id into a concrete result object. Create reads the row for the id,
 * picks a result class by the row's kind and stamps the row's hurt effect id on it. For the
 * select-one kind, RunSelectOne tests a condition, picks one of two other table ids and calls
 * Create again on it, so the chosen row builds the real result.
 */
using System;
using System.Collections.Generic;
using Common.Settings;

namespace Battle.Data
{
    public class BDAction
    {
        /// <summary>
        /// Shorthand for the battle data singleton; only its Random is used here, to obtain the
        /// condition checker.
        /// </summary>
        static BattleDataV2 BData { get { return BattleDataV2.Instance; } }

        /// <summary>
        /// 生成動作結果，並結算選定目標
        /// </summary>
        /// <param name="tableId"></param>
        /// <param name="self">動作發起負責人</param>
        /// <param name="param"></param>
        /// <param name="exPassive">額外扣掉的被動技能</param>
        /// <param name="checkPassive">是否檢查被動技能</param>
        public static BDBaseActionResult Create(int tableId, IBDActionObj self, BDConditionParam param, List<BDPassive> exPassive, bool checkPassive)
        {
            var row = PBSettingsV3.BattleAction.Action[tableId];
            BDBaseActionResult re = null;
            // The row's numeric type is cast to the kind enum, and any value that matches no case
            // below throws.
            switch ((BattleActionKind)row.Type)
            {
                case BattleActionKind.Attack:
                    re = new BDAttackResult(tableId, self, param, exPassive, checkPassive);
                    break;
                case BattleActionKind.Restore:
                    re = new BDRestoreResult(tableId, self, param, exPassive, checkPassive);
                    break;
                case BattleActionKind.AddGas:
                    re = new BDAddGasResult(tableId, self, param, exPassive, checkPassive);
                    break;
                case BattleActionKind.AddCD:
                    re = new BDAddCDResult(tableId, self, param, exPassive, checkPassive);
                    break;
                case BattleActionKind.ChangeAttribute:
                    re = new BDChangeAttributeResult(tableId, self, param, exPassive, checkPassive);
                    break;
                case BattleActionKind.AddBuffer:
                    re = new BDAddBufferResult(tableId, self, param, exPassive, checkPassive);
                    break;
                case BattleActionKind.AddHp:
                    re = new BDAddHpResult(tableId, self, param, exPassive, checkPassive);
                    break;
                case BattleActionKind.AddFloor:
                    re = new BDAddFloorResult(tableId, self, param, exPassive, checkPassive);
                    break;
                case BattleActionKind.AddBuilding:
                    re = new BDAddBuildingResult(tableId, self, param, exPassive, checkPassive);
                    break;
                case BattleActionKind.Remove:
                    re = new BDRemoveResult(tableId, self, param, exPassive, checkPassive);
                    break;
                case BattleActionKind.Reset:
                    re = new BDResetResult(tableId, self, param, exPassive, checkPassive);
                    break;
                case BattleActionKind.Call:
                    re = new BDCallResult(tableId, self, param, exPassive, checkPassive);
                    break;
                case BattleActionKind.Exchange:
                    re = new BDExchangeResult(tableId, self, param, exPassive, checkPassive);
                    break;
                case BattleActionKind.MapMove:
                    re = new BDMapMoveResult(tableId, self, param, exPassive, checkPassive);
                    break;
                // Select-one builds no result of its own and returns whatever the chosen row
                // produces.
                case BattleActionKind.SelectOne:
                    re = RunSelectOne(self, param, row, exPassive, checkPassive);
                    break;
                default:
                    throw new NotSupportedException("尚未定義的動作類型 : " + row.Type);
            }

            // This runs after the switch, so it also covers a select-one result: the inner Create
            // first stamps the chosen row's effect id, then this line overwrites it with the
            // select-one row's own id. For example, an outer effect 7 replaces an inner effect 3.
            re.EffectId = row.EffectHurtId;

            return re;
        }

        /// <summary>
        /// 執行多選一，依條件回傳選擇的動作
        /// </summary>
        /// <returns></returns>
        static BDBaseActionResult RunSelectOne(IBDActionObj self, BDConditionParam param, Common.Settings.TablesV3.BattleActionTable.ActionTable.Row row, List<BDPassive> exPassive, bool checkPassive)
        {
            BDBaseActionResult re = null;

            // Action picks the selection rule. Only rule 0, a two-way branch on a condition,
            // exists, and any other value throws.
            switch (row.Action)
            {
                case 0:
                    // ParamA is passed as the condition id and checked against the owner and
                    // parameters. If it holds, the result comes from row ParamB; otherwise it
                    // comes from row ParamC.
                    int selectedId = BDCondition.Instance(BData.Random).IsEnough(row.ParamA, self, param) ? row.ParamB : row.ParamC;
                    re = Create(selectedId, self, param, exPassive, checkPassive);
                    break;
                default:
                    throw new NotSupportedException("尚未定義的增加建築動作 : " + row.Action);
            }

            // A result whose kind is still select-one is refused rather than returned.
            if (re.Kind == BattleActionKind.SelectOne)
            {
                throw new NotSupportedException("多選一竟然又選到多選一類型");
            }
            return re;
        }

        /// <summary>
        /// Gives the table id itself as text, so 1203 becomes "1203"; BDBaseSkill.Describe uses it.
        /// </summary>
        public static string Describe(int tableId)
        {
            return tableId + string.Empty;
        }
    }
}
