/*
 * Reads one side's line-up from server Json. It clears both lists and builds a ThirdPersonDB for
 * each attack and defense entry with the shared buffs. It then appends the friend after the attack
 * rows and stores the weapon id.
 */
using System.Collections.Generic;
using Common.Players;
using Engine.Resource;

/// <summary>
/// 戰報中一方的攻防陣容: "a" attack rows, "f" the helping friend, "d" defense rows, "b" the
/// buff items given to every row, "w" the weapon.
/// </summary>
public class CrossAtkDefData
{
    public CrossAtkDefData()
    {
        AttackLists = new List<PlayerDB>();
        DefenseLists = new List<PlayerDB>();
    }

    public List<PlayerDB> AttackLists { get; private set; }

    public List<PlayerDB> DefenseLists { get; private set; }

    public int WeapoinId { get; private set; }

    public void SetData(Json data)
    {
        AttackLists.Clear();
        DefenseLists.Clear();

        Json items = data["b"];
        // The buffs stay null when data["b"] is null, and the same array goes to every attack and
        // defense row.
        IResourceItem[] buffs = items == null ? null : ResourceManager.GetResoureItemsFromServer(items);

        Json attack = data["a"];
        for (int i = 0; i < attack.Count; i++)
        {
            AttackLists.Add(new ThirdPersonDB(string.Empty, attack[i], buffs));
        }

        if (data["f"] != null)
        {
            // The friend is built without the buffs and always sits last in AttackLists.
            AttackLists.Add(new ThirdPersonDB(data["f"]));
        }

        Json defense = data["d"];
        for (int i = 0; i < defense.Count; i++)
        {
            DefenseLists.Add(new ThirdPersonDB(string.Empty, defense[i], buffs));
        }

        WeapoinId = (int)data["w"];
    }

    public void ClearData()
    {
        AttackLists.Clear();
        DefenseLists.Clear();
        WeapoinId = 0;
    }
}
