/*
 * Maps a profession enum value straight to a sprite index and puts that sprite into an Image.
 */
using HeavyDutyInspector;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 職業來源 (0無,1戰,2衛,3弓,4法,5牧)
/// </summary>
[System.Serializable]
public class SepSetting
{
    [Comment("職業來源 (0無,1戰,2衛,3弓,4法,5牧)", CommentType.Info)]
    public Sprite[] SourceIcon;

    public void Set(Image obj, PlayerSep1 sep, bool isNativeSize = false)
    {
        if (obj == null)
            return;

        // There is no offset here, so the enum value 0 uses SourceIcon[0].
        obj.ExSetSprite(SourceIcon[(int)sep], isNativeSize);
    }
}
