/*
 * Runs the battle scene from loading to settlement. ShowStage takes a BattleDataV2 from param[0],
 * initializes and preloads the registered view managers, then either starts a fresh battle or
 * replays a saved list of handles. Each player action goes through a RunXxx method. That method
 * first appends a [state, param] handle to BData.Restore and writes the seed and handle log to
 * PlayerPrefs, then executes it through Run. Run changes state, plays its view and chains into
 * SelfDead, EnemyDead or the state's next state. Static request methods fetch battle data from the
 * server and enter this stage. Settlement methods send the handle log and clear the saved copy
 * once the server accepts it. The remaining helpers turn action results into sequenced or
 * staggered animations on view objects.
 */
namespace Battle.View
{
  using Battle.Data;
  using Common;
  using Common.Audio;
  using Common.Data;
  using Engine.Net;
  using Engine.Resource;
  using Engine.Stage;
  using HeavyDutyInspector;
  using System;
  using System.Collections;
  using System.Collections.Generic;
  using UnityEngine;
  using UnityEngine.UI;
  using Settings = Common.Settings;

  public class BVController : BaseStage
  {
    // 存取PlayerPrefs的key
    public const string PlayerPrefs_BattleData = "PlayerPrefs_BattleData";

    [Comment("3D特效位置", CommentType.Info)]
    public GameObject Effect3DLayer;

    [Comment("底部畫布", CommentType.Info)]
    public GameObject BottomCanvas;

    [Comment("戰鬥資源", CommentType.Info)]
    public BattleSourceManager Source;

    [Comment("敵方控制器", CommentType.Info)]
    public BVMonsterManager MonsterManager;

    [Comment("地圖控制器", CommentType.Info)]
    public BVMapManager MapManager;

    [Comment("拼圖箱", CommentType.Info)]
    public BVShapeManager ShapeManager;

    [Comment("玩家資訊", CommentType.Info)]
    public BVPlayManager PlayManager;

    [Comment("Tip層", CommentType.Info)]
    public BVTipManager TipManager;

    [Comment("特效層", CommentType.Info)]
    public BVEffectManager EffectManager;

    [Comment("戰鬥資訊", CommentType.Info)]
    public BVInfoManager BattleInfoManager;

    [Comment("戰鬥訊息", CommentType.Info)]
    public BVMsgManager BattleMsgManager;

    [Comment("寶箱數量(1:銀 2:金 3:彩)", CommentType.Info)]
    public Text[] UITreasures;

    [Comment("主要遮罩", CommentType.Info)]
    public GameObject Mask;

    [Comment("主要畫布", CommentType.Info)]
    public GameObject BVCanvas;

    private static Action aok;

    /// <summary>
    /// Filled once in AwakeStage. The order of the adds is the order in which Initial, Preload,
    /// Restore and Delect run on the managers.
    /// </summary>
    private List<BVBaseManager> _managerGroups = new List<BVBaseManager>();

    #region BV主要變數

    public static void ClearBattleHandle()
    {
      // After this reset the parsed data has no "s" or "h" key. CheckBattleRestore then sends its
      // request without a seed and attaches an empty handle list. The reset runs after every
      // accepted settlement and on every failed restore status.
      PlayerPrefs.SetString(PlayerPrefs_BattleData, "[]");
    }

    /// <summary>
    /// Set in AwakeStage, so it points at the most recently awakened battle stage.
    /// </summary>
    public static BVController Instance { get; private set; }

    /// <summary>
    /// Assigned from param[0] in ShowStage. Nearly every instance method reads it, so they are only
    /// usable after the stage has been shown.
    /// </summary>
    public BattleDataV2 BData { get; set; }

    public BVRandom Random { get; protected set; }

    /// <summary>
    /// Written only by UpdateBattleTimer, from the remaining time the server returns.
    /// </summary>
    public bool IsTimeOut { get; private set; }

    public bool IsUpdateBattle { get; set; }

    public bool IsCheckTaunt { get; set; }

    public bool IsShapeCanRotation { get; set; }

    #endregion BV主要變數

    public override void AwakeStage()
    {
      // Instance is published before anything else, so other code can reach the controller while
      // the managers are still being set up.
      Instance = this;

      this._managerGroups.Add(MonsterManager); // 管理層
      this._managerGroups.Add(ShapeManager);   // 管理層
      this._managerGroups.Add(MapManager);     // 管理層
      this._managerGroups.Add(PlayManager);    // 管理層
      this._managerGroups.Add(TipManager);     // 管理層
      this._managerGroups.Add(EffectManager);  // 管理層
      this._managerGroups.Add(BattleMsgManager);     // 管理層
      this._managerGroups.Add(BattleInfoManager);    // 管理層

      // Defaults for a new stage: no battle update, no taunt check, and shape rotation allowed.
      this.IsUpdateBattle = false;
      this.IsCheckTaunt = false;
      this.IsShapeCanRotation = true;

      Random = new BVRandom();
      this.IsTimeOut = false;
    }

    public override IEnumerator ShowStage(SID fromSid, object[] param)
    {
      PBAudio.StopMusic();
      // InBattle passes a one-element array holding the BattleDataV2, so param[0] is always that
      // object when the stage is entered through InBattle.
      BData = (BattleDataV2)param[0];

      MainControl.Instance.SendLogScreen("Battle Stage");

      // Every manager's Initial runs synchronously before any Preload starts, so preloads can rely
      // on all managers being initialized.
      this._managerGroups.ForEach(manager => manager.Initial());

      // Loading starts at 20 and the remaining 80 is split evenly across the managers by integer
      // division. With the eight managers registered in AwakeStage, each preload adds 10, giving
      // 30, 40 and so on up to 100.
      int progress = 20;
      MainControl.Instance.SetLoadingPageProgress(progress);
      for (int i = 0, count = this._managerGroups.Count; i < count; i++)
      {
        yield return CoroutineV2.Single(this._managerGroups[i].Preload()).Start();
        progress += 80 / count;
        MainControl.Instance.SetLoadingPageProgress(progress);
      }

      // 依照選擇的戰鬥類型 開始戰鬥
      switch (this.BData.Restore.Type)
      {
        case BDRestore.RestoreType.None:
          CoroutineV2.Serial(MainControl.Instance.EnumeratorHideLoadingPage(), this.RunBattleStart()).Start();
          break;

        case BDRestore.RestoreType.Restore:
          // The saved handles are a JSON array of [stateType, param] pairs in the order the
          // actions were taken.
          Json handles = Json.Parse(BData.Restore.Handles.ToString());
          if (handles.Count > 0)
          {
            // The newest handle is held back. Only the earlier ones are restored silently; the
            // last one is replayed visibly after the loading page closes.
            Json lastHandle = handles.Remove(handles.Count - 1);
            if (handles.Count > 0)
            {
              // Order matters here: rebuild the earlier handles, hide loading, wait for the player
              // to confirm the restore notice, then replay the held-back action.
              CoroutineV2.Serial(this.RunBattleRestore(handles),
                MainControl.Instance.EnumeratorHideLoadingPage(),
                CommonMessage.CreateWaitingMsg(MainControl.Instance.SystemMsgLayer, MessageNormalMethod.CreateYes(Settings.PBSettingsV3.String[(int)Settings.OutStrings.RESTORE_BATTLE_ACTION_TIP].Msg)),
                RunReplay((BattleStateType)((int)lastHandle[0]), lastHandle[1])).Start();
            }
            else
            {
              // Only one handle was saved, so there is nothing to rebuild silently. The last
              // action is replayed right after loading closes.
              CoroutineV2.Serial(MainControl.Instance.EnumeratorHideLoadingPage(),
                RunReplay((BattleStateType)((int)lastHandle[0]), lastHandle[1])).Start();
            }
          }
          else
          {
            // An empty log means nothing was recorded, so the battle starts from the beginning as
            // in the None case.
            CoroutineV2.Serial(MainControl.Instance.EnumeratorHideLoadingPage(), this.RunBattleStart()).Start();
          }
          break;
      }
      // Start
      CoroutineV2.Single(this.UpdateBattleTimer()).Start();
    }

    public override void EndStage()
    {
      // Managers are torn down in the same order they were registered in AwakeStage.
      foreach (var manager in this._managerGroups)
      {
        manager.Delect();
      }
    }

    // 所有管理者還原
    public IEnumerator RestoreAllManager()
    {
      // Only builds the sequence. The managers' Restore coroutines run one after another in
      // registration order once the caller starts the returned enumerator.
      var list = new List<IEnumerator>();
      foreach (var manager in this._managerGroups)
      {
        list.Add(manager.Restore());
      }
      return CoroutineV2.Serial(list);
    }

    public static IEnumerator CheckBattleRestore(object[] result)
    {
      // Reads the locally saved battle. If a seed is present it is sent with the restore request;
      // otherwise the request is built without one.
      Json saveData = Json.Parse(PlayerPrefs.GetString(PlayerPrefs_BattleData, "[]"));
      RID186Request req = saveData.ContainsKey("s") ? new RID186Request((ulong)saveData["s"]) : new RID186Request();
      yield return NetManager.Send(req);
      if (req.IsResultCorrect())
      {
        if (req.Status == 0)
        {
          if (req.Result.ContainsKey("restore"))
          {
            // Attaches the locally saved handle log to the server's restore block under "h". When
            // nothing was saved, an empty array is attached instead.
            req.Result["restore"]["h"] = saveData.ContainsKey("h") ? Json.Parse((string)saveData["h"]) : Json.Parse("[]");
          }
          // Waits for the player's answer. Yes builds the battle data into result[0] for the
          // caller; No starts the cancel request in the background. result[0] is only written on
          // Yes.
          yield return CommonMessage.CreateWaitingMsg(MainControl.Instance.SystemMsgLayer, MessageNormalMethod.CreateYesNo(Settings.PBSettingsV3.String[(int)Settings.OutStrings.RESTORE_BATTLE_TIP].Msg, (o) =>
          {
            result[0] = new BattleDataV2(req.Result);
          }, (o) =>
          {
            CoroutineV2.Single(CancelBattleRestore()).Start();
          }));
        }
        else
        {
          // Any non-zero status discards the local log before the status is examined. If
          // IsResultCorrect fails, nothing is cleared or shown.
          ClearBattleHandle();
          // Status 11 and unknown statuses end silently. Status 12 shows the teaching-restore
          // failure message and ends. Status 13 breaks out of the switch and shows the general
          // restore failure message below.
          switch (req.Status)
          {
            case 11:
              yield break;

            case 12:
              yield return CommonMessage.CreateWaitingMsg(MainControl.Instance.SystemMsgLayer, MessageNormalMethod.CreateYes(Settings.PBSettingsV3.String[(int)Settings.OutStrings.RESTORE_BATTLE_TEACH_FAIL].Msg));
              yield break;

            case 13:
              break;

            default:
              yield break;
          }
          yield return CommonMessage.CreateWaitingMsg(MainControl.Instance.SystemMsgLayer, MessageNormalMethod.CreateYes(Settings.PBSettingsV3.String[(int)Settings.OutStrings.RESTORE_BATTLE_FAIL].Msg));
        }
      }
    }

    private static IEnumerator CancelBattleRestore()
    {
      // Sends the cancel request, but nothing here depends on its response.
      RID187Request req = new RID187Request();
      yield return NetManager.Send(req);
      if (req.IsResultCorrect())
      {
      }
    }

    #region 計時器

    /// <summary>
    /// Only PVP_CROSS battles have a time limit; for every other type this coroutine ends at once.
    /// The server returns the remaining seconds in "t". A positive value starts the on-screen
    /// timer. Zero or less marks the battle as timed out, and it is settled as TimeOut right away
    /// only if the battle is waiting for the player. In any other state just the flag is set.
    /// </summary>
    public IEnumerator UpdateBattleTimer()
    {
      // 天梯用 限時結算
      if (this.BData.Type == BattleType.PVP_CROSS)
      {
        // 獲取剩餘計算
        RID189Request req = new RID189Request();
        yield return NetManager.Send(req);
        if (req.IsResultCorrect() && req.Status == 0)
        {
          int sec = (int)req.Result["t"];
          if (sec > 0)
          {
            this.IsTimeOut = false;
            this.BattleInfoManager.SetTimer(sec);
          }
          else
          {
            this.IsTimeOut = true;
            if (this.BData.CurrectState == BattleStateType.WaitingForPlayer)
            {
              yield return CoroutineV2.Single(this.GetBattlePVPCrossResult(BattleResultType.TimeOut)).Start();
            }
          }
        }
      }
    }

    #endregion 計時器

    #region 戰鬥開始

    public IEnumerator RunBattleStart()
    {
      // The handle is saved before the state runs. If the app stops mid-animation, the action is
      // already in the log and can be replayed.
      this.AddHandle(BattleStateType.BattleStart);
      return this.Run(BattleStateType.BattleStart);
    }

    public IEnumerator RunBattleRestore(Json handles)
    {
      if (handles.Count > 0)
      {
        // The full handle list becomes the param of the Restore state.
        return this.Run(BattleStateType.Restore, handles);
      }
      // An empty log yields an empty routine, so the result can still be placed in a serial chain.
      return new EmptyRoutine();
    }

    /// <summary>
    /// 教學特別的start
    /// </summary>
    /// <returns></returns>
    public IEnumerator RunStepStartForTeach()
    {
      // Runs StepStart without recording a handle, so this step is not part of the saved log.
      return this.Run(BattleStateType.StepStart);
    }

    #endregion 戰鬥開始

    #region 放置拼圖所需的壓入資料

    /// <summary>
    /// 放置拼圖所需的壓入資料
    /// </summary>
    /// <returns></returns>
    public IEnumerator RunPutDownShape(BattleBoxType type, int boxIndex, Json putIndex)
    {
      // Builds the param array [boxType, boxIndex, putIndex]. This is the layout
      // PutDownShape(Json) reads back from data[0], data[1] and data[2].
      Json param = new Json();
      param.IsArray = true;
      param[0] = (int)type;
      param[1] = boxIndex;
      param[2] = putIndex;
      this.AddHandle(BattleStateType.PutDownShape, param);
      return this.Run(BattleStateType.PutDownShape, param);
    }

    #endregion 放置拼圖所需的壓入資料

    #region 拼圖展棄

    /// <summary>
    /// 拼圖展棄
    /// </summary>
    /// <returns></returns>
    public IEnumerator RunDumpShape(BattleBoxType type, int boxIndex)
    {
      // Builds the param array [boxType, boxIndex]. This is the layout RemoveShapes reads from
      // data[0] and data[1].
      Json param = new Json();
      param.IsArray = true;
      param[0] = (int)type;
      param[1] = boxIndex;
      this.AddHandle(BattleStateType.DumpShape, param);
      return this.Run(BattleStateType.DumpShape, param);
    }

    #endregion 拼圖展棄

    #region 進入展棄技能

    /// <summary>
    /// 進入展棄技能
    /// </summary>
    /// <param name="selectTargets"></param>
    public IEnumerator RunEnterDumpSkill(List<IBVActionObj> selectTargets)
    {
      // Each target is appended at index targets.Count as a [objType, objIndex] pair. For example,
      // two targets give [[typeA, i], [typeB, j]], and an empty selection gives an empty array.
      Json targets = new Json();
      targets.IsArray = true;
      foreach (var target in selectTargets)
      {
        targets[targets.Count] = Json.Parse(string.Format("[{0}, {1}]", (int)target.ObjType, target.ObjIndex));
      }

      this.AddHandle(BattleStateType.EnterDumpSkill, targets);
      return this.Run(BattleStateType.EnterDumpSkill, targets);
    }

    #endregion 進入展棄技能

    #region 取消展棄技能

    /// <summary>
    /// 取消展棄技能
    /// </summary>
    public IEnumerator RunCancelDumpSkill()
    {
      this.AddHandle(BattleStateType.CancelDumpSkill);
      return this.Run(BattleStateType.CancelDumpSkill);
    }

    #endregion 取消展棄技能

    #region 主動技能

    /// <summary>
    /// 主動技能
    /// </summary>
    /// <param name="orderId"></param>
    /// <param name="selectTargets"></param>
    public IEnumerator RunMainSkill(int orderId, List<IBVActionObj> selectTargets)
    {
      // Targets are encoded as [objType, objIndex] pairs, the same way RunEnterDumpSkill does. The
      // order id and that target array then become param[0] and param[1].
      Json targets = new Json();
      targets.IsArray = true;
      foreach (var target in selectTargets)
      {
        targets[targets.Count] = Json.Parse(string.Format("[{0}, {1}]", (int)target.ObjType, target.ObjIndex));
      }

      Json param = new Json();
      param[0] = orderId;
      param[1] = targets;
      this.AddHandle(BattleStateType.MainSkill, param);
      return this.Run(BattleStateType.MainSkill, param);
    }

    /// <summary>
    /// 選取目標
    /// </summary>
    /// <returns></returns>
    public IEnumerator RunSelectTarget(int orderId)
    {
      // The order id is the whole param, as a single Json value.
      Json param = Json.Parse(orderId);
      this.AddHandle(BattleStateType.SelectTarget, param);
      return this.Run(BattleStateType.SelectTarget, param);
    }

    #endregion 主動技能

    #region 接關

    /// <summary>
    /// 接關
    /// </summary>
    /// <returns></returns>
    public IEnumerator RunContinue()
    {
      // ContinueResult starts this after the server has accepted the continue request.
      this.AddHandle(BattleStateType.Continue);
      return this.Run(BattleStateType.Continue);
    }

    #endregion 接關

    #region 結束戰鬥(放棄)

    /// <summary>
    /// 放棄
    /// </summary>
    /// <returns></returns>
    public IEnumerator RunGiveUp()
    {
      // Recorded like any other action before the GiveUp state runs.
      this.AddHandle(BattleStateType.GiveUp);
      return this.Run(BattleStateType.GiveUp);
    }

    #endregion 結束戰鬥(放棄)

    #region 跳此步驟

    /// <summary>
    /// Records and runs JumpStep, a state that RunReplay also accepts.
    /// </summary>
    public IEnumerator RunJumpStep()
    {
      this.AddHandle(BattleStateType.JumpStep);
      return this.Run(BattleStateType.JumpStep);
    }

    #endregion 跳此步驟

    #region Dubug功能

    /// <summary>
    /// Goes straight to BattleWin. This is recorded too, so a restored battle replays the win.
    /// </summary>
    public IEnumerator RunDirectWin()
    {
      this.AddHandle(BattleStateType.BattleWin);
      return this.Run(BattleStateType.BattleWin);
    }

    #endregion Dubug功能

    /// <summary>
    /// Every recorded action rewrites the whole saved entry: the seed plus the complete handle
    /// list, with the new handle appended.
    /// </summary>
    private void AddHandle(BattleStateType type, Json param = null)
    {
      this.BData.Restore.AddHandle(type, param);
      SaveBattleData(this.BData);
    }

    /// <summary>
    /// Static so that InBattle can save the seed and handle log before the stage is created.
    /// Instance actions reuse it through AddHandle.
    /// </summary>
    private static void SaveBattleData(BattleDataV2 battleData)
    {
      Json dataJson = new Json();
      dataJson["s"] = battleData.Random.Seed;
      dataJson["h"] = battleData.Restore.Handles;
      PlayerPrefs.SetString(PlayerPrefs_BattleData, dataJson.ToString());
      DebugEx.Log("儲存戰鬥資料: " + (string)dataJson);
    }

    #region 戰鬥執行步驟

    protected IEnumerator Run(BattleStateType type, Json param = null)
    {
      // Does nothing for None, and does nothing once a battle result has been set. After
      // settlement, further actions and chained states become no-ops.
      if (type == BattleStateType.None || this.BData.ResultType != BattleResultType.None)
      {
        yield break;
      }

      // The mask blocks input for the whole chain. It stays on through every chained state and is
      // only turned off when a state ends with no follow-up.
      this.Mask.SetActive(true);

      // 執行此State
      var state = this.BData.ChangeState(type);
      // ChangeState switches BData to the new state and returns it. Its view coroutine plays fully
      // before any follow-up is chosen.
      yield return CoroutineV2.StartCoroutine(state.RunView(param));

      // 戰鬥是否真的要結束
      if (this.BData.User.UserObj.IsGameOver)
      {
        this.BData.User.UserObj.IsGameOver = false;
        yield return CoroutineV2.StartCoroutine(this.Run(BattleStateType.SelfDead));
      }
      else if (this.BData.Monster.IsClearMonster)
      {
        this.BData.Monster.IsClearMonster = false;
        yield return CoroutineV2.StartCoroutine(this.Run(BattleStateType.EnemyDead));
      }
      else if (state.GoToNextState != BattleStateType.None)
      {
        yield return CoroutineV2.StartCoroutine(this.Run(state.GoToNextState));
      }
      else
      {
        this.Mask.SetActive(false);
      }
    }

    #endregion 戰鬥執行步驟

    #region 戰鬥重現

    public IEnumerator RunReplay(Json data)
    {
      // Each value is a [stateType, param] pair, replayed to completion before the next one
      // starts.
      foreach (KeyValuePair<string, Json> pair in data)
      {
        yield return CoroutineV2.Single(this.RunReplay((BattleStateType)((int)pair.Value[0]), pair.Value[1])).Start();
      }
    }

    public IEnumerator RunReplay(BattleStateType type, Json param)
    {
      // Replays call Run directly and never AddHandle, so replaying the log does not append to it.
      // States outside this list throw NotSupportedException.
      switch (type)
      {
        case BattleStateType.BattleStart:
        case BattleStateType.StepStart:
        case BattleStateType.Trigger:
        case BattleStateType.PutDownShape:
        case BattleStateType.DumpShape:
        case BattleStateType.MainSkill:
        case BattleStateType.SelectTarget:
        case BattleStateType.EnemyActive:
        case BattleStateType.EnemyAction:
        case BattleStateType.EnemyDead:
        case BattleStateType.SelfDead:
        case BattleStateType.ContinueOrNot:
        case BattleStateType.JumpStep:
        case BattleStateType.Syste:
        case BattleStateType.BattleWin:
          return this.Run(type, param);

        default:
          throw new NotSupportedException("未定義的戰鬥重現步驟 : " + type);
      }
    }

    #endregion 戰鬥重現

    public IEnumerator CreateDialogue(int dialogueSetId)
    {
      // The dialogue check runs synchronously, so the coroutine finishes in the same frame.
      Dialogue.DialogueManager.CheckBattleStepDialogue(MainControl.NowCanvas, dialogueSetId);
      yield break;
    }

    public void OnLeave(BattleResultType resultType)
    {
      // A jigsaw story is only considered for a won PVE battle. For example, a win with JigsawId 0
      // still goes straight back to the map.
      int id = 0;
      if (resultType == BattleResultType.Win && this.BData.Type == BattleType.PVE)
        id = BData.Info.JigsawId;

      if (id != 0)
      {
        // Shows the ending story first; its completion callback then switches back to the map
        // theme.
        CoroutineV2.StartCoroutine(StoryManager.AddJigsawStoryAndShow(StoryProgressType.END, id, BData.Info.StoryData, false, string.Empty,
          () => {
            CoroutineV2.StartCoroutine(MainMenuController.ShowTheme(SID.MapController, SID.BVController));
          }));
      }
      else
      {
        CoroutineV2.StartCoroutine(MainMenuController.ShowTheme(SID.MapController, SID.BVController));
      }
    }

    #region 進入戰鬥

    private static IEnumerator InBattle(BattleDataV2 battleData)
    {
      // Any cost the server reports for entering the battle is applied to local resources before
      // the scene changes.
      if (battleData.Pay != null)
        ResourceManager.AddResourceItemsFromServer(battleData.Pay);
      // Saves the new battle's seed and handles before loading, so a crash during the scene change
      // can still be restored.
      SaveBattleData(battleData);

      // Passes the data as param[0], which ShowStage casts to BattleDataV2.
      yield return CoroutineV2.Serial(
        MainControl.Instance.EnumeratorShowLoadingPage(),
        StageManager.ChangeScene(SID.BVController, new object[] { battleData }, true)).Start();
    }

    public static IEnumerator GetPVEBattleData(BattleSelectData selectData)
    {
      // Sends the foothold, order and battle team. If IsResultCorrect fails, nothing else happens
      // here.
      RID180Request req = new RID180Request(selectData.FootholdID, selectData.Order, selectData.GetBattleTeamJson);
      yield return NetManager.Send(req);
      if (req.IsResultCorrect())
      {
        if (req.Status == 0)
        {
          // The GM's stage quick sweep (GameDefine.IsBattlePass) settles the stage at once.
          if (GameDefine.IsBattlePass)
          {
            yield return CoroutineV2.Single(GetQuickPVEResult()).Start();
            yield break;
          }
          BattleDataV2 bData = null;
          // The server's "type" chooses the data class. TEACH_3 gets its own subclass and every
          // other type uses the base class.
          BattleType type = (BattleType)((int)req.Result["type"]);
          switch (type)
          {
            case BattleType.TEACH_3:
              bData = new BattleTeach3Data(req.Result);
              break;

            default:
              bData = new BattleDataV2(req.Result);
              break;
          }
          // The start story plays before the battle is entered.
          yield return CoroutineV2.Serial(StoryManager.AddJigsawStoryAndShow(StoryProgressType.START, bData.Info.JigsawId, bData.Info.StoryData, false, string.Empty), InBattle(bData)).Start();
        }
        else if (req.Status == 17)
        {
          // Status 17 has its own dedicated message instead of the generic error text.
          CommonMessage.NotEnoughPacketSpaceToBattle();
        }
        else
        {
          // Maps known statuses to message text. An unmapped status passes an empty string to
          // ShowNetErrorMsg.
          string error = string.Empty;
          switch (req.Status)
          {
            case 11:
              error = "關卡資料錯誤";
              break;

            case 12:
              error = "關卡尚未攻略";
              break;

            case 13:
              error = "體力不足";
              break;

            case 14:
              error = "參戰陣容錯誤";
              break;

            case 15:
              error = "好友錯誤";
              break;

            case 16:
              error = "兵器不足";
              break;

            case 18:
              error = "是潮汐已不可使用";
              break;

            default:
              break;
          }
          MainControl.ShowNetErrorMsg(error);
        }
      }
    }

    public static IEnumerator GetPVPCrossBattleData(BattleSelectData selectData)
    {
      // Same flow as the PVE entry, but without story or quick sweep, and with this request's own
      // status meanings.
      RID181Request req = new RID181Request(selectData.GetBattleTeamJson);
      yield return NetManager.Send(req);
      if (req.IsResultCorrect())
      {
        if (req.Status == 0)
        {
          BattleDataV2 bData = new BattleDataV2(req.Result);
          yield return CoroutineV2.Single(InBattle(bData)).Start();
        }
        else
        {
          string error = string.Empty;
          switch (req.Status)
          {
            case 11:
              error = "玩家不存在";
              break;

            case 12:
              error = "體力不足";
              break;

            case 13:
              error = "天梯狀態錯誤";
              break;

            case 14:
              error = "參戰陣容錯誤";
              break;

            case 15:
              error = "好友錯誤";
              break;

            case 16:
              error = "兵器不足";
              break;

            default:
              break;
          }
          MainControl.ShowNetErrorMsg(error);
        }
      }
    }

    public static IEnumerator GetPVPCitadelBattleData(BattleSelectData selectData)
    {
      // Citadel entry. Only statuses 14 and 15 have their own text; any other failure shows an
      // empty message.
      RID183Request req = new RID183Request(selectData.GetBattleTeamJson);
      yield return NetManager.Send(req);
      if (req.IsResultCorrect())
      {
        if (req.Status == 0)
        {
          BattleDataV2 bData = new BattleDataV2(req.Result);
          yield return CoroutineV2.Single(InBattle(bData)).Start();
        }
        else
        {
          string error = string.Empty;
          switch (req.Status)
          {
            case 14:
              error = "陣容錯誤";
              break;

            case 15:
              error = "好友錯誤";
              break;

            default:
              break;
          }
          MainControl.ShowNetErrorMsg(error);
        }
      }
    }

    /// <summary>
    /// 取得教學戰鬥 Data
    /// </summary>
    /// <param name="type">教學戰鬥的類型</param>
    public static IEnumerator GetBattleTeachData(BattleType type)
    {
      // The requested type also decides the data class: TEACH_1 and GUIDE_TASK_1 use one class,
      // TEACH_2 and GUIDE_TASK_2 another. Any other type throws after a successful response.
      RID184Request req = new RID184Request(type);
      yield return NetManager.Send(req);
      if (req.IsResultCorrect())
      {
        if (req.Status == 0)
        {
          BattleDataV2 bData = null;

          switch (type)
          {
            case BattleType.TEACH_1:
            case BattleType.GUIDE_TASK_1:
              bData = new BattleTeach1Data(req.Result);
              break;

            case BattleType.TEACH_2:
            case BattleType.GUIDE_TASK_2:
              bData = new BattleTeach2Data(req.Result);
              break;

            default:
              throw new NotSupportedException("未知的教學戰鬥種類");
          }
          yield return CoroutineV2.Single(InBattle(bData)).Start();
        }
        else
        {
          string error = string.Empty;
          switch (req.Status)
          {
            case 11:
              error = "教學資料錯誤";
              break;
            default:
              break;
          }
          MainControl.ShowNetErrorMsg(error);
        }
      }
    }

    #endregion 進入戰鬥

    #region 戰鬥結算

    public IEnumerator OnBattleResult()
    {
      // Picks the settlement coroutine for the battle type. TEACH_3 goes to its own method, which
      // reuses the PVE request. An unmapped type throws.
      var funcs = new List<IEnumerator>();
      switch (this.BData.Type)
      {
        case BattleType.PVE:
          funcs.Add(this.GetBattlePVEResult());
          break;

        case BattleType.PVP_CROSS:
          funcs.Add(this.GetBattlePVPCrossResult(this.BData.ResultType));
          break;

        case BattleType.PVP_CITADEL:
          funcs.Add(this.GetBattlePVPCitadelResult());
          break;

        case BattleType.TEACH_1:
        case BattleType.TEACH_2:
        case BattleType.GUIDE_TASK_1:
        case BattleType.GUIDE_TASK_2:
          funcs.Add(this.GetBattleTeachResult());
          break;

        case BattleType.TEACH_3:
          funcs.Add(this.GetBattleTeach_3Result());
          break;

        default:
          throw new NotSupportedException("沒有對應戰鬥型態的結算Protocol : " + this.BData.Type);
      }
      return CoroutineV2.Serial(funcs);
    }

    private IEnumerator GetBattlePVEResult()
    {
      // Sends the result type, star data, runaway record and the full handle log for the server to
      // check.
      RID190Request req = new RID190Request(this.BData.ResultType, this.BData.Info.SendStarData(), this.BData.Record.RunawayData, this.BData.Restore.Handles);
      yield return NetManager.Send(req);
      if (req.IsResultCorrect())
      {
        if (req.Status == 0)
        {
          // The saved log is cleared before any result UI appears, so an accepted battle is not
          // offered for restore afterwards.
          ClearBattleHandle();

          switch (req.Result.Type)
          {
            case BattleResultType.Win:
              yield return CoroutineV2.Single(this.BattleMsgManager.ShowWinMsg(req.Result)).Start();
              break;

            // Lose and any other non-win result skip the message and leave at once.
            case BattleResultType.Lose:
            default:
              this.OnLeave(req.Result.Type);
              break;
          }
        }
        else
        {
          string error = string.Empty;
          switch (req.Status)
          {
            case 11:
              error = "關卡資料錯誤";
              break;

            default:
              break;
          }
          MainControl.ShowNetErrorMsg(error);
        }
      }
    }

    public IEnumerator GetBattlePVPCrossResult(BattleResultType resultType)
    {
      // Public because UpdateBattleTimer calls it directly with TimeOut. Sends kills, round
      // number, remaining HP percent and the handle log.
      RID191Request req = new RID191Request(resultType, this.BData.Record.KillMonsterNum, this.BData.NowRound, this.BData.User.UserObj.GetRemainHpPercent(), this.BData.Restore.Handles);
      yield return NetManager.Send(req);
      if (req.IsResultCorrect())
      {
        if (req.Status == 0)
        {
          ClearBattleHandle();
          switch (req.Result.Type)
          {
            case BattleResultType.Win:
              yield return CoroutineV2.Single(this.BattleMsgManager.ShowWinMsg(req.Result)).Start();
              break;

            case BattleResultType.Lose:
              yield return CoroutineV2.Single(this.BattleMsgManager.ShowMsg(BattleMsgType.LoseMsg, req.Result)).Start();
              break;

            case BattleResultType.TimeOut:
              // Setting ResultType makes any later Run call exit immediately, which stops the
              // battle chain after the timeout.
              this.BData.ResultType = BattleResultType.TimeOut;
              yield return CoroutineV2.Single(this.BattleMsgManager.ShowMsg(BattleMsgType.LoseMsg, req.Result)).Start();
              break;

            default:
              throw new NotSupportedException("PVP(天梯)沒有對應結算類型 : " + req.Result.Type);
          }
        }
        else
        {
          // Status 12 ends silently: no error message, and the saved log is kept.
          if (req.Status == 12)
          {
            yield break;
          }

          string error = string.Empty;
          switch (req.Status)
          {
            case 11:
              error = "關卡資料錯誤";
              break;

            default:
              break;
          }
          MainControl.ShowNetErrorMsg(error);
        }
      }
    }

    private IEnumerator GetBattlePVPCitadelResult()
    {
      // Same payload as the cross-server PVP settlement. Only Win and Lose are accepted; any other
      // type throws.
      RID193Request req = new RID193Request(this.BData.ResultType, this.BData.Record.KillMonsterNum, this.BData.NowRound, this.BData.User.UserObj.GetRemainHpPercent(), this.BData.Restore.Handles);
      yield return NetManager.Send(req);
      if (req.IsResultCorrect())
      {
        if (req.Status == 0)
        {
          ClearBattleHandle();
          switch (req.Result.Type)
          {
            case BattleResultType.Win:
              yield return CoroutineV2.Single(this.BattleMsgManager.ShowWinMsg(req.Result)).Start();
              break;

            case BattleResultType.Lose:
              yield return CoroutineV2.Single(this.BattleMsgManager.ShowMsg(BattleMsgType.LoseMsg, req.Result)).Start();
              break;

            default:
              throw new NotSupportedException("PVP(切磋)沒有對應結算類型 : " + req.Result.Type);
          }
        }
        else
        {
          string error = string.Empty;
          switch (req.Status)
          {
            case 11:
              error = "關卡資料錯誤";
              break;

            default:
              break;
          }
          MainControl.ShowNetErrorMsg(error);
        }
      }
    }

    private IEnumerator GetBattleTeachResult()
    {
      DebugEx.Log("SendRID194 : 要求戰鬥教學結算資料");
      // Uses the same payload shape as the PVE settlement, sent through the teaching request.
      RID194Request req = new RID194Request(this.BData.ResultType, this.BData.Info.SendStarData(), this.BData.Record.RunawayData, this.BData.Restore.Handles);
      yield return NetManager.Send(req);
      if (req.IsResultCorrect())
      {
        if (req.Status == 0)
        {
          ClearBattleHandle();

          switch (req.Result.Type)
          {
            case BattleResultType.Win:
              // Only TEACH_1 and TEACH_2 save a tutorial step. Guide-task battles go straight to
              // the win message.
              switch (this.BData.Type)
              {
                case BattleType.TEACH_1:
                  yield return CoroutineV2.Single(MainMenuController.SaveTutorialIdRequest(TutorialStep.BATTLE_1)).Start();
                  break;

                case BattleType.TEACH_2:
                  yield return CoroutineV2.Single(MainMenuController.SaveTutorialIdRequest(TutorialStep.BATTLE_2)).Start();
                  break;

              }
              yield return CoroutineV2.Single(this.BattleMsgManager.ShowWinMsg(req.Result)).Start();
              break;

            case BattleResultType.Lose:
            default:
              this.OnLeave(req.Result.Type);
              break;
          }
        }
        else
        {
          string error = string.Empty;
          switch (req.Status)
          {
            case 11:
              error = "關卡資料錯誤";
              break;

            default:
              break;
          }
          MainControl.ShowNetErrorMsg(error);
        }
      }
    }

    private IEnumerator GetBattleTeach_3Result()
    {
      // TEACH_3 settles through the PVE request rather than the teaching request.
      RID190Request req = new RID190Request(this.BData.ResultType, this.BData.Info.SendStarData(), this.BData.Record.RunawayData, this.BData.Restore.Handles);
      yield return NetManager.Send(req);
      if (req.IsResultCorrect())
      {
        if (req.Status == 0)
        {
          ClearBattleHandle();

          switch (req.Result.Type)
          {
            case BattleResultType.Win:
              // The tutorial step is saved before the win message is shown.
              yield return CoroutineV2.Serial(MainMenuController.SaveTutorialIdRequest(TutorialStep.BATTLE_3), this.BattleMsgManager.ShowWinMsg(req.Result)).Start();
              break;

            case BattleResultType.Lose:
            default:
              this.OnLeave(req.Result.Type);
              break;
          }
        }
        else
        {
          string error = string.Empty;
          switch (req.Status)
          {
            case 11:
              error = "關卡資料錯誤";
              break;

            default:
              break;
          }
          MainControl.ShowNetErrorMsg(error);
        }
      }
    }

    #endregion 戰鬥結算

    #region 快速擊潰

    public static IEnumerator GetQuickPVEResult()
    {
      // Settles the stage in one request and never enters the battle scene.
      RID199Request req = new RID199Request();
      yield return NetManager.Send(req);
      if (req.IsResultCorrect())
      {
        if (req.Status == 0)
        {
          // do nothing.
        }
        else
        {
          string error = string.Empty;
          switch (req.Status)
          {
            case 11:
              error = "關卡資料錯誤";
              break;

            default:
              break;
          }
          MainControl.ShowNetErrorMsg(error);
        }
      }
      // Runs on every outcome, including a failed request, so the player always lands back on the
      // map.
      CoroutineV2.StartCoroutine(MainMenuController.ShowTheme(SID.MapController, SID.BVController));
    }

    #endregion 快速擊潰

    #region 接關

    /// <summary>
    /// 接關結果
    /// </summary>
    /// <returns></returns>
    public IEnumerator ContinueResult()
    {
      // Asks the server for a continue. On success, the granted resources are applied before the
      // Continue state starts.
      DebugEx.Log("SendRID185 : 接關");
      RID185Request req = new RID185Request();
      yield return NetManager.Send(req);
      if (req.IsResultCorrect())
      {
        if (req.Status == 0)
        {
          // Applies the resource changes the server returns for the continue.
          ResourceManager.AddResourceItemsFromServer(req.Result);

          // 戰鬥中ContinueRequest
          CoroutineV2.Single(this.RunContinue()).Start();
          // Records the continue as a Battle/Dead/Continue analytics event with value 5.
          MainControl.Instance.SendLogEvent("Battle", "Dead", "Continue", 5);
        }
        else
        {
          string error = string.Empty;
          switch (req.Status)
          {
            case 11:
              error = "超過接關次數";
              break;

            case 12:
              error = "金額不夠";
              break;

            case 13:
              error = "關卡資料錯誤";
              break;

            default:
              break;
          }
          // Statuses without a mapped message show an empty string.
          MainControl.ShowNetErrorMsg(error);
        }
      }
    }

    #endregion 接關

    #region Battle動作

    public IEnumerator StartStep(int step)
    {
      // The step number shown on screen is updated before any message plays.
      this.BattleInfoManager.SetStep(step);

      // 戰鬥讀取中和第一關的Table
      var icos = new List<IEnumerator>();
      // Step 1 also shows the mission-start message. Battle steps (not boss info) add a wave message after it,
      // and both run in sequence.
      if (step == 1)
      {
        icos.Add(this.BattleMsgManager.ShowMsg(BattleMsgType.MissionStartMsg));
      }
      // For example, step 1 of a fight gives [mission start, wave]; step 3 with Info type gives an
      // empty sequence that ends at once.
      if (this.BData.Steps.GetData(step).Type != BattleStepType.Info)
      {
        icos.Add(this.BattleMsgManager.ShowMsg(BattleMsgType.WaveMsg, this.BData.Steps.WavaString(step)));
      }
      return CoroutineV2.Serial(icos);
    }

    public IEnumerator CreateMonster(Json data)
    {
      var boss = new List<Battle.Data.BDMonsterObj>();
      var army = new List<Battle.Data.BDMonsterObj>();
      foreach (KeyValuePair<string, Json> pair in data)
      {
        // Each entry's integer value is looked up in BData's monsters and sorted by its boss flag.
        var monsterObj = this.BData.Monster.GetMonster(pair.Value.IntValue);
        if (monsterObj.BDMonster.IsBoss)
        {
          boss.Add(monsterObj);
        }
        else
        {
          army.Add(monsterObj);
        }
      }

      // Bosses are created before the regular army. Either group is skipped when empty.
      if (boss.Count > 0)
      {
        yield return CoroutineV2.Single(this.MonsterManager.CreateBoss(boss));
      }
      if (army.Count > 0)
      {
        yield return CoroutineV2.Single(this.MonsterManager.CreateArmy(army));
      }

      // 播放戰鬥音樂
      this.PlayBattleMusic();

      //劇情
      var dialogueSetId = this.BData.Info.StoryData.StepStoryId(this.BData.Steps.NowStep);
      // Plays only if the current step has a dialogue id and that id is not yet in the player's
      // once-only dialogue record.
      if (dialogueSetId != 0 && !PBDatas.UserData.IsInRecord(UserData.RecordType.ONCE_DIALOGUE, dialogueSetId))
      {
        yield return CreateDialogue(dialogueSetId);
      }
    }

    /// <summary>
    /// 拼圖放置眾多區塊
    /// </summary>
    /// <param name="data"></param>
    /// <returns></returns>
    public IEnumerator PutDownShape(Json data)
    {
      // 放置箱是誰
      var type = (BattleBoxType)((int)data[0]);
      // data[1] is the box index and data[2] the target positions. The shape is taken from its box
      // and placed on the map in one call, so the coroutine ends without waiting.
      var boxIndex = (int)data[1];
      var putIndexs = data[2];

      // 取得拼圖
      var shapeObj = this.ShapeManager.GetShape(type, boxIndex);

      // 拼圖放上去
      this.MapManager.OnPutDownShapes(putIndexs, shapeObj);
      yield break;
    }

    #region 拼圖展棄

    /// <summary>
    /// 拼圖展棄
    /// </summary>
    /// <returns></returns>
    public IEnumerator RemoveShapes(Json data)
    {
      // 展棄
      this.ShapeManager.RemoveShape((BattleBoxType)((int)data[0]), (int)data[1]);
      // The removal is a single manager call, so the coroutine finishes in the same frame.
      yield break;
    }

    #endregion 拼圖展棄

    #region Action

    public IEnumerator RunAction(BDBaseActionResult result)
    {
      var kind = result.Kind;
      // Both sides are converted to view objects before the switch. A null conversion result is
      // passed on as is.
      var self = this.ToBVActionObj(result.SelfObj);
      var target = this.ToBVActionObj(result.TargetObj);

      // 要執行的view流程
      var groups = new List<Func<IEnumerator>>();

      switch (kind)
      {
        case BattleActionKind.Attack:
          var attack = (BDAttackResult)result;
          // The hit point is taken once, so the attack animation and the miss or hurt reaction use
          // the same spot.
          var hitPoint = target.GetHipPoint(); // 攻擊目標的命中點
          if (attack.IsWork)
          {
            // 技能Start
            groups.Add(() => self.Attack(target, attack.EffectId, hitPoint, attack.Attribute));

            // 受到傷害
            if (attack.IsMiss)
            {
              // MIS
              groups.Add(() => target.OnMiss(self, hitPoint));
            }
            else
            {
              // Hurt
              groups.Add(() => target.OnHurt(self, attack.Hurt, attack.EffectId, hitPoint, attack.IsCritical, attack.Attribute, attack.Relation));
            }
          }
          break;

        case BattleActionKind.Restore:
          var restore = (BDRestoreResult)result;
          if (restore.IsWork)
          {
            // 技能Start
            groups.Add(() => self.Support(target));

            // 治療
            groups.Add(() => target.OnRestore(self, restore.Num));
          }
          break;

        case BattleActionKind.AddGas:
          var addGas = (BDAddGasResult)result;
          if (addGas.IsWork)
          {
            // 獲得氣質
            groups.Add(() => target.OnAddGas(self, addGas.Num));
          }
          break;

        case BattleActionKind.AddCD:
          var addCD = (BDAddCDResult)result;
          if (addCD.IsWork)
          {
            // 增加CD
            groups.Add(() => target.OnAddCD(self, addCD.Num));
          }
          break;

        case BattleActionKind.ChangeAttribute:
          var changeAttribute = (BDChangeAttributeResult)result;
          if (changeAttribute.IsWork)
          {
            // 更換屬性
            groups.Add(() => target.OnChangeAttribute(self, changeAttribute.Attribute));
          }
          break;

        case BattleActionKind.AddBuffer:
          var addBuffer = (BDAddBufferResult)result;
          if (addBuffer.IsWork)
          {
            // 取得Buffer
            groups.Add(() => target.OnAddBuffer(self, addBuffer.Buffer));
          }
          break;

        case BattleActionKind.AddHp:
          var addHp = (BDAddHpResult)result;
          if (addHp.IsWork)
          {
            // The sign of Num decides the view. For example, Num -30 shows as 30 damage at the
            // center point, with effect 1, no critical, Nil attribute and Normal relation. Num 0
            // shows as a heal of 0.
            if (addHp.Num >= 0)
            {
              // 治療
              groups.Add(() => target.OnRestore(self, addHp.Num));
            }
            else
            {
              // 受到傷害
              groups.Add(() => target.OnHurt(self, -1 * addHp.Num, 1, HipPointType.Center, false, PlayerAttribute.Nil, Battle.Data.RelationType.Normal));
            }
          }
          break;

        case BattleActionKind.AddFloor:
          var addFloorResult = (BDAddFloorResult)result;
          if (addFloorResult.IsWork)
          {
            // 取得地版
            groups.Add(() => target.OnAddFloor(self, addFloorResult.Obj));
          }
          break;

        case BattleActionKind.AddBuilding:
          var addBuildingResult = (BDAddBuildingResult)result;
          if (addBuildingResult.IsWork)
          {
            // 取得設施
            groups.Add(() => target.OnAddBuilding(self, addBuildingResult.Obj));
          }
          break;

        case BattleActionKind.Remove:
          // Remove, Call and Exchange results are cast to their types but add no view steps.
          var removeResult = (BDRemoveResult)result;
          if (removeResult.IsWork)
          {
          }
          break;

        case BattleActionKind.Reset:
          var resetResult = (BDResetResult)result;
          if (resetResult.IsWork)
          {
            groups.Add(() => target.OnReset(self));
          }
          break;

        case BattleActionKind.Call:
          var callResult = (BDCallResult)result;
          if (callResult.IsWork)
          {
          }
          break;

        case BattleActionKind.Exchange:
          var exchangeResult = (BDExchangeResult)result;
          if (exchangeResult.IsWork)
          {
          }
          break;

        case BattleActionKind.MapMove:
          var mapMove = (BDMapMoveResult)result;
          if (mapMove.IsWork)
          {
            // Map movement is played on the map manager rather than on the target object.
            groups.Add(() => this.MapManager.Move(mapMove.Direction, mapMove.ShiftNum, mapMove.AddFloorIndexs));
          }
          break;

        default:
          throw new NotSupportedException("未定義的目標kind : " + kind);
      }

      // Run
      return CoroutineV2.Serial(groups);
    }

    /// <summary>
    /// 依序執行
    /// </summary>
    /// <param name="results"></param>
    /// <returns></returns>
    public IEnumerator RunActiveActionSerial(List<List<BDBaseActionResult>> results)
    {
      // Each inner list finishes completely before the next one starts.
      var groups = new List<IEnumerator>();
      foreach (var result in results)
      {
        groups.Add(this.RunSingleActiveAction(result));
      }
      return CoroutineV2.Serial(groups);
    }

    /// <summary>
    /// 同時執行，技能時間已斷開防止爆掉
    /// </summary>
    /// <param name="results"></param>
    /// <param name="time"></param>
    /// <returns></returns>
    public IEnumerator RunActiveActionParallel(List<List<BDBaseActionResult>> results, float time)
    {
      // Entry i starts after i times the scaled interval. For example, an interval of 0.5 with a
      // rate of 1 and three entries starts them at 0, 0.5 and 1.0 seconds. The first entry, and
      // every entry when the interval is 0, starts without a wait.
      time = time * BattleParam.PlayTimeRate;
      var groups = new List<IEnumerator>();
      for (int i = 0, length = results.Count; i < length; i++)
      {
        float durTime = time * i;
        if (durTime > 0)
        {
          groups.Add(CoroutineV2.Serial(CoroutineV2.WaitTime(durTime), this.RunSingleActiveAction(results[i])));
        }
        else
        {
          groups.Add(this.RunSingleActiveAction(results[i]));
        }
      }
      return CoroutineV2.Parallel(groups);
    }

    /// <summary>
    /// 同時執行，技能時間已斷開防止爆掉
    /// </summary>
    /// <param name="results"></param>
    /// <returns></returns>
    public IEnumerator RunSingleActiveAction(List<BDBaseActionResult> results)
    {
      var groups = new List<IEnumerator>();
      // Staggers the results within one group by the configured single-action interval. The result
      // at index i waits i times that scaled interval, and all of them run in parallel.
      float time = BattleParam.SingleActiveTime * BattleParam.PlayTimeRate;
      for (int i = 0, length = results.Count; i < length; i++)
      {
        float durTime = time * i;
        if (durTime > 0)
        {
          groups.Add(CoroutineV2.Serial(CoroutineV2.WaitTime(durTime), this.RunAction(results[i])));
        }
        else
        {
          groups.Add(this.RunAction(results[i]));
        }
      }
      return CoroutineV2.Parallel(groups);
    }

    #endregion Action

    #region 其他

    public IBVActionObj ToBVActionObj(Battle.Data.IBDActionObj obj)
    {
      // Uses only the object's type and index to find the matching view object.
      return this.ToBVActionObj(obj.ObjType, obj.ObjIndex);
    }

    /// <summary>
    /// Maps a target type and index to its view object. Unknown types return null.
    /// </summary>
    public IBVActionObj ToBVActionObj(BattleTargetType type, int index)
    {
      switch (type)
      {
        // 玩家
        case BattleTargetType.Core:
          return this.PlayManager.UserObj;

        // 地圖區塊
        case BattleTargetType.MapBlock:
          return this.MapManager.BlockPanel.GetMapObj(index);

        // 敵人
        case BattleTargetType.Monster:
          return this.MonsterManager.GetMonster(index);

        // 拼圖工廠
        case BattleTargetType.ShapeFactory:
          return this.ShapeManager.GetBox(BattleBoxType.Main).GetShapeFactory(index);

        // 拼圖區塊
        case BattleTargetType.ShapeBlock:
          // A shape-block index packs the factory and the block as factory * 100 + block. For
          // example, 203 is block 3 of factory 2, so block indexes must stay below 100.
          int factoryIndex = index / 100;
          int blockIndex = index % 100;
          var factory = this.ShapeManager.GetBox(BattleBoxType.Main).GetShapeFactory(factoryIndex);
          // A missing or empty factory has no shape to take a block from, so null is returned.
          if (factory != null && !factory.IsEmpty)
          {
            return factory.ShapeObj.GetBlockObj(blockIndex);
          }
          else
          {
            return null;
          }
        default:
          return null;
      }
    }

    public List<Battle.Data.IBDActionObj> ToBDActionObj(List<IBVActionObj> objs)
    {
      var result = new List<Battle.Data.IBDActionObj>();
      foreach (var obj in objs)
      {
        // Converts each view object in order, so the result lines up with the input list.
        result.Add(ToBDActionObj(obj));
      }
      return result;
    }

    public Battle.Data.IBDActionObj ToBDActionObj(IBVActionObj obj)
    {
      // Converted through BData using the view object's type and index.
      return this.BData.ToBDActionObj(obj.ObjType, obj.ObjIndex);
    }

    #endregion 其他

    #endregion Battle動作

    private void RemoveFirework()
    {
      // Removes every child under the 3D effect layer.
      this.Effect3DLayer.ExRemoveAllChildren();
    }

    public void PlayBattleMusic()
    {
      // Boss music plays whenever any boss is present; otherwise the step music plays.
      if (this.BData.Monster.IsHaveBoss())
      {
        PBAudio.Play(this.BData.Info.BossMusic);
      }
      else
      {
        PBAudio.Play(this.BData.Info.StepMusic);
      }
    }

    public void PlayAttackAudio(PlayerSep1 sep)
    {
      // Uses the delayed play call. Classes not listed play no attack sound.
      switch (sep)
      {
        case PlayerSep1.Fighter:
          PBAudio.PlayDelay(AudioID.Attack_Fighter);
          break;

        case PlayerSep1.Guard:
          PBAudio.PlayDelay(AudioID.Attack_Guard);
          break;

        case PlayerSep1.Archer:
          PBAudio.PlayDelay(AudioID.Attack_Archer);
          break;

        case PlayerSep1.Master:
          PBAudio.PlayDelay(AudioID.Attack_Master);
          break;

        case PlayerSep1.Pastor:
          PBAudio.PlayDelay(AudioID.Attack_Pastor);
          break;
      }
    }

    public void PlayHurtAudio(EffectHurtKind sep)
    {
      // Both normal hurt sizes share one sound. Kinds not listed stay silent.
      switch (sep)
      {
        case EffectHurtKind.NormalSmall:
        case EffectHurtKind.NormalBig:
          PBAudio.Play(AudioID.Hurt_Normal);
          break;

        case EffectHurtKind.MultiBoom:
          PBAudio.Play(AudioID.Hurt_MultiBoom);
          break;

        case EffectHurtKind.SingleBoom:
          PBAudio.Play(AudioID.Hurt_SingleBoom);
          break;

        case EffectHurtKind.Beam:
          PBAudio.Play(AudioID.Hurt_Beam);
          break;
      }
    }

    public void PlayBuffAudio(EffectBufferKind kind)
    {
      // Good buffs play the buff sound. Bad, poison and daze all play the debuff sound.
      switch (kind)
      {
        case EffectBufferKind.Good:
          PBAudio.Play(AudioID.AddBuff);
          break;

        case EffectBufferKind.Bad:
        case EffectBufferKind.Poison:
        case EffectBufferKind.Daze:
          PBAudio.Play(AudioID.AddDebuff);
          break;
      }
    }
  }
}
