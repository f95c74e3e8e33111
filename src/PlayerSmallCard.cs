/*
 * Shows a player card icon with star border effect, attribute, name, level, Born value, position,
 * break marker and lock icon. Most of these elements are optional and skipped when their inspector
 * reference is unset. While enabled, the card listens for Update_Lock events from PlayerBigCardV2
 * and keeps its lock icon and the stored PlayerDB Lock flag in step with the big card.
 */
using Common.Players;
using Engine.Utility;
using UnityEngine;
using UnityEngine.UI;
using HeavyDutyInspector;
using Common.UI;

public class PlayerSmallCard : PlayerIcon
{
    [Comment("卡片特效容器", CommentType.Info)]
    public GameObject CardEffectContainer;

    [Comment("卡片特效容器(0無, 1一星, 2二星...)", CommentType.Info)]
    public GameObject[] CardEffects;

    [Comment("屬性 (0水,1火,2木,3雷)", CommentType.Info)]
    public Image UIAttribute;

    [Comment("LockIcon", CommentType.Info)]
    public GameObject LockIcon;

    [Comment("姓名", CommentType.Info)]
    public Text UIName;

    [Comment("轉生等級", CommentType.Info)]
    public Text UIBorn;

    [Comment("等級", CommentType.Info)]
    public Text UILevel;

    [Comment("突破Icon位置", CommentType.Info)]
    public GameObject IconBreakPoint;

    [Comment("角色職業Icon 步 騎 弓 輔 策", CommentType.Info)]
    public Image UIPosition;

    //InitialUIInfo 
    protected override void InitialUIInfo()
    {
        // The base call runs first, so Info is set by the time the setters below read it.
        base.InitialUIInfo();

        if (UIAttribute != null)
        {
            SetAttribute();
        }

        if (UIName != null)
        {
            SetName();
        }
        // Uses Unity's object truth test, which also treats a destroyed Text as absent.
        if (UILevel)
        {
            SetLevel("Lv {0}");
        }
        if (UIBorn)
        {
            SetBorn("G{0}");
        }
        // SetPosition, SetBorder and UpdateLockIcon are always called and do their own checks.
        SetPosition();
        if (IconBreakPoint != null)
        {
            SetBreak();
        }
        SetBorder();
        UpdateLockIcon(true);

        SetStarNew();
    }

    protected override void ClearUIInfo()
    {
        base.ClearUIInfo();
        CardEffectContainer.ExRemoveAllChildren();
    }

    /// <summary>
    /// The lock icon shows the stored Lock value only when Info supports locking and visible is
    /// true. In every other case it is hidden, and Info is cast to PlayerDB only on the locking
    /// path.
    /// </summary>
    public void UpdateLockIcon(bool visible = true)
    {
        if (LockIcon == null)
        {
            return;
        }
        if (Info.WithLockFunc)
        {
            if (visible)
            {
                LockIcon.SetActive(((PlayerDB)Info).Lock);
            }
            else
            {
                LockIcon.SetActive(false);
            }
        }
        else
        {
            LockIcon.SetActive(false);
        }
    }

    /// <summary>
    /// CardEffects is indexed by star count. For example, with Star 2 and four entries, the
    /// container is cleared and then gets CardEffects[2]. If Star is at or past the array length,
    /// the container is left unchanged.
    /// </summary>
    protected void SetBorder()
    {
        if (CardEffects.Length > Info.Star)
        {
            CardEffectContainer.ExRemoveAllChildren();
            if (CardEffects[Info.Star] != null)
            {
                CardEffectContainer.ExAddChild(CardEffects[Info.Star]);
            }
        }
    }

    /// <summary>
    /// Hiding clears the effect container. Showing rebuilds it from the current star count through
    /// SetBorder.
    /// </summary>
    public void ShowBorder(bool show)
    {
        if (!show)
        {
            CardEffectContainer.ExRemoveAllChildren();
        }
        else
        {
            SetBorder();
        }
    }

    private void SetBreak()
    {
        //Break
        MainControl.Instance.SourceManager.SetIconBreak(IconBreakPoint, Info.Break, Info.AwakeStep);
    }

    public virtual void SetAttribute()
    {
        MainControl.Instance.SourceManager.AttributeIconSetting.Set(UIAttribute, Info.Attribute, false);
    }

    public virtual void SetName(string format = "{0}")
    {
        SetTextContent(UIName, string.Format(format, Info.Name));
    }

    public virtual void SetLevel(string format = "{0}")
    {
        SetTextContent(UILevel, string.Format(format, Info.Level));
    }

    public virtual void SetBorn(string format = "{0}")
    {
        SetTextContent(UIBorn, string.Format(format, Info.Born));
    }

    public virtual void SetPosition()
    {
        if (UIPosition == null)
        {
            return;
        }
        MainControl.Instance.SourceManager.SepIconSetting.Set(UIPosition, Info.Sep, false);
    }

    /// <summary>
    /// The subscribe and unsubscribe calls are paired on enable and disable, so inactive cards
    /// receive no events.
    /// </summary>
    public void OnEnable()
    {
        PlayerBigCardV2.BigCardEvent.AddCallback(PlayerBigCardEventType.Update_Lock, UpdateFromPlayerBigCard);
    }

    public void OnDisable()
    {
        PlayerBigCardV2.BigCardEvent.RemoveCallback(PlayerBigCardEventType.Update_Lock, UpdateFromPlayerBigCard);
    }

    /// <summary>
    /// obj[0] must be the PlayerDB whose lock changed. Events for other players are ignored, and
    /// the local Lock value is updated so that a later UpdateLockIcon shows the new state.
    /// </summary>
    private void UpdateFromPlayerBigCard(object[] obj = null)
    {
        if (Info == null)
        {
            return;
        }
        PlayerDB player = (PlayerDB)obj[0];
        if (Info.WithLockFunc)
        {
            if (player.PlayerId != Info.PlayerId)
            {
                return;
            }
            if (LockIcon)
            {
                LockIcon.SetActive(player.Lock);
            }
            ((PlayerDB)Info).Lock = player.Lock; 
        }
    }
}
