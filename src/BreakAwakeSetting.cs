/*
 * Holds inspector-assigned sprites for break and awake stones and puts one on a UI Image through
 * ExSetSprite, with an optional native-size flag.
 */
using DG.Tweening;
using HeavyDutyInspector;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 腳色突破，覺醒
/// </summary>
[System.Serializable]
public class BreakAwakeSetting
{
    [Comment("一覺(綠), 二覺(淡藍), 三覺(紫), 四覺(伯朗), 五覺(黃)", CommentType.Info)]
    public Sprite[] AwakeIcon;
    [Comment(" 突破(灰)", CommentType.Info)]
    public Sprite BreakIcon;
    [Comment(" 無突破 純背景圖", CommentType.Info)]
    public Sprite EmptyBG;

    public void BgSet(Image obj, bool isNativeSize = false)
    {
        obj.ExSetSprite(EmptyBG, isNativeSize);
    }
    public void BreakSet(Image obj, bool isNativeSize = false)
    {
        obj.ExSetSprite(BreakIcon, isNativeSize);
    }
    public void AwakeSet(Image obj, int awake, bool isNativeSize = false)
    {
        // The awake level counts from 1: awake 1 picks AwakeIcon[0] and awake 5 picks
        // AwakeIcon[4]. A level of 0, or one above the array length, throws
        // IndexOutOfRangeException.
        obj.ExSetSprite(AwakeIcon[awake-1], isNativeSize);
    }
}
