/*
 * Plays a combo as one serial coroutine: for each entry in Data it waits BattleParam.ComboRate,
 * focuses that map cube and shows the running combo message, then ends with a final message and a
 * 0.3 s pause.
 */
using System.Collections;
using System.Collections.Generic;

namespace Battle
{
    public class BTrackPlayCombo : BTrack
    {
        public override IEnumerator Show()
        {
            BController.MapManager.SetMapMaskActive(true);
            List<IEnumerator> tracks = new List<IEnumerator>();
            int totalRemovePuzzle = 0
                ;
            foreach (var item in Data)
            {
                // Value[0] is the cube to focus and Value[1] adds to the running total, so counts
                // 2 then 3 show 2, then 5.
                int cubeindex = (int)item.Value[0];
                totalRemovePuzzle += (int)item.Value[1];
                tracks.Add(CoroutineV2.WaitTime(BattleParam.ComboRate));
                tracks.Add(BController.MapManager.PlayFocus(cubeindex));
                tracks.Add(BController.BattleMsgManager.ShowMsg(View.BattleMsgType.ComboMsg, totalRemovePuzzle, false));
            }
            tracks.Add(BController.BattleMsgManager.ShowMsg(View.BattleMsgType.ComboMsg, totalRemovePuzzle, true));
            tracks.Add(CoroutineV2.WaitTime(0.3F));
            return CoroutineV2.Serial(tracks);
        }
    }
}
