/*
 * Keeps the battle's shape boxes and a queue of upcoming predicted shapes, and picks random shape
 * ids. At construction it registers a single Main box and groups every valid table shape by its
 * grid count, throwing when none qualify; GetShapeId then draws a grid size by cumulative weight
 * and a shape within it. Box operations route by BattleBoxType to the matching BDBaseShapeBox and
 * return null or an empty list for an unregistered type. PredictShapes is popped from the front
 * and topped up to three entries.
 */
using Common.Settings.TablesV3;
using System;
using System.Collections.Generic;
using UnityEngine;
using UniLinq;

namespace Battle.Data
{
    public class BDBoxManager
    {
        /// <summary>
        /// Every access reads the shared BattleDataV2.Instance, so random draws use that instance's
        /// Random.
        /// </summary>
        protected BattleDataV2 BData
        { get { return BattleDataV2.Instance; } }

        /// <summary>
        /// Maps a grid count to the ids of all valid shapes with that count; filled once in the
        /// constructor.
        /// </summary>
        private Dictionary<int, List<int>> _shapeList;
        /// <summary>
        /// Only the Main entry is added, so lookups for any other BattleBoxType miss and fall
        /// through to the null or empty returns below.
        /// </summary>
        private Dictionary<BattleBoxType, BDBaseShapeBox> _shapeBoxs = new Dictionary<BattleBoxType, BDBaseShapeBox>();

        public List<BDPredictShapes> PredictShapes { get; private set; }

        public BDBoxManager()
        {
            _shapeBoxs.Add(BattleBoxType.Main, new BDMainShapeBox());
            PredictShapes = new List<BDPredictShapes>();
            InitialShapeList();
        }

        private void InitialShapeList()
        {
            _shapeList = new Dictionary<int, List<int>>();
            //先將全部的拼圖歸類
            List<int> shapeIds = Common.Settings.PBSettingsV3.Shape.Select(row => row.Id).ToList();
            for (int index = 0; index < shapeIds.Count; index++)
            {
                int shapeId = shapeIds[index];
                int grid = Common.Settings.PBSettingsV3.Shape[shapeId].GetGrid();
                //檢查各個拼圖正確性
                if (grid > 0 && Common.Settings.PBSettingsV3.Shape[shapeId].Data.Count == BattleConfig.SHAPE_UNIT_NUM)
                {
                    if (_shapeList.ContainsKey(grid))
                    {
                        _shapeList[grid].Add(shapeId);
                    }
                    else
                    {
                        _shapeList.Add(grid, new List<int>() { shapeId });
                    }
                }
            }

            // Fails construction rather than leaving GetShapeId with no ids to pick from.
            if (_shapeList.Count == 0) throw new NotSupportedException("沒有任何拼圖可以使用!");
        }
		
        public int GetShapeId()
        {
            // Grid sizes 1 to 9 that have shapes add their ShapeParam Prob to a running sum, and
            // the first size whose sum exceeds the draw wins. With size 1 at 30 and size 2 at 70,
            // a draw of 45 passes size 1 (sum 30) and lands on size 2 (sum 100). Sizes without
            // shapes add nothing, and sizes above 9 are never chosen here.
            int prob = BData.Random.GetProb();
            int sumProb = 0;
            for (int i = 1; i <= 9; i++)
            {
                if (_shapeList.ContainsKey(i))
                {
                    sumProb += Common.Settings.PBSettingsV3.Shape.ShapeParam[i].Prob;
                    if (prob < sumProb)
                    {
                        var list = _shapeList[i];
                        return list[BData.Random.GetInt(0, list.Count)];
                    }
                }
            }
            // Reached when the summed weights never exceed the draw; the fallback picks among all
            // grouped shapes regardless of grid size.
            DebugEx.LogError("找不到拼圖格數[格數相加機率可能不是100 or 沒有對應的拼圖]");
            List<int> tmp = new List<int>();
            foreach (var dic in _shapeList)
                tmp.AddRange(dic.Value);
            return tmp[BData.Random.GetInt(0, tmp.Count)];
        }

        public List<int> GetAllInBoxHeroOrderIDs()
        {
            List<int> tmp = new List<int>();
            foreach (var box in _shapeBoxs)
                tmp.AddRange(box.Value.GetInBoxHeroOrderIDs());
            return tmp;
        }

        /// <summary>
        /// Each index a box reports becomes a CreateShapes record tagged with that box's type,
        /// concatenated across boxes.
        /// </summary>
        public List<BDState_CreateShapes.CreateShapes> AutoRecruitShapes()
        {
            var list = new List<BDState_CreateShapes.CreateShapes>();
            foreach (var box in _shapeBoxs)
            {
                BattleBoxType type = box.Key;
                foreach (int index in box.Value.AutoRecruitShapes())
                    list.Add(new BDState_CreateShapes.CreateShapes(type, index));
            }
            return list;
        }

        public BDState_CreateShapes.CreateShapes AddShape(BDBaseShape shape)
        {
            BattleBoxType type = shape.BoxType;
            int index = shape.Index;
            // Returns a record only when the box exists and its AddShape accepts the shape;
            // otherwise null, so callers must check.
            if (_shapeBoxs.ContainsKey(type) && _shapeBoxs[type].AddShape(shape))
                return new BDState_CreateShapes.CreateShapes(type, index);
            return null;
        }

        public BDBaseShape GetShape(BattleBoxType type, int index)
        {
            if (_shapeBoxs.ContainsKey(type))
                return _shapeBoxs[type].GetBoxShape(index);
            return null;
        }

        public BDBaseShape RemoveShape(BattleBoxType type, int index)
        {
            if (_shapeBoxs.ContainsKey(type))
                return _shapeBoxs[type].RemoveBoxShape(index);
            return null;
        }
        public BDBaseShapeFactory GetFactory(BattleBoxType type, int index)
        {
            if (_shapeBoxs.ContainsKey(type))
                return _shapeBoxs[type].GetFactory(index);
            return null;
        }
        /// <summary>
        /// Converts the box's factories to T via BDMethod.ToObj; an unknown box type gives a new
        /// empty list instead of null.
        /// </summary>
        public List<T> GetAllFactorys<T>(BattleBoxType type) where T : IBDActionObj
        {
            if (_shapeBoxs.ContainsKey(type))
                return BDMethod.ToObj<BDBaseShapeFactory, T>(_shapeBoxs[type].GetAllFactorys()).ToList();
            return new List<T>();
        }

        /// <summary>
        /// Takes from the front, so predicted shapes come out in the order they were added.
        /// </summary>
        public BDPredictShapes GetOnePredictShape()
        {
            if (PredictShapes.Count > 0)
                return PredictShapes.ExRemoveAt(0);
            return null;
        }

        public void AutoRecruitPredictShapes()
        {
            int maxNum = 3;
            // Only tops up: with one entry it adds two default BDPredictShapes, and a list already
            // at three or more is left alone.
            if (PredictShapes.Count < maxNum)
            {
                for (int index = PredictShapes.Count; index < maxNum; index++)
                    PredictShapes.Add(new BDPredictShapes());
            }
        }

        /// <summary>
        /// Appends one entry per attribute with no cap, so the list can grow past three.
        /// </summary>
        public void RecruitPredictShapes(params PlayerAttribute[] attributes)
        {
            foreach (PlayerAttribute attribute in attributes)
                PredictShapes.Add(new BDPredictShapes(attribute));
        }

        public void ChangePredictShape(int index, PlayerAttribute attribute)
        {
            // An index at or beyond the current count is ignored.
            if (PredictShapes.Count > index)
                PredictShapes[index].Attribute = attribute;
        }
    }
}
