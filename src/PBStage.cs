/*
 * Extends the stage manager with this game's stage tables and with loading-mask wrappers.
 * ExInitialize runs the base initialization, then assigns the prefab-path map for controller
 * stages and the scene-name map for stages that are whole scenes. ExChangeScene and
 * ExRestoreLastScene show the loading mask, yield on the base coroutine and then hide the mask.
 * CheckEndStage asks an open stage whether it may close before running a callback.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Engine.Stage;

/// <summary>
/// 全局頁面管理
/// </summary>
public class PBStage : StageManager
{
    #region Static Property

    public static SID SubUISID { get; set; }

    #endregion

    public static void ExInitialize(string defaultRootName, SID defaultSID = SID.NONE)
    {
        StageManager.Initialize(defaultRootName, defaultSID);
        // Keys are stage ids; values are the resource paths of each UI stage's controller prefab.
        // The assignment replaces whatever map the field held before.
        _stageFileMap = new Dictionary<SID, string>() { 
            { SID.MainController, "prefabs/Main/MainController"},
            { SID.CityController, "prefabs/City/CityController"},
            { SID.TeamController, "prefabs/Team/TeamController"},
            { SID.EditController, "prefabs/Edit/EditController"},
            { SID.EnhanceController, "prefabs/Enhance/EnhanceController"},
            { SID.FireController, "prefabs/Fire/FireController"},
            { SID.GrantController, "prefabs/Grant/GrantController"},
            { SID.PlayerListController, "prefabs/PlayerList/PlayerListController"},
            { SID.EvolutionController, "prefabs/Evolution/EvolutionController"},


            { SID.DiplomacyMenuController, "prefabs/Team/DiplomacyMenuController"},
            { SID.FightMenuController, "prefabs/Team/FightMenuController"},
            { SID.PalaceMenuController, "prefabs/Team/PalaceMenuController"},
            { SID.HeroExchangeController, "prefabs/HeroExchange/HeroExchangeController"},
            //卡包倉庫
            { SID.CardPackController,"prefabs/CardPack/CardPackController"},
            { SID.DevelopController,"prefabs/Develop/DevelopController"},
            { SID.OfficeController, "prefabs/Office/OfficeController"},
            { SID.CitadelController, "prefabs/Citadel/CitadelController"},
            { SID.MapController, "prefabs/Map/MapController"},
            { SID.MarketController, "prefabs/Market/MarketController"},
            { SID.MarketDepositController, "prefabs/Market/MarketDepositController"},
            { SID.TechnologyController, "prefabs/Technology/TechnologyController"},
            { SID.MailController, "prefabs/Mail/MailController"},
            { SID.JigsawController, "prefabs/Jigsaw/JigsawController"},
            { SID.BattleReadyController, "prefabs/BattleReady/BattleReadyController"},
            { SID.CrossController, "prefabs/Cross/CrossController"},
            { SID.RobController, "prefabs/Rob/RobController"},
            { SID.DiplomacyController, "prefabs/Diplomacy/DiplomacyController"},
            { SID.CollectionController, "prefabs/Collection/CollectionController"},
            { SID.TimelineController, "prefabs/Timeline/TimelineController"},
            { SID.AllianceController, "prefabs/Alliance/AllianceController"},
        };

        // Stages listed here map to scene names rather than prefabs; for example, BVController
        // maps to "BattleV2".
        _sceneMap = new Dictionary<SID, string>()
        { 
            { SID.LoginController, "Login"},
            { SID.MainMenuController, "Main"},
            { SID.BattleController, "Battle"},
            { SID.BVController, "BattleV2"},
        };
    }

    public static IEnumerator ExChangeScene(SID sid, object[] param = null, bool isRecord = true)
    {
        MainControl.Instance.ShowLoadingMask();
        // HideLoadingMask is reached only after this yield resumes. Until then, the mask stays up
        // while the base scene change runs.
        yield return CoroutineV2.Single(StageManager.ChangeScene(sid, param, isRecord)).Start();
        MainControl.Instance.HideLoadingMask();
    }
    public static IEnumerator ExRestoreLastScene(object[] param = null)
    {
        MainControl.Instance.ShowLoadingMask();
        // Same mask handling as ExChangeScene, wrapped around returning to the previously recorded
        // scene.
        yield return CoroutineV2.Single(StageManager.RestoreLastScene(param)).Start();
        MainControl.Instance.HideLoadingMask();
    }
    public static IEnumerator CheckEndStage(SID sid, Action callBack)
    {
        // param[0] starts as true, so the callback runs when no stage exists for sid or when the
        // stage leaves the value unchanged. The callback is also passed along in param[1].
        object[] param = new object[] { true, callBack };

        if (StageManager.HasStage(sid))
        {
            // The stage is cast to BaseUIStage, so a registered stage of any other type throws
            // InvalidCastException here.
            yield return CoroutineV2.StartCoroutine((((Assets.Common.Scripts.Stage.BaseUIStage)(StageManager.GetStage(sid))).CheckEndStage(param)));
        }

        // Read after the yield resumes; false keeps the user on the page and skips the callback.
        if ((bool)param[0])
        {
            // callBack must not be null whenever param[0] ends up true; otherwise this line throws
            // NullReferenceException.
            callBack.Invoke();
        }
    }
}
