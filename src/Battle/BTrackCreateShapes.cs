/*
 * Renders a shape-creation track as text, listing every created shape together with its box zone.
 */
using System.Collections.Generic;
using Battle.Data;
using Battle.View;
using UnityEngine;

namespace Battle
{
	/// <summary>
	/// 軌跡-產生拼圖
	/// </summary>
    public class BTrackCreateShapes : BTrack
    {
        public BTrackCreateShapes()
            : base()
        {
        }

        public override string ToString()
        {
            string obj = string.Empty;

            // Each Data entry holds a box type code at [0] and a Json of shape indexes at [1];
            // each index is resolved through the box to print that shape.
            foreach (KeyValuePair<string, Json> array in this.Data)
            {
                BattleBoxType type = (BattleBoxType)(int)array.Value[0];
                foreach (KeyValuePair<string, Json> index in array.Value[1] as Json)
                {
                    BDBaseShape shape = BData.Box.GetShape(type, (int)index.Value);
                    obj += string.Format("準備區: {0}, 位置: {1} \n", type, shape.ToString());
                }
            }

            return string.Format("[產生拼圖]:\n{0}", obj);
        }
    }
}
