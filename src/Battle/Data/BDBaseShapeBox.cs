/*
 * Holds shape factories keyed by an integer index and sends each shape operation to the factory
 * registered under that index. Looking up an index that has no factory gives false or null instead
 * of throwing. AutoRecruitShapes lets every factory try to create its own shape and reports which
 * indexes succeeded.
 */
using System.Collections.Generic;
using System.Linq;

namespace Battle.Data
{
    public abstract class BDBaseShapeBox
    {
        /// <summary>
        /// Starts empty, and nothing in this class adds entries, so derived classes must register
        /// factories before any lookup finds something.
        /// </summary>
        protected Dictionary<int, BDBaseShapeFactory> _shapeFactorys;
        protected BDBaseShapeBox()
        {
            _shapeFactorys = new Dictionary<int, BDBaseShapeFactory>();
        }
        protected BattleDataV2 BData { get { return BattleDataV2.Instance; } }

        public virtual void ResetData()
        {
        }

        public bool AddShape(BDBaseShape shape)
        {
            var index = shape.Index;
            // A shape whose Index has no factory is rejected with false; otherwise the factory's
            // SetShape decides the result.
            return _shapeFactorys.ContainsKey(index) &&
                _shapeFactorys[index].SetShape(shape);
        }

        public List<int> AutoRecruitShapes()
        {
            var result = new List<int>();

            foreach (var data in _shapeFactorys)
                if (data.Value.CreateShape())
                    result.Add(data.Key);
            return result;
        }

        protected virtual BDBaseShape CreateShape()
        {
            return null;
        }

        public BDBaseShape GetBoxShape(int index)
        {
            if (_shapeFactorys.ContainsKey(index))
                return _shapeFactorys[index].Shape;

            return null;
        }

        public BDBaseShape RemoveBoxShape(int index)
        {
            if (_shapeFactorys.ContainsKey(index))
                return _shapeFactorys[index].ClearShape();

            return null;
        }

        public BDBaseShapeFactory GetFactory(int index)
        {
            if (_shapeFactorys.ContainsKey(index))
                return _shapeFactorys[index];

            return null;
        }

        public List<BDBaseShapeFactory> GetAllFactorys()
        {
            return _shapeFactorys.Select(data => data.Value).ToList();
        }

        public virtual List<int> GetInBoxHeroOrderIDs()
        {
            return new List<int>();
        }
    }
}
