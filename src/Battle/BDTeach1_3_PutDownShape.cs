/*
 * Clears any teaching message left on screen as the shape is put down, then runs the base put-down
 * view.
 */
using System.Collections;
using UnityEngine;
using Battle.View;
using Battle.Data;

namespace Battle
{
    /// <summary>
    /// 教学模式第1关。用户放下方块
    /// </summary>
    public class BDTeach1_3_PutDownShape : BDState_PutDownShape
    {
        public override IEnumerator UpdateView()
        {
            BVBaseTeachMsg.Clear();
            return base.UpdateView();
        }
    }
}
