/*
 * Resolves the objects that a battle action affects, driven by rows of the BattleAction Target
 * table. The public three-argument overload first gathers candidates by target type and applies
 * the T filters. It then calls the list overload, which widens each candidate to a spatial range,
 * applies the R filters and repeats the list for combos. Candidates come from
 * BattleDataV2.Instance (map blocks, monsters, heroes, box factories, the user) or from the acting
 * object itself. Random filters and combo counts use the static random source set by Instance, so
 * that call must come before these methods run.
 */
using Common.Settings;
using Common.Settings.TablesV3;
using System.Collections.Generic;
using UniLinq;
namespace Battle.Data
{
    public class BDTarget
    {
        #region Single
        /// <summary>
        /// One shared instance, created lazily by Instance.
        /// </summary>
        private static BDTarget _instance;
        /// <summary>
        /// Shared static state that each call to Instance overwrites with the caller's random
        /// source.
        /// </summary>
        private static IBRandom _random;
        public BDTarget()
        {
        }
        /// <summary>
        /// Builds the instance only once but rebinds the random source on every call.
        /// </summary>
        public static BDTarget Instance(IBRandom random)
        {
            if (_instance == null)
            {
                _instance = new BDTarget();
            }
            _random = random;
            return _instance;
        }
        #endregion

        #region 屬性
        private BattleDataV2 BData
        {
            get { return BattleDataV2.Instance; }
        }
        #endregion

        #region 目標
        /// <summary>
        /// Reads only the row's IsRandom flag; nothing is resolved.
        /// </summary>
        public static bool IsRandomType(int tableId)
        {
            BattleActionTable.TargetTable.Row row = PBSettingsV3.BattleAction.Target[tableId];
            return row.IsRandom;
        }
        /// <summary>
        /// Order matters: gather by Target type, then run the T filters in slot order from 1 to
        /// TFilterNum, with each filter narrowing the previous result. Range, R filters and combo
        /// follow in the list overload.
        /// </summary>
        public List<IBDActionObj> GetTargetObjs(int tableId, IBDActionObj self)
        {
            BattleActionTable.TargetTable.Row row = PBSettingsV3.BattleAction.Target[tableId];

            List<IBDActionObj> targetObjs = GetTargets(self, row.Target, row.TParamA, row.TParamB);
            for (int i = 1, max = row.TFilterNum; i <= max; i++)
            {
                int filter = row.GetTFilter(i);
                int paramA = row.GetTFilterParamA(i);
                int paramB = row.GetTFilterParamB(i);
                targetObjs = GetFilter(targetObjs, self, filter, paramA, paramB);
            }
            return GetTargetObjs(tableId, self, targetObjs);
        }
        /// <summary>
        /// Public so a caller can supply its own candidate list and skip the gather and T-filter
        /// steps. The list passed in may itself receive the combo copies.
        /// </summary>
        public List<IBDActionObj> GetTargetObjs(int tableId, IBDActionObj self, List<IBDActionObj> targetObjs)
        {
            BattleActionTable.TargetTable.Row row = PBSettingsV3.BattleAction.Target[tableId];
            // A Range of 0 or less skips this step and keeps the filtered candidates as they are.
            if (row.Range > 0)
            {
                targetObjs = GetRange(targetObjs, self, row.InRange, row.Range, row.RParamA, row.RParamB);
            }
            for (int i = 1, max = row.RFilterNum; i <= max; i++)
            {
                int filter = row.GetRFilter(i);
                int paramA = row.GetRFilterParamA(i);
                int paramB = row.GetRFilterParamB(i);
                targetObjs = GetFilter(targetObjs, self, filter, paramA, paramB);
            }

            // Combo
            int combo = GetCombo(self, row.Combo, row.CParamA, row.CParamB, row.CParamC, row.CParamD, row.CParamE);
            // A combo of N leaves N copies of the target list in order. For combo 3, comboTargets
            // gets two copies, and appending them gives three passes over the same targets. Copies
            // are built in a separate list so that AddRange never reads the list it is growing.
            if (combo > 1)
            {
                List<IBDActionObj> comboTargets = new List<IBDActionObj>();
                for (int i = 1; i < combo; i++)
                {
                    comboTargets.AddRange(targetObjs);
                }
                targetObjs.AddRange(comboTargets);
            }
            return targetObjs;
        }
        private List<IBDActionObj> GetTargets(IBDActionObj self, int target, int A, int B)
        {
            List<IBDActionObj> objs = new List<IBDActionObj>();
            // An unknown type logs an error and returns an empty list, so the action then has no
            // targets.
            switch (target)
            {
                default:
                    {
                        DebugEx.LogError("尚未定義的目標類型 : " + target);
                        break;
                    }
                case 101:
                    // Cases 101 to 106 read map blocks, and 102, 103 and 105 pass A and B as their
                    // arguments.
                    objs.AddRange(BData.Map.GetAllBlockObjs<IBDActionObj>());
                    break;
                case 102:
                    objs.AddRange(BData.Map.GetColBlockObjs<IBDActionObj>(A, B));
                    break;
                case 103:
                    objs.AddRange(BData.Map.GetRowBlockObjs<IBDActionObj>(A, B));
                    break;
                case 104:
                    objs.AddRange(BData.Map.GetFrontLineBlockObjs<IBDActionObj>());
                    break;
                case 105:
                    objs.AddRange(BData.Map.GetBlockFromArrayCountCompare<IBDActionObj>(A, B));
                    break;
                case 106:
                    objs.AddRange(BData.Map.GetBackLineBlockObjs<IBDActionObj>());
                    break;
                case 201:
                    objs.AddRange(BData.Monster.GetAllMonsters<IBDActionObj>());
                    break;
                case 401:
                    objs.AddRange(BData.Teams.GetAllHeroData<IBDActionObj>());
                    break;
                case 501:
                    objs.AddRange(BData.Box.GetAllFactorys<IBDActionObj>(BattleBoxType.Main));
                    break;
                case 601:
                    var factorys = BData.Box.GetAllFactorys<BDBaseShapeFactory>(BattleBoxType.Main);
                    // Empty factories are skipped; each other factory adds every block of its
                    // shape.
                    foreach (var factory in factorys)
                    {
                        if (!factory.IsEmpty)
                        {
                            objs.AddRange(factory.Shape.GetAllShapeBlocks<IBDActionObj>());
                        }
                    }
                    break;
                case 0:
                    // Cases 0 to 4 resolve relative to the user or to the acting object rather
                    // than to the whole board.
                    objs.ExAdd(BData.User.UserObj);
                    break;
                case 1:
                    objs.ExAdd(self.GetTarget_Default());
                    break;
                case 2:
                    objs.ExAdd(self);
                    break;
                case 3:
                    objs.AddRange(self.GetTarget_AheadEnemy());
                    break;
                case 4:
                    objs.AddRange(self.GetTarget_AheadEmptyBlock());
                    break;
            }
            return objs;
        }
        /// <summary>
        /// Each candidate is replaced by the objects in its range, so with inRange false the
        /// candidates themselves are dropped. The results are appended without removing duplicates,
        /// so ranges that overlap can return the same object more than once.
        /// </summary>
        private List<IBDActionObj> GetRange(List<IBDActionObj> objs, IBDActionObj self, bool inRange, int range, int A, int B)
        {
            List<IBDActionObj> rangeObjs = new List<IBDActionObj>();
            for (int i = 0, max = objs.Count; i < max; i++)
            {
                IBDActionObj target = objs[i];
                switch (range)
                {
                    // An unknown range type logs an error and adds nothing for this target, though
                    // with inRange true the target itself is still kept.
                    default:
                        {
                            DebugEx.LogError("尚未定義的範圍類型 : " + range);
                            break;
                        }
                    // Cases 1 to 11 pass A, which sets the size of the shape; case 101 takes no
                    // parameter.
                    case 1:
                        rangeObjs.AddRange(target.GetTargetRange_Up(A));
                        break;
                    case 2:
                        rangeObjs.AddRange(target.GetTargetRange_Down(A));
                        break;
                    case 3:
                        rangeObjs.AddRange(target.GetTargetRange_Left(A));
                        break;
                    case 4:
                        rangeObjs.AddRange(target.GetTargetRange_Right(A));
                        break;
                    case 5:
                        rangeObjs.AddRange(target.GetTargetRange_UpDown(A));
                        break;
                    case 6:
                        rangeObjs.AddRange(target.GetTargetRange_LeftRight(A));
                        break;
                    case 7:
                        rangeObjs.AddRange(target.GetTargetRange_Around(A));
                        break;
                    case 8:
                        rangeObjs.AddRange(target.GetTargetRange_Cross(A));
                        break;
                    case 9:
                        rangeObjs.AddRange(target.GetTargetRange_X(A));
                        break;
                    case 10:
                        rangeObjs.AddRange(target.GetTargetRange_XUp(A));
                        break;
                    case 11:
                        rangeObjs.AddRange(target.GetTargetRange_XDown(A));
                        break;
                    case 101:
                        rangeObjs.AddRange(target.GetTargetRange_InArray());
                        break;
                }
                // Adds the centre object after its range results, so a candidate is kept only when
                // inRange is set.
                if (inRange)
                {
                    rangeObjs.Add(target);
                }
            }
            return rangeObjs;
        }
        /// <summary>
        /// Returns a new or narrowed list for the given filter type. Unknown types log an error and
        /// return the input unchanged, as type 0 does without logging.
        /// </summary>
        private List<IBDActionObj> GetFilter(List<IBDActionObj> objs, IBDActionObj self, int filter, int A, int B)
        {
            switch (filter)
            {
                default:
                    {
                        DebugEx.LogError("尚未定義的過濾類型 : " + filter);
                        return objs;
                    }
                case 0:
                    return objs;
                case 1:
                    return FilterMethodV2.FilterAttributeObj(self, objs, (FilterAttributeType)A);
                case 2:
                    return FilterMethodV2.FilterSepTypeObj(self, objs, (FilterSepType)A);
                case 3:
                    return FilterMethodV2.FilterKindTypeObj(objs, (FilterKindType)A);
                case 4:
                    return FilterMethodV2.FilterEmpty(objs);
                case 5:
                    // The count is drawn from GetInt(A, B + 1) and then taken from objs by
                    // GetMultiNoRepeat. Case 8 draws its count the same way but uses GetMulti.
                    return _random.GetMultiNoRepeat(_random.GetInt(A, B + 1), objs);
                case 6:
                    return FilterMethodV2.FilterLeastHP(objs);
                case 7:
                    return FilterMethodV2.FilterOnlyAttributeObj(objs, A);
                case 8:
                    return _random.GetMulti(_random.GetInt(A, B + 1), objs);
                case 9:
                    return FilterMethodV2.FilterFloorObj(objs, A);
                case 10:
                    // Draws as many picks as self's array has members. Without an array, the list
                    // passes through unchanged.
                    return self.GetArray() != null ? _random.GetMulti(self.GetArray().Count, objs) : objs;
                case 11:
                    return objs.Where(x => x.IsInRowRange(A, B)).ToList();
                case 12:
                    return objs.Where(x => x.IsInColRange(A, B)).ToList();
                case 13:
                    return FilterMethodV2.FilterNotAttributeObj(self, objs, (FilterAttributeType)A);
                case 14:
                    // Each object is kept with its own roll, so A acts as a chance out of 100. If
                    // every roll fails, one object is still taken at random so the result is not
                    // empty while objs has items.
                    var chanceTs = objs.Where(x => A > _random.GetInt(0, 100)).ToList();
                    if (chanceTs.Count() > 0)
                    {
                        return chanceTs;
                    }
                    else
                    {
                        return _random.GetMultiNoRepeat(1, objs);// 必然亂數
                    }
                case 15:
                    return FilterMethodV2.FilterNotEmpty(objs);
            }
        }
        /// <summary>
        /// Returns how many times the target list is applied, and the default fallback is 1.
        /// Several types compute A + B × count, with the count taken from the board or from around
        /// self.
        /// </summary>
        private int GetCombo(IBDActionObj self, int combo, int A, int B, int C, int D, int E)
        {
            switch (combo)
            {
                // An unknown combo type logs an error and falls through to the final return of 1.
                default:
                    {
                        DebugEx.LogError("尚未定義的連擊類型 : " + combo);
                        break;
                    }
                case 0:
                    return 1;
                case 1:
                    return _random.GetInt(A, B + 1);
                case 2:
                    {
                        BDArray array = self.GetArray();
                        // Uses the number of hero order ids in self's array, or 1 when self has no
                        // array.
                        return array != null ? array.HerosOrderId.Count() : 1;
                    }
                case 3:
                    // Here C is the multiplier and A the base. For A 1, C 2 and three blocks with
                    // floor B, the result is 1 + 3 × 2 = 7.
                    return A + BData.Map.GetAllBlockObjs().Where(x => x.IsFloorID(B)).Count() * C;
                case 4:
                    return A + B * BData.Map.GetAmountFromArrayCount(C, D);
                case 5:
                    {
                        // A D of 0 is forced to 1 so the division below cannot divide by zero.
                        if (D == 0)
                        {
                            D = 1;
                        }
                        // Evaluates as A + (B × count) / D with integer division. For A 1, B 2,
                        // count 5 and D 3, this gives 1 + 10 / 3 = 4.
                        return A + B * BData.Map.GetAllBlockObjs().Where(x => FilterMethodV2.IsEqualAttribute(x, (FilterAttributeType)C)).Count() / D;
                    }
                case 6:
                    {
                        List<IBDActionObj> arrounds = self.GetTargetRange_Around(C);
                        // 自己一定要一起算
                        arrounds.Add(self);
                        // Self joins the area list, so its own attribute is counted too. With A 1,
                        // B 2 and three matches including self, the combo is 7.
                        return A + B * arrounds.Where(x => FilterMethodV2.IsEqualAttribute(x, (FilterAttributeType)D)).Count();
                    }
                case 7:
                    {
                        List<IBDActionObj> crosses = self.GetTargetRange_Cross(C);
                        // 自己一定要一起算
                        crosses.Add(self);
                        return A + B * crosses.Where(x => FilterMethodV2.IsEqualAttribute(x, (FilterAttributeType)D)).Count();
                    }
                case 8:
                    BDArray ownArray = self.GetArray();
                    // With no array, an empty list is used, so the count is 0 and the combo is
                    // just A.
                    List<IBDActionObj> array2 = ownArray != null ? ownArray.GetAllObjs<IBDActionObj>() : new List<IBDActionObj>();
                    return A + B * FilterMethodV2.FilterObjs(array2, (FilterAttributeType)C, (FilterSepType)D, (FilterKindType)E).Count();
            }
            return 1;
        }
        public static string Describe(int tableId)
        {
            // Returns only the table id as text; the row is not read.
            return tableId + string.Empty;
        }
        #endregion
    }
}
