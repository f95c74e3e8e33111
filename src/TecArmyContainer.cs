/*
 * Draws one army slot: a star icon, a grass effect and the army's doll in its wait pose, all
 * grayed when drawDark is set.
 */
using Common.Players;
using Engine.Utility;
using UnityEngine;
using UnityEngine.UI;
using HeavyDutyInspector;

public class TecArmyContainer : MonoBehaviour
{
    [Comment("部隊星星", CommentType.Info)]
    public Image UIStar;
    [Comment("部隊定位點", CommentType.Info)]
    public GameObject Container;
    [Comment("部隊草皮", CommentType.Info)]
    public UguiFx Grass;

    //=================
    public void SetArmy(PlayerNewArmy army, bool drawDark)
    {
        // A null army leaves the slot as it was.
        if (army == null)
        {
            return;
        }
        
        MainControl.Instance.SourceManager.StarIconSetting.Set(UIStar, army.Star);

        if (drawDark)
        {
            // Grass is optional; the doll is drawn even without it.
            if(Grass)
            Grass.Fx=UguiFxName.Gray;
            army.AddDollObj(Container, UguiFxName.Gray, PlayerDollAction.Wait);
        }
        else
        {
            if(Grass)
            Grass.Fx=UguiFxName.None;
            army.AddDollObj(Container, UguiFxName.None,PlayerDollAction.Wait);
        }

    }
    //==================
    public void Clear()
    {
        // Removes only the doll under Container; the star image and grass effect keep their last
        // state.
        Container.ExRemoveAllChildren();
    }
}
