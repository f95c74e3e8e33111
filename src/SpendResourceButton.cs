/*
 * A button that charges a resource. It shows a cost and tints it white or red depending on whether
 * the player's current amount of the chosen resource covers that cost. Clicks pass to the base
 * button only when the player can pay; otherwise a not-enough message may be shown. UpdateState is
 * subscribed to the user-data event for the button's resource type, so the tint follows balance
 * changes. SetType moves that subscription when the type changes.
 */
using HeavyDutyInspector;
using UnityEngine.UI;
using UnityEngine;
using System;
using UpdateUserData.Event;

public class SpendResourceButton : ButtonEx2
{
    [Comment("消費", CommentType.Info)]
    public Text UICost;

    [Comment("消費 種類", CommentType.Info)]
    public UpdateUserData.Event.UpdateUserDataType Type;

    private int _itemId = 0;
    /// <summary>
    /// Stays -1 until SetCost runs, so before a cost is set IsCanSpend is true for any non-negative
    /// balance.
    /// </summary>
    private int _cost = -1;

    protected override void Start()
    {
        base.Start();
        if (Common.Data.PBDatas.UserData != null)
        {
            // Subscribes only when user data exists; SetType, by contrast, uses it without a
            // check.
            Common.Data.PBDatas.UserData.UserEvent.AddCallback(Type, UpdateState);
        }
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        if (Common.Data.PBDatas.UserData != null)
        {
            Common.Data.PBDatas.UserData.UserEvent.RemoveCallback(Type, UpdateState);
        }
    }

    public void SetType(UpdateUserDataType type, int itemId = 0)
    {
        // Removes the callback for the old type before switching, then subscribes for the new one;
        // itemId only matters for TOKEN.
        Common.Data.PBDatas.UserData.UserEvent.RemoveCallback(Type, UpdateState);
        Type = type;
        _itemId = itemId;
        Common.Data.PBDatas.UserData.UserEvent.AddCallback(Type, UpdateState);
    }

    public void SetCost(int cost, string format = "{0}")
    {
        if (UICost != null)
        {
            // format receives the cost as {0}, e.g. SetCost(300, "x{0}") shows x300; the tint is
            // refreshed right after.
            UICost.text = string.Format(format, cost);
        }
        _cost = cost;
        UpdateState();
    }

    public bool IsCanSpend()
    {
        var userData = Common.Data.PBDatas.UserData;
        // Any type without a case here returns false, so its clicks never reach the base button.
        switch (Type)
        {
        case UpdateUserData.Event.UpdateUserDataType.GOLD:
            return userData.Gold >= _cost;
        case UpdateUserData.Event.UpdateUserDataType.MONEY:
            return userData.Money >= _cost;
        case UpdateUserData.Event.UpdateUserDataType.STAMINA:
            return userData.Stamina >= _cost;
        case UpdateUserData.Event.UpdateUserDataType.CROSS_KEY:
            return userData.CrossKey >= _cost;
        case UpdateUserData.Event.UpdateUserDataType.TOKEN:
            // TOKEN checks the balance of the specific token whose id was given to SetType.
            return userData.GetToken(_itemId) >= _cost;
        }
        return false;
    }

    private void ShowMsg()
    {
        // For MONEY, CROSS_KEY and unlisted types no message is shown.
        switch (Type)
        {
        case UpdateUserData.Event.UpdateUserDataType.GOLD:
            CommonMessage.NotEnoughGold();
            break;
        case UpdateUserData.Event.UpdateUserDataType.MONEY:
            break;
        case UpdateUserData.Event.UpdateUserDataType.STAMINA:
            CommonMessage.NotEnoughStamina();
            break;
        case UpdateUserData.Event.UpdateUserDataType.CROSS_KEY:
            break;
        case UpdateUserData.Event.UpdateUserDataType.TOKEN:
            CommonMessage.NotEnoughByType(ResourceItemType.TOKEN, _itemId);
            break;
        }
    }

    /// <summary>
    /// param is unused; the signature matches the event callback so this method can be registered
    /// directly.
    /// </summary>
    public void UpdateState(object[] param = null)
    {
        if (UICost != null)
        {
            UICost.color = IsCanSpend() ? Color.white : Color.red;
        }
    }

    override public void OnPointerClick(UnityEngine.EventSystems.PointerEventData eventData)
    {
        // A non-interactable button ignores clicks entirely, so no message appears either.
        if (interactable)
        {
            if (IsCanSpend())
            {
                base.OnPointerClick(eventData);
            }
            else
            {
                ShowMsg();
            }
        }
    }

    protected override void Normal()
    {
        base.Normal();
        if (UICost != null)
        {
            // Normal and Disable switch the cost label's material along with the base visuals;
            // null restores the default material.
            UICost.material = null;
        }
    }

    protected override void Disable()
    {
        base.Disable();
        if (UICost != null)
        {
            UICost.material = Control.TextDisableMaterial;
        }
    }

    /// <summary>
    /// Maps resource item kinds to the matching event types, returning NONE for any kind not
    /// listed. Unlike IsCanSpend, it also covers ROB_POINT, INTERNAL, OFFICE_POINT and
    /// FRIEND_STONE.
    /// </summary>
    public static UpdateUserData.Event.UpdateUserDataType ResourceTypeToUpdataDataEvent(ResourceItemType itemType)
    {
        switch (itemType)
        {
        case ResourceItemType.GOLD:
            return UpdateUserData.Event.UpdateUserDataType.GOLD;
        case ResourceItemType.MONEY:
            return UpdateUserData.Event.UpdateUserDataType.MONEY;
        case ResourceItemType.STAMINA:
            return UpdateUserData.Event.UpdateUserDataType.STAMINA;
        case ResourceItemType.CROSS_KEY:
            return UpdateUserData.Event.UpdateUserDataType.CROSS_KEY;
        case ResourceItemType.ROB_POINT:
            return UpdateUserData.Event.UpdateUserDataType.ROB_POINT;
        case ResourceItemType.INTERNAL:
            return UpdateUserData.Event.UpdateUserDataType.INTERNAL;
        case ResourceItemType.OFFICE_POINT:
            return UpdateUserData.Event.UpdateUserDataType.OFFICE_POINT;
        case ResourceItemType.FRIEND_STONE:
            return UpdateUserData.Event.UpdateUserDataType.FRIEND_STONE;
        case ResourceItemType.TOKEN:
            return UpdateUserData.Event.UpdateUserDataType.TOKEN;
        }
        return UpdateUserData.Event.UpdateUserDataType.NONE;
    }
}
