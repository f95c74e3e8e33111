/*
 * Drives one hero slot card on the team-edit screen, showing the hero, its army, a background
 * variant and the bonus icons. The static AddCardObj reuses or creates the card under a parent and
 * fills the visuals from a player and army. init separately stores the shared EditUIData, player
 * id, tec id and slot index, and the button and long-press handlers depend on those fields. The
 * handlers write ChangeIndex into the shared data before dispatching CHANGE_PLAYER_UI or opening a
 * big card view. UpdateExtraIcon records IsAnyMatch, which gates OnMatchTip.
 */
using System;
using Assets.Common.Scripts.Datas.UIData;
using Common.Players;
using UnityEngine;
using HeavyDutyInspector;
using UnityEngine.UI;

namespace Assets.Edit.Scripts
{
    class EditHeroCard : PlayerSmallCard
    {
        [Comment("部隊", CommentType.Info)]
        public EditSmallArmy ArmyData;

        /// <summary>
        /// Indexed by match count minus one: element 0 is shown for one match and element 1 for
        /// two, so at least two entries are needed.
        /// </summary>
        [Comment("英雄部隊加成ICON ", CommentType.Info)]
        public GameObject[] ExreaIcons;

        /// <summary>
        /// Two alternating variants chosen by slot index parity in init, so at least two entries
        /// are needed.
        /// </summary>
        [Comment("英雄BG ", CommentType.Info)]
        public GameObject[] HeroBG;

        [Comment("部隊BG ", CommentType.Info)]
        public GameObject[] ArmyBG;

        /// <summary>
        /// Set only by init; every handler below reads these fields.
        /// </summary>
        EditUIData _data;
        string _pid;
        int _tecID;
        int _index;

        /// <summary>
        /// Written by UpdateExtraIcon and read by OnMatchTip; it stays false if AddCardObj never
        /// received a player.
        /// </summary>
        bool IsAnyMatch { get; set; }

        public override PlayerImageSize ImageSize
        {
            get
            {
                // Requests the big image size from the base card instead of the small one.
                return PlayerImageSize.Big;
            }
        }

        public void init(
            EditUIData data, 
            string pid, int tecID, int index)
        {
            this._data = data;
            this._pid = pid;
            this._tecID = tecID;
            this._index = index;

            // Hides every variant first so that only the one chosen below stays visible when a
            // card is re-initialised.
            this.HeroBG.ForEach(c => c.SetActive(false));
            this.ArmyBG.ForEach(c => c.SetActive(false));

            // Alternates backgrounds by slot, for example index 3 gives 1 and index 4 gives 0.
            int colorIndex = index % 2;
            this.HeroBG[colorIndex].SetActive(true);
            this.ArmyBG[colorIndex].SetActive(true);
        }


        public static EditHeroCard AddCardObj(GameObject parent,
            global::Common.Players.PlayerBase player, PlayerNewArmy army)
        {
            // Reuses a card already under the parent, so repeated calls refresh one card instead
            // of stacking new ones.
            EditHeroCard editHeroCard = parent.GetComponentInChildren<EditHeroCard>();

            if (editHeroCard == null)
            {
                // No card exists yet, so one is instantiated from the Resources prefab.
                var asset = Resources.Load("Edit/Prefab/EditHeroCard", typeof(GameObject)) as GameObject;
                var card = parent.ExAddChild(asset);
                editHeroCard = card.GetComponent<EditHeroCard>();
            }

            if (player != null)
            {
                editHeroCard.ResetUI(player, null);
                editHeroCard.setUIActive(true);
                editHeroCard.setPlayerImagePosition(player);
                editHeroCard.SetPosition();
                editHeroCard.UpdateExtraIcon(player, army);
            }
            else
            {
                // With no player, the image and attribute are hidden and the name, born and level
                // texts are cleared, but the army is still set below.
                editHeroCard.setUIActive(false);
            }

            editHeroCard.SetArmy(army);
            // The armyName label shows the player's TotalAbility, or stays empty when the slot has
            // no player.
            editHeroCard.transform.FindChild("armyName").gameObject.GetComponent<Text>().text = player != null ? player.TotalAbility.ToString() : string.Empty;

            return editHeroCard;
        }

        private void UpdateExtraIcon(global::Common.Players.PlayerBase player, PlayerNewArmy army)
        {
            // Clears all icons so a weaker match never leaves an earlier icon lit.
            this.ExreaIcons.ForEach(c => c.SetActive(false));

            // Counts attribute and Sep matches between hero and army, for example both equal gives
            // 2 and lights ExreaIcons[1].
            int matchCount = 0;
            if (army != null && player != null)
            {
                if (player.Attribute == army.Attribute)
                {
                    matchCount++;
                }
                if (player.Sep == army.Sep)
                {
                    matchCount++;
                }
                if (matchCount > 0)
                {
                    this.ExreaIcons[matchCount - 1].SetActive(true);
                }
            }

            // Set even when army or player is null, so the tip is off for incomplete slots.
            this.IsAnyMatch = matchCount > 0;
        }

        private void SetArmy(PlayerNewArmy army)
        {
            this.ArmyData.SetArmy(army);
        }

        void setPlayerImagePosition(global::Common.Players.PlayerBase player)
        {
            UIImage.rectTransform.localPosition = player.HeadPosition;
        }

        void setUIActive(bool status)
        {
            UIImage.transform.gameObject.SetActive(status);
            UIAttribute.transform.gameObject.SetActive(status);
            if (!status)
            {
                UIName.text = string.Empty;
                UIBorn.text = string.Empty;
                UILevel.text = string.Empty;
            }
        }

        public void BtnHero()
        {
            // ChangeIndex must be written before dispatching so the hero page knows which slot to
            // replace.
            this._data.ChangeIndex = this._index;
            this._data.EditEvent.DispatchCallback(Common.Scripts.Event.EditDataEvent.EditDataType.CHANGE_PLAYER_UI, new object[] { 
                EditController.UIType.Hero 
            });
        }

        public void BtnArmy()
        {
            this._data.ChangeIndex = this._index;
            this._data.EditEvent.DispatchCallback(Common.Scripts.Event.EditDataEvent.EditDataType.CHANGE_PLAYER_UI, new object[] { 
                EditController.UIType.Army   
            });
        }

        public void OnLongPress()
        {
            // Long press is ignored during the team-edit tutorial step.
            if (global::Common.Data.PBDatas.UserData.TutorialId == TutorialStep.EDIT_TEAM)
            {
                return;
            }

            if (this._pid.ExIsNullOrEmpty())
            {
                return;
            }

            // Looks the player up in the temporary team data, so unsaved edits are reflected.
            global::Common.Players.PlayerDB player = this._data.TempTeamDats.GetPlayerFromTempData(this._pid);
            if (player == null)
            {
                return;
            }

            player.AddBigCardObj(MainControl.NowCanvas);
            this._data.ChangeIndex = _index;
        }

        public void OnLongPressArmy()
        {
            // A tec id of 0 is treated as a slot with no army, so nothing opens.
            if (this._pid.ExIsNullOrEmpty() || this._tecID == 0)
            {
                return;
            }

            var player = this._data.TempTeamDats.GetPlayerFromTempData(this._pid);
            player.PlayerArmy().AddBigCardObj(MainControl.NowCanvas, new object[] { player });

            this._data.ChangeIndex = this._index;
        }

        public void OnMatchTip()
        {
            if (this.IsAnyMatch == false)
            {
                return;
            }

            // The tip is placed at the parent's local x with a fixed y of -360.
            TipManager.ShowTip(global::Tip.TipID.NormalTip, global::Common.Settings.PBSettingsV3.String[1070].Msg, 
                new Vector2(this.transform.parent.localPosition.x, -360f));
        }
    }
}
