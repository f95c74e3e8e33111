/*
 * Describes the on-screen side of anything a skill can act on, exposing its GameObject, target
 * type, index and hit point. Every action and reaction returns an IEnumerator, so a caller running
 * it as a Unity coroutine can wait for one animation to finish before starting the next.
 */
using System.Collections;
using Battle.Data;
using UnityEngine;

namespace Battle.View
{
    /// <summary>
    /// 戰鬥畫面中可演出技能的物件 (本體、地圖塊、怪物、拼圖生產區、拼圖格子)
    /// </summary>
    public interface IBVActionObj
    {
        GameObject Obj { get; }
        BattleTargetType ObjType { get; }
        int ObjIndex { get; }
        HipPointType GetHipPoint();

        IEnumerator Attack(IBVActionObj target, int effectId, HipPointType hipPoint, PlayerAttribute attribute);
        IEnumerator Support(IBVActionObj target);
        /// <summary>
        /// Only target, value and effectId are required; the defaults give a centre hit that is not
        /// critical, has no attribute and has a normal relation.
        /// </summary>
        IEnumerator OnHurt(IBVActionObj target, int value, int effectId, HipPointType hipPoint = HipPointType.Center, bool isCritical = false, PlayerAttribute attribute = PlayerAttribute.Nil, RelationType relation = RelationType.Normal);
        IEnumerator OnRestore(IBVActionObj target, int value);
        IEnumerator OnMiss(IBVActionObj target, HipPointType hipPoint = HipPointType.Center);
        IEnumerator OnStrikeBack(IBVActionObj target, int value);
        IEnumerator OnAddGas(IBVActionObj target, int value);
        IEnumerator OnAddCD(IBVActionObj target, int value);
        IEnumerator OnChangeAttribute(IBVActionObj target, PlayerAttribute attribute);
        IEnumerator OnAddBuffer(IBVActionObj target, BDBaseBuffer buffer);
        IEnumerator OnAddFloor(IBVActionObj target, BDMapFloorObj obj);
        IEnumerator OnAddBuilding(IBVActionObj target, BDBuildingObj obj);
        IEnumerator OnReset(IBVActionObj target);
    }
}
