/*
 * Holds the sprite arrays the battle screen draws from, filled in the Unity inspector, where the
 * HeavyDutyInspector attributes add a grey background and an info note to each field. IconSetting
 * and StateSetting put a sprite on a UI Image by indexing their array with the id or level they
 * are given.
 */
using HeavyDutyInspector;
using UnityEngine;
using UnityEngine.UI;

namespace Battle.View
{
    /// <summary>
    /// Sprite sets for the battle screen. Each Set uses the value itself as the sprite index.
    /// </summary>
    public class BattleSourceManager : BaseSourceManager
    {
        [Background(ColorEnum.Gray)]
        [Comment("地圖屬性方塊 (0無,1藍,2紅,3綠,4黃)", CommentType.Info)]
        public AttributeSetting MapAttributeSetting;

        [Background(ColorEnum.Gray)]
        [Comment("屬性Icon (small)", CommentType.Info)]
        public AttributeSetting AttributeSmallIconSetting;

        [Background(ColorEnum.Gray)]
        [Comment("屬性Icon", CommentType.Info)]
        public AttributeSetting AttributeIconSetting;

        [Background(ColorEnum.Gray)]
        [Comment("屬性血條", CommentType.Info)]
        public AttributeSetting AttributeHpBarSetting;

        [Background(ColorEnum.Gray)]
        [Comment("職業Icon", CommentType.Info)]
        public SepSetting SepIconSetting;

        [Background(ColorEnum.Gray)]
        [Comment("怪物能力Icon", CommentType.Info)]
        public IconSetting AbilityIconSetting;

        [Background(ColorEnum.Gray)]
        [Comment("Buffer Icon", CommentType.Info)]
        public IconSetting BufIconSetting;

        [Background(ColorEnum.Gray)]
        [Comment("狀態等級 (1好,2混合,3壞)", CommentType.Info)]
        public StateSetting StateLevelSetting;

        [System.Serializable]
        public class IconSetting
        {
            public Sprite[] SourceIcon;

            /// <summary>
            /// A null Image is ignored. An iconId outside SourceIcon's bounds throws
            /// IndexOutOfRangeException, so the array has to cover every id passed in.
            /// </summary>
            public void Set(Image obj, int iconId, bool isNativeSize = false)
            {
                if (obj == null)
                    return;

                obj.ExSetSprite(SourceIcon[iconId], isNativeSize);
            }
        }

        [System.Serializable]
        public class StateSetting
        {
            public Sprite[] SourceIcon;

            public void Set(Image obj, BufferStateLevel level, bool isNativeSize = false)
            {
                if (obj == null)
                    return;

                // The enum's integer value is used as the array index, so SourceIcon must be
                // longer than the largest level passed in.
                obj.ExSetSprite(SourceIcon[(int)level], isNativeSize);
            }
        }
    }
}
