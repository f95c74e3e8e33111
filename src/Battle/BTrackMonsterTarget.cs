/*
 * Sets the targeted monster order in battle data on construction and keeps that order as Json so
 * Show can replay the target change.
 */
using System.Collections;
using System.Collections.Generic;

namespace Battle
{
    /// <summary>
    /// 鎖定怪物軌跡
    /// </summary>
    public class BTrackMonsterTarget : BTrack
    {
        public BTrackMonsterTarget(int targetMonsterOrder)
        {
            this.BData.Monster.TargetOrderId = targetMonsterOrder;
            this.Data = Json.Parse(targetMonsterOrder);
        }

        public override string ToString()
        {
            return string.Format("[鎖定怪物]:\n{0}", this.Data.ToString());
        }

        public override IEnumerator Show()
        {
            // Casts the stored Json back to the int that was passed to the constructor.
            return BController.MonsterManager.SetTargetMonster((int)this.Data);
        }
    }
}
