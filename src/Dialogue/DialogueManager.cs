/*
 * Static entry point for dialogue. It lazily maps each condition type to the parameterless
 * constructor of its condition class. It then turns a screen id and its parameters into a trigger
 * and asks the once, condition and normal checker chain for a triggered condition. That
 * condition's dialogues play one after another, each display's completion starting the next. Each
 * display rolls against the dialogue's Rate, preloads the hero and army art its scripts name, and
 * adds a panel under the given parent. Early exits run the caller's callback through Finish,
 * except an unknown screen id in CheckAndShowDialogue.
 */
using Common.Data;
using static Common.Data.PBDatas;
using Common.Players;
using Common.Settings;
using static Common.Settings.TablesV3.DialogueTable;
using Dialogue.ConditionCheck;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

namespace Dialogue
{
    public class DialogueManager
    {
        /// <summary>
        /// 取亂數，顯示機率(分母)
        /// </summary>
        private const int SHOW_RATE_MAX = 100; 

        /// <summary>
        /// Checker chain built in Initialize; CheckAndShowDialogue queries only the head,
        /// _onceChecker.
        /// </summary>
        private static OnceChecker _onceChecker;
        private static ConditionChecker _conditionChecker;
        private static NormalChecker _normalChecker;
        /// <summary>
        /// Panel on screen, kept so SkipDialogue can reach it; cleared by a skip, or after the
        /// panel's completion when a finish callback was given.
        /// </summary>
        private static DialoguePanel _panelObj;

        static DialogueManager()
        {

        }

        /// <summary>
        /// 對話類別集合，根據class註冊
        /// </summary>
        public static Dictionary<Dialogue.ConditionCheck.DialogueConditionType, ConstructorInfo> MapCondition { get; private set; }

        /// <summary>
        /// 初始化
        /// 將各[對話條件類別]手動指定給[對話條件類型]
        /// </summary>
        private static void Initialize()
        {
            // MapCondition doubles as the initialised flag, so every call after the first returns
            // here.
            if (MapCondition != null)
                return;

            // Checkers are built tail first so each constructor receives the next one: a query
            // starts at once, then falls to condition, then normal.
            _normalChecker = new NormalChecker(null);
            _conditionChecker = new ConditionChecker(_normalChecker);
            _onceChecker = new OnceChecker(_conditionChecker);

            // Each condition type may appear only once, since Dictionary.Add throws
            // ArgumentException on a duplicate key. A type missing here makes PriorityChecker
            // throw when a check list names it.
            MapCondition = new Dictionary<DialogueConditionType, ConstructorInfo>();
            AddDialogueConditionMap(DialogueConditionType.DrawCard_Single_4Star, typeof(Dialogue.ConditionCheck.DialogueSingleCardFour));
            AddDialogueConditionMap(DialogueConditionType.DrawCard_Ten_4Star, typeof(Dialogue.ConditionCheck.DialogueTenCardFour));
            AddDialogueConditionMap(DialogueConditionType.DrawCard_Single_5Star, typeof(Dialogue.ConditionCheck.DialogueSingleCardFive));
            AddDialogueConditionMap(DialogueConditionType.DrawCard_Ten_5Star, typeof(Dialogue.ConditionCheck.DialogueTenCardFive));
            AddDialogueConditionMap(DialogueConditionType.MainMap_Activity, typeof(Dialogue.ConditionCheck.DialogueMainMapActivity));
            AddDialogueConditionMap(DialogueConditionType.MainMap_Gretting, typeof(Dialogue.ConditionCheck.DialogueGreeting));
            AddDialogueConditionMap(DialogueConditionType.MainMap_DailyTask, typeof(Dialogue.ConditionCheck.DialogueDailyTask));
            AddDialogueConditionMap(DialogueConditionType.MainMap_MailBox, typeof(Dialogue.ConditionCheck.DialogueMailBox));
            AddDialogueConditionMap(DialogueConditionType.MainMap_Robbed, typeof(Dialogue.ConditionCheck.DialogueBeRobbed));
            AddDialogueConditionMap(DialogueConditionType.Castle_BarActivity, typeof(Dialogue.ConditionCheck.DialogueCastleActivity));
            AddDialogueConditionMap(DialogueConditionType.Castle_Friend, typeof(Dialogue.ConditionCheck.DialogueCastleFriend));
            AddDialogueConditionMap(DialogueConditionType.Castle_OfficeFull, typeof(Dialogue.ConditionCheck.DialogueCastleOffice));
            AddDialogueConditionMap(DialogueConditionType.Castle_Resource, typeof(Dialogue.ConditionCheck.DialogueCastleResource));
            AddDialogueConditionMap(DialogueConditionType.Castle_LoginReward, typeof(Dialogue.ConditionCheck.DialogueCastleLoginReward));
            AddDialogueConditionMap(DialogueConditionType.Team_ChangeHero, typeof(Dialogue.ConditionCheck.DialogueEidtChangeHero));
            AddDialogueConditionMap(DialogueConditionType.Team_ChangeArmy, typeof(Dialogue.ConditionCheck.DialogueEidtChangeArmy));
            AddDialogueConditionMap(DialogueConditionType.Team_ChangeDefenseHero, typeof(Dialogue.ConditionCheck.DialogueDefenseHero));
            AddDialogueConditionMap(DialogueConditionType.Rob_Enter, typeof(Dialogue.ConditionCheck.DialogueRobEnter));
            AddDialogueConditionMap(DialogueConditionType.Rob_PointFull, typeof(Dialogue.ConditionCheck.DialogueRobPointFull));
            AddDialogueConditionMap(DialogueConditionType.Rob_KillBack, typeof(Dialogue.ConditionCheck.DialogueRobKillBack));
        }

        /// <summary>
        /// 加入[條件與class類別]mapping
        /// </summary>
        private static void AddDialogueConditionMap(DialogueConditionType conditionType, Type typeClass)
        {
            // A null type skips validation and registers a null constructor for the condition
            // type.
            ConstructorInfo constructorInfo = null;
            if (typeClass != null)
            {
                if (!typeClass.IsClass || typeClass.IsAbstract)
                {
                    throw new InvalidOperationException("註冊[" + conditionType + "]用的對話條件類別必須是class定義的類別");
                }

                if (!(typeof(Dialogue.ConditionCheck.DialogueBase).IsAssignableFrom(typeClass)))
                {
                    throw new InvalidOperationException("註冊[" + conditionType + "]用的對話條件類別必須繼承[DialogueBase]");
                }

                // Only a public parameterless constructor is accepted, because PriorityChecker
                // creates conditions by invoking it with no arguments.
                constructorInfo = typeClass.GetConstructor(new Type[0]);
                if (constructorInfo == null)
                {
                    throw new InvalidOperationException("註冊[" + conditionType + "]用的對話條件類別必須有建構式");
                }
            }

            MapCondition.Add(conditionType, constructorInfo);
            DebugEx.Log("AddDialogueConditionMap end");
        }

        /// <summary>
        /// 檢查型劇情判斷
        /// 檢查並判斷是否有可顯示的劇情(依優先權由高至低檢查)
        /// </summary>
        public static void CheckAndShowDialogue(SID sid, GameObject parent = null, object[] param = null, Action callback = null)
        {
            // Stays null unless a card draw supplies its draw type and star count.
            object[] resultObj = null;
            DialogueTriggerType triggerType = DialogueTriggerType.None;
            int checkId = 0;

            Initialize();

            // Edit and card-pack screens pass the trigger boxed in param[0], so param must be
            // non-null for them, and a draw also needs param[1] and param[2].
            switch (sid)
            {
                case SID.CityController:
                    triggerType = DialogueTriggerType.EnterMainCastle;
                    break;
                case SID.EditController:
                    triggerType = (DialogueTriggerType)param[0];
                    break;
                case SID.CardPackController:
                    triggerType = (DialogueTriggerType)param[0];
                    // For a draw, param[1] and param[2] become the [draw type, star count] pair
                    // the draw conditions read. {DrawCard, 1, 5} passes only the single five-star
                    // check among the four draw conditions.
                    if (triggerType == DialogueTriggerType.DrawCard)
                        resultObj = new object[2] { param[1], param[2] };
                    break;
                case SID.RobController:
                    triggerType = DialogueTriggerType.EnterRob;
                    break;
                // Any other screen returns without running callback.
                default:
                    return;
            }

            // The trigger's enum value is the row key in the check list table; a trigger with no
            // row shows nothing.
            checkId = (int)triggerType;
            if (!PBSettingsV3.Dialogue.CheckList.ContainsRow(checkId))
            {
                Finish(callback);
                return;
            }

            // The once-shown record is handed to the head checker; null comes back when no
            // condition at any priority triggered.
            List<DialogueBase> dialogueSets = _onceChecker.CheckPriority(PBSettingsV3.Dialogue.CheckList[checkId], Common.Data.PBDatas.UserData.GetRecord(Common.Data.UserData.RecordType.ONCE_DIALOGUE), resultObj);
            if (dialogueSets == null)
            {
                Finish(callback);
                return;
            }

            CheckNextDialogue(dialogueSets, parent, callback);
        }

        /// <summary>
        /// 檢查下一段劇情
        /// </summary>
        private static void CheckNextDialogue(List<DialogueBase> dialogueSets, GameObject parent,Action callback = null)
        {
            // End of the chain, reached once every condition has reported finished and been
            // removed; only then does the caller's callback run.
            if (dialogueSets == null || dialogueSets.Count <= 0)
            {
                Finish(callback);
                return;
            }
            //目前只能一次檢查一個邏輯
            DialogueBase dialogueBase = dialogueSets[0];
            int dialogueId = 0;
            // The condition type's value doubles as the DialogueSet row id used for the once-only
            // record below.
            int dialogueSetId = (int)dialogueBase.GetDialogueConditionType();
            
            DebugEx.Log("show dialogue_set id:" + dialogueBase.GetDialogueConditionType());
            dialogueId = dialogueBase.ShowDialogueID();

            // A condition is removed only once it reports finished, so one with several dialogues
            // stays first and supplies its next id on the next pass.
            if (dialogueBase.IsFinished())
                dialogueSets.RemoveAt(0);

            DebugEx.Log("show dialogue id:" + dialogueId);

            // Priority-1 sets are recorded as shown before display; the record write runs as a
            // coroutine and is not waited for.
            if (PBSettingsV3.Dialogue.DialogueSet.ContainsRow(dialogueSetId) &&
                PBSettingsV3.Dialogue.DialogueSet[dialogueSetId].Priority == 1)
            {
                CoroutineV2.StartCoroutine(Common.Data.PBDatas.UserData.SetRecord(Common.Data.UserData.RecordType.ONCE_DIALOGUE, dialogueSetId));
            }

            Action goCallback = dialogueBase.GetActionGoCallback;
            // Each display's completion re-enters this method with the same list, chaining the
            // queued dialogues.
            ShowDialogue(dialogueId, parent, () => { CheckNextDialogue(dialogueSets, parent, callback); });
        }
        #region -----對話劇情顯示方法區塊 Begin-----
        /// <summary>
        /// 劇情顯示
        /// </summary>
        /// <param name="showDialogueId">顯示id</param>
        /// <param name="parent">要附著的預設物父物件</param>
        /// <param name="finishCallback">劇情顯示後執行的callback</param>
        public static void ShowDialogue(int showDialogueId, GameObject parent, Action finishCallback = null, bool isForceShow = false)
        {
            // The roll is raised by one and the dialogue shows only when it does not exceed Rate:
            // with Rate 30, a roll of 30 shows and 31 skips.
            int random = RandomEx.GetInt(0, SHOW_RATE_MAX) + 1;

            // A missing parent, an unknown id or a failed roll still runs finishCallback, so
            // chained dialogues and callers keep going.
            if (parent == null ||
                !PBSettingsV3.Dialogue.ContainsRow(showDialogueId) ||
                random > PBSettingsV3.Dialogue[showDialogueId].Rate)
            {
                Finish(finishCallback);
                return;
            }
            CoroutineV2.StartCoroutine(LoadDialoguePanel(showDialogueId, parent, finishCallback, isForceShow));
        }

        public static IEnumerator LoadDialoguePanel(int showDialogueId, GameObject parent, Action finishCallback = null, bool isForceShow = false)
        {
            // The loading mask covers the sprite preload and is hidden only after the panel has
            // its data.
            MainControl.Instance.ShowLoadingResMask();
            yield return CoroutineV2.StartCoroutine(PreloadPlayers(showDialogueId));

            // The panel component must sit on the root of this prefab.
            GameObject objRes = Resources.Load("prefabs/Dialogue/DialoguePanelObj/DialoguePanelObj") as GameObject;
            GameObject obj = parent.ExAddChild(objRes);
            _panelObj = obj.transform.GetComponent<DialoguePanel>();
            _panelObj.SetData(showDialogueId, () =>
            {
                if (finishCallback != null)
                {
                    finishCallback();
                    _panelObj = null;
                }
            }, isForceShow);
            MainControl.Instance.HideLoadingResMask();
        }

        public static IEnumerator PreloadPlayers(int showDialogueId)
        {
            // Scripts is parsed into script ids. Each script's Hero entry is a list of [kind, id]
            // pairs, from which hero and army ids are collected without duplicates.
            List<int> scriptIdList = Common.Settings.PBSettingsV3.Dialogue[showDialogueId].Scripts.ExAnalyticsStringNum();
            List<int> heroIdList = new List<int>();
            List<int> armyIdList = new List<int>();
            foreach (int scriptId in scriptIdList)
            {
                Json p = PBSettingsV3.Dialogue.Script[scriptId].Hero;
                if (p == null || p.Count == 0) continue;
                for (int idIndex = 0; idIndex < p.Count; ++idIndex)
                {
                    if (p[idIndex] == null)
                        continue;
                    // Entries of any other kind are ignored.
                    if ((int)p[idIndex][0] == (int)PlayerKind.HERO)
                    {
                        int heroId = (int)p[idIndex][1];
                        if (heroIdList.Contains(heroId))
                            continue;
                        heroIdList.Add(heroId);
                    }
                    else if ((int)p[idIndex][0] == (int)PlayerKind.ARMY)
                    {
                        int armyId = (int)p[idIndex][1];
                        if (armyIdList.Contains(armyId))
                            continue;
                        armyIdList.Add(armyId);
                    }
                }
            }

            for (int heroIndex = 0; heroIndex < heroIdList.Count; heroIndex++)
            {
                // Heroes with Motion preload the animated leader asset; the rest preload the big
                // still image, as armies do.
                PlayerBase heroBase = new PlayerBase(heroIdList[heroIndex]);
                if (heroBase.Motion)
                {
                    yield return CoroutineV2.StartCoroutine(PlayerImageMethod.PreloadLeaderPlayer(heroBase.CardId));
                }
                else
                {
                    yield return CoroutineV2.StartCoroutine(PlayerImageMethod.PreloadImage(heroBase.CardId, PlayerImageSize.Big, PlayerKind.HERO));
                }
            }

            // Each preload is waited for before the next starts.
            for (int armyIndex = 0; armyIndex < armyIdList.Count; ++armyIndex)
            {
                yield return CoroutineV2.StartCoroutine(PlayerImageMethod.PreloadImage(armyIdList[armyIndex], PlayerImageSize.Big, PlayerKind.ARMY));
            }
        }

        /// <summary>
        /// 劇情跳過顯示
        /// </summary>
        public static void SkipDialogue()
        {
            // Does nothing when no panel is showing; clearing the reference stops a second call
            // from skipping the same panel again.
            if (_panelObj != null)
            {
                _panelObj.Skip();
                _panelObj = null;
            }
        }
        #endregion -----對話劇情顯示方法區塊 End-----

        /// <summary>
        /// 範例用對話顯示，等待一個畫格
        /// </summary>
        public static IEnumerator ShowDialogue(Action callback)
        {
            // Yields once so the callback runs on a later frame, not inside the caller.
            yield return 0;
            Finish(callback);
        }

        /// <summary>
        /// 檢查型劇情判斷(戰鬥關卡)
        /// 檢查並判斷是否有可顯示的劇情
        /// </summary>
        public static void CheckBattleStepDialogue(GameObject parent = null, int dialogueSetId = 0, Action callback = null)
        {
            // Sets already recorded as shown once are skipped before any table lookup.
            if( Common.Data.PBDatas.UserData.IsInRecord( Common.Data.UserData.RecordType.ONCE_DIALOGUE, dialogueSetId ) )
            {
                Finish(callback);
                return;
            }

            if (dialogueSetId == 0 || !PBSettingsV3.Dialogue.DialogueSet.ContainsRow(dialogueSetId))
            {
                Finish(callback);
                return;
            }

            if (PBSettingsV3.Dialogue.DialogueSet[dialogueSetId] == null || 
                PBSettingsV3.Dialogue.DialogueSet[dialogueSetId].Dialogues == null || 
                PBSettingsV3.Dialogue.DialogueSet[dialogueSetId].Dialogues.Count == 0)
            {
                Finish(callback);
                return;
            }

            // The once record is written before ShowDialogue's rate roll, so a set can be marked
            // shown even when the roll skips it.
            if( PBSettingsV3.Dialogue.DialogueSet[dialogueSetId].Priority == 1 )
            {
                CoroutineV2.StartCoroutine( Common.Data.PBDatas.UserData.SetRecord( Common.Data.UserData.RecordType.ONCE_DIALOGUE, dialogueSetId ) );
            }

            int random = 0;
            int showDialogueid = 0;
            // One dialogue id is picked by a random index into the set's list.
            random = RandomEx.GetInt(0, PBSettingsV3.Dialogue.DialogueSet[dialogueSetId].Dialogues.Count);
            showDialogueid = (int)PBSettingsV3.Dialogue.DialogueSet[dialogueSetId].Dialogues[random];

            ShowDialogue(showDialogueid, parent, callback);

            return;
        }

        /// <summary>
        /// 檢查型劇情判斷(劇情編輯)
        /// 檢查並判斷是否有可顯示的劇情
        /// </summary>
        public static void CheckStoryDialogue(GameObject parent = null, int dialogueId = 0, Action callback = null, bool isForceShow = false)
        {
            // Only the id is checked here; ShowDialogue still applies the parent and rate checks,
            // and isForceShow goes to the panel.
            if (!PBSettingsV3.Dialogue.ContainsRow(dialogueId))
            {
                Finish(callback);
                return;
            }

            ShowDialogue(dialogueId, parent, callback, isForceShow);
        }

        /// <summary>
        /// 完成
        /// </summary>
        private static void Finish(Action callback = null)
        {
            // Null-tolerant, so every early exit can call it without checking.
            if (callback != null)
            {
                callback();
            }
        }
    }
}
