/*
 * Represents one map cell as a battle target. It keeps its objects in the base dictionary and
 * answers IBDActionObj queries by forwarding to the player object on it, falling back to 0, Nil or
 * false when no player is present. Effects happen in two phases: OnRemove, OnCall and OnExchange
 * only record pending state, and AddObj queues entry buffs in AddBufs. CheckRemove, CheckCall,
 * CheckAddBuffs and CheckExchange later apply or drop that state, reset it and report whether
 * anything happened. Position queries turn Index into row and column through MapMethod, and the
 * rest of the battle is read through BattleDataV2's Map, Monster and User.
 */
using System;
using System.Collections.Generic;
using UniLinq;
using UnityEngine;

namespace Battle.Data
{
    /// <summary>地圖塊</summary>
    public class BDMapBlock : BDBlock, IBDActionObj
    {
        public BDMapBlock(int index)
        {
            // A new cell starts with no array link and nothing pending: no removal, call, exchange
            // or buffs. Every Check method therefore returns false until an On method or AddObj
            // sets something.
            Index = index;
            LinkArrayId = -1;
            IsRemove = false;
            AddBufs = new List<BDBaseBuffer>();
            Call = null;
            IsExchange = false;
        }

        /// <summary>取得地圖塊Index</summary>
        public int Index { get; set; }

        /// <summary>取得地圖塊連線組合的Id</summary>
        public int LinkArrayId { get; set; }

        /// <summary>本次回合有被移除</summary>
        public bool IsRemove { get; private set; }

        /// <summary>本次回合有要加上的Buff(下個回合使用)</summary>
        public List<BDBaseBuffer> AddBufs { get; set; }

        /// <summary>本次要放的內容 ModelId , Attribute</summary>
        public object[] Call { get; private set; }

        /// <summary>本次是否要交換內容</summary>
        public bool IsExchange { get; private set; }

        /// <summary>取得地圖塊上的所有物件的陣列</summary>
        public BDArray GetArray()
        {
            //已經有判斷格子是否有陣列塊,如果沒有為-1
            return BData.Map.GetArray(LinkArrayId);
        }

        #region 取得屬性值

        /// <summary>取得敵方全體任一我方屬性Average</summary>
        public int GetEnemyAbilityAverage(PlayerAbility ability)
        {
            // Integer division truncates. Abilities 10, 11 and 12 over three monsters give 33 / 3
            // = 11, and 10 and 11 give 21 / 2 = 10. With no monsters the method returns 0 before
            // dividing. Each ability is read with a null condition param.
            int v = 0;
            var mlist = BData.Monster.GetAllMonsters();
            if (mlist.Count == 0)
            { return v; }
            foreach (var item in mlist)
            { v += item.GetAbility(ability, null); }
            return v / mlist.Count;
        }

        #endregion 取得屬性值

        #region 判斷格子上的物件

        /// <summary>判斷這個格子是否可以放置這類屬性的物件, 如地板,我方陣列 : 可參考BDObjBase OverlapType</summary>
        public bool IsCanPutDown()
        {
            // Every object on the cell must allow overlap. An empty cell passes, because the loop
            // finds nothing to refuse.
            foreach (var item in _objs)
            { if (!item.Value.IsCanOverlap) { return false; } }
            return true;
        }

        #endregion 判斷格子上的物件

        #region 改寫方法以執行自己的動作

        /// <summary>加入物件到地圖塊上</summary>
        public override void AddObj(BDMapBaseObj obj)
        {
            // The base call runs first, so an object of a type already on the cell throws before
            // any skill binding or buff queuing happens.
            base.AddObj(obj);
            // A placed player gets its skills bound to this cell, and each default buffer of its
            // model is put into AddBufs. Those buffs reach the player only when CheckAddBuffs
            // runs.
            if (obj.ExIsFrom(typeof(BDMapPlayerObj)))
            {
                var player = (obj as BDMapPlayerObj).BDPlayerObj;
                player.SetSkill(this);
                //立即執行出場Buff
                foreach (var item in player.BDModel.DefaultBuffers)
                {
                    // Each buffer is created with this cell as its holder and with the lifetime
                    // from the model's default entry.
                    AddBufs.Add(BDBaseBuffer.Create(item.BufferId, this, item.LifeTime));
                }
            }
            else if (obj.ExIsFrom(typeof(BDMapFloorObj)))
            {
                (obj as BDMapFloorObj).SetSkill(this);
            }
        }

        /// <summary>只有加入物件到地圖塊上，在預測時使用</summary>
        public void AddObjsForPredict(List<BDMapBaseObj> objs)
        {
            // Calls the base AddObj directly, so prediction places objects without binding skills
            // or queuing entry buffs. Duplicate types still throw.
            for (int i = 0, imax = objs.Count; i < imax; i++)
            {
                base.AddObj(objs[i]);
            }
        }

        /// <summary>執行移除功能(於執行完動畫後移除顯示)</summary>
        public bool CheckRemove()
        {
            // Objects are destroyed and cleared only when a removal was marked and the cell still
            // holds something. The flag is reset in every case, so one OnRemove causes at most one
            // clearing.
            bool flag = false;
            if (IsRemove)
            {
                if (ObjCount() > 0)
                { RemoveAllMapObj(); flag = true; }
            }
            IsRemove = false;
            return flag;
        }

        /// <summary>執行新增Buff的動作(下回合執行)</summary>
        public bool CheckAddBuffs()
        {
            // Queued buffs are applied only if a player stands on the cell at this moment.
            // Otherwise they are lost, because the queue is cleared either way.
            bool flag = false;
            if (AddBufs.Count > 0)
            {
                var player = GetMapObj<BDMapPlayerObj>();
                if (player != null)
                {
                    //加入所有Buff
                    foreach (var buf in AddBufs)
                    { player.BDPlayerObj.OnAddBuffer(buf); }
                    flag = true;
                }
            }
            //清空所有Buff
            AddBufs.Clear();
            return flag;
        }

        /// <summary>檢查本次呼叫的內容</summary>
        public bool CheckCall()
        {
            // Call is read by position as OnCall stored it: element 0 is the BDModel and element 1
            // is the PlayerAttribute. The cell's previous objects are destroyed before the new
            // ones go in.
            bool flag = false;
            if (Call != null)
            {
                //把之前的我方都去除，
                RemoveAllMapObj();

                //放上新的物件
                var objs = new List<BDMapBaseObj>();
                // AddObjs sends each object through the overridden AddObj, so the summoned army
                // player gets its skills bound and its default buffs queued for the next
                // CheckAddBuffs.
                objs.Add(new BDMapPlayerObj(new BDArmyObj(Call[0] as BDModel)));
                objs.Add(new BDMapAttributeObj((PlayerAttribute)Call[1]));
                AddObjs(objs);

                flag = true;
            }
            // Cleared after use, so one OnCall places its unit only once.
            Call = null;
            return flag;
        }

        /// <summary>執行交換Hp,Gas的動作(下回合執行)</summary>
        public bool CheckExchange()
        {
            // Changes no Hp or Gas itself. It returns true once per OnExchange and resets the
            // flag.
            bool flag = false;
            if (IsExchange)
            { flag = true; }
            IsExchange = false;
            return flag;
        }

        #endregion 改寫方法以執行自己的動作

        #region 實作IBDTarget

        /// <summary>取得目標類型</summary>
        public BattleTargetType ObjType
        { get { return BattleTargetType.MapBlock; } }

        /// <summary>取得指定物件的Index</summary>
        public int ObjIndex
        { get { return Index; } }

        /// <summary>取得指定物件的名字</summary>
        public string ObjName
        {
            get
            {
                // With no player on the cell, the name falls back to "格子" plus the index; cell 7,
                // for example, gives "格子7".
                var castObj = GetMapObj<BDMapPlayerObj>();
                if (castObj != null)
                { return castObj.BDPlayerObj.BDModel.Name; }
                return "格子" + ObjIndex;
            }
        }

        /// <summary>取得指定物件的屬性</summary>
        /// <param name="ability">PlayerAbility</param>
        public int GetAbility(PlayerAbility ability, BDConditionParam param = null)
        {
            // A cell without a player reports 0 for every ability, so empty cells add nothing to
            // sums such as GetBattleDef.
            var castObj = GetMapObj<BDMapPlayerObj>();
            if (castObj != null)
            {
                return castObj.BDPlayerObj.GetAbility(ability, param);
            }
            return 0;
        }

        /// <summary>取得指定物件的面板屬性(%數)</summary>
        public int GetPercent(PlayerAbilityRate type, BDConditionParam param = null)
        {
            // As with GetAbility, an empty cell gives 0 percent.
            var castObj = GetMapObj<BDMapPlayerObj>();
            if (castObj != null)
            {
                return castObj.BDPlayerObj.GetPercent(type, param);
            }
            return 0;
        }

        /// <summary>取得指定物件的屬性(File: PlayerEnum)</summary>
        public PlayerAttribute Attribute
        {
            get
            {
                // Read from the attribute object, not from the player, so a cell with no unit can
                // still have an attribute.
                var castObj = GetMapObj<BDMapAttributeObj>();
                if (castObj != null)
                { return castObj.Attribute; }
                return PlayerAttribute.Nil;
            }
        }

        /// <summary>取得指定物件的趨勢(File: PlayerEnum)</summary>
        public PlayerSep1 Sep
        {
            get
            {
                var castObj = GetMapObj<BDMapPlayerObj>();
                if (castObj != null)
                { return castObj.BDPlayerObj.BDModel.Sep; }
                return PlayerSep1.Nil;
            }
        }

        /// <summary>取得指定物件的種族(File: PlayerEnum)</summary>
        public PlayerKind Kind
        {
            get
            {
                var castObj = GetMapObj<BDMapPlayerObj>();
                if (castObj != null)
                { return castObj.BDPlayerObj.BDModel.Kind; }
                return PlayerKind.Nil;
            }
        }

        /// <summary>取得指定物件的Hp</summary>
        public int Hp
        {
            get
            {
                var castObj = GetMapObj<BDMapPlayerObj>();
                if (castObj != null)
                { return castObj.BDPlayerObj.Hp; }
                return 0;
            }
            // Hp, MaxHp, Gas and MaxGas cannot be set through the cell; their setters throw.
            // Changes go through methods such as OnAddHp and OnAddGas instead.
            set { throw new NotSupportedException("不能在此設定血量"); }
        }

        /// <summary>取得指定物件的MaxHp</summary>
        public int MaxHp
        {
            get
            {
                var castObj = GetMapObj<BDMapPlayerObj>();
                if (castObj != null)
                { return castObj.BDPlayerObj.MaxHp; }
                return 0;
            }
            set { throw new NotSupportedException("不能在此設定最大血量"); }
        }

        /// <summary>取得指定物件的Gas(氣力值,士氣)</summary>
        public int Gas
        {
            get
            {
                var castObj = GetMapObj<BDMapPlayerObj>();
                // Gas exists only on hero players. Other players and empty cells report 0.
                if (castObj != null && castObj.BDPlayerObj.ExIsFrom(typeof(BDHeroObj)))
                {
                    var hero = castObj.BDPlayerObj as BDHeroObj;
                    return hero.Gas;
                }
                return 0;
            }
            set { throw new NotSupportedException("不能在此設定士氣"); }
        }

        /// <summary>取得指定物件的MaxGas(最大氣力值,最大士氣)</summary>
        public int MaxGas
        {
            get
            {
                var castObj = GetMapObj<BDMapPlayerObj>();
                if (castObj != null && castObj.BDPlayerObj.ExIsFrom(typeof(BDHeroObj)))
                {
                    var hero = castObj.BDPlayerObj as BDHeroObj;
                    return hero.MaxGas;
                }
                return 0;
            }
            set { throw new NotSupportedException("不能在此設定最大士氣"); }
        }

        /// <summary>建築物是否已經死亡</summary>
        public bool IsBuildingDead
        {
            get
            {
                // A cell is never treated as a dead building.
                return false;
            }
        }

        /// <summary>取得排數(Row)</summary>
        public int CenterRow
        { get { return MapMethod.IndexToRow(Index); } }

        /// <summary>取得行數(Column)</summary>
        public int CenterCol
        { get { return MapMethod.IndexToCol(Index); } }

        /// <summary>是否已經死亡無中心值</summary>
        public bool IsDead
        {
            get
            {
                var castObj = GetMapObj<BDMapPlayerObj>();
                // The cell counts as dead only when a player is present with Hp at or below 0. An
                // empty cell is not dead.
                return (castObj != null && castObj.BDPlayerObj.Hp <= 0) ? true : false;
            }
        }

        /// <summary>IBDTarget is empty</summary>
        public bool IsEmpty
        {
            // Every object counts, including attribute and floor objects, so a cell holding only
            // its attribute is not empty.
            get { return _objs.Count == 0; }
        }

        /// <summary>當前方格只有屬性格子(無英雄、無方塊、無結界)</summary>
        public bool IsOnlyAttributeObj
        {
            get
            {
                var castObj = GetMapObj<BDMapAttributeObj>();
                if (castObj != null)
                {
                    // True only when the attribute object is the sole object. An attribute alone
                    // gives a count of 1 and true; an attribute plus a floor gives 2 and false.
                    if (GetAllObjs().Count <= 1)
                    { return true; }
                }
                return false;
            }
        }

        /// <summary>判斷當前方格的底板ID</summary>
        public bool IsFloorID(int A)
        {
            var castObj = GetMapObj<BDMapFloorObj>();
            // False both when no floor is present and when the floor's Id differs from A.
            if (castObj == null || castObj.Id != A)
            { return false; }
            return true;
        }

        /// <summary>加血</summary>
        public bool OnAddHp(int num)
        {
            var castObj = GetMapObj<BDMapPlayerObj>();
            if (castObj != null)
            {
                // A player must be on this cell, but the Hp is added to the user object from
                // BData, and that call's result is returned.
                return BData.User.UserObj.OnAddHp(num);
            }
            return false;
        }

        /// <summary>加氣</summary>
        public bool OnAddGas(int num)
        {
            var castObj = GetMapObj<BDMapPlayerObj>();
            // Gas goes to the hero's BDHero. Non-hero players and empty cells return false and
            // change nothing.
            if (castObj != null && castObj.BDPlayerObj.ExIsFrom(typeof(BDHeroObj)))
            {
                var hero = castObj.BDPlayerObj as BDHeroObj;
                hero.BDHero.OnAddGas(num);
                return true;
            }
            return false;
        }

        /// <summary>加減Skill CD</summary>
        public bool OnAddCD(int num)
        {
            //格子不可能有CD
            return false;
        }

        /// <summary>改變屬性</summary>
        public bool OnChangeAttribute(PlayerAttribute attribute)
        {
            // The existing attribute object is changed in place. A cell without one is left as it
            // is and returns false.
            var castObj = GetMapObj<BDMapAttributeObj>();
            if (castObj != null)
            {
                castObj.ChangeAttribute(attribute);
                return true;
            }
            return false;
        }

        /// <summary>加入地板</summary>
        public bool OnAddFloor(BDMapFloorObj obj)
        {
            //把格子上的物件清除
            RemoveAllMapObj();
            //加入地板
            AddObj(obj);
            // The cell is cleared first, destroying its objects, so the floor becomes the only
            // object and AddObj's duplicate check cannot fire. The method always reports success.
            return true;
        }

        /// <summary>加入建築</summary>
        public bool OnAddBuilding(BDBuildingObj obj)
        {
            // Cells do not take buildings; the object is ignored and false is returned.
            return false;
        }

        /// <summary>標記為移除</summary>
        public bool OnRemove()
        {
            // Only marks the cell. Its objects stay until CheckRemove runs.
            IsRemove = true;
            return IsRemove;
        }

        /// <summary>格子本身移除不掉</summary>
        public bool OnReset()
        {
            // Always false; a cell cannot be reset.
            return false;
        }

        /// <summary>設定為召喚物</summary>
        public bool OnCall(BDModel model, PlayerAttribute attribute)
        {
            // Stores the model and attribute as an object array. CheckCall casts them back by
            // position, so the order must stay model first, then attribute.
            Call = new object[] { model, attribute };
            return true;
        }

        /// <summary>交換值</summary>
        public bool OnExchange()
        {
            // Only sets the flag that CheckExchange reports and clears.
            IsExchange = true;
            return true;
        }

        /// <summary>位移</summary>
        public bool OnMoveMap(DirectionType direction, int shiftNum, List<int> addFloorIndexs)
        {
            // Cells never shift, and the arguments are ignored.
            return false;
        }

        /// <summary>執行死亡動作</summary>
        public void OnDestroy()
        {
            // Destroys only the player object. The floor and attribute objects stay registered on
            // the cell.
            var mapObj = GetMapObj<BDMapPlayerObj>();
            if (mapObj != null)
            {
                mapObj.BDPlayerObj.OnDestroy();
            }
        }

        /// <summary>增加Buffer</summary>
        public void OnAddBuffer(BDBaseBuffer buffer)
        {
            // The buffer is applied to the player at once, without going through the AddBufs
            // queue. On an empty cell it is dropped.
            var mapObj = GetMapObj<BDMapPlayerObj>();
            if (mapObj != null)
            {
                mapObj.BDPlayerObj.OnAddBuffer(buffer);
            }
        }

        /// <summary>移除Buffer</summary>
        public void OnRemoveBuffer(BDBaseBuffer buffer)
        {
            // On an empty cell nothing is removed.
            var mapObj = GetMapObj<BDMapPlayerObj>();
            if (mapObj != null)
            {
                mapObj.BDPlayerObj.OnRemoveBuffer(buffer);
            }
        }

        /// <summary>取得指定物件的攻防公式</summary>
        public int GetBattleDef(BDConditionParam param = null)
        {
            //自己的防禦力
            var selfDef = GetAbility(PlayerAbility.Def, param);
            //其他方塊的防禦力
            int otherDef = 0;
            string otherSpl = string.Empty;    //for Debug
            // Each other cell in this cell's linked array adds its Def, and that sum is scaled by
            // the BattleValue[101] setting turned into a rate and rounded up. With self 50, others
            // 30 and 20, and a rate of 0.5, the result is 50 + ceil(25.0) = 75. A cell with no
            // array returns only its own Def.
            var mylist = GetArray();
            if (mylist != null)
            {
                var blocks = BData.Map.GetBlockObjs(mylist.Indexs);
                for (int i = 0; i < blocks.Count; i++)
                {
                    //避免計算到自己的格子
                    if (blocks[i].Index == this.Index)
                    { continue; }
                    var def = blocks[i].GetAbility(PlayerAbility.Def, param);
                    otherDef += def;
                    otherSpl += string.Format("{0}, ", def);
                }
            }

            //加總並返回
            return selfDef + (otherDef * Common.Settings.PBSettingsV3.BattleValue[101].Value.ExPercentToRate()).ExCeiling();
        }

        /// <summary>取得ExHurt的總值(P31)</summary>
        public int GetExHurtRate(BDConditionParam param = null)
        {
            //基礎屬性值
            var baseRate = GetPercent(PlayerAbilityRate.AddFinalPower, param);
            //按照累積格數增加率
            baseRate += Common.Settings.PBSettingsV3.BattleValue.GetSelfExHurt(BData.ExHurtStep);
            // Adds the player's AddFinalPower percent to a bonus looked up from BData.ExHurtStep.
            // An empty cell gets 0 from GetPercent and so only the step bonus.
            return baseRate;
        }

        /// <summary>取得屬性關係的倍率</summary>
        public RelationType GetAttributeRelation(PlayerAttribute selfAttribute, PlayerAttribute targetAttribute)
        {
            // The relation depends only on the two attributes passed in; this cell's own attribute
            // is not consulted.
            return RelationMethod.Attribute(selfAttribute, targetAttribute);
        }

        /// <summary>取得額外的攻防倍率</summary>
        public float GetComboAddRate()
        {
            var mylist = GetArray();
            // A cell with no linked array gets a combo bonus of 0.
            return mylist == null ? 0f : mylist.ComboPlus.ExPercentToRate();
        }

        /// <summary>把這個目標的被動技能排入戰場</summary>
        public void InsertReadyPassiveGroup(List<TimingType> timingTypes, BDConditionParam param = null)
        {
            var castObj = GetMapObj<BDMapPlayerObj>();
            if (castObj != null)
            {
                // Forwarded to the player; an empty cell queues no passives.
                castObj.BDPlayerObj.InsertReadyPassiveGroup(timingTypes, param);
            }
        }

        /// <summary>對當前物件在任一縱列距離範圍值</summary>
        public bool IsInColRangeAnyway(int A, int B)
        {
            //叫我方只有一隻
            return IsInColRange(A, B);
        }

        /// <summary>對當前物件在指定橫排距離範圍值</summary>
        public bool IsInRowRange(int A, int B)
        {
            // The single center row is wrapped in a list because MapMethod.IsInRange takes a list
            // of values.
            var rows = new List<int>();
            rows.Add(this.CenterRow);
            return MapMethod.IsInRange(rows, A, B);
        }

        /// <summary>需要使用當前物件在指定縱列距離範圍值</summary>
        public bool IsInColRange(int A, int B)
        {
            var cols = new List<int>();
            cols.Add(this.CenterCol);
            return MapMethod.IsInRange(cols, A, B);
        }

        /// <summary>需要在怪獸的移動路線上篩選這些怪獸[A],這些怪獸的數量[B],當前塊是否在這些移動路線上[C] [D,E]</summary>
        public bool IsMonsterAheadOfMe(int A, int B, int C, int D, int E)
        {
            // A monster counts when its LocationRange includes this cell's column. A, B and C are
            // cast to the attribute, sep and kind filters, and D and E form the comparison. With
            // three matching monsters, for example, the result is IsEquation(3, D, E).
            int inRangeMonsterCount = 0;
            //先把範圍內的怪獸篩起來
            var monsters = new List<BDMonsterObj>();
            foreach (var x in BData.Monster.GetAllMonsters())
            {
                if (x.LocationRange.Contains(CenterCol))
                { monsters.Add(x); }
            }
            //在把怪獸的屬性種類餘趨勢篩選出來後，計算總數
            inRangeMonsterCount = monsters.FilterObjs((FilterAttributeType)A, (FilterSepType)B, (FilterKindType)C).Count();
            //把怪獸的數量給及對方的數量，依照參數條件返回
            return MathMethod.IsEquation(inRangeMonsterCount, (EquationType)D, E);
        }

        /// <summary>我方發目是否沒滿血</summary>
        public bool IsAlliesHpNotMax()
        {
            // Reads the user object's Hp, not anything on this cell.
            return BData.User.UserObj.Hp < BData.User.UserObj.MaxHp;
        }

        /// <summary>我方Hp比較MaxHp[參數空]</summary>
        public bool IsHpCompareMaxHp(int A, int B)
        {
            // B is taken as a percent of MaxHp and rounded up. MaxHp 95 with B 50 compares Hp
            // against ceil(47.5) = 48, and Hp is compared using the equation type from A.
            return MathMethod.IsEquation(BData.User.UserObj.Hp, (EquationType)A, (BData.User.UserObj.MaxHp * B.ExPercentToRate()).ExCeiling());
        }

        /// <summary>對自己上方的單位種類,屬性,趨勢,判斷數量[A,B,C,D,E]</summary>
        public bool IsUnitAmountAhead(int A, int B, int C, int D, int E)
        {
            // The rows above run from 1 to CenterRow - 1. A cell in row 1 has none above, so an
            // upRow of 0 returns false at once. A cell in row 4 checks rows 1 to 3 of its own
            // column.
            var upRow = this.CenterRow - 1;
            //是否在邊界
            if (upRow == 0)
            { return false; }
            //主角不能在判定上,會影響到判定
            var mapObjs = BData.Map.GetColBlockObjs<BDMapBlock>(CenterCol, CenterCol, 1, upRow).ToList().FilterObjs((FilterAttributeType)A, (FilterSepType)B, (FilterKindType)C);
            return MathMethod.IsEquation(mapObjs.Count(), (EquationType)D, E);
        }

        /// <summary>對自己上方的指定矮子身分[A,B,C]</summary>
        public bool IsFloorAmountAhead(int A, int B, int C)
        {
            var upRow = CenterRow - 1;
            var num = 0;
            // Counts the cells above in the same column whose floor Id is A, then compares that
            // count with C using the equation type from B.
            var floors = BData.Map.GetColBlockObjs<BDMapBlock>(CenterCol, CenterCol, 1, upRow).Where(x => x.IsFloorID(A)).ToList();
            return MathMethod.IsEquation(floors.Count() + num, (EquationType)B, C);
        }

        /// <summary>對自己上方的指定格子[Old IsTargetUp]</summary>
        public bool IsTargetAheadOfMe(IBDActionObj target)
        {
            // A monster is ahead when its LocationRange covers this column. A cell is ahead when
            // it is in the same column with a smaller row. Any other target type gives false.
            if (target.ExIsFrom(typeof(BDMonsterObj)))
            {
                var traget = (target as BDMonsterObj);
                return traget.LocationRange.Contains(CenterCol);
            }
            else if (target.ExIsFrom(typeof(BDMapBlock)))
            {
                if (target.CenterCol == CenterCol && target.CenterRow < CenterRow)
                { return true; }
                return false;
            }
            return false;
        }

        /// <summary>預設目標怪獸</summary>
        public IBDActionObj GetTarget_Default()
        {
            return BData.Monster.GetDefaultMonster();
        }

        /// <summary>怪獸在自己之前</summary>
        public List<IBDActionObj> GetTarget_AheadEnemy()
        {
            // Each monster is cast to BDMonsterObj to read its LocationRange.
            return BData.Monster.GetAllMonsters<IBDActionObj>().Where(x => (x as BDMonsterObj).LocationRange.Contains(CenterCol)).ToList();
        }

        /// <summary>空的方塊在自己之前</summary>
        public List<IBDActionObj> GetTarget_AheadEmptyBlock()
        {
            // Keeps only empty cells in this column with a smaller row. The conditional gives
            // false for cells anywhere else.
            return BData.Map.GetAllBlockObjs<IBDActionObj>().Where(x => (x.CenterCol == CenterCol && x.CenterRow < CenterRow) ? x.IsEmpty : false).ToList();
        }

        /// <summary>方塊在自己之前</summary>
        public List<IBDActionObj> GetTarget_AheadMapBlock()
        {
            return BData.Map.GetAllBlockObjs<IBDActionObj>().Where(x => (x.CenterCol == CenterCol) && x.CenterRow < CenterRow).ToList();
        }

        /// <summary>相對位置，上方格子</summary>
        public List<IBDActionObj> GetTargetRange_Up(int num)
        {
            // MapMethod.GetDirectionIndex turns this index, a direction and num into cell indexes,
            // and the map resolves those indexes to cell objects.
            return this.BData.Map.GetBlockObjs<IBDActionObj>(MapMethod.GetDirectionIndex(this.Index, DirectionType.Up, num));
        }

        /// <summary>相對位置，下方格子</summary>
        public List<IBDActionObj> GetTargetRange_Down(int num)
        {
            return this.BData.Map.GetBlockObjs<IBDActionObj>(MapMethod.GetDirectionIndex(this.Index, DirectionType.Down, num));
        }

        /// <summary>相對位置，左方格子</summary>
        public List<IBDActionObj> GetTargetRange_Left(int num)
        {
            return this.BData.Map.GetBlockObjs<IBDActionObj>(MapMethod.GetDirectionIndex(this.Index, DirectionType.Left, num));
        }

        /// <summary>相對位置，右方格子</summary>
        public List<IBDActionObj> GetTargetRange_Right(int num)
        {
            return this.BData.Map.GetBlockObjs<IBDActionObj>(MapMethod.GetDirectionIndex(this.Index, DirectionType.Right, num));
        }

        /// <summary>相對位置，上下格子</summary>
        public List<IBDActionObj> GetTargetRange_UpDown(int num)
        {
            // Up results come first, then down.
            var v = new List<IBDActionObj>();
            v.AddRange(GetTargetRange_Up(num));
            v.AddRange(GetTargetRange_Down(num));
            return v;
        }

        /// <summary>相對位置，左右格子</summary>
        public List<IBDActionObj> GetTargetRange_LeftRight(int num)
        {
            var v = new List<IBDActionObj>();
            v.AddRange(GetTargetRange_Left(num));
            v.AddRange(GetTargetRange_Right(num));
            return v;
        }

        /// <summary>相對位置，周圍格子(十字及斜角)</summary>
        public List<IBDActionObj> GetTargetRange_Around(int num)
        {
            // Cross results come first, then diagonal ones, joined without removing repeats.
            var v = new List<IBDActionObj>();
            v.AddRange(GetTargetRange_Cross(num));
            v.AddRange(GetTargetRange_X(num));
            return v;
        }

        /// <summary>相對位置，左右上下格子</summary>
        public List<IBDActionObj> GetTargetRange_Cross(int num)
        {
            // Order is left, right, up, down.
            var v = new List<IBDActionObj>();
            v.AddRange(GetTargetRange_Left(num));
            v.AddRange(GetTargetRange_Right(num));
            v.AddRange(GetTargetRange_Up(num));
            v.AddRange(GetTargetRange_Down(num));
            return v;
        }

        /// <summary>相對位置，左上左下右上右下格子</summary>
        public List<IBDActionObj> GetTargetRange_X(int num)
        {
            var v = new List<IBDActionObj>();
            // Order is left-up, left-down, right-up, right-down.
            v.AddRange(BData.Map.GetBlockObjs<IBDActionObj>(MapMethod.GetDirectionIndex(Index, DirectionType.LeftUp, num)));
            v.AddRange(BData.Map.GetBlockObjs<IBDActionObj>(MapMethod.GetDirectionIndex(Index, DirectionType.LeftDown, num)));
            v.AddRange(BData.Map.GetBlockObjs<IBDActionObj>(MapMethod.GetDirectionIndex(Index, DirectionType.RightUp, num)));
            v.AddRange(BData.Map.GetBlockObjs<IBDActionObj>(MapMethod.GetDirectionIndex(Index, DirectionType.RightDown, num)));
            return v;
        }

        /// <summary>相對位置，左上右上格子</summary>
        public List<IBDActionObj> GetTargetRange_XUp(int num)
        {
            var v = new List<IBDActionObj>();
            v.AddRange(BData.Map.GetBlockObjs<IBDActionObj>(MapMethod.GetDirectionIndex(Index, DirectionType.LeftUp, num)));
            v.AddRange(BData.Map.GetBlockObjs<IBDActionObj>(MapMethod.GetDirectionIndex(Index, DirectionType.RightUp, num)));
            return v;
        }

        /// <summary>相對位置，左下右下格子</summary>
        public List<IBDActionObj> GetTargetRange_XDown(int num)
        {
            var v = new List<IBDActionObj>();
            v.AddRange(BData.Map.GetBlockObjs<IBDActionObj>(MapMethod.GetDirectionIndex(Index, DirectionType.LeftDown, num)));
            v.AddRange(BData.Map.GetBlockObjs<IBDActionObj>(MapMethod.GetDirectionIndex(Index, DirectionType.RightDown, num)));
            return v;
        }

        /// <summary>同陣列範圍</summary>
        public List<IBDActionObj> GetTargetRange_InArray()
        {
            // Returns an empty list when the cell has no array. Otherwise it returns every object
            // of the array except this cell, which List.Remove drops by reference.
            var objs = new List<IBDActionObj>();
            var mlist = GetArray();
            if (mlist != null)
            {
                objs = mlist.GetAllObjs<IBDActionObj>();
                objs.Remove(this);
            }
            return objs;
        }

        #endregion 實作IBDTarget
    }
}
