/*
 * Implements individual achievement kinds as subclasses of AchieveBase, each pairing an
 * AchieveUnlockType with a text pattern id. DefaultStr fills that pattern through
 * Pattern.ExCombineString, using values read from ParamLists plus a progress number. For most
 * kinds the progress is the target value once Solve is true and ServerData otherwise, so a solved
 * achievement always shows full progress. DefaultNum, where overridden, exposes the target count
 * from the same ParamLists slot. Kinds that link out override ClickGo to open the related screen,
 * either by starting MainMenuController.ShowTheme through CoroutineV2 or by calling a navigation
 * helper such as GotoDrawCard.
 */
using System;

using UnityEngine;

using static Common.Data.PBDatas;
using Common.Settings;

public class Achieve17 : AchieveBase
{
    public override AchieveUnlockType AchieveType { get { return AchieveUnlockType.EnhanceCount; } }
    public override int PatternId { get { return 18; } }
    public override bool Hyperlink { get { return true; } }
    /// <summary>
    /// ParamLists[0] is both the required count and the value substituted for progress once the
    /// achievement is solved.
    /// </summary>
    public override int DefaultNum { get { return (int)ParamLists[0]; } }

    public override string DefaultStr
    {
        get
        {
            // Once Solve is set, the progress argument equals the target, so a target of 10 passes
            // 10 and 10 no matter what ServerData holds.
            int prog = Solve ? (int)ParamLists[0] : ServerData;
            return Pattern.ExCombineString((int)ParamLists[0], prog);
        }
    }

    public override void ClickGo()
    {
        // Runs ShowTheme as a coroutine with the enhance controller id first and the map
        // controller id second.
        CoroutineV2.StartCoroutine(MainMenuController.ShowTheme(SID.EnhanceController, SID.MapController));
    }
}

// 统率等级X级解锁。
public class Achieve20 : AchieveBase
{
    public override AchieveUnlockType AchieveType { get { return AchieveUnlockType.HeroLevel; } }
    public override int PatternId { get { return 22; } }
    public override bool Hyperlink { get { return true; } }
    /// <summary>
    /// Here the target sits in ParamLists[2], while slots 0 and 1 are only passed into the text.
    /// </summary>
    public override int DefaultNum { get { return (int)ParamLists[2]; } }

    public override string DefaultStr
    {
        get
        {
            // With ParamLists {a, b, 30} and Solve true, the pattern receives a, b, 30 and 30;
            // when unsolved, the last value is ServerData.
            int prog = Solve ? (int)ParamLists[2] : ServerData;
            return Pattern.ExCombineString((int)ParamLists[0], (int)ParamLists[1], (int)ParamLists[2], prog);
        }
    }

    public override void ClickGo()
    {
        CoroutineV2.StartCoroutine(MainMenuController.ShowTheme(SID.EnhanceController, SID.MapController));    
    }
}

public class Achieve2 : AchieveBase
{
    public override AchieveUnlockType AchieveType { get { return AchieveUnlockType.GetHeroCard;  } }
    public override int PatternId { get { return 2; } }
    public override bool Hyperlink { get { return true; } }

    public override string DefaultStr
    {
        get
        {
            // Builds a PlayerBase from the id in ParamLists[0] only to read its Name; no progress
            // number is passed and DefaultNum is not overridden.
            Common.Players.PlayerBase player = new Common.Players.PlayerBase((int)ParamLists[0]);
            return Pattern.ExCombineString(player.Name);
        }
    }

    public override void ClickGo()
    {
        GotoDrawCard();
    }
}

public class Achieve21 : AchieveBase
{
    public override AchieveUnlockType AchieveType { get { return AchieveUnlockType.HeroStar; } }
    public override int PatternId { get { return 23; } }
    public override bool Hyperlink { get { return true; } }
    /// <summary>
    /// ParamLists[0] is only a text argument, and ParamLists[1] is the target count.
    /// </summary>
    public override int DefaultNum { get { return (int)ParamLists[1]; } }

    public override string DefaultStr
    {
        get
        {
            int prog = Solve ? (int)ParamLists[1] : ServerData;
            return Pattern.ExCombineString((int)ParamLists[0], (int)ParamLists[1], prog);
        }
    }

    public override void ClickGo()
    {
        CoroutineV2.StartCoroutine(MainMenuController.ShowTheme(SID.EditController, SID.MapController));
    }
}

// 投掷X次金币铜雀。
public class Achieve19 : AchieveBase
{
    public override AchieveUnlockType AchieveType { get { return AchieveUnlockType.DrawCardCount; } }
    public override int PatternId { get { return 20; } }
    public override bool Hyperlink { get { return true; } }
    public override int DefaultNum { get { return (int)ParamLists[1]; } }

    public override string DefaultStr
    {
        get
        {
            // A zero in ParamLists[0] selects a fixed StringAchievement entry as the name; any
            // other value indexes PBSettingsV3.Basic and uses its CnName.
            string name = (int)ParamLists[0] == 0 ? PBSettingsV3.Achievement.StringAchievement[57].Msg : PBSettingsV3.Basic[(int)ParamLists[0]].CnName;
            int prog = Solve ? (int)ParamLists[1] : ServerData;
            return Pattern.ExCombineString(name, (int)ParamLists[1], prog);
        }
    }

    public override void ClickGo()
    {
        GotoDrawCard();
    }
}

// 劫持玩家X次。
public class Achieve14 : AchieveBase
{
    public override AchieveUnlockType AchieveType { get { return AchieveUnlockType.PlunderCount; } }
    public override int PatternId { get { return 21; } }
    public override bool Hyperlink { get { return true; } }
    public override int DefaultNum { get { return (int)ParamLists[0]; } }

    public override string DefaultStr
    {
        get
        {
            int prog = Solve ? (int)ParamLists[0] : ServerData;
            return Pattern.ExCombineString(ParamLists[0], prog);
        }
    }

    public override void ClickGo()
    {
        GoToRob();
    }
}

//进行X次据点请求。
public class Achieve15 : AchieveBase
{
    public override AchieveUnlockType AchieveType { get { return AchieveUnlockType.OfficeSending; } }
    public override int PatternId { get { return 16; } }
    public override bool Hyperlink { get { return true; } }
    public override int DefaultNum { get { return (int)ParamLists[0]; } }

    public override string DefaultStr
    {
        get
        {
            int prog = Solve ? (int)ParamLists[0] : ServerData;
            return Pattern.ExCombineString((int)ParamLists[0], prog);
        }
    }

    public override void ClickGo()
    {
        GoToOffice();
    }
}

public class Achieve16 : AchieveBase
{
    public override AchieveUnlockType AchieveType { get { return AchieveUnlockType.CrossCount; } }
    public override int PatternId { get { return 17; } }
    public override bool Hyperlink { get { return true; } }
    public override int DefaultNum { get { return (int)ParamLists[0]; } }

    public override string DefaultStr
    {
        get
        {
            int prog = Solve ? (int)ParamLists[0] : ServerData;
            return Pattern.ExCombineString((int)ParamLists[0], prog);
        }
    }

    public override void ClickGo()
    {
        // Same ShowTheme pattern as the enhance-based kinds, but opening the cross screen.
        CoroutineV2.StartCoroutine(MainMenuController.ShowTheme(SID.CrossController, SID.MapController));
    }
}

// 军师获得X次大吉。
public class Achieve18 : AchieveBase
{
    public override AchieveUnlockType AchieveType { get { return AchieveUnlockType.GreatCount; } }
    public override int PatternId { get { return 19; } }
    public override bool Hyperlink { get { return true; } }
    public override int DefaultNum { get { return (int)ParamLists[0]; } }

    public override string DefaultStr
    {
        get
        {
            int prog = Solve ? (int)ParamLists[0] : ServerData;
            return Pattern.ExCombineString((int)ParamLists[0], prog);
        }
    }

    public override void ClickGo()
    {
        // Opens the grant screen through ShowTheme, paired with the map controller id.
        CoroutineV2.StartCoroutine(MainMenuController.ShowTheme(SID.GrantController, SID.MapController));
    }
}

// 得到X星级的城池Y座。
public class Achieve10 : AchieveBase
{
    public override AchieveUnlockType AchieveType { get { return AchieveUnlockType.MapStarCount; } }
    public override int PatternId { get { return 10; } }
    /// <summary>
    /// The link is enabled only when IsSingleMapTarget accepts the map list in ParamLists[0],
    /// because ClickGo can only open one map.
    /// </summary>
    public override bool Hyperlink { get { return IsSingleMapTarget(ParamLists[0]); } }

    public override string DefaultStr
    {
        get
        {
            // ParamLists[0] is a list of map ids here, merged into one display name; ParamLists[1]
            // is the count target.
            string mapName = GetMultipleMapName(ParamLists[0]);
            int prog = Solve ? (int)ParamLists[1] : ServerData;
            return Pattern.ExCombineString(mapName, (int)ParamLists[1], prog);
        }
    }

    public override void ClickGo()
    {
        // Navigates to the first map id in the list; Hyperlink limits this to lists that
        // IsSingleMapTarget accepts.
        GoToMap((int)ParamLists[0][0]);
    }
}

// 一次消费X元素。
public class Achieve12 : AchieveBase
{
    public override AchieveUnlockType AchieveType { get { return AchieveUnlockType.SpendResource; } }
    /// <summary>
    /// Overrides neither Hyperlink, DefaultNum nor ClickGo.
    /// </summary>
    public override int PatternId { get { return 12; } }

    public override string DefaultStr
    {
        get
        {
            // Builds the resource item from the type in ParamLists[0], passing slot 2 before slot
            // 1 as the remaining arguments.
            IResourceItem item = Common.Resource.PBResource.GetResoureItemFromPackage((ResourceItemType)(int)ParamLists[0], (int)ParamLists[2], (int)ParamLists[1]);
            // Progress ignores Solve and ServerData and is the player's current amount of that
            // resource, shown alongside item.Count.
            int prog = Common.Data.PBDatas.UserData.GetUserResourceNum(item);
            return Pattern.ExCombineString(item.ResourceName, item.Count, prog);
        }         
    }
}

// 胜利X次。
public class Achieve13 : AchieveBase
{
    public override AchieveUnlockType AchieveType { get { return AchieveUnlockType.WinCount; } }
    public override int PatternId { get { return 50; } }
    /// <summary>
    /// Win counter with no Hyperlink or ClickGo override; its progress follows the same Solve and
    /// ServerData rule as the other counters.
    /// </summary>
    public override int DefaultNum { get { return (int)ParamLists[0]; } }

    public override string DefaultStr
    {
        get
        {
            int prog = Solve ? (int)ParamLists[0] : ServerData;
            return Pattern.ExCombineString((int)ParamLists[0], prog);
        }  
    }
}
