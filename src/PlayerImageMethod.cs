/*
 * Builds bundle paths and asset names for player card images, dolls and dialogue leader models,
 * then loads or preloads them. The id-based overloads resolve the attribute, picture index and
 * version from the settings table that matches the kind, and pass them to the explicit overloads.
 * The load and preload routes use the same helper functions for paths and names. A preloaded asset
 * is therefore requested under the same URL, name and version later used to show it.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System;


using Engine.Datas;

using static Common.Data.PBDatas;
using Common.Settings;

public class PlayerImageMethod
{
    #region Img
    /// <summary>
    /// 自動判斷傳入類型給予屬性
    /// </summary>
    private static PlayerAttribute GetAttribute(int id, PlayerKind kind)
    {
        // Hero-like kinds share the main card table and armies use the army table; buildings and
        // every other kind get Nil.
        switch (kind)
        {
            case PlayerKind.SELL_ONLY:
            case PlayerKind.HERO:
            case PlayerKind.GODBEAST_NOBREAK:
            case PlayerKind.GODBEAST:
                return PBSettingsV3.Card[id].MainAttribute;
            case PlayerKind.ARMY:
                return PBSettingsV3.Card.Army[id].MainAttribute;
            case PlayerKind.BUILDING:
                return PlayerAttribute.Nil;
            default:
                return PlayerAttribute.Nil;
        }
    }
    /// <summary>
    /// 自動判斷傳入類型給予圖片index
    /// </summary>
    private static string GetPicIndex(int id, PlayerKind kind)
    {
        // Unknown kinds return an empty index, which GetCardName and GetDollName reject with a
        // logged error.
        switch (kind)
        {
            case PlayerKind.SELL_ONLY:
            case PlayerKind.HERO:
            case PlayerKind.GODBEAST_NOBREAK:
            case PlayerKind.GODBEAST:
                return PBSettingsV3.Card[id].PicIndex;
            case PlayerKind.ARMY:
                return PBSettingsV3.Card.Army[id].PicIndex;
            case PlayerKind.BUILDING:
                return PBSettingsV3.Card.Building[id].PicIndex;
            default:
                return string.Empty;
        }
    }


    private static int GetPicVer(int id, PlayerKind kind)
    {
        // Unknown kinds fall back to version 1.
        switch (kind)
        {
            case PlayerKind.SELL_ONLY:
            case PlayerKind.HERO:
            case PlayerKind.GODBEAST_NOBREAK:
            case PlayerKind.GODBEAST:
                return PBSettingsV3.Card[id].PicVer;
            case PlayerKind.ARMY:
                return PBSettingsV3.Card.Army[id].PicVer;
            case PlayerKind.BUILDING:
                return PBSettingsV3.Card.Building[id].PicVer;
            default:
                return 1;
        }
    }


    public static void AddImage(RawImage targetImage, int id, PlayerImageSize size, PlayerKind kind, Action callBack = null)
    {
        // Convenience overload: the three table lookups run here, and their results go to the
        // explicit overload.
        AddImage(targetImage, size, GetAttribute(id, kind), kind, GetPicIndex(id, kind), GetPicVer(id, kind), callBack);
    }

    public static void AddImage(RawImage targetImage, PlayerImageSize size, PlayerAttribute attribute, PlayerKind kind, string picIndex, int picVer, Action callBack = null)
    {
        string cardPath = GetCardPath(size, attribute, kind);
        string cardName = GetCardName(size, attribute, kind, picIndex);
        // The URL is the path plus the name. cardName is also passed separately as the asset name,
        // together with the version and WeakSave storage.
        targetImage.ExSetTextureFromBundle(CardUrl(cardPath, cardName), picVer, cardName, StorageType.WeakSave, callBack);
    }

    public static IEnumerator PreloadImage(int id, PlayerImageSize size, PlayerKind kind)
    {
        var attribute = GetAttribute(id, kind);
        var picIndex = GetPicIndex(id, kind);
        var picVer = GetPicVer(id, kind);
        return PreloadImage(size, attribute, kind, picIndex, picVer);
    }

    public static IEnumerator PreloadImage(PlayerImageSize size, PlayerAttribute attribute, PlayerKind kind, string picIndex, int picVer)
    {
        // The caller must run the returned enumerator for the preload to take place.
        return RawImageExtension.Preload(CardUrl(size, attribute, kind, picIndex), GetCardName(size, attribute, kind, picIndex), picVer);
    }

    private static string GetAttributeIndex(PlayerAttribute attribute)
    {
        switch (attribute)
        {
            // Attributes without a letter get an empty string, so their file names start with the
            // kind number.
            case PlayerAttribute.Nil: return "z";
            case PlayerAttribute.Blue: return "a";
            case PlayerAttribute.Red: return "b";
            case PlayerAttribute.Green: return "c";
            case PlayerAttribute.Yellow: return "d";
            default: return string.Empty;
        }
    }

    private static string CardUrl(PlayerImageSize size, PlayerAttribute attribute, PlayerKind kind, string picIndex)
    {
        return CardUrl(GetCardPath(size, attribute, kind), GetCardName(size, attribute, kind, picIndex));
    }

    private static string CardUrl(string cardPath, string cardName)
    {
        return string.Format("{0}/{1}", cardPath, cardName);
    }

    /// <summary>
    ///將傳進來的參數轉換成路徑，格式為 images/Players/{size首字}/{attribute}
    /// </summary>
    private static string GetCardPath(PlayerImageSize size, PlayerAttribute attribute, PlayerKind kind)
    {
        //圖片路徑
        return "images/Players/"
            + size.ToString().Substring(0, 1) + "/"
            + attribute.ToString().ToLower();
    }

    /// <summary>
    /// Example: attribute Red, a kind whose int value is 1, a size whose name starts with S, and
    /// picIndex 7 give the path images/Players/S/red and the name b1s_7.png. The path keeps the
    /// size letter's case, while the name lowercases it.
    /// </summary>
    private static string GetCardName(PlayerImageSize size, PlayerAttribute attribute, PlayerKind kind, string picIndex)
    {
        // An empty index logs an error and returns an empty name, so the URL becomes the path
        // followed by a slash.
        if (picIndex.ExIsNullOrEmpty())
        {
            DebugEx.LogError("GetPlayerCardName Err!! No [pic_index] setting.");
            return string.Empty;
        }

        //圖片名稱 format = 屬性index+kind+size(s,m,l)_img_index.png
        return string.Format("{0}{1}{2}_{3}.png", GetAttributeIndex(attribute), (int)kind,
          size.ToString().ToLower().ToLower().Substring(0, 1), picIndex);
    }

    #endregion

    #region Doll
    public static void AddDoll(GameObject parent, int id, PlayerKind kind, string name, Action<GameObject> callBack = null)
    {
        AddDoll(parent, GetAttribute(id, kind), kind, GetPicIndex(id, kind), GetPicVer(id, kind), name, callBack);
    }
    public static void AddDoll(GameObject parent, PlayerAttribute attribute, PlayerKind kind, string picIndex,
        int picVer, string name, Action<GameObject> callBack = null)
    {
        string dollPath = GetDollPath(attribute, kind);
        string dollName = GetDollName(attribute, kind, picIndex);
        parent.ExAddChild(DollUrl(dollPath, dollName), picVer, dollName, name, StorageType.WeakSave, false, callBack);
    }

    public static IEnumerator PreloadDoll(int id, PlayerKind kind, StorageType storageType = StorageType.WeakSave)
    {
        return PreloadDoll(GetAttribute(id, kind), kind, GetPicIndex(id, kind), GetPicVer(id, kind), storageType);
    }
    public static IEnumerator PreloadDoll(PlayerAttribute attribute, PlayerKind kind, string picIndex, int picVer,
        StorageType storageType = StorageType.WeakSave)
    {
        // Requests the single doll asset by name from its bundle. It uses the caller's storage
        // type rather than the fixed WeakSave used by AddDoll.
        GameObjBundleRequest request = new GameObjBundleRequest(DollUrl(attribute, kind, picIndex), picVer, new[] { GetDollName(attribute, kind, picIndex) });
        request.StorageType = storageType;
        return Engine.Datas.DatasManager.Preload(request);
    }

    private static string DollUrl(PlayerAttribute attribtue, PlayerKind kind, string picIndex)
    {
        return DollUrl(GetDollPath(attribtue, kind), GetDollName(attribtue, kind, picIndex));
    }

    private static string DollUrl(string dollPath, string dollName)
    {
        return string.Format("{0}/{1}", dollPath, dollName);
    }

    private static string GetDollPath(PlayerAttribute attribtue, PlayerKind kind)
    {
        // Unlike card paths, doll paths ignore kind and size and depend only on the attribute.
        return "prefabs/Doll/" + attribtue.ToString().ToLower();
    }

    private static string GetDollName(PlayerAttribute attribtue, PlayerKind kind, string picIndex)
    {
        if (picIndex.ExIsNullOrEmpty())
        {
            DebugEx.LogError("GetPlayerCardName Err!! No [pic_index] setting.");
            return string.Empty;
        }

        // Red with kind value 1 and picIndex 7 gives b1d_7, with no file extension.
        return string.Format("{0}{1}d_{2}", GetAttributeIndex(attribtue), (int)kind, picIndex);
    }
    #endregion

    #region Dialog Role
    public static Coroutine AddLeaderPlayer(GameObject parent, int id, string name, Action<GameObject> callBack = null)
    {
        string dollPath = "prefabs/Dialogue/Leader/";
        // Leader models always look up the main card table as HERO, whatever the id's real kind;
        // for example, picIndex 7 gives prefabs/Dialogue/Leader/lead_7.
        string dollName = "lead_" + GetPicIndex(id, PlayerKind.HERO);
        // Returns the Coroutine from ExAddChildRoutine, so the caller can yield on it.
        return parent.ExAddChildRoutine(dollPath + dollName, GetPicVer(id, PlayerKind.HERO), dollName, name, StorageType.WeakSave, true, callBack);
    }
    public static IEnumerator PreloadLeaderPlayer(int id)
    {
        string dollPath = "prefabs/Dialogue/Leader/";
        string dollName = "lead_" + GetPicIndex(id, PlayerKind.HERO);
        int picVer = GetPicVer(id, PlayerKind.HERO);
        // Built from the same path, name and version as AddLeaderPlayer, so the preload matches
        // the later load.
        GameObjBundleRequest request = new GameObjBundleRequest(dollPath + dollName, picVer, new[] { dollName });
        request.StorageType = StorageType.WeakSave;

        return Engine.Datas.DatasManager.Preload(request);
    }
    #endregion
}
