/*
 * Holds an inspector-assigned array of shape factories and forwards each shape operation to the
 * factory at a given box index, ignoring indexes outside the array. Awake tags every factory with
 * this box's Type and its array position. A subclass must therefore override Type, or Awake throws
 * NotSupportedException.
 */
using UnityEngine;
using Battle.Data;

namespace Battle.View
{
    /// <summary>
    /// 行軍區物件
    /// </summary>
    public class BVBaseShapeBox : MonoBehaviour
    {
        /// <summary>
        /// 生產區
        /// </summary>
        [HeavyDutyInspector.Comment("生產區", HeavyDutyInspector.CommentType.Info)]
        public BVShapeFactory[] Factory;

        public BVController BController { get { return BVController.Instance; } }
        public BattleDataV2 BData { get { return BattleDataV2.Instance; } }
        public virtual BattleBoxType Type { get { throw new System.NotSupportedException("BattleBoxType 必須被 override"); } }

        void Awake()
        {
            for (int i = 0, length = Factory.Length; i < length; i++)
            {
                Factory[i].SetData(Type, i);
            }
        }

        public bool IsOverflow(int index)
        {
            // Valid indexes are 0 to Factory.Length-1; for example, with 3 factories both -1 and 3
            // count as overflow.
            return index < 0 || index >= Factory.Length;
        }

        public BVShapeFactory GetShapeFactory(int boxIndex)
        {
            if (!IsOverflow(boxIndex))
            {
                return Factory[boxIndex];
            }
            // Out-of-range indexes return null here and in GetShape, while AddShape and
            // RemoveShape just do nothing.
            return null;
        }

        public void AddShape(int boxIndex)
        {
            if (!IsOverflow(boxIndex))
            {
                Factory[boxIndex].AddShape();
            }
        }

        public void RemoveShape(int boxIndex)
        {
            if (!IsOverflow(boxIndex))
            {
                Factory[boxIndex].RemoveShape();
            }
        }

        public BVShapeObj GetShape(int boxIndex)
        {
            if (!IsOverflow(boxIndex))
            {
                return Factory[boxIndex].ShapeObj;
            }
            return null;
        }

        /// <summary>
        /// 開啟生產區功能
        /// </summary>
        public virtual void OpenFactory(int ignoreIndex = -1)
        { }

        /// <summary>
        /// 開啟移除區功能
        /// </summary>
        public virtual void OpenDump(int ignoreIndex = -1)
        { }
    }
}
