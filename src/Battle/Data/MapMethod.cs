/*
 * Converts between board indexes and 1-based rows and columns. It builds index lists for
 * directional, cross and square ranges, plus the shift and edge cells used when board content
 * moves. Each helper works in row and column space and drops cells that fail IsInMap, then
 * converts back with ToIndex. As a result, off-board cells are left out rather than wrapped onto
 * the next row. Width and Height are read from BattleConfig on every use.
 */
using System.Collections.Generic;

namespace Battle.Data
{
    /// <summary>
    /// 地圖索引換算。Index 0..41 runs row by row from the top left; rows 1..6 (row 1 faces the
    /// enemy) and columns 1..7 are counted from 1.
    /// </summary>
    public static class MapMethod
    {
        private static int Width { get { return BattleConfig.MAP_WIDTH_UNIT_NUM; } }
        private static int Height { get { return BattleConfig.MAP_HEIGHT_UNIT_NUM; } }

        /// <summary>
        /// Integer division gives the 0-based row and the remainder gives the column. With width 7,
        /// index 15 is row 3 (15/7 = 2, plus 1) and column 2 (15%7 = 1, plus 1).
        /// </summary>
        public static int IndexToRow(int index)
        {
            return index / Width + 1;
        }

        public static int IndexToCol(int index)
        {
            return index % Width + 1;
        }

        /// <summary>
        /// This is the inverse for cells on the board: row 3, col 2 gives 2*7+1 = 15. The input is
        /// not range-checked, so the range helpers test IsInMap before calling it.
        /// </summary>
        public static int ToIndex(int row, int col)
        {
            return (row - 1) * Width + (col - 1);
        }

        public static bool IsInMap(int row, int col)
        {
            return row >= 1 && row <= Height && col >= 1 && col <= Width;
        }

        /// <summary>方向的行列位移 (Up 是往第1排)</summary>
        public static void GetDirectionStep(DirectionType direction, out int row, out int col)
        {
            // Any direction value without a case leaves both steps at zero.
            row = 0;
            col = 0;
            switch (direction)
            {
                case DirectionType.Up: row = -1; break;
                case DirectionType.Down: row = 1; break;
                case DirectionType.Left: col = -1; break;
                case DirectionType.Right: col = 1; break;
                case DirectionType.LeftUp: row = -1; col = -1; break;
                case DirectionType.LeftDown: row = 1; col = -1; break;
                case DirectionType.RightUp: row = -1; col = 1; break;
                case DirectionType.RightDown: row = 1; col = 1; break;
            }
        }

        /// <summary>往指定方向 1..num 格內的格子 (超出地圖的不算)</summary>
        public static List<int> GetDirectionIndex(int index, DirectionType direction, int num)
        {
            var result = new List<int>();
            int stepRow, stepCol;
            GetDirectionStep(direction, out stepRow, out stepCol);
            // A zero step would add the start cell num times, so such a direction yields an empty
            // list.
            if (stepRow == 0 && stepCol == 0)
            {
                return result;
            }

            int row = IndexToRow(index);
            int col = IndexToCol(index);
            for (int i = 1; i <= num; i++)
            {
                int r = row + stepRow * i;
                int c = col + stepCol * i;
                // The loop stops at the first off-board cell, since every later step lies further
                // out on the same line. Example: index 15 going Left with num 3 gives only 14,
                // then column 0 ends the loop.
                if (!IsInMap(r, c))
                {
                    break;
                }
                result.Add(ToIndex(r, c));
            }
            return result;
        }

        /// <summary>十字範圍 (自己與上下左右 num 格內)</summary>
        public static List<int> GetCrossIndex(int index, int num)
        {
            // The centre comes first, then the Up, Down, Left and Right arms; the arms never
            // overlap, so the list has no duplicates.
            var result = new List<int>() { index };
            result.AddRange(GetDirectionIndex(index, DirectionType.Up, num));
            result.AddRange(GetDirectionIndex(index, DirectionType.Down, num));
            result.AddRange(GetDirectionIndex(index, DirectionType.Left, num));
            result.AddRange(GetDirectionIndex(index, DirectionType.Right, num));
            return result;
        }

        /// <summary>周圍 num 格內的方形範圍, isContainSelf 時包含自己</summary>
        public static List<int> GetAroundIndex(int index, int num, bool isContainSelf)
        {
            var result = new List<int>();
            int row = IndexToRow(index);
            int col = IndexToCol(index);
            // Scans the (2*num+1) square around the cell. With num 1 at corner index 0, only 1, 7
            // and 8 pass the board check, plus 0 first when isContainSelf is set.
            for (int r = row - num; r <= row + num; r++)
            {
                for (int c = col - num; c <= col + num; c++)
                {
                    if (!IsInMap(r, c) || (r == row && c == col && !isContainSelf))
                    {
                        continue;
                    }
                    result.Add(ToIndex(r, c));
                }
            }
            return result;
        }

        /// <summary>上下左右相鄰的格子 (陣列連線用)</summary>
        public static int[] GetAroundLocation(int index)
        {
            var result = new List<int>();
            result.AddRange(GetDirectionIndex(index, DirectionType.Up, 1));
            result.AddRange(GetDirectionIndex(index, DirectionType.Down, 1));
            result.AddRange(GetDirectionIndex(index, DirectionType.Left, 1));
            result.AddRange(GetDirectionIndex(index, DirectionType.Right, 1));
            return result.ToArray();
        }

        /// <summary>
        /// B 為 0 時只看 A, 否則看 A..B 之間是否有任一值
        /// </summary>
        public static bool IsInRange(List<int> values, int A, int B)
        {
            // Both ends are inclusive. With B at 0, only A itself counts, and an A greater than B
            // matches nothing.
            if (B == 0)
            {
                return values.Contains(A);
            }
            foreach (var value in values)
            {
                if (value >= A && value <= B)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// 隊伍往 direction 前進一格時, 地圖內容隨隊伍移動的索引差 (Up: 內容往上一排, -7)
        /// </summary>
        public static int IndexShiftValue(DirectionType direction)
        {
            int stepRow, stepCol;
            GetDirectionStep(direction, out stepRow, out stepCol);
            // The result is row step times width plus column step: RightDown gives 1*7+1 = 8, and
            // Left gives -1.
            return stepRow * Width + stepCol;
        }

        /// <summary>隊伍往 direction 前進一格時, 被移出地圖的格子</summary>
        public static List<int> SideIndex(DirectionType direction)
        {
            var result = new List<int>();
            int stepRow, stepCol;
            GetDirectionStep(direction, out stepRow, out stepCol);
            // Collects every cell whose neighbour in the given direction is off the board; for Up,
            // that is row 1, indexes 0..6.
            for (int index = 0; index < BattleConfig.MAP_TOTAL_UNIT_NUM; index++)
            {
                if (!IsInMap(IndexToRow(index) + stepRow, IndexToCol(index) + stepCol))
                {
                    result.Add(index);
                }
            }
            return result;
        }
    }
}
