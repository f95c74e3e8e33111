/*
 * Clears every monster from battle data when constructed, then Show has the monster manager clear
 * them on screen; Data is never set here.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Battle
{
    /// <summary>
    /// 清除所有怪物軌跡
    /// </summary>
    public class BTrackClearAllMonster : BTrack
    {
        public BTrackClearAllMonster()
        {
            this.BData.Monster.ClearAllMonster();
        }

        public override string ToString()
        {
            return "[清除所有怪物]";
        }

        public override IEnumerator Show()
        {
            return BController.MonsterManager.ClearAllMonster();
        }
    }
}
