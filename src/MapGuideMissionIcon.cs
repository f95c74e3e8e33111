/*
 * Lights the map's guide mission icon when the current guide achievement is solved. While enabled
 * and online, it listens for achievement completion and STOP_SHINE events, and OnDisable removes
 * those listeners only if OnEnable added them.
 */
using UnityEngine;

using HeavyDutyInspector;
using Assets.Common.Scripts.Datas.UIData;
using Common.Data;
using Assets.Common.Scripts.Datas;
using Engine.Net;

public class MapGuideMissionIcon : MonoBehaviour
{
    [Comment("更新提示 LIGHT Icon", CommentType.Info)]
    public GameObject LightIcon;

    private bool callbacksAdded;

    public void OnEnable()
    {
        // When offline, no listeners are added and the icon keeps its last state. OnDisable removes
        // only the listeners that were added.
        if (!NetManager.IsConnectToServer()) return;
        PBDatas.AchieveData.Event.AddCallback(AchieveEventType.COMPLETE, OnCompleteAchieve);
        PBDatas.MainMenuData.Event.AddCallback(MainMenuEventType.STOP_SHINE, OnStopShine);
        callbacksAdded = true;
        UpdateIcon();
    }


    public void UpdateIcon() {
        // A missing AchieveInfo counts as unsolved, and the result drives both the Animator and
        // the light.
        bool isComplete = mapUIData.AchieveInfo != null ? mapUIData.AchieveInfo.Solve : false;
        gameObject.GetComponent<Animator>().enabled = isComplete;
        LightIcon.SetActive(isComplete);
    }

    void OnCompleteAchieve(object[] param)
    {
        int achieveId = mapUIData.GuideMissionAchieveId ;
        bool isComplete = mapUIData.AchieveInfo != null ? mapUIData.AchieveInfo.Solve : false;
        if ((int)param[0] == achieveId)
        {
            // Only turns the light on: the event must be for the current guide achievement, the
            // achievement must be solved and the panel must be closed. Turning the light off is
            // left to UpdateIcon.
            if (isComplete && !mapUIData.ShowGuideMission)
            {
                LightIcon.SetActive(true);
            }
        }
    }

    MapUIData mapUIData { get { return PBDatas.UIDatas.UI(SID.MapController) as MapUIData; } }

    void OnStopShine(object[] param)
    {
        var Icon = (MainMenuBtnShineType)(int)param[0];
        // Only the guide mission STOP_SHINE, as sent after a reward is received, triggers a
        // refresh.
        if (Icon != MainMenuBtnShineType.GUIDE_MISSION) { return; }
        UpdateIcon();
    }


    public void OnDisable()
    {
        if (!callbacksAdded) return;
        callbacksAdded = false;
        PBDatas.AchieveData.Event.RemoveCallback(AchieveEventType.COMPLETE, OnCompleteAchieve);
        PBDatas.MainMenuData.Event.RemoveCallback(MainMenuEventType.STOP_SHINE, OnStopShine);
    }
}
