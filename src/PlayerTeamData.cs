using static Common.Data.PBDatas;
using Common.Players;
using System.Collections.Generic;

public class PlayerTeamData
{
    /// <summary>
    /// Slot count scanned by HeroOrderIds; the other loops use PlayerId.Count instead.
    /// </summary>
    public static readonly int MAX_HERO_IN_TEAM = 5;
    public int WeaponID { get; set; }
    /// <summary>
    /// True when UserData reports more than zero of the item WeaponID, so it follows the current
    /// inventory on each read.
    /// </summary>
    public bool HasWeapon { get { return UserData.GetWeaponItemNum(WeaponID) > 0; } }

    /// <summary>
    /// Yields 0 when the weapon is not held, e.g. WeaponID 7 with a count of 0 gives 0.
    /// </summary>
    public int TryGetWeaponID { get { return HasWeapon ? WeaponID : 0; } }
    public int WeaponFocus { get; set; }

    /// <summary>
    /// Indexed by slot order and read back as player id strings; TecId is indexed by the same
    /// orders.
    /// </summary>
    public Json PlayerId { get; set; }
    public Json TecId { get; set; }

    public PlayerTeamData(Json heros, Json tecIDs)
    {
        PlayerId = heros;
        TecId = tecIDs;
    }

    public bool IsLawful {
        get {
            return true;
        }
    }

    /// <summary>
    /// Lists the slot orders among 0 to 4 whose PlayerId entry is non-null, e.g. entries at 0 and 2
    /// give [0, 2].
    /// </summary>
    public IList<int> HeroOrderIds {
        get {
            IList<int> orders = new List<int>();
            for (int i = 0; i < MAX_HERO_IN_TEAM; i++) {
                if (PlayerId[i] != null) {
                    orders.Add(i);
                }
            }
            return orders;
        }
    }

    public virtual void SetPlayerHero(int order, string playerId)
    {
        PlayerId[order] = playerId;
    }

    public virtual void SetPlayerTecArmy(int order, int tecID)
    {
        TecId[order] = tecID;
    }

    public PlayerDB GetPlayerHero(int order)
    {
        // An order past the end of PlayerId gives null rather than an index error.
        if (order >= PlayerId.Count) return null;
        string playerId = (string)PlayerId[order];
        return PlayerData.GetPlayerByPlayerId(playerId);
    }

    public PlayerDB[] GetPlayerHeros()
    {
        // One entry per PlayerId slot, each resolved through PlayerData in slot order.
        PlayerDB[] playerDb = new PlayerDB[PlayerId.Count];
        for (int i = 0; i < playerDb.Length; i++)
            playerDb[i] = PlayerData.GetPlayerByPlayerId((string)PlayerId[i]);

        return playerDb;
    }

    public PlayerNewArmy GetPlayerArmy(int order)
    {
        // Builds a new army object from the slot's tec id on every call.
        return new PlayerNewArmy((int)TecId[order]);
    }

    /// <summary>
    /// Sums TotalAbility over every slot, skipping slots whose lookup returns null.
    /// </summary>
    public int GetTotalAbilityByHero {
        get {
            int totalAbility = 0;
            for (int i = 0; i < PlayerId.Count; i++) {
                var player = GetPlayerHero(i);
                if (player != null)
                    totalAbility += player.TotalAbility;
            }
            return totalAbility;
        }
    }

    /// <summary>
    /// Same walk as GetTotalAbilityByHero, summing Atk.
    /// </summary>
    public int GetTotalAtkByHero {
        get {
            int totalAbility = 0;
            for (int i = 0; i < PlayerId.Count; i++) {
                var player = GetPlayerHero(i);
                if (player != null)
                    totalAbility += player.Atk;
            }
            return totalAbility;
        }
    }

    /// <summary>
    /// Same walk, summing Def.
    /// </summary>
    public int GetTotalDefByHero {
        get {
            int totalAbility = 0;
            for (int i = 0; i < PlayerId.Count; i++) {
                var player = GetPlayerHero(i);
                if (player != null)
                    totalAbility += player.Def;
            }
            return totalAbility;
        }
    }
}
