/*
 * The main box variant pairs each factory slot with a dump object at the same index and switches
 * each slot between its factory and its dump.
 */
using UnityEngine;
using Battle.Data;

namespace Battle.View
{
    /// <summary>
    /// 行軍區物件
    /// </summary>
    public class BVMainShapeBox : BVBaseShapeBox
    {
        /// <summary>
        /// 移除區
        /// </summary>
        [HeavyDutyInspector.Comment("移除區", HeavyDutyInspector.CommentType.Info)]
        public GameObject[] ShapeDump;

        public override BattleBoxType Type { get { return BattleBoxType.Main; } }

        public override void OpenFactory(int ignoreIndex = -1)
        {
            // ShapeDump is indexed with the same i as Factory, so it needs at least as many
            // entries. The default ignoreIndex of -1 matches no slot, so every slot is switched.
            for(int i = 0, length = Factory.Length; i < length; i++)
            {
                if(i == ignoreIndex)
                {
                    continue;
                }

                Factory[i].gameObject.SetActive(true);
                ShapeDump[i].SetActive(false);
            }
        }

        public override void OpenDump(int ignoreIndex = -1)
        {
            for (int i = 0, length = Factory.Length; i < length; i++)
            {
                if (i == ignoreIndex)
                {
                    continue;
                }

                Factory[i].gameObject.SetActive(false);
                ShapeDump[i].SetActive(true);
                // Each dump must have a direct child named "Mask", which is hidden whenever the
                // dump opens; FindChild returns null when that child is missing.
                ShapeDump[i].transform.FindChild("Mask").gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// 關閉 移除區 功能。
        /// </summary>
        public void IgnoreDump(bool value)
        {
            foreach (GameObject dump in ShapeDump)
            {
                // Passing true disables the BoxCollider2D found on each dump or its children, and
                // false re-enables it; each dump needs such a collider.
                dump.GetComponentInChildren<BoxCollider2D>().enabled = !value;
            }
        }
    }
}
