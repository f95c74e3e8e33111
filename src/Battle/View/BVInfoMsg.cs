/*
 * Shows an info popup for the battle object the player selected. Show hides all five detail
 * panels, writes the name and the attribute icon, then chooses which panels to fill from the
 * model's runtime type. The types are a map block carrying a hero or an army, a standalone hero
 * record, or a monster. Hero-on-map and monster views use the tall layout with the state panel.
 * Armies use the short layout and also get the state panel; standalone heroes use the short layout
 * without it. OnClear empties the buffer list and hides the popup.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using Battle.Data;
using System.Collections.Generic;

namespace Battle.View
{
    public class BVInfoMsg : BVBaseMsg
    {
        [HeavyDutyInspector.Comment("內容", HeavyDutyInspector.CommentType.Info)]
        public Transform Content;
        [HeavyDutyInspector.Comment("外框", HeavyDutyInspector.CommentType.Info)]
        public RectTransform Block;
        [HeavyDutyInspector.Comment("名稱", HeavyDutyInspector.CommentType.Info)]
        public Text UIName;
        [HeavyDutyInspector.Comment("屬性+職業Icon位置", HeavyDutyInspector.CommentType.Info)]
        public GameObject IconASPoint;
        [HeavyDutyInspector.Comment("四維資訊", HeavyDutyInspector.CommentType.Info)]
        public BVInfoAbilityMsg InfoAbility;
        [HeavyDutyInspector.Comment("英雄資訊", HeavyDutyInspector.CommentType.Info)]
        public BVInfoHeroMsg InfoHero;
        [HeavyDutyInspector.Comment("部隊資訊", HeavyDutyInspector.CommentType.Info)]
        public BVInfoArmyMsg InfoArmy;
        [HeavyDutyInspector.Comment("怪物資訊", HeavyDutyInspector.CommentType.Info)]
        public BVInfoMonsterMsg InfoMonster;
        [HeavyDutyInspector.Comment("狀態資訊", HeavyDutyInspector.CommentType.Info)]
        public BVInfoStateMsg InfoState;

        /// <summary>
        /// The caller must pass the inspected object as param[0]; anything that is not an
        /// IBDActionObj fails on the cast.
        /// </summary>
        public override System.Collections.IEnumerator Show(object[] param = null)
        {
            // Every detail panel is switched off first so that nothing filled for a previously
            // inspected target is left showing.
            InfoAbility.gameObject.SetActive(false);
            InfoHero.gameObject.SetActive(false);
            InfoArmy.gameObject.SetActive(false);
            InfoMonster.gameObject.SetActive(false);
            InfoState.gameObject.SetActive(false);


            var model = (IBDActionObj)param[0];
            SetBaseInfo(model);

            // A map block is described by the player object standing on it. A block with no
            // BDMapPlayerObj gets only the name and icon.
            if (model.ExIsFrom(typeof(BDMapBlock)))
            {
                var block = (BDMapBlock)model;
                var obj = block.GetMapObj<BDMapPlayerObj>();
                if (obj != null)
                {
                    if (obj.BDPlayerObj.ExIsFrom(typeof(BDHeroObj)))
                    {
                        var hero = (BDHeroObj)obj.BDPlayerObj;
                        // A hero on the map gets the tall layout, with its ability, hero and state
                        // sections; the true flags select the fuller variants.
                        SetSize(true);
                        InfoAbility.SetInfo(hero);
                        InfoHero.SetInfo(hero.BDHero, true);
                        InfoState.SetInfo(hero, true);
                    }
                    else if (obj.BDPlayerObj.ExIsFrom(typeof(BDArmyObj)))
                    {
                        var army = (BDArmyObj)obj.BDPlayerObj;
                        // Armies use the short layout but still get a state section, filled in its
                        // small layout.
                        SetSize(false);
                        InfoAbility.SetInfo(army);
                        InfoArmy.SetInfo(army);
                        InfoState.SetInfo(army, false);
                    }
                }
            }
            else if (model.ExIsFrom(typeof(BDHero)))
            {
                // A hero record that is not on the map has no state section, so InfoState stays
                // hidden.
                var hero = (BDHero)model;
                SetSize(false);
                InfoAbility.SetInfo(hero);
                InfoHero.SetInfo(hero, false);
            }
            else if (model.ExIsFrom(typeof(BDMonsterObj)))
            {
                var monster = (BDMonsterObj)model;
                SetSize(true);
                InfoAbility.SetInfo(monster);
                InfoMonster.SetInfo(monster);
                InfoState.SetInfo(monster, true);
            }
            else
            {
                // An unsupported type is only logged; the popup still opens, showing just the name
                // and icon.
                DebugEx.LogError("開啟未知型態的介面 :", model.GetType());
            }


            gameObject.SetActive(true);

            yield break;
        }

        public void OnClear()
        {
            // Zeroing the row count keeps the buffer list from holding rows for the target that is
            // being closed.
            InfoState.BufferGroup.itemCount = 0;
            CoroutineV2.StartCoroutine(Hide());
        }

        /////// private

        private void SetBaseInfo(IBDActionObj model)
        {
            // For map blocks the icon's attribute comes from the owning player, while Sep always
            // comes from the model itself.
            UIName.text = model.ObjName;
            if (model.ExIsFrom(typeof(BDMapBlock)))
            {
                var block = (BDMapBlock)model;
                var obj = block.GetMapObj<BDMapPlayerObj>();
                if (obj != null)
                {
                    MainControl.Instance.SourceManager.SetIconAS(IconASPoint, obj.BDPlayerObj.Player.Attribute, model.Sep);
                }
            }
            else
            {
                MainControl.Instance.SourceManager.SetIconAS(IconASPoint, model.Attribute, model.Sep);
            }
        }

        /// <summary>
        /// The tall layout keeps the content at its origin in a block 1010 high. The short layout
        /// raises the content by 38 and shrinks the block to 620.
        /// </summary>
        private void SetSize(bool isBig)
        {
            if (isBig)
            {
                Content.localPosition = Vector3.zero;
                Block.sizeDelta = new Vector2(750f, 1010f);
            }
            else
            {
                Content.localPosition = new Vector3(0f, 38f, 0f);
                Block.sizeDelta = new Vector2(750f, 620f);
            }
        }


    }
}
