/*
 * On Awake, builds one sample hero card from the inspector's player and army config ids and adds
 * it under Container. The null check on EditObj keeps a second card from being added.
 */
using static Common.Data.PBDatas;
using Common.Players;
using DG.Tweening;
using UnityEngine;
using Assets.Edit.Scripts;

namespace GuideBook.ContextPage
{
    public class GBContextPageEditTeam02 : MonoBehaviour
    {

        public GameObject Container;

        public int PlayerConfigId;

        public int ArmyConfigId;


        private EditHeroCard EditObj;

        void Awake()
        {
            if (EditObj == null)
            {
                PlayerBase player = new PlayerBase(PlayerConfigId, 2, 1, 1);
                PlayerNewArmy ChoseArmy = new PlayerNewArmy(ArmyConfigId);
                EditObj = EditHeroCard.AddCardObj(Container, player, ChoseArmy);
            }
            
        }
    }
}
