/*
 * Builds a tutorial puzzle shape whose blocks are fully described by the caller instead of drawn
 * at random. Block packs one cell's colour, army kind, order id and target index into a four-entry
 * Json array. The constructor consumes one such array per usable cell.
 */
using System;
using System.Collections.Generic;
using UniLinq;
using static Common.Settings.TablesV3.ShapeTable;

namespace Battle.Data
{
    public class BDTeachShape : BDBaseShape
    {
        public BDTeachShape(BattleBoxType type, int index, int shapeId, params Json[] datas)
            : base(type, index, shapeId)
        {
            // Exactly one data entry per usable cell is required, and a mismatch throws.
            if(Count != datas.Length)
                throw new System.NotSupportedException("教學類型拼圖資料格數對應錯誤");

            List<int> useIndexs = _canUseBlockIndexs.Keys.ToList();
            for (int i = 0, max = useIndexs.Count; i < max; i++)
            {
                // The i-th data entry is paired with the i-th usable cell in key enumeration
                // order.
                int canUseIndex = useIndexs[i];
                Json data = datas[i];

                BDMapAttributeObj mapObjAttribute = new BDMapAttributeObj((PlayerAttribute)(int)data[0]);
                BDMapPlayerObj mapObj = null;
                // A kind other than Hero or Army leaves mapObj null for that block.
                switch ((ShapeArmyKind)(int)data[1])
                {
                    case ShapeArmyKind.Hero: mapObj = new BDMapPlayerObj(new BDHeroObj(BData.Teams.GetHero((int)data[2])));  break;
                    case ShapeArmyKind.Army: mapObj = new BDMapPlayerObj(new BDArmyObj(BData.Teams.GetArmy((int)data[2]))); break;
                }
                
                _shapeBlocks.Add(canUseIndex, new BDPositionShapeBlock(index, canUseIndex, mapObjAttribute, mapObj, (int)data[3]));
            }

            BData.Box.GetOnePredictShape();
        }

        public static Json Block(PlayerAttribute attribute, ShapeArmyKind kind, int orderId, int targetIndex)
        {
            return Json.Parse(string.Format("[{0}, {1}, {2}, {3}]", (int)attribute, (int)kind, orderId, targetIndex));
        }
    }
}
