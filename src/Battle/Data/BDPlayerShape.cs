/*
 * Colours the usable cells of a player puzzle shape. The constructor takes the predicted shape's
 * colour and calls InitialAttributeList, which reads the parameter row for the shape's cell count
 * and draws how many colours to use. It then gives about half the cells the predicted colour,
 * gives one further cell to each extra colour, and fills the remaining cells from the colours
 * already chosen. InitialUseList separately builds a list of usable cells and drops a random
 * number of them.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UniLinq;
using Common.Settings;
using static Common.Settings.TablesV3.ShapeTable;

namespace Battle.Data
{
    public abstract class BDPlayerShape : BDBaseShape
    {
        /// <summary>
        /// Usable cell indexes that remain after InitialUseList has dropped some at random.
        /// </summary>
        protected List<int> _canUsePlayerIndexs = new List<int>();

        public BDPlayerShape(BattleBoxType type, int index, int shapeId, BDPredictShapes predictShape)
            : base(type, index, shapeId)
        {
            this.InitialAttributeList(predictShape.Attribute);
        }

        protected void InitialUseList()
        {
            ShapeParamTable.Row param = PBSettingsV3.Shape.ShapeParam[Count];
            _canUsePlayerIndexs = new List<int>(_canUseBlockIndexs.Keys);

            // Draws how many cells to leave out. Each pass of the loop removes one randomly chosen
            // entry from the remaining list.
            int useEmptyAmount = param.GetEmptyNum(BData.Random.GetProb());
            for (int i = 0, num = useEmptyAmount; i < num; i++)
            {
                int removeIndex = BData.Random.GetInt(0, _canUsePlayerIndexs.Count);
                _canUsePlayerIndexs.RemoveAt(removeIndex);
            }
        }

        protected void InitialAttributeList(PlayerAttribute defaultAttribute)
        {
            ShapeParamTable.Row param = PBSettingsV3.Shape.ShapeParam[Count];

            // 根據拼圖格數，決定拼圖顏色數量
            int useColorNum = param.GetColorNum(BData.Random.GetProb());

            // 初始化顏色數量
            int c1 = BData.User.UserObj.GetShapeRate(PlayerAttribute.Blue);
            int c2 = BData.User.UserObj.GetShapeRate(PlayerAttribute.Red);
            int c3 = BData.User.UserObj.GetShapeRate(PlayerAttribute.Green);
            int c4 = BData.User.UserObj.GetShapeRate(PlayerAttribute.Yellow);
            int i1 = 0;
            int i2 = 0;
            int i3 = 0;
            int i4 = 0;

            // 依據預測拼圖顏色，將其設為 0
            PlayerAttribute attribute = defaultAttribute;
            // Moves the predicted colour's rate from the c weights into the i weights. Later
            // random picks then exclude that colour, and the final fill can include it. A value
            // that is not one of the four colours matches no case.
            switch (attribute)
            {
                case PlayerAttribute.Blue: i1 = c1; c1 = 0; break;
                case PlayerAttribute.Red: i2 = c2; c2 = 0; break;
                case PlayerAttribute.Green: i3 = c3; c3 = 0; break;
                case PlayerAttribute.Yellow: i4 = c4; c4 = 0; break;
            }

            // Half the cells, rounded by ExRound. The next draw takes this many cells plus one per
            // extra colour, with no repeats. For example, Count 4 with 2 colours gives 2 here and
            // draws 3 cells: 2 for the predicted colour and 1 for a random colour.
            int oneColorNum = (int)(Count * 0.5f).ExRound();

            // 決定預測拼圖的位置
            List<int> indexs = BData.Random.GetMultiNoRepeat(oneColorNum + (useColorNum - 1), _canUseBlockIndexs.Keys.ToList());
            for (int i = 0; i < oneColorNum; i++)
            {
                if (indexs.Count > 0)
                {
                    int removeIndex = indexs.ExRemoveAt(0);
                    _canUseBlockIndexs[removeIndex] = defaultAttribute;
                }
            }
            // Starts at 1 because the predicted colour already counts as the first of useColorNum.
            for (int i = 1; i < useColorNum; i++)
            {
                PlayerAttribute randomAttribute = BData.Random.GetAttribute(c1, c2, c3, c4);
                attribute = randomAttribute;
                switch (attribute)
                {
                    case PlayerAttribute.Blue: i1 = c1; c1 = 0; break;
                    case PlayerAttribute.Red: i2 = c2; c2 = 0; break;
                    case PlayerAttribute.Green: i3 = c3; c3 = 0; break;
                    case PlayerAttribute.Yellow: i4 = c4; c4 = 0; break;
                }

                if (indexs.Count > 0)
                {
                    int removeIndex = indexs.ExRemoveAt(0);
                    _canUseBlockIndexs[removeIndex] = randomAttribute;
                }
            }

            // 初始化剩於格子顏色
            foreach (var kv in new Dictionary<int, PlayerAttribute>(_canUseBlockIndexs))
            {
                // Cells still holding 0 were not drawn above. Each one takes a colour weighted
                // only by the rates of the colours already chosen. The loop walks a copy because
                // the dictionary is written inside it.
                if (kv.Value == 0)
                    _canUseBlockIndexs[kv.Key] = BData.Random.GetAttribute(i1, i2, i3, i4);
            }
        }
    }
}
