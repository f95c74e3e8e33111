/*
 * Base class for a button-backed UI element that shows one IResourceItem. ResetUI stores the item,
 * optional params and an optional recovery container, then calls InitialUIInfo, which rebinds the
 * click and long-press listeners. ClearUI drops those references and unbinds the listeners through
 * ClearUIInfo. OnDestroyObj uses the stored container to decide which GameObject to destroy.
 */
using HeavyDutyInspector;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public abstract class BaseResourceObj : BaseUI
{
    [Comment("按鈕", CommentType.Info)]
    public LongPressButton UIBtn;

    /// <summary>
    /// Set only through ResetUI and cleared by ClearUI. OnLongPressDown reads it, so it must be set
    /// before the long-press listener can fire.
    /// </summary>
    public IResourceItem Item { get; private set; }
    public object[] Param { get; set; }
    public ResourceRecoveryContainer RecoveryContainer { get; set; }

    /// <summary>
    /// Use this overload when the element has no recovery container. It clears any container left
    /// from an earlier ResetUI, so OnDestroyObj then destroys this object itself.
    /// </summary>
    public void ResetUI(IResourceItem Info, object[] param = null)
    {
        Item = Info;
        Param = param;
        RecoveryContainer = null;
        InitialUIInfo();
    }
    public void ResetUI(IResourceItem item, ResourceRecoveryContainer recoveryContainer, object[] param = null)
    {
        Item = item;
        Param = param;
        RecoveryContainer = recoveryContainer;
        InitialUIInfo();
    }

    /// <summary>
    /// Overrides that skip the base call leave the button's listeners as they were.
    /// </summary>
    protected virtual void InitialUIInfo()
    {
        this.ResetClickEvent(OnClick);
        this.ResetLongPressDownEvent(OnLongPressDown);
    }

    public void ClearUI()
    {
        Item = null;
        Param = null;
        RecoveryContainer = null;
        ClearUIInfo();
    }

    /// <summary>
    /// With a container set, its whole GameObject is destroyed instead of this component's own
    /// GameObject.
    /// </summary>
    public void OnDestroyObj()
    {
        if (!RecoveryContainer.ExIsNull())
        {
            Destroy(RecoveryContainer.gameObject);
        }
        else
        {
            Destroy(this.gameObject);
        }
    }

    /// <summary>
    /// Runs after the references are nulled. Removing the long-press listener here keeps
    /// OnLongPressDown from reaching a null Item.
    /// </summary>
    protected virtual void ClearUIInfo()
    {
        this.ResetClickEvent();
        this.ResetLongPressDownEvent();
    }

    /// <summary>
    /// A null call only removes every listener, so the button ends up with nothing bound. Without a
    /// UIBtn, nothing happens.
    /// </summary>
    public void ResetClickEvent(UnityAction call = null)
    {
        if (UIBtn != null)
        {
            UIBtn.OnClick.RemoveAllListeners();
            if (call != null)
            {
                UIBtn.OnClick.AddListener(call);
            }
        }
    }

    public void ResetLongPressDownEvent(UnityAction call = null)
    {
        if (UIBtn != null)
        {
            UIBtn.OnLongPressDown.RemoveAllListeners();
            if (call != null)
            {
                UIBtn.OnLongPressDown.AddListener(call);
            }
        }
    }

    public void OnClick()
    {

    }
    public void OnLongPressDown()
    {
        DebugEx.Log("BaseResourceObj OnLongPressDown");
        // The card is added under the current canvas. For UncountableResourceItem, this only logs
        // an error and returns null.
        Item.AddBigCardObj(MainControl.NowCanvas, null);
    }
    public virtual void HideCount()
    {

    }
}
