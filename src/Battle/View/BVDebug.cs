/*
 * Debug panel that edits the static BattleParam settings while a battle runs. Awake copies the
 * current flags into the toggles and opens the Flag tab. Toggle and input-field callbacks write
 * their values straight back to BattleParam, so the change reaches whatever reads those fields
 * afterwards. Other buttons play or stop music, or start a jump-step or direct-win coroutine on
 * the battle controller and then hide the panel.
 */
using UnityEngine;
using System;
using Cyrevio.UI;
using UnityEngine.UI;
using Battle;
using Common.Audio;

namespace Battle.View
{
    public class BVDebug : MonoBehaviour
    {
        public GameObject MusicPanel;
        public GameObject FlagPanel;
        public GameObject TimePanel;

        public Toggle TogEqualAttributes;
        public Toggle TogSelfAttributes;
        public Toggle TogShowCh;
        public Toggle TogShowAllChEveryTime;
        public Toggle TogShowArmyActions;
        public Toggle TogRunComboWithAttack;
        public Toggle TogShowAllInfo;
        public Toggle TogShowFiveLine;
        public Toggle TogChangeFuture;

        /// <summary>
        /// Always forwards to the BVController singleton, so it can only be used once that instance
        /// exists.
        /// </summary>
        public BVController BController
        {
            get { return BVController.Instance; }
        }

        void Awake()
        {
            // Only these six toggles are synced from BattleParam; the other toggle fields keep
            // whatever state the scene gives them.
            TogEqualAttributes.isOn = BattleParam.IsEqualAttributes;
            TogShowArmyActions.isOn = BattleParam.IsShowArmyActions;
            TogRunComboWithAttack.isOn = BattleParam.IsRunComboWithAttack;
            TogShowAllChEveryTime.isOn = BattleParam.IsShowAllChEveryTime;
            TogShowAllInfo.isOn = BattleParam.IsShowAllInfo;
            TogChangeFuture.isOn = BattleParam.IsChangeFuture;
            // Opening on Flag shows the toggles first; ChangeTab hides the other two panels.
            ChangeTab("Flag");
        }

        public void OnTabButton(TabButton btn)
        {
            // The tab is chosen by the button's GameObject name, which must be exactly "Music",
            // "Flag" or "Time" to show a panel.
            ChangeTab(btn.name);
        }

        void ChangeTab(string scheme)
        {
            // All three panels are hidden first so at most one is visible; an unrecognised scheme
            // leaves them all hidden.
            MusicPanel.SetActive(false);
            FlagPanel.SetActive(false);
            TimePanel.SetActive(false);

            if (scheme.Equals("Music"))
            {
                MusicPanel.SetActive(true);
            }
            else if (scheme.Equals("Flag"))
            {
                FlagPanel.SetActive(true);
            }
            else if (scheme.Equals("Time"))
            {
                TimePanel.SetActive(true);
            }
        }

        public void OnPlayMusic1()
        {
            PBAudio.Play(AudioID.BG_MS1);
        }

        public void OnPlayMusic2()
        {
            PBAudio.Play(AudioID.BG_MS2);
        }

        public void OnStopMusic()
        {
            PBAudio.StopMusic();
        }

        public void OnEqualAttributes(bool equal)
        {
            // Each toggle handler logs the new value and stores it in the matching static
            // BattleParam flag; nothing else is refreshed here.
            DebugEx.Log("OnEqualAttributes : ", equal);
            BattleParam.IsEqualAttributes = equal;
        }

        public void OnShowAllChEveryTime(bool equal)
        {
            DebugEx.Log("OnShowAllChEveryTime : ", equal);
            BattleParam.IsShowAllChEveryTime = equal;
        }

        public void OnShowArmyActions(bool equal)
        {
            DebugEx.Log("OnShowArmyActions : ", equal);
            BattleParam.IsShowArmyActions = equal;
        }

        public void OnRunComboWithAttack(bool equal)
        {
            DebugEx.Log("OnRunComboWithAttack : ", equal);
            BattleParam.IsRunComboWithAttack = equal;
        }

        public void OnShowAllInfo(bool equal)
        {
            DebugEx.Log("OnShowAllInfo : ", equal);
            BattleParam.IsShowAllInfo = equal;
        }

        public void OnChangeFuture(bool equal)
        {
            DebugEx.Log("OnChangeFuture : ", equal);
            BattleParam.IsChangeFuture = equal;
        }

        public void OnQuick()
        {
            // Runs the controller's jump-step routine through CoroutineV2, then closes this debug
            // panel.
            CoroutineV2.Single(BController.RunJumpStep()).Start();
            gameObject.SetActive(false);
        }

        public void OnClear()
        {
            // Starts the direct-win routine the same way and closes the panel.
            CoroutineV2.StartCoroutine(BController.RunDirectWin());
            gameObject.SetActive(false);
        }

        public void OnPlayTimeRate(string value)
        {
            DebugEx.Log("PlayTimeRate : ", value);
            // Convert.ToSingle parses with the current culture; text that is not a number,
            // including an empty field, throws FormatException before the assignment, so the old
            // value stays. PlayTimeRate scales trail durations in BVEffectManager, so 2 doubles
            // them.
            BattleParam.PlayTimeRate = Convert.ToSingle(value);
        }

        public void OnComboTime(string value)
        {
            DebugEx.Log("ComboTime : ", value);
            // The same parsing rule applies to each of the time fields below.
            BattleParam.ComboTime = Convert.ToSingle(value);
        }

        public void OnComboLineTime(string value)
        {
            DebugEx.Log("ComboLineTime : ", value);
            BattleParam.ComboLineTime = Convert.ToSingle(value);
        }

        public void OnArrayMainActiveTime(string value)
        {
            DebugEx.Log("ArrayMainActiveTime : ", value);
            BattleParam.ArrayMainActiveTime = Convert.ToSingle(value);
        }

        public void OnArraySupportActiveTime(string value)
        {
            DebugEx.Log("ArraySupportActiveTime : ", value);
            BattleParam.ArraySupportActiveTime = Convert.ToSingle(value);
        }

        public void OnLightBallTime(string value)
        {
            DebugEx.Log("LightBallTime : ", value);
            BattleParam.LightBallTime = Convert.ToSingle(value);
        }

        public void OnChTime(string value)
        {
            DebugEx.Log("ChTime : ", value);
            BattleParam.ChTime = Convert.ToSingle(value);
        }

        public void OnTrailUnitTime(string value)
        {
            DebugEx.Log("TrailUnitTime : ", value);
            // In BVEffectManager this is seconds per world unit of trail travel: 0.1 over a
            // distance of 5 gives 0.5 s before PlayTimeRate is applied.
            BattleParam.TrailUnitTime = Convert.ToSingle(value);
        }

        public void OnCancel()
        {
            // Cancel only hides the panel; values already changed stay in BattleParam.
            gameObject.SetActive(false);
        }
    }
}
