/*
 * Builds a citadel team panel from a prefab under the given parent. It adds a title whose return
 * button opens the team stage, but skips the title when there is no server connection.
 */
using UnityEngine;
using System;
using HeavyDutyInspector;

public class CitadelTeam : MonoBehaviour
{
    private static Action arp;

    public static GameObject addObject(GameObject parent)
    {
        GameObject _templete = Resources.Load("Citadel/Prefab/CitadelTeamPf", typeof(GameObject)) as GameObject;
        GameObject _gameObject = parent.ExAddChild(_templete);
        _gameObject.transform.GetComponent<CitadelTeam>().init();
        return _gameObject;
    }

    private void init()
    {
        if (!Engine.Net.NetManager.IsConnectToServer()) { return; }
        UITitle.CreateTitle(this.gameObject, Common.Settings.PBSettingsV3.String[1551].Msg, OnReturn);
    }

    public System.Action OnReturn
    {
        get
        {
            return () =>
            {
                CoroutineV2.StartCoroutine(MainMenuController.ShowTheme(SID.TeamController, null));
            };
        }
    }
}
