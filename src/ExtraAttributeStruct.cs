/*
 * Copies a player's Hp, Atk and Def into citadel stats, and derives ratios from a position index
 * and a same-attribute member count by reading entries of the Fixed settings table.
 */
using System;
public class ExtraAttributeStruct
{
    private int Index { get; set; }
    private int SameAttributeMember { get; set; }

    public Common.Players.PlayerDB Player { get; private set; }


    public ExtraAttributeStruct(Common.Players.PlayerDB player, int nIndex, int sameAttribute)
    {
        Player = player;
        Index = nIndex;
        SameAttributeMember = sameAttribute;
        // Runs last so Player is set; calling it again resets the citadel stats to the player's
        // current values.
        InitialExtraAttribute();
    }

    public int HpCitadel { get; private set; }
    public int AtkCitadel { get; private set; }
    public int DefCitadel { get; private set; }

    public void InitialExtraAttribute()
    {
        HpCitadel = Player.Hp;
        AtkCitadel = Player.Atk;
        DefCitadel = Player.Def;
    }

    private bool IsExtraMiddle
    {
        get
        {
            // True for Index 1, 4, 7 and so on; Index 0 gives -1 here, so it is false.
            int value = (Index - 1) % 3;
            return value == 0;
        }
    }

    private int ExtraMiddleRatio
    {
        get
        {
            if (!IsExtraMiddle)
            {
                return 0;
            }
            // Uses the same key as ExtraStepRatio, so non-middle positions get 0 instead.
            return (int)Common.Settings.PBSettingsV3.Fixed[4100 + Step].Value;
        }
    }

    private int Step
    {
        get
        {
            // Index 0 to 2 gives Step 1 and 3 to 5 gives Step 2; Index 4 reads key 4102.
            int value = (Index / 3) + 1;
            return value;
        }
    }

    private int ExtraStepRatio
    {
        get
        {
            return (int)Common.Settings.PBSettingsV3.Fixed[4100 + Step].Value;
        }
    }

    private int ExtraAttributeRatio
    {
        get
        {
            if (SameAttributeMember == 0)
            {
                return 0;
            }
            // Three members read entry 4105 and multiply its value by three.
            return SameAttributeMember * (int)Common.Settings.PBSettingsV3.Fixed[4105].Value;
        }
    }
}
