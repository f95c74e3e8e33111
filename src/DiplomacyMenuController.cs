/*
 * Embassy menu stage. On awake it always plays the alliance background music. When connected, it
 * also adds a title bar whose return action goes back to the city and raises the stage to the
 * highest order. GoDiplomacy opens the embassy stage and passes this stage's SID as the origin.
 */
using System;
using System.Collections;
using Assets.Common.Scripts.Components;using Common.Audio;
using UnityEngine;

using Assets.Common.Scripts.Stage;
using Engine.Net;
// 外交主畫面
public class DiplomacyMenuController : BaseUIStage
{
    #region 初始化

    public override SID NowSID
    {
        get { return SID.DiplomacyMenuController; }
    }

    public override void AwakeStage()
    {
        // Without a server connection no title bar is created, so the return action is never wired
        // up.
        if (NetManager.IsConnectToServer())
        {
            UITitle.CreateTitle(gameObject, "外交", OnReturn, null);
            gameObject.transform.ExSetHighestOrder();
        }
        
        PBAudio.Play(AudioID.BG_Alliance);
    }

    public override IEnumerator ShowStage(SID fromSid, object[] param)
    {
        yield break;
    }

    public override void EndStage()
    {   
    }

    public System.Action OnReturn
    {
        get
        {
            return () =>
            {

                // The return action passes no parameter to the city stage.
                CoroutineV2.StartCoroutine(MainMenuController.ShowTheme(SID.CityController, null));
            };
        }
    }
    #endregion


    public void GoDiplomacy()
    {
        CoroutineV2.StartCoroutine(MainMenuController.ShowTheme(SID.DiplomacyController,SID.DiplomacyMenuController));
    }
}
