/*
 * Turns a configured action row into a change on the battle's target object: each result class
 * reads Row.Action, picks the one supported case and calls the matching TargetObj hook (add floor,
 * add building, remove, reset, call, exchange, map move). The hook's return value is stored in
 * IsWork. Any Action value without a case throws NotSupportedException, so each table row must use
 * a handled code. BDMapMoveResult can also be built and run directly through Default, without a
 * table row. BDPredictShapes only carries a PlayerAttribute, by default the user's main attribute.
 */
using System;
using System.Collections.Generic;
using Common.Settings.Tables;
using Common.Settings.TablesV3;

namespace Battle.Data
{
    public class BDAddFloorResult : BDBaseActionResult
    {
        public BDAddFloorResult(int id, IBDActionObj selfObj, BDConditionParam param, List<BDPassive> exPassive, bool checkPassive)
            : base(id, selfObj, param, exPassive, checkPassive)
        {
        }

        public override BattleActionKind Kind => BattleActionKind.AddFloor;

        /// <summary>
        /// Set by Run(BDMapFloorObj) whether or not OnAddFloor accepted the floor, so it holds the
        /// last object offered even when IsWork is false.
        /// </summary>
        public BDMapFloorObj Obj { get; private set; }

        public override void Run()
        {
            var row = Row;
            // Only Action 0 is handled; it builds the floor from ParamA alone, and ParamB is not
            // used.
            switch (row.Action)
            {
                case 0:
                    Run(new BDMapFloorObj(row.ParamA));
                    break;
                default:
                    throw new NotSupportedException("尚未定義的增加地圖物件動作 : " + row.Action);
            }
        }

        /// <summary>
        /// Public so callers that already hold a floor object can skip the row lookup; IsWork
        /// reports whether the target accepted it.
        /// </summary>
        public void Run(BDMapFloorObj obj)
        {
            IsWork = TargetObj.OnAddFloor(obj);
            Obj = obj;
        }
    }
    public class BDAddBuildingResult : BDBaseActionResult
    {
        public BDAddBuildingResult(int id, IBDActionObj selfObj, BDConditionParam param, List<BDPassive> exPassive, bool checkPassive)
            : base(id, selfObj, param, exPassive, checkPassive)
        {
        }

        public override BattleActionKind Kind => BattleActionKind.AddBuilding;

        /// <summary>
        /// Assigned after OnAddBuilding runs, even when that call returns false.
        /// </summary>
        public BDBuildingObj Obj { get; private set; }

        public override void Run()
        {
            var row = Row;
            switch (row.Action)
            {
                case 0:
                    // Action 0 passes ParamA and ParamB to the building unchanged.
                    Run(new BDBuildingObj(row.ParamA, row.ParamB));
                    break;
                case 1:
                    // Action 1 keeps ParamA but computes the second argument from the target's
                    // MaxHp through ExMultipliedByPercent with ParamB, so the value follows the
                    // target's own MaxHp rather than a fixed table number.
                    Run(new BDBuildingObj(row.ParamA, TargetObj.MaxHp.ExMultipliedByPercent(row.ParamB)));
                    break;
                default:
                    throw new NotSupportedException("尚未定義的增加建築動作 : " + row.Action);
            }
        }

        public void Run(BDBuildingObj obj)
        {
            IsWork = TargetObj.OnAddBuilding(obj);
            Obj = obj;
        }
    }
    /// <summary>
    /// Has no parameters or stored object; the outcome is only the bool from OnRemove.
    /// </summary>
    public class BDRemoveResult : BDBaseActionResult
    {
        public BDRemoveResult(int id, IBDActionObj selfObj, BDConditionParam param, List<BDPassive> exPassive, bool checkPassive)
            : base(id, selfObj, param, exPassive, checkPassive)
        {
        }

        public override BattleActionKind Kind => BattleActionKind.Remove;

        public override void Run()
        {
            var row = Row;
            switch (row.Action)
            {
                case 0:
                    IsWork = TargetObj.OnRemove();
                    break;
                default:
                    throw new NotSupportedException("尚未定義的移除動作 : " + row.Action);
            }
        }
    }
    /// <summary>
    /// Like BDRemoveResult, but calls OnReset; only Action 0 exists.
    /// </summary>
    public class BDResetResult : BDBaseActionResult
    {
        public BDResetResult(int id, IBDActionObj selfObj, BDConditionParam param, List<BDPassive> exPassive, bool checkPassive)
            : base(id, selfObj, param, exPassive, checkPassive)
        {
        }

        public override BattleActionKind Kind => BattleActionKind.Reset;

        public override void Run()
        {
            var row = Row;
            switch (row.Action)
            {
                case 0:
                    IsWork = TargetObj.OnReset();
                    break;
                default:
                    throw new NotSupportedException("尚未定義的重新設定動作 : " + row.Action);
            }
        }
    }
    public class BDCallResult : BDBaseActionResult
    {
        public BDCallResult(int id, IBDActionObj selfObj, BDConditionParam param, List<BDPassive> exPassive, bool checkPassive)
            : base(id, selfObj, param, exPassive, checkPassive)
        {
        }

        public override BattleActionKind Kind => BattleActionKind.Call;

        public override void Run()
        {
            var row = Row;
            switch (row.Action)
            {
                case 0:
                    // Action 0 picks one army entry at random from all teams' BDModel army data
                    // and calls it with the objects chosen by ParamA's SelectAttributeType
                    // relative to SelfObj.
                    IsWork = TargetObj.OnCall(BData.Random.GetOne(BData.Teams.GetAllArmyData<BDModel>()),
                        SelectMethodV2.Attribute(((SelectAttributeType)row.ParamA), SelfObj));
                    break;
                case 1:
                    // Action 1 works only when SelfObj is a map block that holds a player object
                    // that is a hero; that hero's army, found by its player's OrderId, is called.
                    // Any other case sets IsWork to false instead of throwing.
                    if (SelfObj.ExIsFrom(typeof(BDMapBlock)))
                    {
                        var mapObj = ((BDMapBlock)SelfObj).GetMapObj<BDMapPlayerObj>();
                        // The null-conditional and the as cast make a missing player object and a
                        // non-hero player both produce null, which reaches the IsWork = false
                        // branch.
                        var hero = mapObj?.BDPlayerObj as BDHeroObj;
                        if (hero != null)
                        {
                            IsWork = TargetObj.OnCall(BData.Teams.GetArmy(hero.Player.OrderId),
                            SelectMethodV2.Attribute(((SelectAttributeType)row.ParamA), SelfObj));
                        }
                        else
                        {
                            IsWork = false;
                        }
                    }
                    else
                    {
                        IsWork = false;
                    }
                    break;
                default:
                    throw new NotSupportedException("尚未定義的召喚動作 : " + row.Action);
            }
        }
    }
    /// <summary>
    /// Only Action 0 exists; it calls OnExchange with no arguments.
    /// </summary>
    public class BDExchangeResult : BDBaseActionResult
    {
        public BDExchangeResult(int id, IBDActionObj selfObj, BDConditionParam param, List<BDPassive> exPassive, bool checkPassive)
            : base(id, selfObj, param, exPassive, checkPassive)
        {
        }

        public override BattleActionKind Kind => BattleActionKind.Exchange;

        public override void Run()
        {
            var row = Row;
            switch (row.Action)
            {
                case 0:
                    IsWork = TargetObj.OnExchange();
                    break;
                default:
                    throw new NotSupportedException("尚未定義的召喚動作 : " + row.Action);
            }
        }
    }

    public class BDMapMoveResult : BDBaseActionResult
    {
        public BDMapMoveResult(int id, IBDActionObj selfObj, BDConditionParam param, List<BDPassive> exPassive, bool checkPassive)
            : base(id, selfObj, param, exPassive, checkPassive)
        {
        }

        public override BattleActionKind Kind => BattleActionKind.MapMove;
        public DirectionType Direction { get; private set; }
        public int ShiftNum { get; private set; }
        /// <summary>
        /// A new list is made on every run and handed to OnMoveMap; whatever entries it holds
        /// afterwards are read from here.
        /// </summary>
        public List<int> AddFloorIndexs { get; private set; }
        public override void Run()
        {
            var row = Row;
            switch (row.Action)
            {
                case 0:
                    // ParamA is cast to DirectionType and ParamB is the shift count, both passed
                    // unchecked.
                    Run((DirectionType)row.ParamA, row.ParamB);
                    break;
                default:
                    throw new NotSupportedException("尚未定義的移除動作 : " + row.Action);
            }
        }

        /// <summary>
        /// Stores direction and shift first so they stay readable after the move even when
        /// OnMoveMap returns false.
        /// </summary>
        private void Run(DirectionType direction, int shiftNum)
        {
            Direction = direction;
            ShiftNum = shiftNum;
            AddFloorIndexs = new List<int>();
            IsWork = TargetObj.OnMoveMap(Direction, ShiftNum, AddFloorIndexs);
        }

        /// <summary>
        /// Builds a move that comes from no table action: id -1, the user's object as SelfObj, a
        /// default condition parameter, no extra passives and checkPassive false. It then runs at
        /// once through the private overload, which never reads Row.
        /// </summary>
        public static BDMapMoveResult Default(DirectionType direction, int shiftNum)
        {
            var data = BattleDataV2.Instance;
            BDMapMoveResult result = new BDMapMoveResult(-1, data.User.UserObj, BDConditionParam.Default(data.User.UserObj), null, false);
            result.Run(direction, shiftNum);
            return result;
        }
    }

    /// <summary>
    /// 預測下回合會出現的地圖型態
    /// </summary>
    public class BDPredictShapes
    {
        /// <summary>
        /// Takes the main attribute from the current user's object at construction time, so
        /// BattleDataV2.Instance and its user must already exist.
        /// </summary>
        public BDPredictShapes()
        {
            var data = BattleDataV2.Instance;
            Attribute = BattleDataV2.Instance.User.UserObj.GetMainAttribute();
        }

        /// <summary>
        /// Lets the caller supply the attribute directly, without reading BattleDataV2.
        /// </summary>
        public BDPredictShapes(PlayerAttribute attribute)
        {
            Attribute = attribute;
        }

        /// <summary>
        /// 目前主屬性
        /// </summary>
        public PlayerAttribute Attribute { get; set; }
    }
}
