/*
 * Raises OnValueChanged with its configured SID when OpenUI is called, so listeners wired in the
 * inspector can open that UI; it also runs in edit mode.
 */
using UnityEngine; using System.Collections;
using UnityEngine.EventSystems;
using Common.GameDatas;
using System;
using Common.Settings;
using HeavyDutyInspector;
using Engine.Net;

[ExecuteInEditMode]
public class MainButton : UIBehaviour
{
    [Serializable]
    public class OnValueChangedEvent : UnityEngine.Events.UnityEvent<SID> { }

    [Comment("狀態改變事件")]
    public OnValueChangedEvent OnValueChanged = new OnValueChangedEvent();

    public SID SID;

    public void OpenUI()
    {
        this.OnValueChanged.Invoke(SID);
    }
}
