/*
 * Stamina version of the top bar energy counter. Initial sets the tip string and item ids, reads
 * the total recovery time and subscribes to STAMINA and STAMINA_EXTRA_TIME, and Delect
 * unsubscribes. While a duration tip is open, updateTipMode makes each duration event reload the
 * total time and rewrite the tip. The tip's UPDATE event turns that mode off.
 */
using UnityEngine;
using System;
using Common.Data;
using Common.Settings;
using Assets.Tip.Scripts.Events;

public class TopBarStaminaObj : TopBarEnergyObj
{
    private bool updateTipMode;

    public override TopBarObj Type
    {
        get
        {
            return TopBarObj.TopBarStaminaObj;
        }
    }

    public override void Initial()
    {
        _strID = 2000;
        _itemID = 3;
        _totalTime = PBDatas.UserData.StaminaTotalDuration;
        PBDatas.UserData.UserEvent.AddCallback(UpdateUserData.Event.UpdateUserDataType.STAMINA, OnUpdateStamina);
        PBDatas.UserData.UserEvent.AddCallback(UpdateUserData.Event.UpdateUserDataType.STAMINA_EXTRA_TIME, OnUpdateStaminaDuration);
    }

    public override void Delect()
    {
        PBDatas.UserData.UserEvent.RemoveCallback(UpdateUserData.Event.UpdateUserDataType.STAMINA, OnUpdateStamina);
        PBDatas.UserData.UserEvent.RemoveCallback(UpdateUserData.Event.UpdateUserDataType.STAMINA_EXTRA_TIME, OnUpdateStaminaDuration);
    }

    public override void ResetObj()
    {
        OnUpdateStamina();
        OnUpdateStaminaDuration();
    }

    public void OnUpdateStamina(object[] param = null)
    {
        var stamina = PBDatas.UserData.Stamina;
        // The max comes from the level table for the current level.
        var staminaMax = PBSettingsV3.Level.GetUserStamina(PBDatas.UserData.Level);
        SetEnergyNum(stamina, staminaMax);
        SetEnergyBar(stamina, staminaMax);

        // Only event calls carry a param, and its first value is shown as a resource tip, so the
        // ResetObj refresh shows none.
        if (param != null && gameObject != null)
        {
            ShowResourceTip((int)param[0], gameObject);            
        }
    }

    public override void ShowDurationTip()
    {
        // The tip first opens with the cached fields. OnUpdateStaminaDuration, now in update mode,
        // then reloads the times and rewrites the tip.
        updateTipMode = true;
        base.ShowDurationTip();
        OnUpdateStaminaDuration();
        if (_duration > 0)
        {
            TipManager.TipDataEvents.AddCallback(TipDataType.UDPATE, OnUpdateMode);
        }
    }

    public override Vector3 EngerTipPosition
    {
        get
        {
            return new Vector3(-50, 560, 0);
        }
    }

    public override Vector3 getPosition
    {
        get
        {
            return new Vector3(0, 400, 0);
        }
    }

    private void OnUpdateMode(object[] obj = null)
    {
        updateTipMode = false;
        // Matches ShowDurationTip, which subscribes only when _duration is positive.
        if (_duration > 0)
        {
            TipManager.TipDataEvents.RemoveCallback(TipDataType.UDPATE, OnUpdateMode);
        }
    }

    public void OnUpdateStaminaDuration(object[] param = null)
    {
        _duration = PBDatas.UserData.StaminaDuration;
        if (updateTipMode)
        {
            _totalTime = PBDatas.UserData.StaminaTotalDuration;
            TipManager.updateTip(TipStr);
        }
    }

    public void OnBuyStamina()
    {
        SimpleMarket.Create(StoreType.RESTORE_STAMINA, ResourceItemType.NONE);
    }
}
