/*
 * Records one shape's removal from a box zone and reuses the resulting Json for both its text log
 * and its removal animation.
 */
using System.Collections;
using System.Collections.Generic;
using Battle.Data;
using Battle.View;
using UnityEngine;

namespace Battle
{
	/// <summary>
	/// 軌跡-移除拼圖
	/// </summary>
    public class BTrackDumpShape : BTrack
    {
        //記錄 拼圖工廠的index
        public BTrackDumpShape(BattleBoxType type, int index)
            : base()
        {
            Data = BData.DumpShape(type, index);
        }

        public override string ToString()
        {
            string obj = string.Empty;

            foreach (KeyValuePair<string, Json> array in Data)
            {
                // Each entry is printed by its Json text, separated by spaces.
                obj += array.Value.ToString() + " ";
            }

            return string.Format("[移除拼圖]:\n{0}", obj);
        }

        public override IEnumerator Show()
        {
            // The Json built in the constructor goes to the controller, which returns the
            // coroutine that plays the removal.
            return BController.RemoveShapes(Data);
        }
    }
}
