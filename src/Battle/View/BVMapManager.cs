/*
 * Keeps the battle map's view layers (block, floor, attribute, player, info and background panels)
 * in step with the map data in BData.Map, with every layer keyed by the same block index. Restore
 * and Preload build the view objects and load images before play. The Update coroutines replay a
 * block update in a fixed order: removals, calls, exchanges, special ability icons, charge, then
 * buffer levels. The Predict methods push a shape's data into the map for a moment, compare each
 * hero's array count before and after, show predicted charge icons, then take the data back out.
 * Several methods return an unstarted CoroutineV2 composite, which UpdateMap runs through
 * CoroutineV2.Single(...).Start().
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Battle.Data;
using HeavyDutyInspector;


namespace Battle.View {
  // 地圖管理
  public class BVMapManager : BVBaseManager {
    // 格子
    [Comment("格子介面", CommentType.Info)]  
    public BVMapBlockPanel BlockPanel;

    // 地板
    [Comment("地板介面", CommentType.Info)]  
    public BVMapFloorPanel FloorPanel;
    
    // 屬性方塊
    [Comment("屬性方塊介面", CommentType.Info)]  
    public BVMapAttributePanel AttributePanel;

    // 角色
    [Comment("角色介面", CommentType.Info)]  
    public BVMapPlayerPanel PlayerPanel;

    // 資訊
    [Comment("資訊介面", CommentType.Info)]  
    public BVMapPlayerInfoPanel InfoPanel;

    // 背景
    [Comment("背景介面", CommentType.Info)]  
    public BVMapBackgroundPanel BackgroundPanel;

    // 地圖遮罩
    [Comment("地圖遮罩", CommentType.Info)]  
    public GameObject MapMask;
		
    // 初始化
    public override void Initial() {
    }

	  // 刪除
	  public override void Delect() {
	  }

	  // 還原
	  public override IEnumerator Restore() {
      // Builds attribute, player, info and floor view objects from each block's data objects, all
      // at that block's index. The player and info views are both made from the same
      // BDMapPlayerObj.
      var blocks = BData.Map.GetAllBlockObjs();
      foreach(var block in blocks) {
        var index = block.Index;
        AttributePanel.AddObj(index, BVMapAttributeObj.Create(this.gameObject, block.GetMapObj<BDMapAttributeObj>()));
        PlayerPanel.AddObj(index, BVMapPlayerObj.Create(this.gameObject, block.GetMapObj<BDMapPlayerObj>()));
        InfoPanel.AddObj(index, BVMapPlayerInfoObj.Create(this.gameObject, block.GetMapObj<BDMapPlayerObj>()));
        FloorPanel.AddObj(index, BVMapFloorObj.Create(this.gameObject, block.GetMapObj<BDMapFloorObj>()));    
        // Waits one frame per block, so restoring N blocks spreads the work over N frames.
        yield return null;      
      }
		}

    // 預載theme
    public override IEnumerator Preload() {
      DebugEx.Log("預載背景");      
      // The background is loaded and waited on before any hero or army images start.
      yield return CoroutineV2.Single(BackgroundPanel.SetBG()).Start();
      DebugEx.Log("預載英雄");
      // For each hero, the big portrait and then the doll are preloaded one after the other, and
      // heroes are handled one at a time rather than in parallel.
      foreach(var hero in BData.Teams.GetAllHeroData()) {
        yield return CoroutineV2.Serial(
          PlayerImageMethod.PreloadImage(hero.TableId, PlayerImageSize.Big, hero.Kind), 
          PlayerImageMethod.PreloadDoll(hero.TableId, hero.Kind, Engine.Datas.StorageType.WeakSave)
        ).Start();        
      }
      DebugEx.Log("預載部隊");
      // Armies only preload a doll and get no big image.
      foreach(var army in BData.Teams.GetAllArmyData()) {
        yield return CoroutineV2.Serial(
          PlayerImageMethod.PreloadDoll(army.TableId, army.Kind, Engine.Datas.StorageType.WeakSave)
        ).Start();        
      }
    }

		// 放下所有積木
		public void OnPutDownShapes(Json putIndexs, BVShapeObj shapeObj) {
      // 放上音效
      Common.Audio.PBAudio.Play(AudioID.Puzzle_Put);

      // Each entry of putIndexs is a pair [shape block index, map index]. For example,
      // [[0,12],[1,13]] puts shape block 0 on cell 12 and shape block 1 on cell 13.
      for(int i = 0, count = putIndexs.Count; i < count; i++) {        
        var shapeBlockIndex = (int) putIndexs[i][0];
        var putIndex = (int) putIndexs[i][1];
        var obj = shapeObj.GetBlockObj(shapeBlockIndex);        
        // The selection prompt on the target cell is cleared so it does not stay over the placed
        // piece.
        HideSelectPrompt(putIndex);
        AttributePanel.AddObj(putIndex, obj.AttributeSquareObj);
        PlayerPanel.AddObj(putIndex, obj.PlayerObj);
        InfoPanel.AddObj(putIndex, obj.InfoObj);
        // The floor view at the landing cell is removed, and the shape's attribute, player and
        // info objects take its place.
        FloorPanel.RemoveObj(putIndex);
      }      
		}

    // 設定地圖遮罩狀態
    public void SetMapMaskActive(bool isShow) {
      MapMask.SetActive(isShow);
    }

    // 顯示選取積木提示
    public void ShowSelectPrompt(int index, bool isLawful) {
      BlockPanel.ShowPrompt(index, isLawful);
    }

    // 清除選取積木提示
    public void HideSelectPrompt(int index) {
      BlockPanel.HidePrompt(index);
    }
    
    // 角色發光
    public IEnumerator GasLightBall() {      
      // Collects a ShowLightBall routine for every hero index and returns them as one unstarted
      // parallel routine.
      var indexs = BData.Map.GetAllHeroIndex();
      var routines = new List<IEnumerator>();
      for(int i = 0, count = indexs.Count; i < count; i++) {
        routines.Add(PlayerPanel.GetMapObj(indexs[i]).ShowLightBall());
      }      
      return CoroutineV2.Parallel(routines);
    }
    #region Update

    // 連鎖效果
    public IEnumerator PlayCombo(BDState_SelfAction.Combo comboData) {
      // A null combo does nothing at all, and the mask is left as it was.
      if (comboData != null) {        
        SetMapMaskActive(true); 
        // The combo message is shown and waited on first, so that TryGetMsg can then find it.
        yield return CoroutineV2.Single(BController.BattleMsgManager.ShowMsg(BattleMsgType.ComboMsg)).Start();
        var routines = new List<IEnumerator>();
        var msg = (BVComboMsg) BController.BattleMsgManager.TryGetMsg(BattleMsgType.ComboMsg);
        // If no combo message is found, routines stays empty and the serial run at the end
        // finishes at once.
        if (msg != null) {    
          // This is the wait after each array combo step. For example, a ComboTime of 0.5 with a
          // PlayTimeRate of 2 gives 1.0 seconds.
          float comboTime = BattleParam.ComboTime * BattleParam.PlayTimeRate;          
          int comboCount = 0;
          // Each array combo adds three serial steps: focus the cell at Value[0], show the running
          // count with the percent from Value[1], then wait. comboCount starts at 1.
          foreach(var pair in comboData.ArrayCombo) {                        
            int index = (int) pair.Value[0];
            int percent = (int) pair.Value[1];
            comboCount++;
            routines.Add(PlayFocus(index));
            routines.Add(msg.PlayCombo(comboCount, percent));              
            routines.Add(CoroutineV2.WaitTime(comboTime));
          }
          if (comboData.LineCombo.Count > 0) {
            int lineCount = 0;
            foreach(var pair in comboData.LineCombo) {                          
              int lineIndex = (int) pair.Value[0];
              int percent = (int) pair.Value[1];
              lineCount++;
              // A combo line is drawn between the BlockPanel positions of the first and last
              // indexes in its ComboLines entry. A line with one index gets the same start and
              // end.
              var line = BData.Map.ComboLines[lineIndex];              
              routines.Add(msg.PlayLineCombo(lineCount, BlockPanel.GetMapObj(line[0]).transform.position, BlockPanel.GetMapObj(line[line.Count - 1]).transform.position, percent));              
            }
          }
          // The closing text gets the total number of array combos. Line drawings are cleared only
          // as the final serial step.
          routines.Add(msg.PlayComboText(comboData.ArrayCombo.Count));
          routines.Add(CoroutineV2.Action(() => { msg.ClearAllLine(); }));
        }        
        // Serial runs every gathered step in the order it was added, including the instant focus
        // and clear steps.
        yield return CoroutineV2.Serial(routines).Start();        
      }
    }
    
    // 顯示選擇焦點
    public IEnumerator PlayFocus(int index) {
      // Plays the sound and adds the focus at once. The yield break makes this a zero-length step
      // when it sits inside a serial list.
      Common.Audio.PBAudio.Play(AudioID.InCrease);
      BlockPanel.AddFocusObj(index);
      yield break;
    }

    // 隱藏選擇焦點
    public IEnumerator StopFocus(int index) {
      BlockPanel.RestoreObj(index);
      yield break;
    }
    
    // 添加地板
    public IEnumerator AddFloor(int index, BDMapFloorObj obj) {
      // Clears all four layers at the index first, so the new floor does not sit on top of old
      // objects. The add animation is returned unstarted.
      Common.Audio.PBAudio.PlayDelay(AudioID.AddFloor);
      Remove(index);
      var floor = BVMapFloorObj.Create(this.gameObject, obj);      
      return FloorPanel.AddObjWithAnim(index, floor);
    }

    // 刪除
    public void Remove(int index) {
      // Removes without animation from the floor, attribute, player and info panels. BlockPanel is
      // not touched.
      FloorPanel.RemoveObj(index);
      AttributePanel.RemoveObj(index);
      PlayerPanel.RemoveObj(index);
      InfoPanel.RemoveObj(index);
    }

  	// 移動
		public IEnumerator Move(DirectionType direction, int shiftNum, List<int> newFloorIndexs) {
      // 防呆
      if (direction == DirectionType.NIL) { yield break; }

      // 開始移動
      for(int i = 0; i < shiftNum; i++) {
        // Each pass shifts the four layers and the background by one step, using MoveBg's fixed
        // 0.6f argument, and waits for all of them before the next pass. A shiftNum of 3 gives
        // three passes in sequence.
        var moveRoutines = new List<IEnumerator>();
        moveRoutines.Add(FloorPanel.Shift(direction));
        moveRoutines.Add(AttributePanel.Shift(direction));
        moveRoutines.Add(PlayerPanel.Shift(direction));
        moveRoutines.Add(InfoPanel.Shift(direction));
        moveRoutines.Add(BackgroundPanel.MoveBg(direction, 0.6f));
        yield return CoroutineV2.Parallel(moveRoutines).Start();
      }

      // 添加新地板
      if (newFloorIndexs != null) {
        // New floors are added only after all shifting is done. Each is read from BData.Map at its
        // index, and all are added in parallel.
        var floorRoutines = new List<IEnumerator>();
        for(int i = 0, count = newFloorIndexs.Count; i < count; i++) {          
          var index = newFloorIndexs[i];
          floorRoutines.Add(AddFloor(index, BData.Map.GetMapObj<BDMapFloorObj>(index)));  
        }
        yield return CoroutineV2.Parallel(floorRoutines).Start();
      }      
		}

    // 顯示移除角色
    public IEnumerator RunRemove(List<int> removePlayer) {
      // Every removed index gets a sound plus animated removal on all four layers, and all of
      // these go into one parallel routine that is returned unstarted.
      var routines = new List<IEnumerator>();
      foreach(var index in removePlayer) {
        Common.Audio.PBAudio.PlayDelay(AudioID.RemoveBlock);
        routines.Add(FloorPanel.RemoveObjWithAnim(index));
        routines.Add(AttributePanel.RemoveObjWithAnim(index));
        routines.Add(PlayerPanel.RemoveObjWithAnim(index));
        routines.Add(InfoPanel.RemoveObjWithAnim(index));
      }
      return CoroutineV2.Parallel(routines);
    }

    // 執行召喚角色
    public IEnumerator RunCall(List<int> callPlayer) {
      // For each called index, old views are cleared without animation, then attribute, player and
      // info views are rebuilt from the current map data with add animations. No floor is
      // re-added.
      var routines = new List<IEnumerator>();
      foreach(var index in callPlayer) {
        Common.Audio.PBAudio.PlayDelay(AudioID.CallArmy);
        Remove(index);
        var attributeObj = BData.Map.GetMapObj<BDMapAttributeObj>(index);
        var playerObj = BData.Map.GetMapObj<BDMapPlayerObj>(index);
        routines.Add(AttributePanel.AddObjWithAnim(index, BVMapAttributeObj.Create(this.gameObject, attributeObj)));
        routines.Add(PlayerPanel.AddObjWithAnim(index, BVMapPlayerObj.Create(this.gameObject, playerObj)));
        routines.Add(InfoPanel.AddObjWithAnim(index, BVMapPlayerInfoObj.Create(this.gameObject, playerObj)));
      }
      return CoroutineV2.Parallel(routines);
    }
    
    // 顯示交換資料
    public IEnumerator RunExchange(Dictionary<int, int> exchange) {
      // The exchange maps an old index (Key) to a new index (Value). Objects are taken from every
      // old index and their remove animations finish before any are re-added, so a swap such as
      // {3:7, 7:3} never finds the other object still in place.
      var routines = new List<IEnumerator>();

      var tempFloor = new Dictionary<int, BVMapFloorObj>();
      var tempAttribute = new Dictionary<int, BVMapAttributeObj>();
      var tempPlayer = new Dictionary<int, BVMapPlayerObj>();
      var tempPlayerInfo = new Dictionary<int, BVMapPlayerInfoObj>();

      // 收集會交換的
      foreach(var data in exchange) {
        // 移除
        Common.Audio.PBAudio.PlayDelay(AudioID.ExchangeBlock);
        var floor = BController.MapManager.FloorPanel.RemoveObjWeak(data.Key);
        if (floor != null) {
          // Objects are stored under their destination index. Dictionary.Add throws if two
          // exchange entries share the same destination.
          tempFloor.Add(data.Value, floor);
          routines.Add(floor.RemoveAnim());
        }

        var attribute = BController.MapManager.AttributePanel.RemoveObjWeak(data.Key);        
        if (attribute != null) {
          tempAttribute.Add(data.Value, attribute);          
          routines.Add(attribute.RemoveAnim());
        }
        
        var player = BController.MapManager.PlayerPanel.RemoveObjWeak(data.Key);        
        if (player != null) {
          tempPlayer.Add(data.Value, player);
          routines.Add(player.RemoveAnim());
        }
        
        var info = BController.MapManager.InfoPanel.RemoveObjWeak(data.Key);        
        if (info != null) {
          tempPlayerInfo.Add(data.Value, info);
          routines.Add(info.RemoveAnim());
        }
      }
      yield return CoroutineV2.Parallel(routines).Start();
      
      // 顯示
      foreach(var data in tempFloor) {
        routines.Add(FloorPanel.AddObjWithAnim(data.Key, data.Value));
      }
      foreach(var data in tempAttribute) {
        routines.Add(AttributePanel.AddObjWithAnim(data.Key, data.Value));
      }
      foreach(var data in tempPlayer) {
        routines.Add(PlayerPanel.AddObjWithAnim(data.Key, data.Value));        
      }
      foreach(var data in tempPlayerInfo) {
        routines.Add(InfoPanel.AddObjWithAnim(data.Key, data.Value));        
      }
      yield return CoroutineV2.Parallel(routines).Start();
    }

    // 顯示特殊能力
    public IEnumerator RunSepAbility(Dictionary<int, bool> data) {
      // 因為只有顯示，所以可以直接切換圖片
      foreach(var pair in data) {
        // Special ability icons are switched straight away with no animation, so the routine ends
        // at once.
        var index = pair.Key;
        var infoObj = InfoPanel.GetMapObj(index);        
        infoObj.SetSepIconState(pair.Value);
      }
      yield break;
    }

    // 充能
    public IEnumerator RunCh(Dictionary<int, Json> data) {
      var routines = new List<IEnumerator>();
      foreach(var pair in data) {        
        var index = pair.Key;
        var change = pair.Value;
        // Only entries with a "g" key update the charge state, to that integer. A "msg" set to
        // true also queues the player's PlayCh animation. Entries without "g" are skipped even if
        // they carry "msg".
        if (change.ContainsKey("g")) {
          var infoObj = InfoPanel.GetMapObj(index);
          infoObj.SetChState((int) change["g"]);
          // 如果需要訊息
          if (change.ContainsKey("msg") && ((bool) change["msg"])) {
            var playerObj = PlayerPanel.GetMapObj(index);
            routines.Add(playerObj.PlayCh());
          }
        }
      }
      return CoroutineV2.Parallel(routines);
    }

    // 更新特效效果
    public IEnumerator UpdateMap(BDBaseState.BlockUpdate result) {      
      // The skill mask is updated before any of the block animations start.
      BController.PlayManager.UpdateSkillMask();

      // 顯示移除角色
      // 最上層的移除時新增角色，所以顯示在前面
      if (result.RemovePlayer.Count > 0) {
        // Each stage is started and fully awaited before the next stage begins.
        yield return CoroutineV2.Single(RunRemove(result.RemovePlayer)).Start();
      }

      // 顯示新增角色
      if (result.CallPlayer.Count > 0) {
        yield return CoroutineV2.Single(RunCall(result.CallPlayer)).Start();
      }

      // 顯示交換資料
      if (result.Exchange.Count > 0) {
        yield return CoroutineV2.Single(RunExchange(result.Exchange)).Start();
      }      

      // 顯示特殊能力
      if (result.Sep.Count > 0) {
        yield return CoroutineV2.Single(RunSepAbility(result.Sep)).Start();
      }

      // 充能
      if (result.Ch.Count > 0) {
        yield return CoroutineV2.Single(RunCh(result.Ch)).Start();
      }

      // 更新所有角色的buffer層數
      var routineBuffers = new List<IEnumerator>();
      // Buffer levels are refreshed for every player view after all the other stages, whatever the
      // update held.
      foreach(var mapObj in PlayerPanel.GetAllMapObj()) {        
        routineBuffers.Add(mapObj.UpdateBufferLevel());
      }
      yield return CoroutineV2.Parallel(routineBuffers).Start();      
    }
    
    // 更新毒
    public IEnumerator UpdatePoison(Dictionary<int, int> poisons) {
      var routines = new List<IEnumerator>();
      foreach(var pair in poisons) {
        // Indexes with no object in BlockPanel are skipped. For each remaining index, the poison
        // value is passed to OnHurt as the amount.
        var obj = BController.MapManager.BlockPanel.GetMapObj(pair.Key);
        if (obj != null) {
          routines.Add(obj.OnHurt(obj, pair.Value, 1, HipPointType.Center, false));  
        }        
      }
      return CoroutineV2.Parallel(routines);
    }
    #endregion

    #region Predict
    // 開啟預測
    public void OpenPredict(List<BVShapeBlockObj> shapeBlockObjs) {
      #region 記錄武將原本的狀態
      // Records each hero's array count before placement. Heroes whose block has no array are left
      // out of oldData.
      var oldData = new Dictionary<int, int>();
      foreach(var pair in BData.Map.AllHeroIndex) {
        var heroIndex = pair.Value;
        var array = BData.Map.GetBlockObj(heroIndex).GetArray();
        if (array != null) {
          oldData.Add(heroIndex, array.Count);
        }        
      }
      #endregion

      // 放積木       
      foreach(var shapeBlockObj in shapeBlockObjs) {
        var index = shapeBlockObj.LinkIndex;
        // The shape's data objects go into the map block, and its views are added weakly.
        // UpdateAllBlockForPredict then recomputes the map as if the shape were placed.
        BData.Map.GetBlockObj(index).AddObjsForPredict(shapeBlockObj.ShapeBlock.GetAllObjs());        
        AttributePanel.AddObjWeak(index, shapeBlockObj.AttributeSquareObj);
        PlayerPanel.AddObjWeak(index, shapeBlockObj.PlayerObj);
        InfoPanel.AddObjWeak(index, shapeBlockObj.InfoObj);
      }
      BData.Map.UpdateAllBlockForPredict();
      
      #region 顯示充能
      var newData = new Dictionary<int, int>();
      foreach(var pair in BData.Map.AllHeroIndex) {
        var heroIndex = pair.Value;
        var array = BData.Map.GetBlockObj(heroIndex).GetArray();
        if (array != null) {
          newData.Add(heroIndex, array.Count);
        }        
      }
      
      foreach(var pair in newData) {
        var index = pair.Key;
        var playerObj = PlayerPanel.GetMapObj(index);
        if (playerObj.PlayerObj.BDPlayerObj.BDModel.Kind == PlayerKind.HERO) {
          var chgrid = ((BDHeroObj) playerObj.PlayerObj.BDPlayerObj).BDHero.ChGrid;          
          // A predicted charge fire needs ChGrid > 0 and a new count of at least ChGrid. For
          // example, with ChGrid 4, an old count of 3 and a new count of 5 add a fire, while an
          // old count of 4 adds none because the condition was already met.
          if (chgrid > 0 && pair.Value - chgrid >= 0) {
            // 用以下兩個情況判斷是否 +1 (2014-06-27 檢核確認過)
            if (oldData.ContainsKey(index)) {
              // 1.放完之前不符合條件 -> 符合條件
              if (oldData[index] - chgrid < 0) { playerObj.AddPredictChFire(); }
            }
            else { 
              // 2.放完之前死亡 -> 符合條件
              playerObj.AddPredictChFire(); 
            }
          }          
        }
      }      
      #endregion      

      // Icons are refreshed while the predicted data is still in the map, so they show the placed
      // state. This must happen before the removal below.
      UpdatePlayerInfoIconForPredict();

      // 移除積木
      foreach(var shapeBlockObj in shapeBlockObjs) {
        // Each data object type from the shape is removed from its block and its views are
        // weak-removed. The second recompute restores the map to its unplaced state.
        var index = shapeBlockObj.LinkIndex;        
        foreach(var obj in shapeBlockObj.ShapeBlock.GetAllObjs()) {          
          BData.Map.GetBlockObj(index).RemoveMapObj(obj.GetType());
        }
        AttributePanel.RemoveObjWeak(index);
        PlayerPanel.RemoveObjWeak(index);
        InfoPanel.RemoveObjWeak(index);
      }
      BData.Map.UpdateAllBlockForPredict();
    }

    // 取消預測
    public void CancelPredict(List<BVShapeBlockObj> shapeBlockObjs, bool isRestore) {
      #region 消除充能圖示
      // Predicted charge fires are cleared from every hero on the map and from every shape block's
      // player view.
      foreach(var pair in BData.Map.AllHeroIndex) {
        var index = pair.Value;
        var playerObj = PlayerPanel.GetMapObj(index);
        playerObj.RemovePredictChFire();
      }
      foreach(var shapeBlockObj in shapeBlockObjs) {
        if (shapeBlockObj.PlayerObj != null) {
          shapeBlockObj.PlayerObj.RemovePredictChFire();
        }
      }
      #endregion
      
      // 還原資訊圖示
      if (isRestore) {
        // Recomputing icons against the current, unplaced map, with the shape list passed in, also
        // marks the shape's info objects as ready.
        UpdatePlayerInfoIconForPredict(shapeBlockObjs);
      }
    }

    // 更新預測地圖上玩家的icon
    public void UpdatePlayerInfoIconForPredict(List<BVShapeBlockObj> shapeBlockObjs = null) {
      #region Update 地圖上角色
      // Each info view gets its special ability icon from a BDCondition check on its block. A
      // hero's charge state is array count minus ChGrid, so a count of 2 with ChGrid 4 gives -2. A
      // null array leaves the charge state unchanged.
      foreach(var obj in InfoPanel.GetAllMapObj()) {        
        // 特殊能力
        obj.SetSepIconState(BDCondition.Instance(BController.Random).IsEnough(obj.PlayerObj.BDPlayerObj.Player.SepAbilityCond(), BData.Map.GetBlockObj(obj.Index), null));
        
        // 城堡充能
        if (obj.PlayerObj.BDPlayerObj.BDModel.Kind == PlayerKind.HERO) {
          var chgrid = ((BDHeroObj) obj.PlayerObj.BDPlayerObj).BDHero.ChGrid;
          var array = BData.Map.GetBlockObj(obj.Index).GetArray();
          if (array != null) {
            obj.SetChState(array.Count - chgrid);
          }          
        }        
      }
      #endregion

      #region Update 準備中積木上的角色
      // Shape block info views are set to ready only when a list is passed. OpenPredict calls this
      // without one.
      if (shapeBlockObjs != null) {
        foreach(var shapeBlockObj in shapeBlockObjs) {
          if (shapeBlockObj.InfoObj != null) {
            var obj = shapeBlockObj.InfoObj;
            obj.SetReadyState();
          }        
        }      
      }
      #endregion
    }
    #endregion
  }
}
