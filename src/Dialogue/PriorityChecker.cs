/*
 * Base of a chain that picks which dialogue condition to show for a check-list row. Each checker
 * reads the condition ids for its own priority from the row and builds each condition. It keeps
 * those whose IsTriggered accepts the parameters and returns one of them, picked at random. When
 * none triggers, the request passes to the next checker, and the end of the chain returns null.
 */
using System;
using Dialogue.ConditionCheck;
using System.Collections.Generic;
using static Common.Settings.TablesV3.DialogueTable;
using UnityEngine;
using Dialogue;

namespace Dialogue
{
    /// <summary>
    /// 對話優先權檢查用抽象類別
    /// </summary>
    public abstract class PriorityChecker
    {
        /// <summary>
        /// Null ends the chain.
        /// </summary>
        protected PriorityChecker _nextChecker;
        /// <summary>
        /// Priority level whose check ids this checker reads from the row.
        /// </summary>
        protected DialoguePriority _priority;

        public PriorityChecker(PriorityChecker checker)
        {
            SetNextChecker(checker);
        }

        /// <summary>
        /// 設定[下一個]優先權檢查者
        /// </summary>
        public void SetNextChecker(PriorityChecker checker)
        {
            _nextChecker = checker;
        }

        /// <summary>
        /// 檢查此優先權中哪些對話可以被顯示
        /// </summary>
        /// <returns>Return的list為可被顯示的對話類別集合</returns>
        public virtual List<DialogueBase> CheckPriority(CheckListTable.Row data, List<int> onceShownList = null, object[] resultObj = null)
        {
            if (data == null)
                return null;

            List<DialogueBase> conditionBases = new List<DialogueBase>();
            List<int> checkList = data.GetCheckIdsByPriority(_priority);
            if (checkList != null && checkList.Count > 0)
            {
                foreach (int conditionType in checkList)
                {
                    // A fresh condition instance is built for every id on every check, so no
                    // condition state carries over between checks.
                    DialogueBase conditionBase = this.GetDialogueConditionByType((DialogueConditionType)conditionType);

                    if (!conditionBase.IsTriggered(resultObj))
                        continue;

                    conditionBases.Add(conditionBase);
                }
            }

            if (conditionBases.Count > 0)
            {
                // Only one triggered condition is returned, chosen by a random index, as a
                // one-element list.
                int random = RandomEx.GetInt(0, conditionBases.Count);
                List<DialogueBase> selectedBases = new List<DialogueBase>();
                selectedBases.Add(conditionBases[random]);
                return selectedBases;
            }

            if (_nextChecker != null)
            {
                // The once-shown list is not forwarded to lower levels.
                return _nextChecker.CheckPriority(data,null, resultObj);
            }

            return null;
        }        

        /// <summary>
        /// 對應條件判斷類別
        /// </summary>
        protected DialogueBase GetDialogueConditionByType(DialogueConditionType conditionType)
        {
            if (!DialogueManager.MapCondition.ContainsKey(conditionType))
            {
                throw new InvalidOperationException("沒有對應[" + conditionType + "]類型對話劇情類別");
            }
            // Invoke(null) runs the registered parameterless constructor, so
            // DialogueManager.Initialize must have filled MapCondition first.
            return DialogueManager.MapCondition[conditionType].Invoke(null) as DialogueBase;
        }
    }
}
