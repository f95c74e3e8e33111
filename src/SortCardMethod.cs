/*
 * Filters card, army and friend lists by attribute and Sep membership and orders them by a key
 * picked from SelectSort, and supplies the title text for each sort option. Each list method first
 * keeps only the items that pass FilterAttributeAndSep against the SortData's Attribute and Sep
 * lists. The methods with a switch then apply a multi-key LINQ ordering or a star filter chosen by
 * sortData.Type, and return an empty list for any Type their switch does not handle. The nested
 * comparers compare ids or id/ability pairs by an int or string key, in either direction. Clone
 * makes a deep copy through a binary serialization round trip.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Common.Players;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;

/// <summary>
/// Holds only static helpers and nested comparer types, so it keeps no state between calls.
/// </summary>
public class SortCardMethod
{
    /// <summary>
    /// 排除不符合Attribute和Sep的List
    /// </summary>
    /// <param name="attributeid"></param>
    /// <param name="sepid"></param>
    /// <param name="attributeList"></param>
    /// <param name="sepList"></param>
    /// <returns></returns>
    public static bool FilterAttributeAndSep(int attributeid,  int sepid,List<int> attributeList, List<int> sepList)
    {
        // Both flags start false, so the item is rejected unless each test below sets its flag.
        bool isAttribute = false;
        bool isSep = false;
        // Scans the whole list without breaking early, so duplicates in attributeList are
        // harmless; an empty attributeList rejects every item.
        foreach (int per in attributeList)
        {
            if (attributeid == per)
                isAttribute = true;
        }

        // An item whose sepid is 0 passes the Sep test whatever sepList holds, even an empty one.
        // Example: attributeid 3, sepid 0, attributeList [1,3] returns true; sepid 2 with sepList
        // [] returns false.
        if (sepid == 0)
            isSep = true;
        else
        {
            foreach (int per in sepList)
            {
                if (sepid == per)
                    isSep = true;
            }
        }


        // Both tests must pass; either list failing to match is enough to drop the item.
        if ((isAttribute == true) && (isSep == true))
            return true;
        return false;
    }

    #region 卡牌部份
    
    /// <summary>
    /// 取得排序條件的標題文字並回傳
    /// </summary>
    /// <param name="selectSort">排序條件</param>
    /// <returns></returns>
    internal static string GetTitle(SelectSort selectSort)
    {
        // Each case reads a fixed entry from the settings string tables, so changing a case's
        // index changes the text shown for that sort option.
        switch (selectSort)
        {
            case SelectSort.F_SCORE: return Common.Settings.PBSettingsV3.String[1532].Msg;//好友積分 
            case SelectSort.F_LAST_TIME: return Common.Settings.PBSettingsV3.String[1531].Msg;//最近上線
            // F_STAR falls through to ARMY_STAR and shares its title.
            case SelectSort.F_STAR: 
            case SelectSort.ARMY_STAR: return Common.Settings.PBSettingsV3.String[1501].Msg;//星數
            case SelectSort.F_LV: return Common.Settings.PBSettingsV3.String[1510].Msg;//等級
            case SelectSort.ARMY_LV: return Common.Settings.PBSettingsV3.String[1502].Msg;//等級
            case SelectSort.F_TOTAL_ABILITY: return Common.Settings.PBSettingsV3.String[1504].Msg;//總能力
            case SelectSort.ARMY_RACIAL: return Common.Settings.PBSettingsV3.String[1509].Msg;//種族
            case SelectSort.STAR_ALL:return Common.Settings.PBSettingsV3.League.String[315].Msg;//全部卡片
            case SelectSort.STAR_1:
            case SelectSort.STAR_2: 
            case SelectSort.STAR_3: 
            case SelectSort.STAR_4:
            case SelectSort.STAR_5:
                // The arithmetic maps STAR_1 to a count of 1 and STAR_5 to 5. It only holds while
                // STAR_1 through STAR_5 stay consecutive in the enum.
                int defaultStart = (int)SelectSort.STAR_1 - 1;
                int starCount = (int)selectSort - defaultStart;
                // The count is turned into a unit string by ExFormatChinese and merged into the
                // League string 316 template.
                string unit = starCount.ExFormatChinese();
                return Common.Settings.PBSettingsV3.League.String[316].Msg.ExCombineString(unit);//unit星卡如:二星卡等等...
            case SelectSort.STAR_OTHER: return Common.Settings.PBSettingsV3.League.String[317].Msg;//其他卡片


            case SelectSort.STAR: 
            case SelectSort.LEVEL: 
            case SelectSort.MAIN_NAME: 
            case SelectSort.TOTAL_ABILITY: 
            case SelectSort.ATK: 
            case SelectSort.DEF: 
            // The table index is 1500 plus the enum's numeric value, so these seven members must
            // keep values whose entries exist; for example, a member with value 3 reads
            // String[1503].
            case SelectSort.TIME: return Common.Settings.PBSettingsV3.String[1500 + (int)selectSort].Msg;

        }
        // Any SelectSort value not listed above gets an empty title.
        return string.Empty;
    }


    /// <summary>
    /// 取得卡牌過濾排序後的清單並回傳
    /// </summary>
    /// <param name="lists">清單總表</param>
    /// <param name="sortData">過濾排序的條件</param>
    /// <returns></returns>
    public static List<string> GetFilterList(IList<string> lists, SortData sortData)
    {
        // An empty id list returns a fresh empty list without touching player data.
        if (lists.Count <= 0)
            return new List<string>();

        // Each id is resolved through the shared player data lookup, one call per id, keeping the
        // input order.
        List<PlayerDB> playerDBList = new List<PlayerDB>();
        for (int idx = 0; idx < lists.Count; idx++)
            playerDBList.Add(Common.Data.PBDatas.PlayerData.GetPlayerByPlayerId(lists[idx]));

        // The Where is deferred and only runs when a switch case calls ToList, so lookups are
        // filtered once per chosen ordering.
        var orderFilterList = playerDBList.Where(PlayerDB =>
            FilterAttributeAndSep((int)PlayerDB.Attribute, (int)PlayerDB.Sep, sortData.Attribute, sortData.Sep) == true);

        List<string> resultData = new List<string>();
        // Every chain starts with Kind descending, so Kind groups always lead, and the last key is
        // PlayerId descending to break remaining ties.
        switch (sortData.Type)
        {
            // Star descending comes right after Kind; Attribute and Sep are the only ascending
            // keys in this chain.
            case SelectSort.STAR:
                resultData = orderFilterList.OrderByDescending(PlayerDB => PlayerDB.Kind)
                    .ThenByDescending(PlayerDB => PlayerDB.Star)
                    .ThenBy(PlayerDB => PlayerDB.Attribute)
                    .ThenByDescending(PlayerDB => PlayerDB.Break)
                    .ThenByDescending(PlayerDB => PlayerDB.Born)
                    .ThenByDescending(PlayerDB => PlayerDB.Level)
                    .ThenBy(PlayerDB => PlayerDB.Sep)
                    .ThenByDescending(PlayerDB => PlayerDB.Name)
                    .ThenByDescending(PlayerDB => PlayerDB.PlayerId).Select(PlayerDB => PlayerDB.PlayerId).ToList();
                break;
            // Born is ranked before Level, so a higher Born beats a higher Level.
            case SelectSort.LEVEL: 
                resultData = orderFilterList.OrderByDescending(PlayerDB => PlayerDB.Kind)
                    .ThenByDescending(PlayerDB => PlayerDB.Born)
                    .ThenByDescending(PlayerDB => PlayerDB.Level)
                    .ThenByDescending(PlayerDB => PlayerDB.Star)
                    .ThenBy(PlayerDB => PlayerDB.Attribute)
                    .ThenByDescending(PlayerDB => PlayerDB.Break)
                    .ThenBy(PlayerDB => PlayerDB.Sep)
                    .ThenByDescending(PlayerDB => PlayerDB.Name)
                    .ThenByDescending(PlayerDB => PlayerDB.PlayerId).Select(PlayerDB => PlayerDB.PlayerId).ToList();
                break;
            // Within each Kind, cards are ordered by Name descending before the shared tie-break
            // keys.
            case SelectSort.MAIN_NAME: 
                resultData = orderFilterList.OrderByDescending(PlayerDB => PlayerDB.Kind)
                    .ThenByDescending(PlayerDB => PlayerDB.Name)
                    .ThenByDescending(PlayerDB => PlayerDB.Star)
                    .ThenBy(PlayerDB => PlayerDB.Attribute)
                    .ThenByDescending(PlayerDB => PlayerDB.Break)
                    .ThenByDescending(PlayerDB => PlayerDB.Born)
                    .ThenByDescending(PlayerDB => PlayerDB.Level)
                    .ThenBy(PlayerDB => PlayerDB.Sep)
                    .ThenByDescending(PlayerDB => PlayerDB.Name)
                    .ThenByDescending(PlayerDB => PlayerDB.PlayerId).Select(PlayerDB => PlayerDB.PlayerId).ToList();
                break;
            // TotalAbility descending is the main key after Kind; the remaining keys repeat the
            // LEVEL ordering.
            case SelectSort.TOTAL_ABILITY: 
                resultData = orderFilterList.OrderByDescending(PlayerDB => PlayerDB.Kind)
                    .ThenByDescending(PlayerDB => PlayerDB.TotalAbility)
                    .ThenByDescending(PlayerDB => PlayerDB.Born)
                    .ThenByDescending(PlayerDB => PlayerDB.Level)
                    .ThenByDescending(PlayerDB => PlayerDB.Star)
                    .ThenBy(PlayerDB => PlayerDB.Attribute)
                    .ThenByDescending(PlayerDB => PlayerDB.Break)
                    .ThenBy(PlayerDB => PlayerDB.Sep)
                    .ThenByDescending(PlayerDB => PlayerDB.Name)
                    .ThenByDescending(PlayerDB => PlayerDB.PlayerId).Select(PlayerDB => PlayerDB.PlayerId).ToList();
                break;
            // Same as TOTAL_ABILITY but with Atk as the main key.
            case SelectSort.ATK: 
                resultData = orderFilterList.OrderByDescending(PlayerDB => PlayerDB.Kind)
                    .ThenByDescending(PlayerDB => PlayerDB.Atk)
                    .ThenByDescending(PlayerDB => PlayerDB.Born)
                    .ThenByDescending(PlayerDB => PlayerDB.Level)
                    .ThenByDescending(PlayerDB => PlayerDB.Star)
                    .ThenBy(PlayerDB => PlayerDB.Attribute)
                    .ThenByDescending(PlayerDB => PlayerDB.Break)
                    .ThenBy(PlayerDB => PlayerDB.Sep)
                    .ThenByDescending(PlayerDB => PlayerDB.Name)
                    .ThenByDescending(PlayerDB => PlayerDB.PlayerId).Select(PlayerDB => PlayerDB.PlayerId).ToList();
                break;
            // Same as TOTAL_ABILITY but with Def as the main key.
            case SelectSort.DEF: 
                resultData = orderFilterList.OrderByDescending(PlayerDB => PlayerDB.Kind)
                    .ThenByDescending(PlayerDB => PlayerDB.Def)
                    .ThenByDescending(PlayerDB => PlayerDB.Born)
                    .ThenByDescending(PlayerDB => PlayerDB.Level)
                    .ThenByDescending(PlayerDB => PlayerDB.Star)
                    .ThenBy(PlayerDB => PlayerDB.Attribute)
                    .ThenByDescending(PlayerDB => PlayerDB.Break)
                    .ThenBy(PlayerDB => PlayerDB.Sep)
                    .ThenByDescending(PlayerDB => PlayerDB.Name)
                    .ThenByDescending(PlayerDB => PlayerDB.PlayerId).Select(PlayerDB => PlayerDB.PlayerId).ToList();
                break;
            // Orders by PlayerId descending within each Kind. The default string comparer is used,
            // so "9" sorts above "10".
            case SelectSort.TIME: 
                resultData = orderFilterList.OrderByDescending(PlayerDB => PlayerDB.Kind)
                    .ThenByDescending(PlayerDB => PlayerDB.PlayerId)
                    .ThenByDescending(PlayerDB => PlayerDB.PlayerId).Select(PlayerDB => PlayerDB.PlayerId).ToList();
                break;
        }

        // Empty when sortData.Type is not one of the seven handled cases.
        return resultData;
    }

    /// <summary>
    /// 取得玩家隊伍卡牌過濾排序後的清單並回傳
    /// </summary>
    /// <param name="lists">清單總表</param>
    /// <param name="sortData">過濾排序的條件</param>
    /// <returns></returns>
    public static List<PlayerNewArmy> GetArmyFilterList(List<PlayerNewArmy> lists, SortData sortData, PlayerDB hero)
    {
        // An empty input returns the same list instance, not a new one.
        if (lists.Count <= 0)
            return lists;

        //屬性過濾
        var orderFilterList = lists.Where(army => FilterAttributeAndSep((int)army.Attribute, (int)army.Sep,
                                                sortData.Attribute, sortData.Sep) == true);

        List<PlayerNewArmy> resultData = new List<PlayerNewArmy>();

        // The second key in every case is GetMatchScoreWithHero on the hero's Attribute and Sep,
        // so hero must not be null whenever the list is non-empty and Type is one of the three
        // cases.
        switch (sortData.Type)
        {
            // Racial is ascending, cast to int; Star and Level break ties in descending order.
            case SelectSort.ARMY_RACIAL: 
                resultData = orderFilterList
                    .OrderByDescending(PlayerDB => PlayerDB.Kind)
                    .ThenByDescending(PlayerDB => (int)PlayerDB.GetMatchScoreWithHero(hero.Attribute, hero.Sep))
                    .ThenBy(PlayerDB => (int)PlayerDB.Racial)
                    .ThenByDescending(PlayerDB => PlayerDB.Star)
                    .ThenByDescending(PlayerDB => PlayerDB.Level).ToList();
                break;
            // Star comes before Racial here; the other keys match the ARMY_RACIAL order.
            case SelectSort.ARMY_STAR: 
                resultData = orderFilterList
                    .OrderByDescending(PlayerDB => PlayerDB.Kind)
                    .ThenByDescending(PlayerDB => (int)PlayerDB.GetMatchScoreWithHero(hero.Attribute, hero.Sep))
                    .ThenByDescending(PlayerDB => PlayerDB.Star)
                    .ThenBy(PlayerDB => (int)PlayerDB.Racial)
                    .ThenByDescending(PlayerDB => PlayerDB.Level).ToList();
                break;
            // Level comes before Racial, and Star is the last tie-break.
            case SelectSort.ARMY_LV: 
                resultData = orderFilterList
                    .OrderByDescending(PlayerDB => PlayerDB.Kind)
                    .ThenByDescending(PlayerDB => (int)PlayerDB.GetMatchScoreWithHero(hero.Attribute, hero.Sep))
                    .ThenByDescending(PlayerDB => PlayerDB.Level)
                    .ThenBy(PlayerDB => (int)PlayerDB.Racial)
                    .ThenByDescending(PlayerDB => PlayerDB.Star).ToList();
                break;
        }

        // A new empty list for any Type other than the three army sorts.
        return resultData;
    }

    /// <summary>
    /// 取得玩家Base卡片過濾後List
    /// </summary>
    /// <param name="lists"></param>
    /// <param name="sortData"></param>
    /// <returns></returns>
    public static List<PlayerBase> GetFilterListByBase(List<PlayerBase> lists, SortData sortData)
    {
        //過濾屬性
        List<PlayerBase> resultList = lists.Where(PlayerBase => FilterAttributeAndSep((int)PlayerBase.Attribute, (int)PlayerBase.Sep,
                                                          sortData.Attribute, sortData.Sep) == true).ToList();
        // Only filters and keeps the input order. It has no empty check, but an empty input simply
        // yields an empty list.
        return resultList;
    }

    #endregion

    #region 排行榜部分
    /// <summary>
    /// Immutable id and ability pair; the setters are private, so values are fixed at construction.
    /// </summary>
    public class SortTotalAbilityStruct
    {
        public string ID { get; private set; }
        public int TotalAbility { get; private set; }

        public SortTotalAbilityStruct(string id, int totalAbility)
        {
            ID = id;
            TotalAbility = totalAbility;
        }
    }

    /// <summary>
    /// With isIncrease true it sorts in ascending TotalAbility order, otherwise descending.
    /// </summary>
    public class TotalAbilityComparer : IComparer<SortTotalAbilityStruct>
    {
        private bool _isIncrease;

        public TotalAbilityComparer(bool isIncrease)
        {
            _isIncrease = isIncrease;
        }

        /// <summary>
        /// Example: x 100 and y 80 with isIncrease true returns 1, placing x after y; equal
        /// abilities return 0, so their order is left to the sort.
        /// </summary>
        public int Compare(SortTotalAbilityStruct x, SortTotalAbilityStruct y)
        {
            if (x.TotalAbility > y.TotalAbility)
                return _isIncrease ? 1 : -1;
            else if (x.TotalAbility == y.TotalAbility)
                return 0;
            return _isIncrease ? -1 : 1;
        }
    }

    /// <summary>
    /// Compares ids by an int key that the caller's function pulls from each id.
    /// </summary>
    public class IntComparer : IComparer<string>
    {
        private bool _isIncrease;

        private Func<string, int> _getDataFunc;

        public IntComparer(bool isIncrease, Func<string, int> getData)
        {
            _isIncrease = isIncrease;
            _getDataFunc = getData;
        }

        /// <summary>
        /// The key function runs twice per comparison, so a sort calls it many times per id; a
        /// costly lookup is repeated each time.
        /// </summary>
        public int Compare(string id_1, string id_2)
        {
            var p1 = _getDataFunc(id_1);
            var p2 = _getDataFunc(id_2);

            // Returns only -1, 0 or 1; with isIncrease false the signs flip and larger keys come
            // first.
            if (p1 > p2)
                return _isIncrease ? 1 : -1;
            else if (p1 == p2)
                return 0;
            return _isIncrease ? -1 : 1;
        }
        
    }

    /// <summary>
    /// Inside this class the name StringComparer refers to this nested type, not
    /// System.StringComparer.
    /// </summary>
    public class StringComparer : IComparer<string>
    {
        private bool _isIncrease;

        private Func<string, string> _getDataFunc;

        public StringComparer(bool isIncrease, Func<string, string> getData)
        {
            _isIncrease = isIncrease;
            _getDataFunc = getData;
        }

        public int Compare(string id_1, string id_2)
        {
            // Uses the string's own CompareTo, so a null key from the function for id_1 throws.
            var result = _getDataFunc(id_1).CompareTo(_getDataFunc(id_2));

            // Negating the result reverses the order when isIncrease is false.
            return _isIncrease ? result : -1 * result;
        }
    }

    #endregion
    /// <summary>
    /// Deep copy: the object graph is written to memory and read back, so the result shares no
    /// references with RealObject. Every object in the graph must be serializable, or Serialize
    /// throws.
    /// </summary>
    public static T Clone<T>(T RealObject)
    {
        using (Stream stream = new MemoryStream())
        {
            IFormatter formatter = new BinaryFormatter();
            formatter.Serialize(stream, RealObject);
            // Serialize leaves the stream position at the end. Without this rewind, Deserialize
            // would start reading at the end and fail.
            stream.Seek(0, SeekOrigin.Begin);
            return (T)formatter.Deserialize(stream);
        }
    }
    #region 好友部分
    /// <summary>
    /// Has no empty check, but an empty friendList just yields an empty result.
    /// </summary>
    public static List<FriendData> GetFriendFilterList(List<FriendData> friendList, SortData sortData)
    {
        // Filters on the friend's Player Attribute and Sep, so every entry's Player must be
        // non-null.
        var orderFilterList = friendList.Where(FriendDatas =>
            FilterAttributeAndSep((int)FriendDatas.Player.Attribute, (int)FriendDatas.Player.Sep, sortData.Attribute, sortData.Sep) == true);


        List<FriendData> resultData = new List<FriendData>();
        switch (sortData.Type)
        {
            // Point descending comes first and Kind only second, unlike the card sorts, and
            // Friendship is descending only in this case.
            case SelectSort.F_SCORE:  
                resultData = orderFilterList.OrderByDescending(FriendDatas => FriendDatas.Point)
                    .ThenByDescending(FriendDatas => FriendDatas.Player.Kind)
                    .ThenByDescending(FriendDatas => (int)FriendDatas.Friendship)
                    .ThenByDescending(FriendDatas => FriendDatas.Player.Star)
                    .ThenByDescending(FriendDatas => FriendDatas.Player.Born)
                    .ThenByDescending(FriendDatas => FriendDatas.Player.Level)
                    .ThenByDescending(FriendDatas => FriendDatas.Player.Name)
                    .ThenByDescending(FriendDatas => FriendDatas.Player.Break).ToList();
                break;
            // Online is ascending, so the smallest Online value comes first; Friendship is
            // ascending as a later key.
            case SelectSort.F_LAST_TIME: 
                resultData = orderFilterList.OrderBy(FriendDatas => FriendDatas.Online)
                    .ThenByDescending(FriendDatas => FriendDatas.Player.Kind)
                    .ThenBy(FriendDatas => (int)FriendDatas.Friendship)
                    .ThenByDescending(FriendDatas => FriendDatas.Player.Star)
                    .ThenByDescending(FriendDatas => FriendDatas.Player.Born)
                    .ThenByDescending(FriendDatas => FriendDatas.Player.Level)
                    .ThenByDescending(FriendDatas => FriendDatas.Player.Name)
                    .ThenByDescending(FriendDatas => FriendDatas.Player.Break).ToList();
                break;
            // Star descending leads. Born, Level, Name and Break break ties, all descending.
            case SelectSort.F_STAR: 
                resultData = orderFilterList.OrderByDescending(FriendDatas => FriendDatas.Player.Star)
                    .ThenByDescending(FriendDatas => FriendDatas.Player.Kind)
                    .ThenBy(FriendDatas => (int)FriendDatas.Friendship)
                    .ThenByDescending(FriendDatas => FriendDatas.Player.Born)
                    .ThenByDescending(FriendDatas => FriendDatas.Player.Level)
                    .ThenByDescending(FriendDatas => FriendDatas.Player.Name)
                    .ThenByDescending(FriendDatas => FriendDatas.Player.Break).ToList();
                break;
            // Born then Level lead, both descending, matching the card LEVEL ordering.
            case SelectSort.F_LV: 
                resultData = orderFilterList.OrderByDescending(FriendDatas => FriendDatas.Player.Born)
                    .ThenByDescending(FriendDatas => FriendDatas.Player.Level)
                    .ThenByDescending(FriendDatas => FriendDatas.Player.Kind)
                    .ThenBy(FriendDatas => (int)FriendDatas.Friendship)
                    .ThenByDescending(FriendDatas => FriendDatas.Player.Star)
                    .ThenByDescending(FriendDatas => FriendDatas.Player.Name)
                    .ThenByDescending(FriendDatas => FriendDatas.Player.Break).ToList();
                break;
            // TotalAbility descending leads; unlike the card sorts, Star comes after Level here.
            case SelectSort.F_TOTAL_ABILITY: 
                resultData = orderFilterList.OrderByDescending(FriendDatas => FriendDatas.Player.TotalAbility)
                    .ThenByDescending(FriendDatas => FriendDatas.Player.Kind)
                    .ThenBy(FriendDatas => (int)FriendDatas.Friendship)
                    .ThenByDescending(FriendDatas => FriendDatas.Player.Born)
                    .ThenByDescending(FriendDatas => FriendDatas.Player.Level)
                    .ThenByDescending(FriendDatas => FriendDatas.Player.Star)
                    .ThenByDescending(FriendDatas => FriendDatas.Player.Name)
                    .ThenByDescending(FriendDatas => FriendDatas.Player.Break).ToList();
                break;
                
        }

        // Empty for any Type other than the five friend sorts.
        return resultData;
    }
    #endregion

    /// <summary>
    /// 取得依星數過濾後的卡牌清單並回傳
    /// </summary>
    /// <param name="lists">清單總表</param>
    /// <param name="sortData">過濾的條件</param>
    /// <returns></returns>
    public static List<string> GetStarList(IList<string> lists, SortData sortData)
    {
        // The empty check and lookup mirror GetFilterList.
        if (lists.Count <= 0)
            return new List<string>();

        List<PlayerDB> playerDBList = new List<PlayerDB>();
        for (int idx = 0; idx < lists.Count; idx++)
            playerDBList.Add(Common.Data.PBDatas.PlayerData.GetPlayerByPlayerId(lists[idx]));

        var orderFilterList = playerDBList.Where(PlayerDB =>
            FilterAttributeAndSep((int)PlayerDB.Attribute, (int)PlayerDB.Sep, sortData.Attribute, sortData.Sep) == true);

        List<string> resultData = new List<string>();
        // No ordering is applied, so the result keeps the input order of the ids that pass the
        // filters.
        switch (sortData.Type)
        {
            case SelectSort.STAR_ALL:
                resultData = orderFilterList.Select(PlayerDB => PlayerDB.PlayerId).ToList();
                break;
            // Each star case keeps only an exact Star match; for example, STAR_3 keeps Star == 3.
            case SelectSort.STAR_1:
                resultData = orderFilterList.Where(PlayerDB => PlayerDB.Star == 1)
                    .Select(PlayerDB => PlayerDB.PlayerId).ToList();
                break;
            case SelectSort.STAR_2:
                resultData = orderFilterList.Where(PlayerDB => PlayerDB.Star == 2)
                    .Select(PlayerDB => PlayerDB.PlayerId).ToList();
                break;
            case SelectSort.STAR_3:
                resultData = orderFilterList.Where(PlayerDB => PlayerDB.Star == 3)
                    .Select(PlayerDB => PlayerDB.PlayerId).ToList();
                break;
            case SelectSort.STAR_4:
                resultData = orderFilterList.Where(PlayerDB => PlayerDB.Star == 4)
                    .Select(PlayerDB => PlayerDB.PlayerId).ToList();
                break;
            case SelectSort.STAR_5:
                resultData = orderFilterList.Where(PlayerDB => PlayerDB.Star == 5)
                    .Select(PlayerDB => PlayerDB.PlayerId).ToList();
                break;
            // Selects by Kind rather than Star, keeping every card that is not a HERO, so it can
            // include cards also returned by the star cases.
            case SelectSort.STAR_OTHER:
                resultData = orderFilterList.Where(PlayerDB => PlayerDB.Kind != PlayerKind.HERO)
                    .Select(PlayerDB => PlayerDB.PlayerId).ToList();
                break;
        }

        // Empty when Type is not one of the seven star cases.
        return resultData;
    }
}
