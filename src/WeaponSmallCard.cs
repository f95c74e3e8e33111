/*
 * Shows a weapon card with its image, the puzzle texture from ImgURL and its name. Item must be a
 * PlayerWeaponBase, and both textures are cleared when the card is reset.
 */
using Common.Players;
using Engine.Utility;
using UnityEngine;
using UnityEngine.UI;
using HeavyDutyInspector;

public class WeaponSmallCard : BaseResourceObj
{
    [Comment("兵器底版拼圖Icon", CommentType.Info)]
    public RawImage PuzzleIcon;
    [Comment("兵器圖", CommentType.Info)]
    public RawImage UIImage;
    [Comment("Name", CommentType.Info)]
    public Text UIName;

    //InitialUIInfo
    protected override void InitialUIInfo()
    {
        base.InitialUIInfo();

        // The direct cast throws InvalidCastException if this card is given any item that is not a
        // PlayerWeaponBase.
        PlayerWeaponBase weaponBase = (PlayerWeaponBase)Item;
        
        //Image
        weaponBase.AddCardImage(PlayerImageSize.Small, UIImage);
        //PuzzleIcon
        SetTexture(PuzzleIcon, weaponBase.ImgURL, 1);
        //Name
        SetTextContent(UIName, weaponBase.Name);
    }

    protected override void ClearUIInfo()
    {
        base.ClearUIInfo();
        ClearTexture(UIImage);
        ClearTexture(PuzzleIcon);
    }
}
