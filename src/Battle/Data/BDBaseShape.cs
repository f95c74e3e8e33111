/*
 * Models one puzzle shape on the battle board. The constructor reads the shape's cell layout from
 * the settings table to find which cells are usable, and subclasses fill in the per-cell block
 * objects. Callers look blocks up by cell index, filter them by type, or recolour every block that
 * carries an attribute object.
 */
using UnityEngine;
using System.Collections.Generic;
using UniLinq;
using Common.Settings;

namespace Battle.Data
{
    abstract public class BDBaseShape
    {
        /// <summary>
        /// Blocks keyed by cell index. This starts empty here and is filled only by subclasses.
        /// </summary>
        protected Dictionary<int, BDShapeBlock> _shapeBlocks;
        /// <summary>
        /// Maps each usable cell index to its colour. Every entry is Nil until a subclass assigns a
        /// colour.
        /// </summary>
        protected Dictionary<int, PlayerAttribute> _canUseBlockIndexs;
        // ============================================================================
        public BDBaseShape(BattleBoxType type, int index, int shapeId)
        {
            this.BoxType = type;
            this.Index = index;
            this.ShapeId = shapeId;

            _canUseBlockIndexs = new Dictionary<int, PlayerAttribute>();
            Json data = PBSettingsV3.Shape[ShapeId].Data;
            for (int i = 0, max = data.Count; i < max; i++)
            {
                // A cell counts as usable when its layout value is positive. For example, layout
                // data [1,0,1,1] gives keys 0, 2 and 3, and a Count of 3.
                if ((int)data[i] > 0)
                    _canUseBlockIndexs.Add(i, PlayerAttribute.Nil);
            }

            _shapeBlocks = new Dictionary<int, BDShapeBlock>();
            this.Count = _canUseBlockIndexs.Count;
        }
        // ============================================================================
        protected BattleDataV2 BData { get { return BattleDataV2.Instance; } }
        // ============================================================================
        public BattleBoxType BoxType { get; private set; }
        public int Index { get; private set; }
        public int ShapeId { get; private set; }
        public int Count { get; private set; }
        public BDShapeBlock GetShapeBlock(int index)
        {
            if (_shapeBlocks.ContainsKey(index) == true)
                return _shapeBlocks[index];

            return null;
        }
        public List<T> GetAllShapeBlocks<T>() where T : IBDActionObj
        { 
            // Keeps only the blocks for which ExIsFrom(typeof(T)) holds. It casts through object
            // because T is constrained only to the interface.
            return _shapeBlocks.Where(data => data.Value.ExIsFrom(typeof(T))).Select(data => (T)(object)data.Value).ToList();
        }
        // ============================================================================
        public bool ChangeAttribute(PlayerAttribute attribute)
        {
            foreach (var item in _shapeBlocks)
            {
                // Blocks without an attribute object are skipped. The method returns true even
                // when no block changed.
                BDMapAttributeObj mapObj = item.Value.GetMapObj<BDMapAttributeObj>();
                if (mapObj != null)
                    mapObj.ChangeAttribute(attribute);
            }

            return true;
        }
        // ============================================================================
        public override string ToString()
        {
            string str = string.Format("拼圖編號: {0}\n", ShapeId);
            foreach (var item in _shapeBlocks)
            {
                str += item.Value.ToString() + "\n";
            }
            return str;
        }
        // ============================================================================
    }
}
