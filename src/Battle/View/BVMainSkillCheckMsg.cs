/*
 * Confirmation dialog for a hero's main skill. Show takes the hero's team order ID and loads the
 * skill against that hero's map block. It prepares targets only when the hero has enough gas, then
 * sets the button and labels. Use hides the dialog and then runs the skill with the chosen
 * targets; Cancel only hides it.
 */
using Battle.Data;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace Battle.View
{
    public class BVMainSkillCheckMsg : BVBaseSkillCheckMsg
    {
        [HeavyDutyInspector.Comment("發動", HeavyDutyInspector.CommentType.Info)]
        public GameObject UIOpen;
        [HeavyDutyInspector.Comment("條件", HeavyDutyInspector.CommentType.Info)]
        public GameObject UICondition;
        [HeavyDutyInspector.Comment("尚須多少氣", HeavyDutyInspector.CommentType.Info)]
        public Text UINeedGas;

        public int TeamOrderID
        {
            get;
            private set;
        }
        public override IEnumerator Show(object[] param = null)
        {
            // param[0] must be a boxed int. It is kept in TeamOrderID because OnUse needs it
            // later.
            this.TeamOrderID = (int)param[0];
            BDHero hero = this.BData.Teams.GetHero(this.TeamOrderID);
            BDMapBlock block = this.BData.Map.GetBlockByHeroOID(this.TeamOrderID);
            ResetData(hero.MainSkillId, block);
            if (hero.IsEnoughGas)
            {
                InitialTarget();
            }
            SetInfo(hero);
            this.gameObject.SetActive(true);
            yield break;
        }
        private void SetInfo(BDHero hero)
        {
            // The four branches are checked in order, so missing gas wins over every other state.
            // Example: MaxGas 5 and Gas 2 show "還需 3" with the button disabled.
            if (hero.IsEnoughGas == false)
            {
                UseBtn.interactable = false;
                UIOpen.SetActive(false);
                UICondition.SetActive(false);
                UINeedGas.transform.parent.gameObject.SetActive(true);
                UINeedGas.text = "還需 " + (hero.MaxGas - hero.Gas);
            }
            else if (_actives.Count == 0)
            {
                UseBtn.interactable = false;
                UIOpen.SetActive(false);
                UICondition.SetActive(true);
                UINeedGas.transform.parent.gameObject.SetActive(false);
            }
            else if (_maxSelectNum > 0)
            {
                // The skill can fire and UIOpen shows, but Use stays disabled while _maxSelectNum
                // is above zero.
                UseBtn.interactable = false;
                UIOpen.SetActive(true);
                UICondition.SetActive(false);
                UINeedGas.transform.parent.gameObject.SetActive(false);
            }
            else
            {
                UseBtn.interactable = true;
                UIOpen.SetActive(true);
                UICondition.SetActive(false);
                UINeedGas.transform.parent.gameObject.SetActive(false);
            }
            InitialSkillText();
        }
        public void OnCancel()
        {
            CoroutineV2.StartCoroutine(Hide());
        }
        public void OnUse()
        {
            CoroutineV2.Serial(
                Hide(),
                BController.RunMainSkill(TeamOrderID, _selectTargets)
                ).Start();
        }
    }
}
