/*
 * Represents one slot of a shape box: it shows the shape that battle data holds for its box type
 * and index, and implements IBVActionObj so it can be the target of battle actions. SetData must
 * run first, and the owning box does this in Awake, because AddShape looks up the shape by BoxType
 * and BoxIndex. Most reactions finish at once with no effect. OnChangeAttribute forwards the
 * change to every block of the current shape, and OnReset rebuilds the shape from the current
 * data.
 */
using UnityEngine;
using System.Collections;
using Battle.Data;
using System.Collections.Generic;
using UniLinq;

namespace Battle.View
{
    /// <summary>
    /// 生產區物件
    /// </summary>
    public class BVShapeFactory : MonoBehaviour, IBVActionObj
    {
        /// <summary>
        /// 數值存取
        /// </summary>
        protected BVController BController { get { return BVController.Instance; } }
        /// <summary>
        /// 行軍區類型
        /// </summary>
        public BattleBoxType BoxType { get; private set; }
        /// <summary>
        /// 行軍區索引
        /// </summary>
        public int BoxIndex { get; private set; }
        /// <summary>
        /// 當前形狀物件
        /// </summary>
        public BVShapeObj ShapeObj { get; private set; }
        /// <summary>
        /// 空物件查詢
        /// </summary>
        public bool IsEmpty { get { return ShapeObj == null; } }

        /// <summary>
        /// 設定資料
        /// </summary>
        public void SetData(BattleBoxType type, int index)
        {
            // Clears the ShapeObj reference without destroying any existing shape object.
            this.BoxType = type;
            this.BoxIndex = index;
            this.ShapeObj = null;
        }

        /// <summary>
        /// 新增形狀物件 - 行軍區 (可能為空)
        /// </summary>
        public void AddShape()
        {
            // A null shape means the data slot is empty; nothing is created and ShapeObj keeps its
            // previous value, so callers remove first, as OnReset does.
            BDBaseShape shape = BattleDataV2.Instance.Box.GetShape(this.BoxType, this.BoxIndex);
            if (shape != null)
            {
                // The prediction display is refreshed before the view object for the new shape is
                // created.
                BController.BattleInfoManager.UpdatePredictShape();
                ShapeObj = BVShapeObj.Create(this.gameObject, shape);
            }
        }

        /// <summary>
        /// 移除形狀物件
        /// </summary>
        public void RemoveShape()
        {
            if (!IsEmpty)
            {
                // Unity's Destroy takes effect at the end of the frame, but the reference is
                // cleared now, so IsEmpty is true immediately.
                Destroy(ShapeObj.gameObject);
                ShapeObj = null;
            }
        }

        /// <summary>
        /// 取得本體物件
        /// </summary>
        public GameObject Obj { get { return gameObject; } }
        /// <summary>
        /// 取得物件類型
        /// </summary>
        public BattleTargetType ObjType { get { return BattleTargetType.ShapeFactory; } }
        /// <summary>
        /// 取得物件索引
        /// </summary>
        public int ObjIndex{ get { return BoxIndex; } }

        /// <summary>
        /// 取得受擊點類型
        /// </summary>
        public HipPointType GetHipPoint()
        {
            // A shape factory is always hit at its centre, whatever the attack.
            return HipPointType.Center;
        }

        /// <summary>
        /// 發起攻擊
        /// </summary>
        public IEnumerator Attack(IBVActionObj target, int effectId, HipPointType hipPoint, PlayerAttribute attribute)
        {
            // This and the other reactions that only yield break exist to satisfy IBVActionObj and
            // have no visible effect.
            yield break;
        }

        /// <summary>
        /// 輔助反應
        /// </summary>
        public IEnumerator Support(IBVActionObj target)
        {
            yield break;
        }

        /// <summary>
        /// 傷害反應 - 受影響是目標
        /// </summary>
        public IEnumerator OnHurt(IBVActionObj target, int value, int effectId, HipPointType hipPoint = HipPointType.Center, bool isCritical = false, PlayerAttribute attribute = PlayerAttribute.Nil, RelationType relation = RelationType.Normal)
        {
            yield break;
        }

        /// <summary>
        /// 恢復物件反應 - 受影響是目標
        /// </summary>
        public IEnumerator OnRestore(IBVActionObj target, int value)
        {
            yield break;
        }

        /// <summary>
        /// 沒有命中反應 - 無傷亡發生
        /// </summary>
        public IEnumerator OnMiss(IBVActionObj target, HipPointType hipPoint = HipPointType.Center)
        {
            yield break;
        }

        /// <summary>
        /// 反震攻擊(受傷後) - 受影響是目標
        /// </summary>
        public IEnumerator OnStrikeBack(IBVActionObj target, int value)
        {
            yield break;
        }

        /// <summary>
        /// 獲得資源 - 受影響是目標
        /// </summary>
        public IEnumerator OnAddGas(IBVActionObj target, int value)
        {
            yield break;
        }

        /// <summary>
        /// 獲得技能 - 受影響是目標
        /// </summary>
        public IEnumerator OnAddCD(IBVActionObj target, int value)
        {
            yield break;
        }

        /// <summary>
        /// 屬性改變反應 - 受影響是目標
        /// </summary>
        public IEnumerator OnChangeAttribute(IBVActionObj target, PlayerAttribute attribute)
        {
            // An empty slot returns an empty routine, so callers can always yield the result.
            if(!IsEmpty)
            {
                List<IEnumerator> routines = new List<IEnumerator>();
                foreach (BVShapeBlockObj obj in ShapeObj.GetAllBlockObjs())
                {
                    routines.Add(obj.OnChangeAttribute(target, attribute));
                }
                // One routine per shape block is combined through CoroutineV2.Parallel rather than
                // being run one after another.
                return CoroutineV2.Parallel(routines);
            }
            else
            {
                return new EmptyRoutine();
            }
        }

        /// <summary>
        /// buffer增加反應 - 受影響是目標
        /// </summary>
        public IEnumerator OnAddBuffer(IBVActionObj target, BDBaseBuffer buffer)
        {
            yield break;
        }

        /// <summary>
        /// 添加義質時 - 受影響是目標
        /// </summary>
        public IEnumerator OnAddFloor(IBVActionObj target, BDMapFloorObj obj)
        {
            yield break;
        }

        /// <summary>
        /// 添加水晶時 - 受影響是目標
        /// </summary>
        public IEnumerator OnAddBuilding(IBVActionObj target, BDBuildingObj obj)
        {
            yield break;
        }

        #region 重整 (洗牌)

        /// <summary>
        /// 重整反應 - 受影響是目標
        /// </summary>
        public IEnumerator OnReset(IBVActionObj target)
        {
            // 先移除形狀
            RemoveShape();

            //再增加形狀
            AddShape();
            // Both steps run synchronously before this point, so if the data now holds no shape
            // for the slot it stays empty.
            yield break;
        }

        #endregion
    }
}
