/*
 * Central store of inspector-assigned icon settings and icon prefabs, plus helpers that attach an
 * icon under a given parent and fill it. Each SetIcon method first searches the parent's hierarchy
 * for a component of the prefab's type. It adds the prefab as a child through ExAddChild only when
 * none is found, then writes text or sprites and returns the component, so repeated calls update
 * one icon instead of stacking copies. The card-frame helpers work differently: they remove all of
 * the parent's children and add a fresh frame chosen by star count.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using HeavyDutyInspector;

public class MainSourceManager : BaseSourceManager
{
    [Background(ColorEnum.Gray)]
    [Comment("職業Icon", CommentType.Info)]
    public SepSetting SepIconSetting;

    [Background(ColorEnum.Gray)]
    [Comment("星星Icon", CommentType.Info)]
    public StarSetting StarIconSetting;

    [Comment("Buff Icon", CommentType.Info)]
    [Background(ColorEnum.Gray)]
    public BuffSetting BuffIconSetting;

    [Comment("屬性拼圖背景", CommentType.Info)]
    [Background(ColorEnum.Gray)]
    public AttributeBgSetting AttributeJgBgIconSetting;

    [Comment("屬性Icon (small)", CommentType.Info)]
    [Background(ColorEnum.Gray)]
    public AttributeSetting AttributeIconSetting;

    [Background(ColorEnum.Gray)]
    [Comment("屬性Icon (Big)", CommentType.Info)]
    public AttributeSetting AttributeBigIconSetting;

    [Background(ColorEnum.Gray)]
    [Comment("單顆星星(Big)", CommentType.Info)]
    public SingleBigStarSetting SingleBigStarIconSetting;

    [Comment("卡背", CommentType.Info)]
    [Background(ColorEnum.Gray)]
    public CardPackSetting CardPackIconSetting;

    [Background(ColorEnum.Gray)]
    [Comment("官廳點數 (圓版)", CommentType.Info)]
    public OfficePointSetting OfficePointIconSetting;

    [Comment("強化", CommentType.Info)]
    [Background(ColorEnum.Gray)]
    public EnhanceSetting EnhanceIconSetting;

    [Comment("寶物", CommentType.Info)]
    [Background(ColorEnum.Gray)]
    public GrantSetting GrantIconSetting;

    [Background(ColorEnum.Gray)]
    [Comment("好友狀態", CommentType.Info)]
    public FriendshipSetting FriendshipIconSetting;

    [Comment("突破 + 覺醒寶石", CommentType.Info)]
    [Background(ColorEnum.Gray)]
    public BreakAwakeSetting BreakAwakeStoneIconSetting;

    #region Prefab

    /// <summary>
    /// Each prefab field's gameObject is what gets passed to ExAddChild. The matching component
    /// type is what the SetIcon helpers search for under the parent.
    /// </summary>
    [Comment("[Prefab]職業+屬性", CommentType.Info)]
    public SourceIcon.SourceIconAS SourceIconAS;
    [Comment("[Prefab]連鎖數", CommentType.Info)]
    public SourceIcon.SourceIconCh SourceIconCh;
    [Comment("[Prefab]集氣數", CommentType.Info)]
    public SourceIcon.SourceIconGas SourceIconGas;
    [Comment("[Prefab]CD數", CommentType.Info)]
    public SourceIcon.SourceIconCD SourceIconCD;
    [Comment("[Prefab]技能CD數", CommentType.Info)]
    public SourceIcon.SourceIconMCD SourceIconMCD;
    [Comment("[Prefab]突破數", CommentType.Info)]
    public SourceIcon.SourceIconBreak SourceIconBreak;

    /// <summary>
    /// Indexed by star count in SetBigCardBlock; a null slot means no frame is shown for that
    /// count.
    /// </summary>
    [Comment("[Prefab]大卡邊框", CommentType.Info)]
    public GameObject[] SourceBigCardBlock;
    [Comment("[Prefab]小卡邊框", CommentType.Info)]
    public GameObject[] SourceSmallCardBlock;

    #endregion

    #region Func

    public SourceIcon.SourceIconAS SetIconAS(GameObject parent, PlayerAttribute attribute, PlayerSep1 sep)
    {
        // Without the includeInactive argument, only active objects are matched. SetIconBreak
        // differs because it passes true.
        SourceIcon.SourceIconAS this_parent = parent.GetComponentInChildren<SourceIcon.SourceIconAS>();

        //不存在 重新建置
        if (this_parent == null)
        {
            //套用屬性Icon
            this_parent = parent.ExAddChild(SourceIconAS.gameObject).GetComponent<SourceIcon.SourceIconAS>();
        }

        //套用屬性Icon
        AttributeIconSetting.Set(this_parent.UIAttributeIcon, attribute);
        SepIconSetting.Set(this_parent.UISepIcon, sep);
        return this_parent;
    }
    public SourceIcon.SourceIconCh SetIconCh(GameObject parent, string str)
    {
        SourceIcon.SourceIconCh barent = parent.GetComponentInChildren<SourceIcon.SourceIconCh>();

        //不存在 重新建置
        if (barent == null)
        {
            barent = parent.ExAddChild(SourceIconCh.gameObject).GetComponent<SourceIcon.SourceIconCh>();
        }

        // The text is replaced, not appended, on every call, whether the icon was just created or
        // reused.
        barent.UINum.text = str;
        return barent;
    }
    public SourceIcon.SourceIconGas SetIconGas(GameObject parent, string str)
    {
        SourceIcon.SourceIconGas barent = parent.GetComponentInChildren<SourceIcon.SourceIconGas>();

        //不存在 重新建置
        if (barent == null)
        {
            barent = parent.ExAddChild(SourceIconGas.gameObject).GetComponent<SourceIcon.SourceIconGas>();
        }

        barent.UINum.text = str;
        return barent;
    }
    public SourceIcon.SourceIconCD SetIconCD(GameObject parent, string str1, string str2)
    {
        SourceIcon.SourceIconCD barent = parent.GetComponentInChildren<SourceIcon.SourceIconCD>();

        //不存在 重新建置
        if (barent == null)
        {
            barent = parent.ExAddChild(SourceIconCD.gameObject).GetComponent<SourceIcon.SourceIconCD>();
        }

        // The two values are joined with a hyphen: str1 "3" and str2 "5" display as "3-5".
        barent.UINum.text = str1 + "-" + str2;
        return barent;
    }
    public SourceIcon.SourceIconMCD SetIconMCD(GameObject parent, string str)
    {
        SourceIcon.SourceIconMCD barent = parent.GetComponentInChildren<SourceIcon.SourceIconMCD>();

        //不存在 重新建置
        if (barent == null)
        {
            barent = parent.ExAddChild(SourceIconMCD.gameObject).GetComponent<SourceIcon.SourceIconMCD>();
        }

        barent.UINum.text = str;
        return barent;
    }
    public SourceIcon.SourceIconBreak SetIconBreak(GameObject parent, int breakNum, int awakeNum = 0)
    {
        // Passing true also matches inactive children. This matters because this method may
        // deactivate the parent below, which makes every child inactive in the hierarchy. A later
        // call must still find that icon instead of adding a second one.
        SourceIcon.SourceIconBreak barent = parent.GetComponentInChildren<SourceIcon.SourceIconBreak>(true);

        //不存在 重新建置
        if (barent == null)
        {
            barent = parent.ExAddChild(SourceIconBreak.gameObject).GetComponent<SourceIcon.SourceIconBreak>();
        }

        barent.UINum.text = breakNum.ToString();
        // Awake number 0 shows the plain break stone; a number n above 0 shows AwakeIcon[n-1].
        barent.SetAwake(awakeNum);
        // Hides the whole parent when breakNum is 0 or negative, and shows it again when breakNum
        // is positive. For example, breakNum 0 leaves the text "0" set but invisible, while a
        // later call with 2 reactivates it.
        parent.gameObject.SetActive(breakNum > 0);
        return barent;
    }

    public GameObject SetBigCardBlock(GameObject parent, int starNum)
    {
        // Clears the parent first, so any earlier frame, and any other child, is removed before
        // the new frame is added.
        parent.ExRemoveAllChildren();
        GameObject card = null;
        // The star count is a 0-based index into the prefab array. For starNum 3, the array needs
        // at least four entries and a non-null slot at index 3; otherwise the parent stays empty
        // and null is returned.
        if (SourceBigCardBlock.Length > starNum && SourceBigCardBlock[starNum] != null)
        {
            card = parent.ExAddChild(SourceBigCardBlock[starNum]);
        }
        return card;
    }

    public GameObject SetSmallCardBlock(GameObject parent, int starNum)
    {
        parent.ExRemoveAllChildren();
        GameObject card = null;
        // Same rule as SetBigCardBlock, but using the small-frame prefab array.
        if (SourceSmallCardBlock.Length > starNum && SourceSmallCardBlock[starNum] != null)
        {
            card = parent.ExAddChild(SourceSmallCardBlock[starNum]);
        }
        return card;
    }
    #endregion


}
