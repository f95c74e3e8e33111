/*
 * Base for skill-confirm panels that preview which targets a battle skill will hit. A subclass
 * calls ResetData with a skill id and caster, which keeps the skill's Active entries only if every
 * condition passes, then InitialTarget and InitialSkillText. Targets get either selection markers,
 * whose clicks arrive in OnSendMainSkillSelectTarget, or preview markers, and random-target skills
 * loop a replay coroutine. All markers live in _predictObjs, so Hide, OnClear and the end of
 * selection can restore the targets.
 */
using System.Collections;
using Battle.Data;
using Common.Settings.TablesV3;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using HeavyDutyInspector;

namespace Battle.View
{
    /// <summary>
    /// 主動技&射擊
    /// </summary>
    public abstract class BVBaseSkillCheckMsg : BVBaseMsg
    {
        [Comment("技能框")]
        public GameObject UIBlock;

        [Comment("主動技名稱")]
        public Text SkillName;

        [Comment("主動技描述")]
        public Text SkillDescribe;

        [Comment("目前選擇的目標")]
        public Text UIRemark;

        [Comment("發動鈕")]
        public Button UseBtn;

        /// <summary>
        /// Stays 0 unless the skill lets the player pick targets; 0 leaves the remark text empty.
        /// </summary>
        protected int _maxSelectNum;
        protected int _skillId;
        protected IBDActionObj _selfObj;
        /// <summary>
        /// Markers currently placed on targets; RestorePredictTarget restores each one and then
        /// empties the list.
        /// </summary>
        protected List<BVMainSkillPredictObj> _predictObjs = new List<BVMainSkillPredictObj>();
        /// <summary>
        /// Targets the player has toggled on, in click order.
        /// </summary>
        protected List<IBVActionObj> _selectTargets = new List<IBVActionObj>();
        /// <summary>
        /// Ids of the skill's Active entries; left empty when any condition fails, and
        /// InitialTarget then shows no targets.
        /// </summary>
        protected List<int> _actives = new List<int>();

        public override IEnumerator Hide(object[] param = null)
        {
            // Stopping this component's coroutines first keeps a running replay from adding
            // markers after they are restored.
            CoroutineV2.StopCoroutinesBy(this, true);
            RestorePredictTarget();
            gameObject.SetActive(false);
            yield break;
        }

        protected void ResetData(int skillId, IBDActionObj self)
        {
            _predictObjs.Clear();
            _selectTargets.Clear();
            _actives.Clear();
            _maxSelectNum = 0;
            _skillId = skillId;
            _selfObj = self;

            SkillTable.AtkSTable.Row data = Common.Settings.PBSettingsV3.Skill.AtkS[_skillId];
            List<SkillDataStruct> active= data.GetStructs();
            int activeNum = 0;

            // Counts every Active entry and keeps the ids whose condition the caster meets;
            // entries of other types are ignored.
            foreach (SkillDataStruct tableData in active)
            {
                switch (tableData.Type)
                {
                    case ActionType.Active:
                        activeNum++;
                        SkillTable.ActiveTable.Row condition = Common.Settings.PBSettingsV3.Skill.Active[tableData.Id];
                        if (BDCondition.Instance(BController.Random).IsEnough(condition.ConditionId, _selfObj))
                        {
                            _actives.Add(tableData.Id);
                        }
                        break;
                }
            }

            // 檢查條件不足
            if (activeNum != _actives.Count)
            {
                // All or nothing: with 3 Active entries of which 2 pass, activeNum is 3 and Count
                // is 2, so the list is emptied.
                _actives.Clear();
            }
        }

        protected void InitialTarget()
        {
            if (_actives.Count > 0)
            {
                SkillTable.AtkSTable.Row data = Common.Settings.PBSettingsV3.Skill.AtkS[_skillId];
                if (data.IsSelectMainSkill)     // 戰鬥技 + 選擇技
                {
                    // The player picks up to SelectNum of the candidates from SelectTargetId; the
                    // targets actually hit are resolved later in CheckSelectFinish.
                    _maxSelectNum = data.SelectNum;
                    List<IBDActionObj> targets = BDTarget.Instance(BController.Random).GetTargetObjs(data.SelectTargetId, _selfObj);
                    ShowTarget(targets, true);
                }
                else                            // 戰鬥技 + 隨機技
                {
                    // Only the first Active entry's target id decides how the preview is drawn.
                    int targetId = Common.Settings.PBSettingsV3.Skill.Active[_actives[0]].TargetId;
                    if (BDTarget.IsRandomType(targetId))
                    {
                        // Random targets are rolled again and redrawn in a loop that runs until
                        // this component's coroutines are stopped, as Hide does.
                        CoroutineV2.Single(Replay()).Start(this);
                    }
                    else
                    {
                        ShowTarget(BDTarget.Instance(BController.Random).GetTargetObjs(targetId, _selfObj), false);
                    }
                }
            }
        }

        protected void InitialSkillText()
        {
            SkillTable.AtkSTable.Row data = Common.Settings.PBSettingsV3.Skill.AtkS[_skillId];
            SkillName.text = data.Name;
            SkillDescribe.text = data.Description;

            UpdateRemark();
        }

        private void UpdateRemark()
        {
            // 備註欄
            if(_maxSelectNum > 0)
            {
                // For example, 1 pick of a limit of 2 shows （ 請指定目標 1/2 ）.
                UIRemark.text = string.Format("（ 請指定目標 {0}/{1} ）", _selectTargets.Count, _maxSelectNum);
            }
            else
            {
                UIRemark.text = string.Empty;
            }
        }

        private void ShowTarget(List<IBDActionObj> targets, bool canSelect)
        {
            // Turns data objects into view objects, dropping those without a view and any
            // duplicates so each target gets one marker.
            List<IBVActionObj> bvObjs = new List<IBVActionObj>();
            foreach (IBDActionObj obj in targets)
            {
                IBVActionObj bvObj = BController.ToBVActionObj(obj);
                if (bvObj != null && !bvObjs.Contains(bvObj))
                {
                    bvObjs.Add(bvObj);
                }
            }

            ShowTarget(bvObjs, canSelect);
        }

        private void ShowTarget(List<IBVActionObj> targets, bool canSelect)
        {
            foreach (IBVActionObj bvObj in targets)
            {
                // Selection markers are stored as prediction markers, so both kinds share one list
                // and one restore path.
                BVMainSkillPredictObj obj = !canSelect ?
                    new BVMainSkillPredictObj(bvObj) :
                    new BVMainSkillSelectObj(bvObj);
                obj.SetParent(gameObject);
                _predictObjs.Add(obj);
            }

            // The skill box is placed by the first target's type alone, lowered for map-block
            // targets.
            if (targets.Count > 0)
            {
                switch (targets[0].ObjType)
                {
                    case BattleTargetType.MapBlock:     // 地圖格目標 (建築/寶藏)
                        UIBlock.transform.localPosition = new Vector3(0, -270);
                        break;
                    default:                            // 角色/怪物目標
                        UIBlock.transform.localPosition = Vector3.zero;
                        break;
                }
            }
            else
            {
                UIBlock.transform.localPosition = Vector3.zero;
            }
        }

        /// <summary>
        /// 重播隨機目標展示
        /// </summary>
        private IEnumerator Replay(List<IBDActionObj> selectTargets = null)
        {
            // Each pass clears the old markers, waits 0.2 s, draws a fresh roll and keeps it 0.8
            // s, so a cycle lasts about one second.
            while (true)
            {
                RestorePredictTarget();
                yield return new WaitForSeconds(0.2f);

                int targetId = Common.Settings.PBSettingsV3.Skill.Active[_actives[0]].TargetId;

                // 隨機目標不會回傳重複的物件
                if (selectTargets == null)
                {
                    ShowTarget(BDTarget.Instance(BController.Random).GetTargetObjs(targetId, _selfObj), false);
                }
                else
                {
                    // After a selection, the player's chosen targets are passed to the lookup
                    // along with the caster.
                    ShowTarget(BDTarget.Instance(BController.Random).GetTargetObjs(targetId, _selfObj, selectTargets), false);
                }

                yield return new WaitForSeconds(0.8f);
            }
        }

        /// <summary>
        /// 恢復原本的目標
        /// </summary>
        private void RestorePredictTarget()
        {
            foreach (BVMainSkillPredictObj obj in _predictObjs)
            {
                obj.Restore();
            }

            _predictObjs.Clear();
        }

        /// <summary>
        /// 檢查選擇是否結束
        /// </summary>
        private void CheckSelectFinish()
        {
            // Selection ends at the limit or when every offered candidate is picked, e.g. a limit
            // of 3 with only 2 candidates ends at 2 picks.
            if (_selectTargets.Count >= _maxSelectNum || _selectTargets.Count >= _predictObjs.Count)
            {
                // Selection markers are swapped for preview markers of the targets resolved from
                // the player's picks, looping if that target id is random.
                RestorePredictTarget();
                List<IBDActionObj> targets = BController.ToBDActionObj(_selectTargets);
                int targetId = Common.Settings.PBSettingsV3.Skill.Active[_actives[0]].TargetId;

                if (BDTarget.IsRandomType(targetId))
                {
                    CoroutineV2.Single(Replay(targets)).Start(this);
                }
                else
                {
                    ShowTarget(BDTarget.Instance(BController.Random).GetTargetObjs(targetId, _selfObj, targets), false);
                }

                // In this class the use button is enabled only here, and OnClear disables it
                // again.
                UseBtn.interactable = true;
            }
        }

        /// <summary>
        /// 戰鬥技+選擇技-選擇目標
        /// </summary>
        /// <param name="param"></param>
        public void OnSendMainSkillSelectTarget(object[] param)
        {
            // param[0] is the clicked target and param[1] its selection marker; clicking a chosen
            // target again deselects it.
            IBVActionObj target = (IBVActionObj)param[0];
            BVMainSkillSelectObj msObj = (BVMainSkillSelectObj)param[1];

            if (_selectTargets.Contains(target))
            {
                _selectTargets.Remove(target);
                msObj.PredictBlock.SetActive(false);
            }
            else
            {
                _selectTargets.Add(target);
                msObj.PredictBlock.SetActive(true);
            }

            UpdateRemark();
            CheckSelectFinish();
        }

        /// <summary>
        /// 重置選擇目標
        /// </summary>
        public void OnClear()
        {
            // 重新選擇
            if (_selectTargets.Count > 0)
            {
                // Does nothing with no picks; otherwise stops any replay, removes the markers and
                // rebuilds every selectable candidate as InitialTarget did.
                CoroutineV2.StopCoroutinesBy(this, true);
                RestorePredictTarget();
                _selectTargets.Clear();

                SkillTable.AtkSTable.Row data = Common.Settings.PBSettingsV3.Skill.AtkS[_skillId];
                List<IBDActionObj> targets = BDTarget.Instance(BController.Random).GetTargetObjs(data.SelectTargetId, _selfObj);
                ShowTarget(targets, true);
                UseBtn.interactable = false;

                UpdateRemark();
            }
        }
    }
}
