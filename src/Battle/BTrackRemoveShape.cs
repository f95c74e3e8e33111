/*
 * Removes a shape from battle data when constructed and keeps the returned Json for Show to pass
 * to the view controller.
 */
using Battle.Data;
using System.Collections;

namespace Battle
{
    /// <summary>
    /// 移除形狀軌跡
    /// </summary>
    public class BTrackRemoveShape : BTrack
    {
        public BTrackRemoveShape(BattleBoxType type, int index)
        {
            this.Data = BData.RemoveShape(type, index);
        }

        public override string ToString()
        {
            var strs = string.Empty;
            // Treats Data as an array whose first item is the box type as an int and whose second
            // is the position.
            strs += string.Format("準備區: {0}, 位置: {1} \n", (BattleBoxType)(int)this.Data[0], (int)this.Data[1]);
            return string.Format("[移除拼圖]:\n{0}", strs);
        }

        public override IEnumerator Show()
        {
            return BController.RemoveShapes(this.Data);
        }
    }
}
