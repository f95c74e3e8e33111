namespace Common.Settings
{
    /// <summary>
    /// String table ids (PBSettingsV3.String) of the battle restore messages.
    /// </summary>
    public enum OutStrings
    {
        RESTORE_BATTLE_TIP = 16054,
        RESTORE_BATTLE_ACTION_TIP = 16055,
        RESTORE_BATTLE_FAIL = 16056,
        RESTORE_BATTLE_TEACH_FAIL = 16057,
    }
}
