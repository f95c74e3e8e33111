/*
 * Static helpers for the battle data layer that turn filter settings into concrete unit
 * attributes, classes and kinds, then narrow lists of IBDActionObj units by them. The
 * FilterMethodV2 filters resolve a filter enum through ToAttribute, ToSep or ToKind and then run a
 * LINQ Where, so each returns a new list and the caller's list is not modified. FilterObjs chains
 * the attribute, class and kind filters in that order, each working on the previous result. Random
 * attribute and direction choices draw from BattleDataV2.Instance.Random. Smaller classes map
 * enums to index arrays, attribute matchups, comparison results and HP amounts.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Battle.Data
{
    public static class BDMethod
    {
        /// <summary>
        /// 轉型成功的出來
        /// </summary>
        /// <typeparam name="TSource"></typeparam>
        /// <typeparam name="TResult"></typeparam>
        /// <param name="objs"></param>
        /// <returns></returns>
        public static IEnumerable<TResult> ToObj<TSource, TResult>(this IEnumerable<TSource> objs)
            where TSource : IBDActionObj
            where TResult : IBDActionObj
        {
            // Lazy: nothing is tested until the result is enumerated. The detour through object is
            // needed because C# won't cast directly between two unrelated generic parameters; only
            // items passing ExIsFrom for TResult reach the cast.
            return objs.Where(data => data.ExIsFrom(typeof(TResult))).Select(data => (TResult)(object)data);
        }

        /// <summary>
        /// 能力對應的百分比加成 (Hp, Atk and Def have the same values in both enums)
        /// </summary>
        public static PlayerAbilityRate To(this PlayerAbility ability)
        {
            // Enum casts never throw, so an ability with no matching PlayerAbilityRate member
            // comes through as its bare number.
            return (PlayerAbilityRate)(int)ability;
        }
    }

    public class BDMethod_GetShapeFactor
    {
        public static int[] Get(GetShapeFactorType type)
        {
            // Right gives index 0, Left gives index 1, All gives both, and any other value gives
            // an empty array, so a loop over the result does nothing.
            switch (type)
            {
                case GetShapeFactorType.All:
                    return new[] { 0, 1 };
                case GetShapeFactorType.Right:
                    return new[] { 0 };
                case GetShapeFactorType.Left:
                    return new[] { 1 };
                default:
                    return new int[0];
            }
        }
    }

    public class RelationMethod
    {
        public static RelationType Attribute(PlayerAttribute A, PlayerAttribute B)
        {
            // Good runs in a cycle Blue→Red→Green→Yellow→Blue, and Bad is its reverse. For
            // example, Attribute(Red, Green) is Good and Attribute(Green, Red) is Bad. Same-colour
            // pairs, opposite pairs such as Blue and Green, and any other value fall through to
            // Normal.
            switch (A)
            {
                case PlayerAttribute.Blue:
                    if (B == PlayerAttribute.Red) return RelationType.Good;
                    if (B == PlayerAttribute.Yellow) return RelationType.Bad;
                    break;
                case PlayerAttribute.Red:
                    if (B == PlayerAttribute.Green) return RelationType.Good;
                    if (B == PlayerAttribute.Blue) return RelationType.Bad;
                    break;
                case PlayerAttribute.Green:
                    if (B == PlayerAttribute.Yellow) return RelationType.Good;
                    if (B == PlayerAttribute.Red) return RelationType.Bad;
                    break;
                case PlayerAttribute.Yellow:
                    if (B == PlayerAttribute.Blue) return RelationType.Good;
                    if (B == PlayerAttribute.Green) return RelationType.Bad;
                    break;
            }
            return RelationType.Normal;
        }
    }
    public class MathMethod
    {
        public static bool IsEquation(int a, EquationType equation, int b)
        {
            // An equation value not listed here yields false, so such a condition never passes.
            switch (equation)
            {
                case EquationType.GreaterThan:
                    return a > b;
                case EquationType.GreaterThanOrEqual:
                    return a >= b;
                case EquationType.Equal:
                    return a == b;
                case EquationType.LessThanOrEqual:
                    return a <= b;
                case EquationType.LessThan:
                    return a < b;

                default:
                    return false;
            }
        }
    }
    public static class FilterMethodV2
    {
        /// <summary>
        /// 過濾屬性類型
        /// </summary>
        /// <returns>The type to attribute.</returns>
        /// <param name="filterType">Filter type.</param>
        public static PlayerAttribute ToAttribute(IBDActionObj self, FilterAttributeType filterType)
        {
            switch (filterType)
            {
                case FilterAttributeType.Blue:
                    return PlayerAttribute.Blue;
                case FilterAttributeType.Green:
                    return PlayerAttribute.Green;
                case FilterAttributeType.Red:
                    return PlayerAttribute.Red;
                case FilterAttributeType.Yellow:
                    return PlayerAttribute.Yellow;
                case FilterAttributeType.Random:
                    // A new draw is made on every call. The drawn int is cast straight to
                    // PlayerAttribute, so the result depends on the enum's numbering.
                    return (PlayerAttribute)BattleDataV2.Instance.Random.GetInt(1, 5);
                case FilterAttributeType.MyAttribute:
                    // A null self, which the one-list overloads always pass, turns MyAttribute
                    // into Nil. Then only units whose attribute is Nil match.
                    if (self == null)
                        return PlayerAttribute.Nil;
                    return self.Attribute;
            }
            // All is never resolved here. Callers must test it first, as the filters below do, or
            // it throws.
            throw new NotSupportedException("未知的過濾屬性 : " + filterType);
        }

        /// <summary>
        /// 過濾職業類型
        /// </summary>
        /// <returns>The type to sep.</returns>
        /// <param name="filterType">Filter type.</param>
        public static PlayerSep1 ToSep(IBDActionObj self, FilterSepType filterType)
        {
            switch (filterType)
            {
                case FilterSepType.Fighter:
                    return PlayerSep1.Fighter;
                case FilterSepType.Guard:
                    return PlayerSep1.Guard;
                case FilterSepType.Archer:
                    return PlayerSep1.Archer;
                case FilterSepType.Master:
                    return PlayerSep1.Master;
                case FilterSepType.Pastor:
                    return PlayerSep1.Pastor;
                // Same null rule as in ToAttribute. A null self gives Nil, which matches only
                // units with no class.
                case FilterSepType.MyAttribute:
                    if (self == null)
                        return PlayerSep1.Nil;
                    return self.Sep;
            }
            throw new NotSupportedException("未知的過濾職業 : " + filterType);
        }

        /// <summary>
        /// 過濾種類類型
        /// </summary>
        /// <returns>The type to kind.</returns>
        /// <param name="filterType">Filter type.</param>
        static PlayerKind ToKind(FilterKindType filterType)
        {
            // All and HeroAndArmy are not handled here and would throw. IsEqualKind checks both
            // before calling this method.
            switch (filterType)
            {
                case FilterKindType.Hero:
                    return PlayerKind.HERO;
                case FilterKindType.Building:
                    return PlayerKind.BUILDING;
                case FilterKindType.Army:
                    return PlayerKind.ARMY;
            }
            throw new NotSupportedException("未知的過濾部隊種類 : " + filterType);
        }

        /// <summary>
        /// 是不是同種類
        /// </summary>
        /// <returns><c>true</c>, if equal kind was ised, <c>false</c> otherwise.</returns>
        /// <param name="playerKind">Player kind.</param>
        /// <param name="filterKind">Filter kind.</param>
        public static bool IsEqualKind(PlayerKind playerKind, FilterKindType filterKind)
        {
            // All means any real kind, so only Nil is rejected.
            if (filterKind == FilterKindType.All)
                return playerKind != PlayerKind.Nil;

            if (filterKind == FilterKindType.HeroAndArmy)
                return playerKind == PlayerKind.HERO || playerKind == PlayerKind.ARMY;
            return playerKind == ToKind(filterKind);
        }

        /// <summary>
        /// 是不是同屬性
        /// </summary>
        /// <returns><c>true</c>, if equal attribute was ised, <c>false</c> otherwise.</returns>
        /// <param name="player">Player.</param>
        /// <param name="filterAttribute">Filter attribute type.</param>
        public static bool IsEqualAttribute(IBDActionObj player, FilterAttributeType filterAttribute)
        {
            if (filterAttribute == FilterAttributeType.All)
                return player.Attribute != PlayerAttribute.Nil;
            // The unit is passed as its own self, so MyAttribute always matches. With Random, each
            // call draws anew, so units tested one after another are compared against different
            // colours.
            return player.Attribute == ToAttribute(player, filterAttribute);
        }

        public static bool IsEqualSep(IBDActionObj player, FilterSepType type)
        {
            // Same pattern as IsEqualAttribute: MyAttribute always matches the unit itself.
            if (type == FilterSepType.All)
                return player.Sep != PlayerSep1.Nil;
            return player.Sep == ToSep(player, type);
        }

        /// <summary>
        /// 屬性類型過濾
        /// </summary>
        /// <returns>The attribute type obj.</returns>
        /// <param name="objs">Objs.</param>
        /// <param name="type">Type.</param>
        public static List<T> FilterAttributeObj<T>(this List<T> objs, FilterAttributeType type) where T : IBDActionObj
        {
            return FilterAttributeObj<T>(null ,objs,type);
        }

        /// <summary>
        /// 過濾只有這個屬性的部隊
        /// </summary>
        /// <returns>The attribute type obj.</returns>
        /// <param name="self">Self.</param>
        /// <param name="objs">Objs.</param>
        /// <param name="type">Type.</param>
        public static List<T> FilterAttributeObj<T>(IBDActionObj self, List<T> objs, FilterAttributeType type) where T : IBDActionObj
        {
            // 如果是全部，有PlayerAttribute.Nil都要濾除
            if (type == FilterAttributeType.All)
                return objs.Where(data => data.Attribute != PlayerAttribute.Nil).ToList();

            // Resolved once before the Where, so with Random every unit in this call is compared
            // against the same single draw.
            var attribute = ToAttribute(self, type);

            return objs.Where(data => attribute == data.Attribute).ToList();
        }

        /// <summary>
        /// 過濾不等於這個屬性
        /// </summary>
        /// <returns>The not attribute obj.</returns>
        /// <param name="self">Self.</param>
        /// <param name="objs">Objs.</param>
        /// <param name="type">Type.</param>
        /// <typeparam name="T">The 1st type parameter.</typeparam>
        public static List<T> FilterNotAttributeObj<T>(IBDActionObj self, List<T> objs, FilterAttributeType type) where T : IBDActionObj
        {
            if (type == FilterAttributeType.All)
            {
                // With All, no unit is left, so an empty new list is returned and, as in the
                // other branches, the input is left untouched.
                return new List<T>();
            }

            // One draw or lookup for the whole list, as in FilterAttributeObj. Units with a Nil
            // attribute are kept unless the resolved value is itself Nil.
            var attribute = ToAttribute(self, type);
            return FilterNotAttributeObj(objs, attribute);
        }

        static List<T> FilterNotAttributeObj<T>(List<T> objs, PlayerAttribute attribute) where T : IBDActionObj
        {
            return objs.Where(data => attribute != data.Attribute).ToList();
        }

        /// <summary>
        /// 濾掉相反類型
        /// </summary>
        /// <returns>The kind type obj.</returns>
        /// <param name="objs">Objs.</param>
        /// <param name="type">Type.</param>
        /// <typeparam name="T">The 1st type parameter.</typeparam>
        public static List<T> FilterKindTypeObj<T>(this List<T> objs, FilterKindType type) where T : IBDActionObj
        {
            // Each unit is tested on its own through IsEqualKind. An unknown kind filter throws on
            // the first unit and never on an empty list.
            return objs.Where(data => IsEqualKind(data.Kind, type)).ToList();
        }

        /// <summary>
        /// 職業類型過濾
        /// </summary>
        /// <returns>The sep type obj.</returns>
        /// <param name="objs">Objs.</param>
        /// <param name="type">Type.</param>
        public static List<T> FilterSepTypeObj<T>(this List<T> objs, FilterSepType type) where T : IBDActionObj
        {
            return FilterSepTypeObj<T>(null, objs, type);
        }

        /// <summary>
        /// 濾掉相也類別的職業
        /// </summary>
        /// <returns>The not sep type obj.</returns>
        /// <param name="self">Self.</param>
        /// <param name="objs">Objs.</param>
        /// <param name="type">Type.</param>
        public static List<T> FilterSepTypeObj<T>(IBDActionObj self, List<T> objs, FilterSepType type) where T : IBDActionObj
        {
            // All keeps every unit with a real class and drops those whose class is Nil.
            if (type == FilterSepType.All)
                return objs.Where(data => data.Sep != PlayerSep1.Nil).ToList();

            var sep = ToSep(self, type);
            
            return FilterSepTypeObj(objs, sep);
        }

        public static List<T> FilterSepTypeObj<T>(List<T> objs, PlayerSep1 sep) where T : IBDActionObj
        {
            return objs.Where(data => sep == data.Sep).ToList();
        }

        /// <summary>
        /// 過濾出來是空的之類
        /// </summary>
        /// <returns>The empty.</returns>
        /// <param name="objs">Objs.</param>
        /// <typeparam name="T">The 1st type parameter.</typeparam>
        public static List<T> FilterEmpty<T>(List<T> objs) where T : IBDActionObj
        {
            // Together with FilterNotEmpty, this splits a list into two parts that never overlap
            // and that together hold every unit.
            return objs.Where(data => data.IsEmpty).ToList();
        }

        /// <summary>
        /// 過濾出來不是空的
        /// </summary>
        /// <returns>The not empty.</returns>
        /// <param name="objs">Objs.</param>
        /// <typeparam name="T">The 1st type parameter.</typeparam>
        public static List<T> FilterNotEmpty<T>(List<T> objs) where T : IBDActionObj
        {
            return objs.Where(data => !data.IsEmpty).ToList();
        }

        public static List<T> FilterLeastHP<T>(List<T> objs) where T : IBDActionObj
        {
            // 找出血最少的
            if (objs.Count == 0)
                return new List<T>();
            // The sort key is Hp times 100 passed through ExToDivide with MaxHp, then cast to int.
            // OrderBy is stable, so on a tie the unit earliest in the input wins. Only that one
            // unit is returned.
            var obj = objs.OrderBy(data => (int)(data.Hp * 100).ExToDivide(data.MaxHp)).ToList()[0];

            var list = new List<T>();
            list.Add(obj);

            return list;
        }

        // 將屬性過濾
        public static List<T> FilterOnlyAttributeObj<T>(List<T> objs, int A) where T : IBDActionObj
        {
            // The raw int is cast unchecked. The two-argument overload passes a null self, so
            // MyAttribute matches only Nil-attribute units before IsOnlyAttributeObj narrows
            // further.
            var input = (FilterAttributeType)A;
            return FilterAttributeObj(objs, input).Where(data => data.IsOnlyAttributeObj).ToList();
        }

        public static List<T> FilterFloorObj<T>(List<T> objs, int A) where T : IBDActionObj
        {
            // Floor matching is left entirely to each unit's IsFloorID.
            return objs.Where(x => x.IsFloorID(A)).ToList();
        }

        /// <summary>
        /// 過濾基本上擁有的過濾方式
        /// </summary>
        /// <returns>The objs.</returns>
        /// <param name="inputObjs">Input objs.</param>
        /// <param name="attributeType">Attribute type.</param>
        /// <param name="sepType">Sep type.</param>
        /// <param name="armyType">Army type.</param>
        public static List<T> FilterObjs<T>(this List<T> inputObjs, FilterAttributeType attributeType, FilterSepType sepType, FilterKindType armyType) where T : IBDActionObj
        {
            // Attribute, class and kind filters run in this order. Each builds a new list, so
            // reassigning the parameter never changes the caller's list. A null self is used
            // throughout, so MyAttribute resolves to Nil.
            inputObjs = FilterMethodV2.FilterAttributeObj(inputObjs, attributeType);
            inputObjs = FilterMethodV2.FilterSepTypeObj(inputObjs, sepType);
            inputObjs = FilterMethodV2.FilterKindTypeObj(inputObjs, armyType);
            return inputObjs;
        }
    }

    public class GetHpMethodV2
    {
        public static int Get(GetHpType type, IBDActionObj obj)
        {
            // Lose is the missing HP, for example MaxHp 500 and Hp 320 give 180. An unlisted type
            // returns 0.
            switch (type)
            {
                case GetHpType.Max:
                    return obj.MaxHp;
                case GetHpType.Now:
                    return obj.Hp;
                case GetHpType.Lose:
                    return obj.MaxHp - obj.Hp;
            }
            return 0;
        }
    }

    public class DirectionMethod
    {
        public static DirectionType Random()
        {
            // The drawn int is cast straight to DirectionType, so which directions can come out
            // depends on GetInt's bounds and the enum's numbering.
            return (DirectionType)BattleDataV2.Instance.Random.GetInt(1, 9);
        }
    }
}
