/*
 * Fills an empty main box with a new player piece built around a hero who is neither on the map
 * nor already in a box. CreateShape takes a shape id and one predicted shape from the box data. It
 * then builds a BDHeroShape around a random free hero, or a BDArmyShape tied to a random team hero
 * when no hero is free. Both shape classes turn the base's usable-block table (block index to
 * attribute) into blocks. Indexes listed by InitialUseList get army occupants, and the rest get
 * bare attribute blocks. The hero shape first places the hero, preferring a block with the
 * predicted main attribute.
 */
using System.Collections.Generic;
using UnityEngine;
using Common.Settings;
using Common.Settings.TablesV3;

namespace Battle.Data
{
    public class BDMainShapeFactory : BDBaseShapeFactory
    {
        public BDMainShapeFactory(int index) : base(index) { }

        public override BattleBoxType Type
        {
            get { return BattleBoxType.Main; }
        }

        /// <summary>
        /// A hero counts as free only if its order id is in neither the map list nor the in-box
        /// list. Team order is kept in the result.
        /// </summary>
        private List<int> CanUseHero()
        {
            var allHeroOrderIds = BData.Teams.GetHeroOrderIDs();
            var mapIds = BData.Map.GetAllHeroOrderID();
            var boxIds = BData.Box.GetAllInBoxHeroOrderIDs();

            var reval = new List<int>();
            foreach (var id in allHeroOrderIds)
            {
                if (!mapIds.Contains(id) && !boxIds.Contains(id)) { reval.Add(id); }
            }
            return reval;
        }

        public override bool CreateShape()
        {
            // When a shape already exists, nothing changes and the method returns false. It
            // returns true after making a new shape.
            if (IsEmpty)
            {
                // 沒Shape才製作

                // 拼圖形狀
                var shapeId = BData.Box.GetShapeId();

                // 得到英雄列隊
                var heroOrderIds = CanUseHero();
                // One predicted shape is taken on every creation, whichever shape type follows.
                var predictShape = BData.Box.GetOnePredictShape();

                if (heroOrderIds.Count > 0)  // 有可用英雄
                {
                    // 設定主體
                    var mainOrderId = heroOrderIds[BData.Random.GetInt(0, heroOrderIds.Count)];
                    Shape = new BDHeroShape(Type, Index, shapeId, mainOrderId, predictShape);
                }
                else //無可用英雄
                {
                    var heroOrderIds2 = BattleDataV2.Instance.Teams.GetHeroOrderIDs();
                    // With no free hero, the army shape still uses a team hero's order id to
                    // choose which army fills its blocks.
                    Shape = new BDArmyShape(Type, Index, shapeId, heroOrderIds2[BData.Random.GetInt(0, heroOrderIds2.Count)], predictShape);
                }

                return true;
            }
            return false;
        }
    }

    public class BDArmyShape : BDPlayerShape
    {
        public BDArmyShape(BattleBoxType type, int index, int shapeId, int orderId, BDPredictShapes predictShape) : base(type, index, shapeId, predictShape)
        {
            InitialUseList();
            foreach (var kv in _canUseBlockIndexs)
            {
                // Indexes that already hold a block are skipped, so earlier blocks are never
                // replaced.
                if(_shapeBlocks.ContainsKey(kv.Key)) { continue;}
                var attribute = kv.Value;
                if (_canUsePlayerIndexs.Contains(kv.Key))
                {
                    // 添加一般人
                    _shapeBlocks.Add(kv.Key, new BDNormalShapeBlock(index, kv.Key, new BDMapAttributeObj(attribute), new BDMapPlayerObj(new BDArmyObj(BattleDataV2.Instance.Teams.GetArmy(orderId)))));
                }
                else
                {
                    _shapeBlocks.Add(kv.Key, new BDNormalShapeBlock(index, kv.Key, new BDMapAttributeObj(attribute), null));
                }
            }
        }
    }

    public class BDHeroShape : BDPlayerShape
    {
        public BDHeroShape(BattleBoxType type, int index,int shapeId, int orderId, BDPredictShapes predictShape) : base(type, index, shapeId, predictShape)
        {
            OrderId = orderId;
            var heroData = BattleDataV2.Instance.Teams.GetHero(OrderId);

            // The hero block goes in first; the ContainsKey check in the fill loop below leaves it
            // in place.
            var heroIndex = GetHeroIndex(predictShape.Attribute);
            _shapeBlocks.Add(heroIndex, new BDNormalShapeBlock(index, heroIndex, new BDMapAttributeObj(_canUseBlockIndexs[heroIndex]), new BDMapPlayerObj(new BDHeroObj(heroData))));
            _canUseBlockIndexs.Remove(heroIndex);
            // 初始化可用列表
            InitialUseList();

            foreach (var kv in _canUseBlockIndexs)
            {
                if (_shapeBlocks.ContainsKey(kv.Key)) { continue; }
                var attribute = kv.Value;
                if (_canUsePlayerIndexs.Contains(kv.Key))
                {
                    //添加一般人
                    _shapeBlocks.Add(kv.Key, new BDNormalShapeBlock(index, kv.Key, new BDMapAttributeObj(attribute), new BDMapPlayerObj(new BDArmyObj(BattleDataV2.Instance.Teams.GetArmy(orderId)))));
                }
                else
                {
                    _shapeBlocks.Add(kv.Key, new BDNormalShapeBlock(index, kv.Key, new BDMapAttributeObj(attribute), null));
                }
            }
        }

        public int OrderId { get; private set; }

        private int GetHeroIndex(PlayerAttribute mainAttribute)
        {
            var blocks = new List<int>();
            foreach (var kv in _canUseBlockIndexs)
            {
                if (mainAttribute == kv.Value) { blocks.Add(kv.Key); }
            }
            // Picks at random among the blocks whose attribute matches the predicted main
            // attribute. When none match, it logs a warning and falls back to the most common
            // attribute.
            if (blocks.Count > 0){ return blocks[BData.Random.GetInt(0, blocks.Count)];}
            else
            {
                DebugEx.LogWarning("拼圖主屬性是空的!!");
                return GetHeroIndex();
            }
        }

        /// <summary>
        /// Example: blocks {0:Red, 1:Red, 2:Blue, 3:Blue, 4:Green} give Red 2, Blue 2 and Green 1.
        /// Both Red and Blue tie at the maximum, so the hero goes on one of 0, 1, 2 or 3.
        /// </summary>
        private int GetHeroIndex()
        {
            var dic = new Dictionary<PlayerAttribute, List<int>>();
            foreach (var kv in _canUseBlockIndexs)
            {
                if (dic.ContainsKey(kv.Value))
                {
                    dic[kv.Value].Add(kv.Key);
                }
                else { dic.Add(kv.Value, new List<int>() { kv.Key }); }
            }

            // 占比最大的數量
            int max = 0;
            foreach (var kv in dic)
            {
                if (kv.Value.Count > max) { max = kv.Value.Count; }
            }

            var heroIndexs = new List<int>();
            foreach(var kv in dic)
            {
                if(kv.Value.Count == max)
                {
                    heroIndexs.AddRange(kv.Value);
                }
            }
            return heroIndexs[BData.Random.GetInt(0, heroIndexs.Count)];
        }
    }
}
