/*
 * Win sub-panel that shows star reward chests and bonus chests, then opens them in two timed
 * waves. Initial builds star slots from StarItemsV2 and Type2 chests from BonusItems, hiding the
 * panel for either list that is null. ShowImplementation opens the stars, waits 0.2 s and opens
 * the bonuses. When a bonus item was of AWAKE type, it then opens the awake result panel for that
 * item.
 */
using Common.MaterialItem;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using HeavyDutyInspector;

namespace Battle.View
{
    public class BVWinBonusMsg : BVBaseWinSubMsg
    {
        [Comment("Star寶箱介面", CommentType.Info)]
        public GameObject UIStarPanel;

        [Comment("Star寶箱內容", CommentType.Info)]
        public GameObject StarContent;

        [Comment("Star寶箱資源", CommentType.Info)]
        public GameObject SourceStarAward;

        [Comment("Bonus寶箱介面", CommentType.Info)]
        public GameObject UIBonusPanel;

        [Comment("Bonus寶箱內容", CommentType.Info)]
        public GameObject BonusContent;

        private IResourceItem _awakeItem;
        private List<BVStarAwardObj> _starAwards = new List<BVStarAwardObj>();
        private List<BVOpenTreasure> _bonusAwards = new List<BVOpenTreasure>();

        public override void Initial(object[] param)
        {
            RID190Result result = (RID190Result)param[0];

            CreateStarItem(result.StarItemsV2);
            CreateBonusItem(result.BonusItems);

            //如果沒有獲得任何星星
            if(result.StarItemsV2 == null && result.BonusItems != null)
            {
                // This runs only when there is no star list but there are bonuses. The bonus panel
                // and its content move to fixed local positions, so no room is kept for the hidden
                // star panel.
                UIBonusPanel.transform.localPosition = new Vector3(0,280,0);
                BonusContent.transform.localPosition = new Vector3(0, -20, 0);
            }
        }

        protected override IEnumerator ShowImplementation()
        {
            gameObject.SetActive(true);

            yield return new WaitForSeconds(0.5f);
            for (int i = 0; i < _starAwards.Count; i++)
            {
                _starAwards[i].Open();
            }

            yield return new WaitForSeconds(0.2f);
            for (int i = 0; i < _bonusAwards.Count; i++)
            {
                _bonusAwards[i].Open();
            }

            yield return new WaitForSeconds(0.6f);
            if (_awakeItem != null)
            {
                yield return new WaitForSeconds(0.5f);
                // The cast to AwakeItemBase relies on AWAKE-type items being of that class.
                EvolutionResultPanel.CreateAwake((AwakeItemBase)_awakeItem);
            }
        }

        protected override IEnumerator HideImplementation()
        {
            MsgAnimator.Play("BattleWinPanel_Out");
            yield break;
        }

        private void CreateStarItem(List<BVStarItem> starItems)
        {
            if (starItems != null)
            {
                for (int i = 0; i < starItems.Count; i++)
                {
                    // Null entries are skipped without a slot, and an empty but non-null list
                    // still shows the star panel.
                    if(starItems[i] != null)
                    {
                        BVStarAwardObj starContent = StarContent.ExAddChild(SourceStarAward).GetComponent<BVStarAwardObj>();
                        starContent.SetData(starItems[i]);
                        _starAwards.Add(starContent);
                    }
                }
                UIStarPanel.SetActive(true);
            }
            else
            {
                UIStarPanel.SetActive(false);
            }            
        }

        private void CreateBonusItem(IResourceItem[] bonusItems)
        {
            if (bonusItems != null)
            {
                for (int i = 0; i < bonusItems.Length; i++)
                {
                    // Bonus chests always use TreasureType.Type2, whatever the item is.
                    BVOpenTreasure opentreasure = BVOpenTreasure.Create(BonusContent, TreasureType.Type2, bonusItems[i]);
                    _bonusAwards.Add(opentreasure);

                    // If several bonus items are AWAKE, only the last one is kept, since each
                    // overwrites _awakeItem.
                    if (bonusItems[i].ResourceType == ResourceItemType.AWAKE)
                    {
                        _awakeItem = (IResourceItem)bonusItems[i];
                    }
                }

                UIBonusPanel.SetActive(true);
            }
            else
            {
                UIBonusPanel.SetActive(false);
            }
        }
    }
}
