/*
 * Recomputes monster cooldowns in battle data on construction and keeps the result, which Show
 * passes to the monster manager to set on screen.
 */
using System.Collections;
using System.Collections.Generic;

namespace Battle
{
    /// <summary>
    /// 設置怪物CD時間軌跡
    /// </summary>
    public class BTrackUpdateMonsterCD : BTrack
    {
        public BTrackUpdateMonsterCD()
        {
            this.Data = this.BData.Monster.UpdateCDTime();
        }

        public override string ToString()
        {
            string cdTimeStrs = string.Empty;

            // Each entry's value is read as a pair of order id and cooldown, both cast to int.
            foreach (var row in this.Data)
            {
                cdTimeStrs += string.Format("Oid: {0}, CD: {1}\n", (int)row.Value[0], (int)row.Value[1]);
            }
            return string.Format("[設定怪物CD時間]:\n{0}", cdTimeStrs);
        }

        public override IEnumerator Show()
        {
            return BController.MonsterManager.SetCDs(this.Data);
        }
    }
}
