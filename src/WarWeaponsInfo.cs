using Common.Settings;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 牌組中一個隊伍的武裝欄位: shows the name of the weapon the team carries (WeaponID 0 is none).
/// </summary>
public class WarWeaponsInfo : MonoBehaviour
{
    [HeavyDutyInspector.Comment("武裝名稱", HeavyDutyInspector.CommentType.Info)]
    public Text UIName;

    /// <summary>隊伍索引 (PlayerData 的牌組)</summary>
    public int TeamIndex;

    public void UpdateWeaponItem()
    {
        int weaponId = Common.Data.PBDatas.PlayerData.GetPlayerTeamDatas(TeamIndex).WeaponID;
        UIName.text = weaponId != 0 ? PBSettingsV3.Card.Weapon[weaponId].Name : string.Empty;
    }
}
