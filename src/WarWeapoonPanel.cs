using Common.Players;
using UnityEngine;

/// <summary>
/// 武裝畫面: opened from the team check for one team slot; returning destroys it and runs the
/// back action.
/// </summary>
public class WarWeapoonPanel : MonoBehaviour
{
    private System.Action _backAction;

    /// <summary>隊伍索引</summary>
    public int TeamIndex { get; private set; }

    /// <summary>助戰好友的角色 (沒有助戰時為 null)</summary>
    public PlayerDB TargetPlayer { get; private set; }

    public static WarWeapoonPanel Create(GameObject parent, System.Action backAction, int teamIndex, PlayerDB targetPlayer)
    {
        GameObject prefab = Resources.Load("BattleReady/Prefab/WarWeapoonPanel", typeof(GameObject)) as GameObject;
        WarWeapoonPanel panel = parent.ExAddChild(prefab).GetComponent<WarWeapoonPanel>();
        panel._backAction = backAction;
        panel.TeamIndex = teamIndex;
        panel.TargetPlayer = targetPlayer;
        return panel;
    }

    public void OnReturn()
    {
        Destroy(this.gameObject);
        _backAction();
    }
}
