/*
 * Fills a team prefab's hero slots and weapon slot with small cards. addObject loads the prefab
 * under a parent for a given list and weapon. SetTeamInfo takes a saved team and an optional
 * friend, and it also records TeamIndex, which OnClickWeapon sends upward. Both paths end in
 * SetPlayers, which clears every slot before filling it.
 */
using System.Collections.Generic;
using Common.Players;
using HeavyDutyInspector;
using UnityEngine;

/// <summary>
/// 出戰陣容: the heroes of a battle team (the helping friend last) and its weapon. A weapon
/// click asks the screen above to open the weapon panel for this team
/// (OnSendIntoWeaponMessage).
/// </summary>
public class WarTeamGroup : MonoBehaviour
{
    [Comment("英雄位置 (最後一格為好友)", CommentType.Info)]
    public GameObject[] HeroPos;

    [Comment("武裝位置", CommentType.Info)]
    public GameObject WeaponPos;

    [Comment("詳細資訊", CommentType.Info)]
    public GameObject InfoObj;

    public List<PlayerDB> Players { get; private set; }

    public int WeaponId { get; private set; }

    public int TeamIndex { get; private set; }

    public static GameObject addObject(GameObject parent, List<PlayerDB> lists = null, int weaponId = 0, bool showInfo = true)
    {
        GameObject prefab = Resources.Load("Team/Prefab/WarTeamGroup", typeof(GameObject)) as GameObject;
        GameObject go = parent.ExAddChild(prefab);
        WarTeamGroup group = go.GetComponent<WarTeamGroup>();
        group.InfoObj.SetActive(showInfo);
        // A null list becomes an empty one, so every slot is cleared; on this path TeamIndex keeps
        // its default of 0.
        group.SetPlayers(lists ?? new List<PlayerDB>(), weaponId);
        return go;
    }

    /// <summary>
    /// 顯示玩家的第 index 隊 (friend may be null).
    /// </summary>
    public void SetTeamInfo(PlayerTeamData team, FriendData friend, int index)
    {
        TeamIndex = index;
        var players = new List<PlayerDB>();
        foreach (var player in team.GetPlayerHeros())
        {
            if (player != null)
            {
                players.Add(player);
            }
        }
        if (friend != null && friend.Player != null)
        {
            // The friend is added after the non-null heroes, so it takes the last slot only when
            // every earlier slot is filled; with fewer heroes it takes the next free slot.
            players.Add(friend.Player);
        }
        SetPlayers(players, team.TryGetWeaponID);
    }

    private void SetPlayers(List<PlayerDB> players, int weaponId)
    {
        Players = players;
        WeaponId = weaponId;
        for (int i = 0; i < HeroPos.Length; i++)
        {
            HeroPos[i].ExRemoveAllChildren();
            // Players beyond HeroPos.Length get no slot, and slots beyond players.Count stay
            // empty.
            if (i < players.Count)
            {
                players[i].AddSmallCardObj(HeroPos[i]);
            }
        }
        WeaponPos.ExRemoveAllChildren();
        // Weapon id 0 means no weapon, so the weapon slot stays empty.
        if (weaponId != 0)
        {
            new PlayerWeaponBase(weaponId).AddSmallCardObj(WeaponPos);
        }
    }

    public void OnClickWeapon()
    {
        // TeamIndex is sent as the only element of an object[], and a missing receiver is not an
        // error.
        SendMessageUpwards("OnSendIntoWeaponMessage", new object[] { TeamIndex }, SendMessageOptions.DontRequireReceiver);
    }
}
