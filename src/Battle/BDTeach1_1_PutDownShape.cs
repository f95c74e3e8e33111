/*
 * When the shape is put down, any teaching message still on screen is cleared before the base
 * put-down view runs.
 */
using System.Collections;
using Battle.View;
using Battle.Data;

namespace Battle
{
    /// <summary>
    /// 教学模式第1关。用户放下方块
    /// </summary>
    public class BDTeach1_1_PutDownShape : BDState_PutDownShape
    {
        public override IEnumerator UpdateView()
        {
            BVBaseTeachMsg.Clear();
            return base.UpdateView();
        }
    }
}
