namespace Battle.View
{
    /// <summary>受擊點 (Out01..Out06 are the six tip points around a monster)</summary>
    public enum HipPointType
    {
        Center = 0,
        Out01 = 1,
        Out02 = 2,
        Out03 = 3,
        Out04 = 4,
        Out05 = 5,
        Out06 = 6,
    }

    /// <summary>
    /// 戰鬥訊息介面; the name also gives the prefab, "Battle/Msg/BV" + name.
    /// </summary>
    public enum BattleMsgType
    {
        MissionStartMsg,
        MainSkillCheckMsg,
        DumpSkillCheckMsg,
        ComboMsg,
        WaveMsg,
        ActiveSkillMsg,
        InfoMsg,
        FloorInfoMsg,
        SettingMsg,
        SupportMsg,
        WinMsg,
        LoseMsg,
        WarningMsg,
        AttributeGuideMsg,
        BossTalkMsg,
    }

    /// <summary>英雄職業卡 (the value is the card id sent in team data)</summary>
    public enum JobType
    {
        ChuUnKi_1201 = 1201,
        GamerBoy_2202 = 2202,
        Magician_3303 = 3303,
        Knight_3402 = 3402,
    }
}
