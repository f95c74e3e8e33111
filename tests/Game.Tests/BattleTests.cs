/*
 * Exercises the battle engine both through the full game and directly on its data. UI tests log
 * in, reach a stage's battle through OpenStage and GameFixture, and drive BVController coroutines
 * with Run, which waits for the input mask to drop or for a result. Data tests build a
 * BattleDataV2 from RID180Request's test data with StartedBattle and feed it handles through
 * RunReplay. These are the same [type, param] pairs that Handle builds for Verify. Both kinds use
 * Place to turn a factory's shape into map cells, while tutorial tests follow the on-screen guide
 * with FollowGuide, GuidedMove and PlayAsGuided.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Battle.Data;
using Battle.View;
using Engine.Stage;
using UnityEngine;
using Xunit;

[Collection("game")]
public class BattleTests
{
    /// <summary>
    /// The map's island 101 and its first jigsaw's foothold: its stage opens battle ready.
    /// </summary>
    static void OpenStage()
    {
        GameFixture.ClickJigsawPiece(1);
        // The battle info is waited for because it is not present right after the click.
        Assert.True(GameFixture.RunUntil(() => UnityEngine.Object.FindObjectOfType<FootholdBattleInfo>() != null));
        UnityEngine.Object.FindObjectOfType<FootholdBattleInfo>().OnClickStage();
    }

    /// <summary>
    /// The stage's battle ready, up to the player's first move in scene BattleV2.
    /// </summary>
    static BVController EnterBattle()
    {
        GameFixture.LogIn();
        OpenStage();
        var bv = GameFixture.FightFromBattleReady();
        // After FightFromBattleReady the current scene must be the battle's, so every caller
        // starts from the player's first move.
        Assert.Equal(SID.BVController, StageManager.GetNowSceneSID);
        return bv;
    }

    /// <summary>
    /// Where a factory's shape fits on the map, bottom rows first and under the monsters (columns 2, 4
    /// and 6) first: shape cell -> map index.
    /// </summary>
    static Json Place(BattleDataV2 battle, int box, bool underMonsters = true)
    {
        // Shape cells are laid out three per row (cell / 3 is the row, cell % 3 the column); cells
        // without a block take no map cell.
        var shape = battle.Box.GetShape(BattleBoxType.Main, box);
        // Anchors are tried bottom row first. Within a row, columns whose parity matches
        // underMonsters come first (even when true, odd when false), then lower indices, so the
        // same map always gives the same result.
        var anchors = Enumerable.Range(0, BattleConfig.MAP_TOTAL_UNIT_NUM).OrderByDescending(i => MapMethod.IndexToRow(i))
            .ThenBy(i => MapMethod.IndexToCol(i) % 2 == (underMonsters ? 0 : 1) ? 0 : 1).ThenBy(i => i);
        foreach (int anchor in anchors)
        {
            var put = new Json();
            bool fits = true;
            // The loop stops at the first block that is off the map or on a taken cell. That
            // partial layout is dropped, because a new Json is made for the next anchor.
            for (int cell = 0; cell < BattleConfig.SHAPE_UNIT_NUM && fits; cell++)
            {
                if (shape.GetShapeBlock(cell) != null)
                {
                    // The anchor is the shape's centre: cell 0 goes to the anchor's row and column
                    // minus one each, cell 4 onto the anchor, and cell 8 to both plus one. With
                    // the anchor at row 5, column 3, cell 8 maps to row 6, column 4.
                    int row = MapMethod.IndexToRow(anchor) + cell / 3 - 1;
                    int col = MapMethod.IndexToCol(anchor) + cell % 3 - 1;
                    fits = MapMethod.IsInMap(row, col) && battle.Map.IsCanPutDown(MapMethod.ToIndex(row, col));
                    put[cell.ToString()] = MapMethod.ToIndex(row, col);
                }
            }
            if (fits)
            {
                return put;
            }
        }
        // Null means no anchor fits; only GuidedMove checks for it and dumps instead.
        return null;
    }

    static void Run(BVController bv, System.Collections.IEnumerator routine)
    {
        bv.StartCoroutine(routine);
        // One frame runs first so the coroutine can raise the mask before the wait checks it;
        // without it the wait could end at once.
        StandInPlayer.Frame();
        // The wait ends when the mask drops, meaning the battle waits for input again, or when a
        // result is set, so a move that ends the battle also stops the wait.
        GameFixture.RunUntil(() => !bv.Mask.activeSelf || bv.BData.ResultType != BattleResultType.None);
        // Two more seconds of frames run before callers assert on the view.
        StandInPlayer.Run(2f);
    }

    static BattleDataV2 StartedBattle()
    {
        // Each call builds an independent battle from the same test data, with no scene or view,
        // so data tests can step it directly.
        var battle = new BattleDataV2(RID180Request.GetTestBattleData());
        // BattleStart is replayed here, and every data test replays its moves after it.
        battle.RunReplay(BattleStateType.BattleStart, null);
        return battle;
    }

    static Json Handle(BattleStateType type, Json param)
    {
        var handle = new Json();
        // The handle is a two-item array, the state type as an int and then its parameter: the
        // form Verify reads from each entry of its list.
        handle.IsArray = true;
        handle[0] = (int)type;
        handle[1] = param;
        return handle;
    }

    [Fact]
    public void APveBattleFromBattleReadyTakesShapesAndASkillAndEndsOnItsResult()
    {
        var bv = EnterBattle();
        var battle = bv.BData;

        // A hero's opening skill gives the user the buffer that lays 2 to 3 floors on the new cells of each move.
        BDBaseOpen.Create(1, battle.Teams.GetHero(0)).RunAction();
        Run(bv, bv.RunPutDownShape(BattleBoxType.Main, 0, Place(battle, 0)));
        var floors = Enumerable.Range(0, BattleConfig.MAP_TOTAL_UNIT_NUM).Where(i => battle.Map.GetMapObj<BDMapFloorObj>(i) != null).ToList();
        Assert.InRange(floors.Count, 2, 3);
        // Every floor sits on the row numbered MAP_HEIGHT_UNIT_NUM and also has a view object on
        // the floor panel.
        Assert.All(floors, i => Assert.Equal(BattleConfig.MAP_HEIGHT_UNIT_NUM, MapMethod.IndexToRow(i)));
        Assert.All(floors, i => Assert.NotNull(bv.MapManager.FloorPanel.GetMapObj(i)));
        Run(bv, bv.RunPutDownShape(BattleBoxType.Main, 1, Place(battle, 1)));
        // Two placements after the start leave the battle in round 3, one round per placement.
        Assert.Equal(3, battle.NowRound);
        // The battle is saved to PlayerPrefs as play goes on; its "h" list of handles begins with
        // a handle whose first item is 1.
        Assert.Contains("\"h\":[[1,", PlayerPrefs.GetString(BVController.PlayerPrefs_BattleData));

        var hero = battle.Teams.GetHero(battle.Map.GetAllHeroOrderID()[0]);
        // The main skill needs a full gauge, as AMainSkillHurtsTheMonstersAndNeedsAFullGauge shows
        // on the data alone.
        hero.Gas = hero.MaxGas;
        int monsterHp = battle.Monster.GetAllMonsters().Sum(m => m.Hp);
        Run(bv, bv.RunMainSkill(hero.OrderId, new List<IBVActionObj>()));
        // The saved record goes back to "[]" once the battle ends, so this waits until the win has
        // been settled.
        GameFixture.RunUntil(() => PlayerPrefs.GetString(BVController.PlayerPrefs_BattleData) == "[]");

        Assert.True(battle.Monster.GetAllMonsters().Sum(m => m.Hp) < monsterHp);
        Assert.Equal(BattleResultType.Win, battle.ResultType);
        Assert.Equal("[]", PlayerPrefs.GetString(BVController.PlayerPrefs_BattleData));
        Assert.NotNull(UnityEngine.Object.FindObjectOfType<BVWinMsg>());

        // Tapped past the award panel, the bonus's awakening shows its result.
        Assert.True(GameFixture.RunUntil(() =>
        {
            // Each pass calls OnNext on every win sub-panel present, repeating until the awakening
            // info appears.
            UnityEngine.Object.FindObjectsOfType<BVBaseWinSubMsg>().ToList().ForEach(panel => panel.OnNext());
            return UnityEngine.Object.FindObjectOfType<EvolutionAwakeInfoSP>() != null;
        }));
        StandInPlayer.Run(5f);
        Assert.StartsWith("覺醒 1：", UnityEngine.Object.FindObjectOfType<EvolutionAwakeInfoSP>().TitleTxt.text);
        Assert.Equal(0, StandInPlayer.ErrorCount);
    }

    [Fact]
    public void TheStageQuickSweepSettlesTheStageWithoutPlayingIt()
    {
        GameFixture.LogIn();
        // Settings are opened by sending OnClickSettingBtn to the main menu's object through
        // GamePlayer.
        GamePlayer.Execute("send Canvas/MainMenuController OnClickSettingBtn", TextWriter.Null);
        Assert.True(GameFixture.RunUntil(() => UnityEngine.Object.FindObjectOfType<SettingPanel>() != null));
        // With the battle-pass toggle on, the stage is settled without a battle. The finally block
        // resets GameDefine.IsBattlePass, which otherwise outlives this test in the shared game
        // collection.
        UnityEngine.Object.FindObjectOfType<SettingPanel>().OnBattlePassToggle(true);
        // SOUL resource 11 is read before the sweep and must rise after it, showing that the
        // settlement paid out.
        int souls = Common.Data.PBDatas.UserData.GetUserResourceNumByType(ResourceItemType.SOUL, 11);
        try
        {
            OpenStage();

            // The helper is taken and the battle asked for (RID180), then settled at once (RID199).
            Assert.True(GameFixture.RunUntil(() => GameObject.Find("Canvas/SubUI/MapController") != null));
            Assert.NotEqual(SID.BVController, StageManager.GetNowSceneSID);
            Assert.True(Common.Data.PBDatas.UserData.GetUserResourceNumByType(ResourceItemType.SOUL, 11) > souls);
            Assert.Equal(0, StandInPlayer.ErrorCount);
        }
        finally
        {
            GameDefine.IsBattlePass = false;
        }
    }

    [Fact]
    public void GivingUpLosesTheBattleAndReturnsToTheJigsaw()
    {
        var bv = EnterBattle();

        Run(bv, bv.RunGiveUp());

        Assert.Equal(BattleResultType.Lose, bv.BData.ResultType);
        Assert.True(GameFixture.RunUntil(() => GameObject.Find("Canvas/SubUI/JigsawController") != null));
        Assert.Equal("[]", PlayerPrefs.GetString(BVController.PlayerPrefs_BattleData));
        Assert.Equal(0, StandInPlayer.ErrorCount);
    }

    [Fact]
    public void AcceptingTheRestoreOfferAtLoginReplaysTheSavedHandlesInBattle()
    {
        GameFixture.Boot();
        // The record is stored before login, so the login finds it and offers the restore; it
        // holds a number under "s" and three handles.
        PlayerPrefs.SetString(BVController.PlayerPrefs_BattleData, "{\"s\":321,\"h\":[[1,null],[3,[0,0]],[7,null]]}");
        GamePlayer.Execute("send Canvas/LoginController DebugMrJump", TextWriter.Null);
        Assert.True(GameFixture.RunUntil(() => GameObject.Find("MainCanvas/SystemMsgLayer/MessageNormal") != null));
        GamePlayer.Execute("send MainCanvas/SystemMsgLayer/MessageNormal OnEnter", TextWriter.Null);

        // The restore must reach the battle and then show a second message, the tip, before going
        // on in round 1.
        Assert.True(GameFixture.RunUntil(() => BVController.Instance != null && BVController.Instance.BData != null
            && GameObject.Find("MainCanvas/SystemMsgLayer/MessageNormal") != null));
        Assert.Equal(SID.BVController, StageManager.GetNowSceneSID);
        Assert.Equal(1, BVController.Instance.BData.NowRound);

        // The last move, a declined dump skill, replays in view once the player has read the tip.
        GamePlayer.Execute("send MainCanvas/SystemMsgLayer/MessageNormal OnEnter", TextWriter.Null);
        // Round 2, with the mask down and the state WaitingForPlayer, means the replay finished
        // and handed control back to the player.
        Assert.True(GameFixture.RunUntil(() => BVController.Instance.BData.NowRound == 2 && !BVController.Instance.Mask.activeSelf
            && BVController.Instance.BData.CurrectState == BattleStateType.WaitingForPlayer));
        Assert.Equal(0, StandInPlayer.ErrorCount);
    }

    [Fact]
    public void APlacedShapeLeavesItsHeroOnTheMapAndADumpedOneItsFactory()
    {
        GameFixture.LogIn();
        var battle = StartedBattle();
        var shape = battle.Box.GetShape(BattleBoxType.Main, 0);
        var put = Place(battle, 0);

        // The parameter is [0, 0, placement], for the same factory 0 whose layout Place computed.
        battle.RunReplay(BattleStateType.PutDownShape, Json.Parse("[0, 0, " + put + "]"));

        // The round's end moves the team, and what it holds, a row up.
        var heroCell = battle.Map.GetAllHeroIndex().Single();
        // Map indices run row by row, so subtracting MAP_WIDTH_UNIT_NUM from a placed cell gives
        // the cell one row up; the single hero must stand on one of those.
        Assert.Contains(put.Values.Select(v => (int)v - BattleConfig.MAP_WIDTH_UNIT_NUM), cell => cell == heroCell);
        Assert.False(battle.Map.IsCanPutDown(heroCell));
        // After a placement the factory holds a new shape object.
        Assert.NotSame(shape, battle.Box.GetShape(BattleBoxType.Main, 0));
        Assert.Equal(2, battle.NowRound);

        var dumped = battle.Box.GetShape(BattleBoxType.Main, 1);
        // [0, 1] dumps factory 1: the dump counter becomes 1 and that factory is refilled too.
        battle.RunReplay(BattleStateType.DumpShape, Json.Parse("[0, 1]"));
        Assert.Equal(1, battle.Record.DumpNum);
        Assert.NotSame(dumped, battle.Box.GetShape(BattleBoxType.Main, 1));
    }

    [Fact]
    public void TheUnitsHitTheMonstersAheadAndTheMonstersHitBack()
    {
        GameFixture.LogIn();
        var battle = StartedBattle();
        int monsterHp = battle.Monster.GetAllMonsters().Sum(m => m.Hp);
        int userHp = battle.User.UserObj.Hp;

        // The first placement goes under the monsters, so their total hp must fall.
        battle.RunReplay(BattleStateType.PutDownShape, Json.Parse("[0, 0, " + Place(battle, 0) + "]"));
        Assert.True(battle.Monster.GetAllMonsters().Sum(m => m.Hp) < monsterHp);

        // Later placements use the other columns, up to four times, until the monsters have hit
        // the user once; the battle must still be undecided afterwards.
        for (int i = 0; i < 4 && battle.User.UserObj.Hp == userHp; i++)
        {
            battle.RunReplay(BattleStateType.PutDownShape, Json.Parse("[0, 0, " + Place(battle, 0, false) + "]"));
        }
        Assert.True(battle.User.UserObj.Hp < userHp);
        Assert.Equal(BattleResultType.None, battle.ResultType);
    }

    [Fact]
    public void AMainSkillHurtsTheMonstersAndNeedsAFullGauge()
    {
        GameFixture.LogIn();
        var battle = StartedBattle();
        battle.RunReplay(BattleStateType.PutDownShape, Json.Parse("[0, 0, " + Place(battle, 0) + "]"));
        var hero = battle.Teams.GetHero(battle.Map.GetAllHeroOrderID()[0]);
        int hp = battle.Monster.GetAllMonsters().Sum(m => m.Hp);
        // The error count is taken here because StandInPlayer counts errors across the whole test,
        // and the skill without a full gauge must add exactly one.
        int errors = StandInPlayer.ErrorCount;

        // After one placement the gauge is not full, so this skill does nothing: monster hp stays
        // unchanged and one error is logged.
        battle.RunReplay(BattleStateType.MainSkill, Json.Parse("[" + hero.OrderId + ", []]"));
        Assert.Equal(hp, battle.Monster.GetAllMonsters().Sum(m => m.Hp));
        Assert.Equal(errors + 1, StandInPlayer.ErrorCount);

        hero.Gas = hero.MaxGas;
        // With a full gauge the same handle hits, empties the gauge and is counted once in the
        // record.
        battle.RunReplay(BattleStateType.MainSkill, Json.Parse("[" + hero.OrderId + ", []]"));
        Assert.True(battle.Monster.GetAllMonsters().Sum(m => m.Hp) < hp);
        Assert.Equal(0, hero.Gas);
        Assert.Equal(1, battle.Record.UseMainSkill);
    }

    [Fact]
    public void VerifyReplaysAGoodHandleListAndRefusesStepsAfterTheEnd()
    {
        GameFixture.LogIn();
        var start = Handle(BattleStateType.BattleStart, null);
        // The placement is computed on a separate started battle, which works because every battle
        // built from the test data starts the same.
        var put = Handle(BattleStateType.PutDownShape, Json.Parse("[0, 0, " + Place(StartedBattle(), 0) + "]"));

        var good = new Json();
        good[0] = start;
        good[1] = put;
        // Verify replays the list on a fresh battle and returns it, here in round 2 with no
        // result.
        var replayed = BattleDataV2.Verify(RID180Request.GetTestBattleData(), good);
        Assert.Equal(2, replayed.NowRound);
        Assert.Equal(BattleResultType.None, replayed.ResultType);

        var bad = new Json();
        bad[0] = start;
        bad[1] = Handle(BattleStateType.GiveUp, null);
        bad[2] = put;
        // A move after GiveUp makes Verify throw NotSupportedException, and so does replaying a
        // Restore state on a started battle.
        Assert.Throws<NotSupportedException>(() => BattleDataV2.Verify(RID180Request.GetTestBattleData(), bad));
        Assert.Throws<NotSupportedException>(() => StartedBattle().RunReplay(BattleStateType.Restore, null));
    }

    [Fact]
    public void AConditionFormHoldsOnlyWhileEachOfItsConditionsHolds()
    {
        GameFixture.LogIn();
        var battle = StartedBattle();
        var user = battle.User.UserObj;
        var condition = BDCondition.Instance(battle.Random);
        // The test data must hold at least two monsters; this is checked first, so a change in the
        // data fails here.
        Assert.True(battle.Monster.GetAllMonsters().Count >= 2);

        // At full hp, forms 0, 1 and 2 all hold; one hp below the maximum, form 1 still holds and
        // form 2 does not.
        Assert.True(condition.IsEnough(0, user));
        Assert.True(condition.IsEnough(1, user));
        Assert.True(condition.IsEnough(2, user));

        user.Hp = user.MaxHp - 1;
        Assert.True(condition.IsEnough(1, user));
        Assert.False(condition.IsEnough(2, user));
    }

    [Fact]
    public void APassiveFiresOnlyAtItsTimingAndWhileItsConditionsHold()
    {
        GameFixture.LogIn();
        var battle = StartedBattle();
        var user = battle.User.UserObj;
        var passive = BDPassive.Create(1, user);
        var stepStart = new List<TimingType> { TimingType.StepStart };
        var roundOver = new List<TimingType> { TimingType.MyRoundOver };

        // With null as the second argument, the passive holds at StepStart but not at MyRoundOver,
        // and stops holding once hp is below the maximum, while the one-argument overload still
        // holds then.
        Assert.True(passive.IsEnough(stepStart, null));
        Assert.False(passive.IsEnough(roundOver, null));

        user.Hp = user.MaxHp - 1;
        Assert.False(passive.IsEnough(stepStart, null));
        Assert.True(passive.IsEnough(stepStart));
    }

    [Fact]
    public void APoisonHurtsTwoPercentAndWearsOffAfterItsRound()
    {
        GameFixture.LogIn();
        var battle = StartedBattle();
        var monster = battle.Monster.GetAllMonsters()[0];
        var poison = new BDBuffer_Poison(1, monster, 1);

        monster.Buffer.AddBuffer(poison);
        Assert.Equal(1, monster.Buffer.DebuffCount);
        // For a single poison, GetHurt equals the monster's hp through ExMultipliedByPercent(2),
        // and it returns 0 for a null list.
        Assert.Equal(monster.Hp.ExMultipliedByPercent(2), BDBuffer_Poison.GetHurt(monster.Buffer.GetBuffers(BufferType.Poison)));
        Assert.Equal(0, BDBuffer_Poison.GetHurt(null));

        // A lifetime of one round is doubled: it wears off on the second life-time update.
        battle.BattleEvent.DispatchCallback(BattleEventType.BufferUpdateLifeTime);
        Assert.Contains(poison, monster.Buffer.GetAllBuffers());
        battle.BattleEvent.DispatchCallback(BattleEventType.BufferUpdateLifeTime);
        Assert.DoesNotContain(poison, monster.Buffer.GetAllBuffers());
        Assert.Equal(0, monster.Buffer.DebuffCount);
    }

    [Fact]
    public void TheSeededRandomRepeatsItsDrawsForASeed()
    {
        var a = new BDRandom(321);
        var b = new BDRandom(321);
        var c = new BDRandom(123);
        // Each generator makes twenty draws between 0 and 1000; the same seed 321 gives equal
        // lists, and seed 123 gives a different one.
        var drawsA = Enumerable.Range(0, 20).Select(i => a.GetInt(0, 1000)).ToList();
        var drawsB = Enumerable.Range(0, 20).Select(i => b.GetInt(0, 1000)).ToList();
        var drawsC = Enumerable.Range(0, 20).Select(i => c.GetInt(0, 1000)).ToList();

        Assert.Equal(drawsA, drawsB);
        Assert.NotEqual(drawsA, drawsC);
        // Over 200 draws GetProb stays within 0 to 99, and GetInt(5, 5) returns 5 when both bounds
        // are equal.
        Assert.All(Enumerable.Range(0, 200).Select(i => a.GetProb()), p => Assert.InRange(p, 0, 99));
        Assert.Equal(5, a.GetInt(5, 5));
        // Seed keeps the value given to the constructor as an unsigned long.
        Assert.Equal(321UL, b.Seed);
    }

    [Fact]
    public void PathFindingJoinsNeighboursOnlyWithinARow()
    {
        var cells = new HashSet<int> { 0, 1, 2, 8, 20 };
        var group = new List<int>();

        // The callback decides whether a step into a cell joins, here any cell in the set: from
        // cell 1 the group collects 0, 1, 2 and 8 but not 20.
        BDMethod_PathFinding.Run(1, group, (from, to) => cells.Contains(to));
        Assert.Equal(new[] { 0, 1, 2, 8 }, group.OrderBy(i => i));

        cells = new HashSet<int> { 6, 7 };
        group.Clear();
        // Starting at 6 with only 6 and 7 available, the group stays empty even though the indices
        // are consecutive.
        BDMethod_PathFinding.Run(6, group, (from, to) => cells.Contains(to));
        Assert.Empty(group);
    }

    [Fact]
    public void AMainSkillOnAChosenMonsterHitsOnlyThatMonster()
    {
        var bv = EnterBattle();
        var battle = bv.BData;
        Run(bv, bv.RunPutDownShape(BattleBoxType.Main, 0, Place(battle, 0)));
        var hero = battle.Teams.GetHero(battle.Map.GetAllHeroOrderID()[0]);
        hero.Gas = hero.MaxGas;
        var monsters = battle.Monster.GetAllMonsters();
        var chosen = monsters.Last();
        // The other monsters' hp values are snapshotted so that each can be checked unchanged
        // after the skill.
        var others = monsters.Where(m => m != chosen).ToDictionary(m => m, m => m.Hp);
        int hp = chosen.Hp;
        Assert.NotEmpty(others);

        // The target is passed as the view's monster object, found by the data monster's ObjIndex.
        Run(bv, bv.RunMainSkill(hero.OrderId, new List<IBVActionObj> { bv.MonsterManager.GetMonster(chosen.ObjIndex) }));

        Assert.True(chosen.Hp < hp);
        Assert.All(others, pair => Assert.Equal(pair.Value, pair.Key.Hp));
        Assert.Equal(0, hero.Gas);
        Assert.Equal(0, StandInPlayer.ErrorCount);
    }

    /// <summary>
    /// Reads a tutorial battle's guide messages through and taps where its hand points.
    /// </summary>
    static void FollowGuide()
    {
        // idle counts passes in a row with nothing to tap. Setting it to -1 lets the loop's ++
        // bring it back to 0, so the loop ends after 8 quiet passes, four seconds of frames at 0.5
        // s each.
        for (int idle = 0; idle < 8; idle++)
        {
            // Only an active guide message counts; inactive ones that FindObjectsOfType returns
            // are skipped.
            var guide = UnityEngine.Object.FindObjectsOfType<GuideMessage>().FirstOrDefault(g => g.gameObject.activeInHierarchy);
            var click = UnityEngine.Object.FindObjectOfType<BVTeachClickHerePanel>();
            if (guide != null)
            {
                guide.OnNext();
                idle = -1;
            }
            else if (click != null)
            {
                click.OnClick();
                idle = -1;
            }
            StandInPlayer.Run(0.5f);
        }
    }

    /// <summary>
    /// Follows the guide while the battle plays a move out, until it waits for the player again or ends.
    /// </summary>
    static void FollowGuideThroughTheMove(BVController bv)
    {
        // Runs up to 30 rounds of FollowGuide, stopping once the mask drops or a result is set;
        // each round lasts at least four seconds of frames.
        for (int i = 0; i < 30 && bv.BData.ResultType == BattleResultType.None; i++)
        {
            FollowGuide();
            if (!bv.Mask.activeSelf)
            {
                break;
            }
        }
    }

    /// <summary>
    /// The move the guide's drag hand shows: the factory it starts from (the other factory is
    /// masked), dragged to the dump or onto the cells its tutorial shape's blocks are made for;
    /// with no hand up, a shape of factory 0 where it fits (or the dump).
    /// </summary>
    static System.Collections.IEnumerator GuidedMove(BVController bv)
    {
        var hand = UnityEngine.Object.FindObjectOfType<BVTeachDragShapePanel>();
        if (hand == null)
        {
            var free = Place(bv.BData, 0);
            return free != null ? bv.RunPutDownShape(BattleBoxType.Main, 0, free) : bv.RunDumpShape(BattleBoxType.Main, 0);
        }
        // A shown LeftFactoryMask picks factory 0; a hidden one picks factory 1.
        int box = hand.LeftFactoryMask.activeSelf ? 0 : 1;
        // A visible drag text marks a dump step.
        if (hand.UIDragText.activeSelf)
        {
            return bv.RunDumpShape(BattleBoxType.Main, box);
        }
        var shape = bv.BData.Box.GetShape(BattleBoxType.Main, box);
        var put = new Json();
        for (int cell = 0; cell < BattleConfig.SHAPE_UNIT_NUM; cell++)
        {
            // Only BDPositionShapeBlock blocks carry a TargetIndex; other blocks are left out of
            // the placement.
            if (shape.GetShapeBlock(cell) is BDPositionShapeBlock block)
            {
                put[cell.ToString()] = block.TargetIndex;
            }
        }
        return bv.RunPutDownShape(BattleBoxType.Main, box, put);
    }

    /// <summary>
    /// Makes the moves the guide shows, following it through each, until the battle's win screen.
    /// </summary>
    static void PlayAsGuided(BVController bv)
    {
        // Each move starts the guided coroutine and follows the guide through it. The cap of 40
        // moves ends a stuck tutorial, after which the win-screen wait fails the test.
        for (int move = 0; move < 40 && bv.BData.ResultType == BattleResultType.None; move++)
        {
            bv.StartCoroutine(GuidedMove(bv));
            FollowGuideThroughTheMove(bv);
        }
        Assert.True(GameFixture.RunUntil(() => UnityEngine.Object.FindObjectOfType<BVWinMsg>() != null));
    }

    [Fact]
    public void TheFirstTutorialBattleFollowsItsGuideToAWinAndSettles()
    {
        GameFixture.Boot();
        // Sending DebugBattle to the login controller starts the first tutorial battle.
        GamePlayer.Execute("send Canvas/LoginController DebugBattle", TextWriter.Null);
        Assert.True(GameFixture.RunUntil(() => BVController.Instance != null && BVController.Instance.BData != null
            && BVController.Instance.BData.CurrectState == BattleStateType.WaitingForPlayer));
        var bv = BVController.Instance;
        var battle = bv.BData;
        // A guide message is shown before any move, so it is read first.
        FollowGuide();
        PlayAsGuided(bv);

        Assert.Equal(BattleResultType.Win, battle.ResultType);
        // The guide has the player dump exactly once, and the tutorial step saved is BATTLE_1.
        Assert.Equal(1, battle.Record.DumpNum);
        Assert.Equal(TutorialStep.BATTLE_1, Common.Data.PBDatas.UserData.TutorialId);
        Assert.NotNull(UnityEngine.Object.FindObjectOfType<BVWinMsg>());
        Assert.Equal("[]", PlayerPrefs.GetString(BVController.PlayerPrefs_BattleData));

        // Past the win screen, the map's guide leads on to the second tutorial battle.
        Assert.True(GameFixture.RunUntil(() =>
        {
            UnityEngine.Object.FindObjectsOfType<BVBaseWinSubMsg>().ToList().ForEach(panel => panel.OnNext());
            return UnityEngine.Object.FindObjectOfType<GuideMessage>() != null;
        }));
        FollowGuide();
        Assert.True(GameFixture.RunUntil(() => BVController.Instance != null && BVController.Instance.BData is BattleTeach2Data));
        Assert.Equal(0, StandInPlayer.ErrorCount);
    }

    [Fact]
    public void TheSecondTutorialBattleFollowsItsGuideToAWinAndSettles()
    {
        GameFixture.LogIn();
        // The account must not be at BATTLE_2 yet, so the step found at the end comes from this
        // battle.
        Assert.NotEqual(TutorialStep.BATTLE_2, Common.Data.PBDatas.UserData.TutorialId);
        CoroutineV2.StartCoroutine(BVController.GetBattleTeachData(BattleType.TEACH_2));
        Assert.True(GameFixture.RunUntil(() => BVController.Instance != null && BVController.Instance.BData != null
            && GameObject.Find("MainCanvas/SystemMsgLayer/MessageNormal") != null));
        var bv = BVController.Instance;
        var battle = bv.BData;
        Assert.IsType<BattleTeach2Data>(battle);

        // The start asks whether to play the tutorial or skip it: play it.
        GamePlayer.Execute("send MainCanvas/SystemMsgLayer/MessageNormal OnEnter", TextWriter.Null);
        FollowGuideThroughTheMove(bv);
        PlayAsGuided(bv);

        Assert.Equal(BattleResultType.Win, battle.ResultType);
        // Its eight scripted rounds ran, the dump and the main skill among them.
        Assert.Equal(8, battle.NowRound);
        Assert.Equal(1, battle.Record.DumpNum);
        Assert.Equal(1, battle.Record.UseMainSkill);
        Assert.Equal(TutorialStep.BATTLE_2, Common.Data.PBDatas.UserData.TutorialId);
        Assert.Equal("[]", PlayerPrefs.GetString(BVController.PlayerPrefs_BattleData));
        Assert.Equal(0, StandInPlayer.ErrorCount);
    }

    [Fact]
    public void ARankedBattleCountsDownItsTimeAndAsksForMoreWhenItRunsOut()
    {
        GameFixture.LogIn();
        CoroutineV2.StartCoroutine(BVController.GetPVPCrossBattleData(BattleSelectData.PVPCross("1")));
        Assert.True(GameFixture.RunUntil(() => BVController.Instance != null && BVController.Instance.BData != null
            && BVController.Instance.BData.CurrectState == BattleStateType.WaitingForPlayer && !BVController.Instance.Mask.activeSelf));
        var bv = BVController.Instance;
        var timer = bv.BattleInfoManager.UITime;
        // The timer text is read as two digits of minutes, a separator, then seconds: "01:05"
        // gives 65.
        Func<int> seconds = () => int.Parse(timer.text.Substring(0, 2)) * 60 + int.Parse(timer.text.Substring(3));
        Assert.True(timer.transform.parent.gameObject.activeSelf);
        int first = seconds();

        StandInPlayer.Run(3f);
        int later = seconds();
        // The range allows about a second either way around the three seconds run.
        Assert.InRange(later, first - 4, first - 2);

        // At zero the time left is asked again (RID189): ten more seconds, no time-out.
        StandInPlayer.Run(later + 1.5f);
        // Afterwards the time is back between 8 and 10 seconds, and IsTimeOut stays false.
        Assert.InRange(seconds(), 8, 10);
        Assert.False(bv.IsTimeOut);
        Assert.Equal(BattleResultType.None, bv.BData.ResultType);
        Assert.Equal(0, StandInPlayer.ErrorCount);
    }

    [Fact]
    public void TheInfoPanelShowsAHeroFromItsHeadAndOnTheBoardWithItsOpeningBuff()
    {
        var bv = EnterBattle();
        // OnShowInfoMsg is sent to the first cloned team head, which opens the hero info from its
        // head.
        GamePlayer.Execute("send \"Canvas/BVController/PlayManager/PlayerTeamPoint/SourcePlayerTeam(Clone)#1\" OnShowInfoMsg", TextWriter.Null);
        Assert.True(GameFixture.RunUntil(() => UnityEngine.Object.FindObjectOfType<BVInfoHeroMsg>() != null));

        // The army trait's opening skill gives each hero buffer 1, which its cell takes once placed.
        Run(bv, bv.RunPutDownShape(BattleBoxType.Main, 0, Place(bv.BData, 0)));
        // The placed hero's block on the board opens its info, listing its buffers.
        bv.MapManager.BlockPanel.GetMapObj(bv.BData.Map.GetAllHeroIndex()[0]).OnShowInfo();
        Assert.True(GameFixture.RunUntil(() => UnityEngine.Object.FindObjectsOfType<BVBufferList>().Length == 1));
        Assert.Equal("防禦力+10%", UnityEngine.Object.FindObjectOfType<BVBufferList>().UIDescribe.text);
        // The single buffer shown has the expected text and uses SourceIcon[0] from the battle's
        // icon settings.
        Assert.Same(bv.Source.BufIconSetting.SourceIcon[0], UnityEngine.Object.FindObjectOfType<BVBufferList>().UIIcon.sprite);
        Assert.Equal(0, StandInPlayer.ErrorCount);
    }
}
