/*
 * Battle info panel for PVE and tutorial battles. Initial writes the map, jigsaw and battle names
 * once. Show refreshes the star conditions each time the panel opens.
 */
using UnityEngine;
using Battle.Data;
using UnityEngine.UI;
using Common.Settings;

namespace Battle.View
{
    public class BVPVEInfoPanel : BVBaseInfoMsg
    {
        [HeavyDutyInspector.Comment("地圖名稱", HeavyDutyInspector.CommentType.Info)]
        public Text UIMapName;
        [HeavyDutyInspector.Comment("拼圖名稱", HeavyDutyInspector.CommentType.Info)]
        public Text UIJigsawName;
        [HeavyDutyInspector.Comment("關卡名稱", HeavyDutyInspector.CommentType.Info)]
        public Text UIBattleName;
        [HeavyDutyInspector.Comment("星星們", HeavyDutyInspector.CommentType.Info)]
        public Text[] UIStar;
        [HeavyDutyInspector.Comment("Star介面", HeavyDutyInspector.CommentType.Info)]
        public GameObject UIStarPanel;
        [HeavyDutyInspector.Comment("無Star介面", HeavyDutyInspector.CommentType.Info)]
        public GameObject UINoStarPanel;

        public override void Initial()
        {
            UIMapName.text = BData.Info.MapName;
            UIJigsawName.text = BData.Info.JigsawName;
            UIBattleName.text = BData.Info.BattleName;
        }

        public override void Show(object[] param = null)
        {
            // With no star conditions, the no-star panel is shown instead.
            if (BData.Info.StarNum > 0)
            {
                // One text per UIStar slot; a slot with no star data is blanked. For example,
                // three slots with two stars leave the third empty.
                for (int i = 0; i < UIStar.Length; ++i)
                {
                    var star = BData.Info.GetStarData(i);
                    if (star != null)
                    {
                        UIStar[i].text = star.Name;
                    }
                    else
                    {
                        UIStar[i].text = string.Empty;
                    }
                }

                UIStarPanel.SetActive(true);
                UINoStarPanel.SetActive(false);
            }
            else
            {
                UIStarPanel.SetActive(false);
                UINoStarPanel.SetActive(true);
            }
            
        }
    }
}
