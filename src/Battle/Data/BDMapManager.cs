/*
 * Holds the battle map as blocks indexed by position and keeps derived data in step with them.
 * After each change (placing a shape, the per-turn update, moving the map), UpdateArrays rebuilds
 * the hero positions and the arrays, which are groups of same-attribute cells linked to a hero.
 * Battle states read those arrays to pick who acts (GetCanActionArray, reset each round by
 * ResetByRound), to compute combos with PlayCombo, and to select target cells by column, row or
 * array size. Gas, poison and passive queuing walk the same blocks.
 */
using System.Collections.Generic;
using System.Linq;
using Common.Settings;

namespace Battle.Data
{
    /// <summary>
    /// BD地圖管理器: 地圖塊、英雄陣列 (同屬性相連且含英雄的格子)、連鎖、集氣與地圖移動。
    /// </summary>
    public class BDMapManager
    {
        /// <summary>
        /// Indexed by BDMapBlock.Index. Blocks move with their contents (Move, exchange), so the
        /// skills bound to a block keep pointing at the unit standing on it.
        /// </summary>
        private BDMapBlock[] _blocks;

        /// <summary>
        /// Rebuilt by UpdateArrays. An array's position in this list is the LinkArrayId stored on
        /// each of its blocks, which is how GetArray maps a block back to its array.
        /// </summary>
        private List<BDArray> _arrays;

        /// <summary>本回合已行動的英雄 OrderId</summary>
        private List<int> _actionHeros;

        /// <summary>
        /// Each block starts with Index equal to its slot, so _blocks[i].Index == i; the exchange
        /// and move code below restores this after reordering.
        /// </summary>
        public BDMapManager()
        {
            _blocks = new BDMapBlock[BattleConfig.MAP_TOTAL_UNIT_NUM];
            for (int i = 0; i < _blocks.Length; i++)
            {
                _blocks[i] = new BDMapBlock(i);
            }
            _arrays = new List<BDArray>();
            _actionHeros = new List<int>();
            AllHeroIndex = new Dictionary<int, int>();
            ComboLines = new List<List<int>>();
        }

        public BattleDataV2 BData { get { return BattleDataV2.Instance; } }

        /// <summary>地圖上的英雄: OrderId -> 位置</summary>
        public Dictionary<int, int> AllHeroIndex { get; private set; }

        /// <summary>最近一次連鎖找到的直線 (格子位置由頭到尾)</summary>
        public List<List<int>> ComboLines { get; private set; }

        #region 取得地圖塊

        public BDMapBlock GetBlockObj(int index)
        {
            // Out-of-range indexes give null instead of throwing, and GetBlockObjs drops them
            // silently.
            if (index < 0 || index >= _blocks.Length)
            {
                return null;
            }
            return _blocks[index];
        }

        public List<BDMapBlock> GetBlockObjs(List<int> indexs)
        {
            var result = new List<BDMapBlock>();
            foreach (var index in indexs)
            {
                var block = GetBlockObj(index);
                if (block != null)
                {
                    result.Add(block);
                }
            }
            return result;
        }

        public List<T> GetBlockObjs<T>(List<int> indexs) where T : IBDActionObj
        {
            return ToObjs<T>(GetBlockObjs(indexs));
        }

        public List<BDMapBlock> GetAllBlockObjs()
        {
            // ToList makes a new list, so callers can change it without reordering the map.
            return _blocks.ToList();
        }

        public List<T> GetAllBlockObjs<T>() where T : IBDActionObj
        {
            return ToObjs<T>(GetAllBlockObjs());
        }

        /// <summary>縱列 colA..colB (colB 為 0 時只取 colA) 且橫排 rowA..rowB (預設整列) 的格子</summary>
        public List<T> GetColBlockObjs<T>(int colA, int colB, int rowA = 1, int rowB = -1) where T : IBDActionObj
        {
            // Rows and columns are 1-based. Example: colA 2, colB 0 with the default rows gives
            // every block whose CenterCol is 2, rows 1 to MAP_HEIGHT_UNIT_NUM.
            if (colB == 0) colB = colA;
            if (rowB < 0) rowB = BattleConfig.MAP_HEIGHT_UNIT_NUM;
            return ToObjs<T>(_blocks.Where(x => x.CenterCol >= colA && x.CenterCol <= colB && x.CenterRow >= rowA && x.CenterRow <= rowB).ToList());
        }

        /// <summary>橫排 rowA..rowB 的格子 (B 為 0 時只取 A)</summary>
        public List<T> GetRowBlockObjs<T>(int rowA, int rowB) where T : IBDActionObj
        {
            if (rowB == 0) rowB = rowA;
            return ToObjs<T>(_blocks.Where(x => x.CenterRow >= rowA && x.CenterRow <= rowB).ToList());
        }

        /// <summary>前排 (面對敵人的第1排)</summary>
        public List<T> GetFrontLineBlockObjs<T>() where T : IBDActionObj
        {
            return GetRowBlockObjs<T>(1, 1);
        }

        /// <summary>後排 (最後一排)</summary>
        public List<T> GetBackLineBlockObjs<T>() where T : IBDActionObj
        {
            return GetRowBlockObjs<T>(BattleConfig.MAP_HEIGHT_UNIT_NUM, BattleConfig.MAP_HEIGHT_UNIT_NUM);
        }

        /// <summary>所在陣列格數與 B 比較 (EquationType A) 成立的格子</summary>
        public List<T> GetBlockFromArrayCountCompare<T>(int A, int B) where T : IBDActionObj
        {
            var indexs = new List<int>();
            foreach (var array in _arrays)
            {
                // A is read as an EquationType and the test is array.Count against B. Every cell
                // of each passing array is collected, in _arrays order.
                if (MathMethod.IsEquation(array.Count, (EquationType)A, B))
                {
                    indexs.AddRange(array.Indexs);
                }
            }
            return GetBlockObjs<T>(indexs);
        }

        /// <summary>格數與 B 比較 (EquationType A) 成立的陣列數量</summary>
        public int GetAmountFromArrayCount(int A, int B)
        {
            return _arrays.Count(x => MathMethod.IsEquation(x.Count, (EquationType)A, B));
        }

        public T GetMapObj<T>(int index) where T : BDMapBaseObj
        {
            var block = GetBlockObj(index);
            return block != null ? block.GetMapObj<T>() : null;
        }

        public bool IsCanPutDown(int index)
        {
            var block = GetBlockObj(index);
            return block != null && block.IsCanPutDown();
        }

        private static List<T> ToObjs<T>(List<BDMapBlock> blocks) where T : IBDActionObj
        {
            // Keeps the blocks for which ExIsFrom(typeof(T)) holds. The cast goes through object
            // because C# allows no direct cast from BDMapBlock to the type parameter T.
            return blocks.Where(x => x.ExIsFrom(typeof(T))).Select(x => (T)(object)x).ToList();
        }

        #endregion

        #region 英雄

        /// <summary>地圖上英雄的位置 (由前排到後排)</summary>
        public List<int> GetAllHeroIndex()
        {
            // Ascending index order; UpdateArrays walks heroes in this order, so arrays are
            // started from the lowest-indexed hero.
            return AllHeroIndex.Values.OrderBy(x => x).ToList();
        }

        public List<int> GetAllHeroOrderID()
        {
            return AllHeroIndex.Keys.ToList();
        }

        public BDMapBlock GetBlockByHeroOID(int orderId)
        {
            // Unknown OrderIds give null, and so does a stored index outside the map.
            return AllHeroIndex.ContainsKey(orderId) ? GetBlockObj(AllHeroIndex[orderId]) : null;
        }

        #endregion

        #region 陣列

        public int GetArrayCount()
        {
            return _arrays.Count;
        }

        /// <summary>陣列Id (BDMapBlock.LinkArrayId), -1 或不存在時為 null</summary>
        public BDArray GetArray(int arrayId)
        {
            // -1 is what UpdateArrays stores on blocks outside every array, so those blocks map to
            // null.
            if (arrayId < 0 || arrayId >= _arrays.Count)
            {
                return null;
            }
            return _arrays[arrayId];
        }

        /// <summary>
        /// 重新計算英雄位置與陣列: from each hero, the cells of the same attribute linked up,
        /// down, left or right make one array. Cells outside every array get LinkArrayId -1.
        /// </summary>
        private void UpdateArrays()
        {
            // The first pass drops old results, marks every block unlinked and records where each
            // hero stands. If two blocks hold the same OrderId, the later index overwrites the
            // earlier one.
            AllHeroIndex.Clear();
            _arrays.Clear();
            foreach (var block in _blocks)
            {
                block.LinkArrayId = -1;
                var player = block.GetMapObj<BDMapPlayerObj>();
                if (player != null && player.BDPlayerObj.ExIsFrom(typeof(BDHeroObj)))
                {
                    AllHeroIndex[player.BDPlayerObj.BDModel.OrderId] = block.Index;
                }
            }

            foreach (var heroIndex in GetAllHeroIndex())
            {
                var heroBlock = _blocks[heroIndex];
                // A hero already pulled into an earlier array does not start another, and a
                // Nil-attribute cell never starts one. So each group is built once and every hero
                // belongs to at most one array.
                if (heroBlock.LinkArrayId >= 0 || heroBlock.Attribute == PlayerAttribute.Nil)
                {
                    continue;
                }

                var indexs = new List<int>() { heroIndex };
                // The callback accepts a step from cell a to cell b only when both have the same
                // attribute; the cells gathered in indexs form the array.
                BDMethod_PathFinding.Run(heroIndex, indexs, (a, b) => _blocks[b].Attribute == _blocks[a].Attribute);
                // Sorted so the array's Indexs run in ascending order; PlayCombo lists its
                // per-cell combo entries in this order.
                indexs.Sort();

                var heros = new List<int>();
                foreach (var index in indexs)
                {
                    // Set before the Add below, so the id equals the new array's position in
                    // _arrays.
                    _blocks[index].LinkArrayId = _arrays.Count;
                    var player = _blocks[index].GetMapObj<BDMapPlayerObj>();
                    if (player != null && player.BDPlayerObj.ExIsFrom(typeof(BDHeroObj)))
                    {
                        // Every hero inside the array is collected, even one that did not start
                        // it, so an array can hold several heroes.
                        heros.Add(player.BDPlayerObj.BDModel.OrderId);
                    }
                }
                _arrays.Add(new BDArray(indexs, heros, heroBlock.Attribute));
            }
        }

        /// <summary>
        /// 預測用: only the hero positions and arrays are rebuilt, nothing else changes.
        /// </summary>
        public void UpdateAllBlockForPredict()
        {
            UpdateArrays();
        }

        /// <summary>
        /// 取得下一個可以行動的陣列 (含本回合還沒行動的英雄), 沒有時為 null
        /// </summary>
        public BDArray GetCanActionArray()
        {
            // Arrays are tried in creation order. Returning one adds its heroes to _actionHeros,
            // so later calls move on to other arrays until ResetByRound clears the list.
            foreach (var array in _arrays)
            {
                if (array.CanAction(_actionHeros))
                {
                    _actionHeros.AddRange(array.HerosOrderId);
                    return array;
                }
            }
            return null;
        }

        /// <summary>
        /// 陣列連鎖: every cell counts one combo (percent from the combo table), each straight run
        /// of 5 to 7 cells adds a line bonus. The final percent becomes the array's ComboPlus.
        /// </summary>
        public BDState_SelfAction.Combo PlayCombo(BDArray array)
        {
            var arrayCombo = new Json();
            arrayCombo.IsArray = true;
            var lineCombo = new Json();
            lineCombo.IsArray = true;

            // percent is overwritten for each cell, so after the loop it holds the combo table's
            // value for the array's full size. Example: 6 cells record UpPercent(1) to
            // UpPercent(6), one per cell, and leave percent at UpPercent(6).
            int percent = 0;
            for (int i = 0; i < array.Indexs.Count; i++)
            {
                percent = PBSettingsV3.BattleValue.Combo.UpPercent(i + 1);
                arrayCombo[arrayCombo.Count] = Json.Parse(string.Format("[{0}, {1}]", array.Indexs[i], percent));
            }

            // The i-th line found uses LineGrid[i + 1], so a second line takes the second table
            // entry. Each line's value is added on top of the running total.
            ComboLines = FindLines(array.Indexs);
            for (int i = 0; i < ComboLines.Count; i++)
            {
                percent += PBSettingsV3.BattleValue.LineGrid[i + 1].GetUpPercent(ComboLines[i].Count);
                // Each lineCombo entry is [line number from 0, running total after that line].
                lineCombo[lineCombo.Count] = Json.Parse(string.Format("[{0}, {1}]", i, percent));
            }

            array.ComboPlus = percent;
            BData.Record.MaxCombo = array.Count;
            return new BDState_SelfAction.Combo(arrayCombo, lineCombo);
        }

        /// <summary>陣列內長度 5 以上的橫線與直線</summary>
        private static List<List<int>> FindLines(List<int> indexs)
        {
            var lines = new List<List<int>>();
            // Rows are scanned before columns, so ComboLines lists horizontal lines first. A cell
            // can appear both in a row line and in a column line.
            for (int row = 1; row <= BattleConfig.MAP_HEIGHT_UNIT_NUM; row++)
            {
                AddLines(lines, indexs, BattleConfig.MAP_WIDTH_UNIT_NUM, i => MapMethod.ToIndex(row, i));
            }
            for (int col = 1; col <= BattleConfig.MAP_WIDTH_UNIT_NUM; col++)
            {
                AddLines(lines, indexs, BattleConfig.MAP_HEIGHT_UNIT_NUM, i => MapMethod.ToIndex(i, col));
            }
            return lines;
        }

        private static void AddLines(List<List<int>> lines, List<int> indexs, int length, System.Func<int, int> toIndex)
        {
            var run = new List<int>();
            // The loop goes one past length so a run that reaches the last cell is still closed
            // and checked. Example: length 6 with cells 2 to 6 present builds a run of 5, which is
            // added at i = 7.
            for (int i = 1; i <= length + 1; i++)
            {
                if (i <= length && indexs.Contains(toIndex(i)))
                {
                    run.Add(toIndex(i));
                    continue;
                }
                // Runs shorter than 5 are dropped; any longer run counts as one line holding all
                // its cells.
                if (run.Count >= 5)
                {
                    lines.Add(run);
                }
                run = new List<int>();
            }
        }

        #endregion

        #region 放置拼圖

        /// <summary>
        /// 放下拼圖: putIndex maps each shape block index to a map index (-1 is not placed). A
        /// floor under a block is covered and removed. Returns [[shape block index, map index], ...].
        /// </summary>
        public Json PutDownShape(Json putIndex, BDBaseShape shape)
        {
            var result = new Json();
            result.IsArray = true;

            // putIndex is a Json object whose keys are shape block indexes as text and whose
            // values are map indexes. int.Parse throws on a key that is not a number.
            foreach (KeyValuePair<string, Json> pair in putIndex)
            {
                int blockIndex = int.Parse(pair.Key);
                int mapIndex = (int)pair.Value;
                var shapeBlock = shape.GetShapeBlock(blockIndex);
                var block = GetBlockObj(mapIndex);
                // Entries with an unknown shape block, or a map index outside the map such as -1,
                // are skipped and left out of the result.
                if (shapeBlock == null || block == null)
                {
                    continue;
                }

                var floor = block.GetMapObj<BDMapFloorObj>();
                if (floor != null)
                {
                    // The floor's Self_Cover passive is queued while the floor is still on the
                    // block, just before it is removed.
                    floor.InsertReadyPassiveGroup(new List<TimingType>() { TimingType.Self_Cover });
                    block.RemoveMapObj<BDMapFloorObj>();
                }
                block.AddObjs(shapeBlock.GetAllObjs());

                result[result.Count] = Json.Parse(string.Format("[{0}, {1}]", blockIndex, mapIndex));
            }

            // Arrays are rebuilt once, after every block is placed, so they cover the whole shape.
            UpdateArrays();
            return result;
        }

        #endregion

        #region 更新

        /// <summary>
        /// 更新所有地圖塊: removals, calls and exchanges marked this turn take effect, queued
        /// buffers are applied, then arrays, class abilities and charges are recomputed.
        /// </summary>
        public BDBaseState.BlockUpdate UpdateAllBlock()
        {
            var update = new BDBaseState.BlockUpdate();

            var exchanges = new List<BDMapBlock>();
            // Removal, call and exchange marks are all read in this first pass, before any block
            // changes place.
            foreach (var block in _blocks)
            {
                if (block.CheckRemove())
                {
                    update.RemovePlayer.Add(block.Index);
                }
                if (block.CheckCall())
                {
                    update.CallPlayer.Add(block.Index);
                }
                if (block.CheckExchange())
                {
                    exchanges.Add(block);
                }
            }

            // Marked blocks swap places two by two, in index order.
            for (int i = 0; i + 1 < exchanges.Count; i += 2)
            {
                // With an odd number of marked blocks, the last one has no partner and stays.
                // Example: marks at 3, 8 and 12 swap 3 and 8, record Exchange entries 3 to 8 and 8
                // to 3, and leave 12 where it is.
                var a = exchanges[i];
                var b = exchanges[i + 1];
                update.Exchange.Add(a.Index, b.Index);
                update.Exchange.Add(b.Index, a.Index);
                var index = a.Index;
                a.Index = b.Index;
                b.Index = index;
                // Both blocks are written back at their new indexes so _blocks[i].Index == i holds
                // again.
                _blocks[a.Index] = a;
                _blocks[b.Index] = b;
            }

            foreach (var block in _blocks)
            {
                // Queued buffers are applied after the swaps, so they take effect on blocks
                // already in their final places.
                block.CheckAddBuffs();
            }

            // Arrays are rebuilt before the per-unit pass because UpdateChState below receives the
            // size of each block's array.
            UpdateArrays();

            foreach (var block in _blocks)
            {
                var mapObj = block.GetMapObj<BDMapPlayerObj>();
                if (mapObj == null)
                {
                    continue;
                }

                var player = mapObj.BDPlayerObj;
                // Ready passives are cleared before ability states are recomputed. Sep is recorded
                // for every unit and Ch only for heroes, with size 0 when the hero's block is in
                // no array.
                player.ClearReadyPassive();
                player.UpdateAbilityState();
                update.Sep.Add(block.Index, player.UpdateSepAbilityState(block));

                var hero = player as BDHeroObj;
                if (hero != null)
                {
                    var array = block.GetArray();
                    update.Ch.Add(block.Index, hero.UpdateChState(array != null ? array.Count : 0));
                }
            }

            return update;
        }

        /// <summary>每個戰鬥回合重製</summary>
        public void ResetByRound()
        {
            // Only the list of heroes that have acted is reset; arrays and blocks carry over to
            // the next round.
            _actionHeros.Clear();
        }

        /// <summary>把地圖上所有被動技能依時機排入戰場</summary>
        public void InsertGlobalPassive(List<TimingType> timingTypes)
        {
            foreach (var block in _blocks)
            {
                // Each block's own passives and its floor's passives, if it has a floor, are
                // queued with the same timing list.
                block.InsertReadyPassiveGroup(timingTypes, null);
                var floor = block.GetMapObj<BDMapFloorObj>();
                if (floor != null)
                {
                    floor.InsertReadyPassiveGroup(timingTypes, null);
                }
            }
        }

        /// <summary>中毒: 位置 -> 傷害 (傷害由本體承受)</summary>
        public Dictionary<int, int> UpdatePoison()
        {
            var dict = new Dictionary<int, int>();
            foreach (var block in _blocks)
            {
                var mapObj = block.GetMapObj<BDMapPlayerObj>();
                if (mapObj == null)
                {
                    continue;
                }

                // Blocks without a unit or with no poison damage are left out of the result; the
                // damage is applied to the block as negative HP.
                var hurt = BDBuffer_Poison.GetHurt(mapObj.BDPlayerObj.Buffer.GetBuffers(BufferType.Poison));
                if (hurt > 0)
                {
                    block.OnAddHp(-hurt);
                    dict.Add(block.Index, hurt);
                }
            }
            return dict;
        }

        #endregion

        #region 集氣

        /// <summary>放下拼圖的集氣: 地圖上每位英雄一點</summary>
        public int GetGasByArray()
        {
            // One gas per hero on the map; for example, three heroes placed give 3.
            return AllHeroIndex.Count;
        }

        /// <summary>分解拼圖的集氣</summary>
        public int GetGasByDump()
        {
            return 1;
        }

        /// <summary>所有英雄集氣, 回傳 OrderId -> 集氣量</summary>
        public Dictionary<int, int> AddGasForAll(int gas)
        {
            var result = new Dictionary<int, int>();
            // Every hero OrderId from Teams gets the same amount in the result; Dictionary.Add
            // throws if Teams lists an OrderId twice.
            foreach (var orderId in BData.Teams.GetHeroOrderIDs())
            {
                result.Add(orderId, gas);
            }
            BData.Teams.AddGasForAll(gas);
            return result;
        }

        #endregion

        #region 地圖移動

        /// <summary>
        /// 隊伍往 direction 前進 shiftNum 格: the contents move with it, the cells pushed out ahead
        /// are cleared and come back as the empty cells behind. The user's NewBlockAddFloor buffer,
        /// if any, then puts its Num floors on those new cells; addFloorIndexs receives their indexes.
        /// </summary>
        public void Move(DirectionType direction, int shiftNum, List<int> addFloorIndexs)
        {
            // NIL and Center mean no movement, and arrays are left as they are.
            if (direction == DirectionType.NIL || direction == DirectionType.Center)
            {
                return;
            }

            var newBlocks = new List<BDMapBlock>();
            int shift = MapMethod.IndexShiftValue(direction);
            for (int n = 0; n < shiftNum; n++)
            {
                // In each step, blocks on the leading side are emptied and set aside, and every
                // other block shifts its Index by the direction's value. The emptied blocks then
                // fill the free slots in ascending order. This assumes the side holds exactly as
                // many blocks as the shift leaves free.
                var sides = MapMethod.SideIndex(direction);
                var moved = new BDMapBlock[_blocks.Length];
                var outBlocks = new List<BDMapBlock>();
                foreach (var block in _blocks)
                {
                    if (sides.Contains(block.Index))
                    {
                        block.RemoveAllMapObj();
                        outBlocks.Add(block);
                        newBlocks.Add(block);
                    }
                    else
                    {
                        block.Index += shift;
                        moved[block.Index] = block;
                    }
                }

                int k = 0;
                for (int i = 0; i < moved.Length; i++)
                {
                    if (moved[i] == null)
                    {
                        outBlocks[k].Index = i;
                        moved[i] = outBlocks[k++];
                    }
                }
                // The new array replaces the old one only once the step is complete, so the side
                // test above reads each step's starting positions.
                _blocks = moved;
            }

            // newBlocks gathers the emptied blocks of every step. The buffer picks Num of them
            // without repeats, gives each a floor of FloorId and reports its final index.
            var buffer = BDBuffer_NewBlockAddFloor.GetData(BData.User.UserObj.Buffer.GetBuffers(BufferType.NewBlockAddFloor));
            if (buffer != null)
            {
                foreach (var block in BData.Random.GetMultiNoRepeat(buffer.Num, newBlocks))
                {
                    block.OnAddFloor(new BDMapFloorObj(buffer.FloorId));
                    addFloorIndexs.Add(block.Index);
                }
            }

            // Arrays are rebuilt once, after all steps and floors.
            UpdateArrays();
        }

        #endregion

        public override string ToString()
        {
            // Builds rows top to bottom, each cell followed by '|', with one text line per row.
            string str = string.Empty;
            for (int row = 1; row <= BattleConfig.MAP_HEIGHT_UNIT_NUM; row++)
            {
                for (int col = 1; col <= BattleConfig.MAP_WIDTH_UNIT_NUM; col++)
                {
                    str += _blocks[MapMethod.ToIndex(row, col)].ToString() + "|";
                }
                str += "\n";
            }
            return string.Format("[地圖資料]\n{0}", str);
        }
    }
}
