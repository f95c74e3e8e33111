using UnityEngine;
using UnityEngine.UI;
using Common.Players;

/// <summary>
///  武器圖示
/// </summary>
public class WeaponIcon : StructUI<PlayerWeaponBase>
{

}
