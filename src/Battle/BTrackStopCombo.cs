/*
 * Ends a combo display: it stores the indexes taken from a BDArray and, when shown, stops the
 * focus on each of them, hides the combo text and turns off the map mask.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Battle.Data;
using Battle.View;
using UnityEngine;

namespace Battle
{
	/// <summary>
	/// 軌跡-Combo停止
	/// </summary>
    public class BTrackStopCombo : BTrack
    {
        public BTrackStopCombo(BDArray array)
            : base()
        {
            Data = Json.Parse(array.GetAllIndex());
        }

        public override string ToString()
        {
            return "[Combo停止]";
        }

        public override IEnumerator Show()
        {
            List<IEnumerator> routine = new List<IEnumerator>();

            // 地圖跟中央停止旋轉
            foreach (KeyValuePair<string, Json> act in Data)
            {
                routine.Add(BController.MapManager.StopFocus((int)act.Value));
            }

            // 關閉Combo字樣
            routine.Add(BController.BattleMsgManager.HideMsg(BattleMsgType.ComboMsg));

            // 關閉地圖遮罩
            routine.Add(CoroutineV2.Action(() => BController.MapManager.SetMapMaskActive(false), 0f));

            // All routines run in parallel, so the focus stops, the message hide and the mask
            // change start at once rather than one after another.
            return CoroutineV2.Parallel(routine);
        }
    }
}
