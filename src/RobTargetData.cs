using System.Collections.Generic;
using Common.Players;
using Engine.Resource;

/// <summary>
/// 掠奪對手 (RID153/154 replies): "u" name and the amounts to rob by resource slot 1 to 5,
/// "d" defense rows, "b" the buff items given to every row, "a" the report id of a revenge
/// target ("0" or 0 for none).
/// </summary>
public class RobTargetData
{
    public RobTargetData()
    {
        DefenseLists = new List<PlayerDB>();
        ClearData();
    }

    public bool HasTarget { get; private set; }

    public string Name { get; private set; }

    /// <summary>
    /// 可掠奪數量, keys "1" to "5"
    /// </summary>
    public Json RobNumInfo { get; private set; }

    public int RobNum { get; private set; }

    public List<PlayerDB> DefenseLists { get; private set; }

    public int TotalAbility { get; private set; }

    /// <summary>
    /// 復仇對象的戰報id
    /// </summary>
    public string RevengeId { get; private set; }

    public bool IsRvenge
    {
        get { return !string.IsNullOrEmpty(RevengeId) && RevengeId != "0"; }
    }

    public void SetData(Json data)
    {
        ClearData();
        if (data == null || data["u"] == null)
            return;

        Json user = data["u"];
        Name = (string)user[0];
        if (user[1] != null)
        {
            RobNumInfo = user[1];
            foreach (var item in RobNumInfo)
                RobNum += (int)item.Value;
        }

        Json items = data["b"];
        IResourceItem[] buffs = items == null ? null : ResourceManager.GetResoureItemsFromServer(items);

        Json defense = data["d"];
        for (int i = 0; defense != null && i < defense.Count; i++)
        {
            var player = new ThirdPersonDB(string.Empty, defense[i], buffs);
            DefenseLists.Add(player);
            TotalAbility += player.TotalAbility;
        }

        RevengeId = (string)data["a"] ?? string.Empty;
        HasTarget = true;
    }

    public void ClearData()
    {
        HasTarget = false;
        Name = string.Empty;
        RobNumInfo = new Json();
        RobNum = 0;
        DefenseLists.Clear();
        TotalAbility = 0;
        RevengeId = string.Empty;
    }
}
