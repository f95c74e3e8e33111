/*
 * Averages the attribute rates of a player list into four percentages and forces them to total
 * 100. It shows them as text labels and as bars whose widths are running sums, so the bars stack.
 * Set reuses or creates the component under a parent and then fills it.
 */
using System.Linq;

public class AttributeChance : PlayerBigCardChance {
    public AttributeChance()
    {
    }

    /// <summary>
    /// The prefab is loaded only when no AttributeChance exists anywhere under parent; either way
    /// the new list is applied.
    /// </summary>
    public static AttributeChance Set(UnityEngine.GameObject parent, System.Collections.Generic.List<Common.Players.PlayerDB> playerList)
    {
        var chance = parent.GetComponentInChildren<AttributeChance>();
        if (chance == null)
        {
            var obj = UnityEngine.Resources.Load("Common/Prefab/AttributeChance") as UnityEngine.GameObject;
            chance = parent.ExAddChild(obj).GetComponent<AttributeChance>();
        }
        chance.InitialPlayerAttribute(playerList);
        return chance;
    }

    public void InitialPlayerAttribute(System.Collections.Generic.List<Common.Players.PlayerDB> list)
    {
        var rate = new int[4];
        for (var i = 0; i < list.Count; i++)
        {
            var attribute = list[i].GetAttributeRate();
            rate[0] += attribute.BlueRate;
            rate[1] += attribute.RedRate;
            rate[2] += attribute.GreenRate;
            rate[3] += attribute.YellowRate;
        }

        for (var i = 0; i < rate.Length; i++)
        {
            // Each sum becomes a per-player average rounded by ExRound; for example, sums 150, 50,
            // 60, 40 over 3 players give 50, 16.67, 20 and 13.33 before rounding.
            rate[i] = ((float)rate[i] / (float)list.Count).ExRound();
        }

        Adjust(rate);

        var barScale = 2.28f;
        for (var i = 0; i < 4; i++)
        {
            // Bar i is sized from the rates 0 through i, so at 2.28 per percent a full 100 gives a
            // width of 228.
            var accumulated = 0f;
            for (var j = 0; j <= i; j++)
            {
                accumulated += rate[j];
            }

            puzzleOddTxt[i].text = rate[i].ToString() + "%";
            var rect = puzzleOddBar[i].gameObject.GetComponent<UnityEngine.RectTransform>();
            var size = rect.sizeDelta;
            size.x = accumulated * barScale;
            rect.sizeDelta = size;
        }
    }

    /// <summary>
    /// Rounding can leave the total off 100. The whole difference goes to the first largest entry:
    /// 34, 33, 33, 1 totals 101, so the 34 becomes 33.
    /// </summary>
    private void Adjust(int[] rate)
    {
        var total = 0;
        foreach (var value in rate)
        {
            total += value;
        }

        if (total == 100)
            return;

        var max = rate.Max();
        var index = System.Array.IndexOf(rate, max);
        rate[index] += 100 - total;
    }

    public void OnShowTip()
    {
        TipManager.ShowTip(Tip.TipID.NormalTip, "全隊屬性拼圖產生機率", new UnityEngine.Vector3(159f, 322f, 0f), null);
    }

    public void OnDisable()
    {
    }
}
