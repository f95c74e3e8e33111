/*
 * On Awake, builds an army card from the inspector's CardId, Born and Level and passes it to
 * AddObj with the chosen display type.
 */
using static Common.Data.PBDatas;
using HeavyDutyInspector;
using UnityEngine;

namespace GuideBook
{
    public class GuideBookArmy : GuideBookItemBase
    {
        [Comment("卡片 id", CommentType.Info)]
        public int CardId;

        [Comment("轉生次數", CommentType.Info)]
        public int Born;

        [Comment("要顯示的物件類型(icon, 大卡, 小卡)", CommentType.Info)]
        public ItemGameObjectType gameObjectType;

        [Comment("卡片等級", CommentType.Info)]
        public int Level = 1;

        

        void Awake()
        {
            var newArmy = new Common.Players.PlayerNewArmy(CardId, Born, Level);
            if (newArmy == null)
                return;

            AddObj(newArmy, gameObjectType);
        }
    }
}
