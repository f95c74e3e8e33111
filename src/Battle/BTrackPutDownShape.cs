/*
 * Applies a shape drop to battle data on construction and keeps the returned Json, which Show
 * hands to the view controller to replay.
 */
using Battle.Data;
using System.Collections;

namespace Battle
{
    /// <summary>
    /// 放下拼圖形狀軌跡 
    /// </summary>
    public class BTrackPutDownShape : BTrack
    {
        public BTrackPutDownShape(BattleBoxType type, int index, Json putIndex)
        {
            this.Data = this.BData.PutDownShape(type, index, putIndex);
        }

        public override string ToString()
        {
            var putStrs = string.Empty;
            // Treats Data as an array of box type (as int), position and content.
            putStrs += string.Format("準備區: {0}, 位置: {1}, 內容: {2} \n", (BattleBoxType)(int)this.Data[0] , (int)this.Data[1], this.Data[2].ToString());
            return putStrs;
        }

        public override IEnumerator Show()
        {
            return BController.PutDownShape(this.Data);
        }
    }
}
