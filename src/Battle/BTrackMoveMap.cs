/*
 * Describes a map shift track as text, reading the direction code from Data[0] and the cell count
 * from Data[1].
 */
using System.Collections.Generic;
using Battle.Data;
using Battle.View;
using UnityEngine;

namespace Battle
{
	/// <summary>
	/// 軌跡-地圖移動
	/// </summary>
    public class BTrackMoveMap : BTrack
    {
        private DirectionType _direction;
        private int _shiftNum;
        private List<int> _newFloorIndexs;

        public BTrackMoveMap(DirectionType direction, int shiftNum)
            : base()
        {
        }

        public override string ToString()
        {
            // The numeric code is cast back to DirectionType so its name is printed.
            return string.Format("[地圖移動]:\n 方向: {0}, 格數: {1}", (DirectionType)((int)Data[0]), (int)Data[1]);
        }
    }
}
