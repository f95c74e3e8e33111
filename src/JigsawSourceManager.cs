/*
 * Holds inspector sprite sets for jigsaw type, buff region and treasure chest. Each set lives in a
 * nested serializable class whose Set method picks a sprite by enum value and puts it on an Image
 * through ExSetSprite. All three Set methods subtract one from the enum's underlying value before
 * indexing, so an enum value of 1 maps to the first array slot.
 */
using UnityEngine;
using UnityEngine.UI;

public class JigsawSourceManager : BaseSourceManager
{
    /// <summary>
    /// 拼圖類型(主線/支線)
    /// </summary>
    [HeavyDutyInspector.Comment("拼圖類型(主線/支線)", HeavyDutyInspector.CommentType.Info)]
    [HeavyDutyInspector.Background(ColorEnum.Gray)]
    public JigsawTypeSetting JgBgSetting;

    /// <summary>
    /// Buff區域背景(全域/區域)
    /// </summary>
    [HeavyDutyInspector.Comment("Buff區域背景(全域/區域)", HeavyDutyInspector.CommentType.Info)]
    [HeavyDutyInspector.Background(ColorEnum.Gray)]
    public BuffRegionTypeSetting RegionBgSetting;

    [HeavyDutyInspector.Background(ColorEnum.Gray)]
    [HeavyDutyInspector.Comment("寶箱類型資源(1金2銀3銅)", HeavyDutyInspector.CommentType.Info)]
    public TreasureTypeSetting TreasureBgSetting;


    [System.Serializable]
    public class JigsawTypeSetting
    {
        [HeavyDutyInspector.Comment("拼圖類型 (0主線,1支線)", HeavyDutyInspector.CommentType.Info)]
        public Sprite[] SourceIcon;

        public void Set(Image obj, JigsawType type, bool isNativeSize = false)
        {
            // A JigsawType whose underlying value is 1 selects SourceIcon[0]; value 2 selects
            // SourceIcon[1].
            obj.ExSetSprite(SourceIcon[((int)type - 1)], isNativeSize);
        }
    }

    [System.Serializable]
    public class BuffRegionTypeSetting
    {
        [HeavyDutyInspector.Comment("區域背景 (1全域,2區域)", HeavyDutyInspector.CommentType.Info)]
        public Sprite[] SourceIcon;

        public void Set(Image obj, BuffRegionType type, bool isNativeSize = false)
        {
            // A BuffRegionType value of 2 selects SourceIcon[1].
            obj.ExSetSprite(SourceIcon[((int)type - 1)], isNativeSize);
        }
    }

    [System.Serializable]
    public class TreasureTypeSetting
    {
        [HeavyDutyInspector.Comment("寶箱類型(關閉)資源(1金2銀3銅)", HeavyDutyInspector.CommentType.Info)]
        public Sprite[] SourceCloseIcon;

        [HeavyDutyInspector.Comment("寶箱類型(打開)資源(1金2銀3銅)", HeavyDutyInspector.CommentType.Info)]
        public Sprite[] SourceOpenIcon;

        public void Set(Image obj, FootholdTreasureType type, bool status = false, bool isNativeSize = false)
        {
            // When status is false the closed-chest array is used, and when it is true the
            // open-chest array is used. For example, a type value of 2 with status true shows
            // SourceOpenIcon[1].
            Sprite[] source = !status ? SourceCloseIcon : SourceOpenIcon;
            obj.ExSetSprite(source[((int)type - 1)], isNativeSize);
        }
    }
}
