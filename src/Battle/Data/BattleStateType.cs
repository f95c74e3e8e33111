namespace Battle.Data
{
    /// <summary>
    /// 戰鬥狀態。
    /// Handles are saved as [(int)state, param], so the values are fixed: BattleStart 1, PutDownShape 2,
    /// DumpShape 3, SelectTarget 4 and MainSkill 5 (BattleDataV2.STATE_DATA, BDRestore.AddHandle).
    /// Every state a player move records lies above Nil and below 13, the range BattleDataV2.RunReplay
    /// accepts. BVController.RunReplay accepts them by name, the dump skill, continue and give-up
    /// moves by their old flow names.
    /// </summary>
    public enum BattleStateType
    {
        Nil = 0,
        None = Nil,

        // 玩家操作 (會被記錄)
        BattleStart = 1,
        PutDownShape = 2,
        DumpShape = 3,
        SelectTarget = 4,
        MainSkill = 5,
        EnterDumpSkill = 6,
        CancelDumpSkill = 7,
        Continue = 8,
        GiveUp = 9,
        JumpStep = 10,
        BattleWin = 11,
        StepStart = 12,

        // 舊流程的名稱
        Trigger = EnterDumpSkill,
        EnemyActive = CancelDumpSkill,
        ContinueOrNot = Continue,
        Syste = GiveUp,

        // 流程
        Restore = 13,
        EnemyOpenAction = 14,
        RoundStart = 15,
        CreateShapes = 16,
        RoundStartSkill = 17,
        WaitingForPlayer = 18,
        CollectionGasByPutDown = 19,
        CollectionGasByDump = 20,
        SelfActionStart = 21,
        SelfAction = 22,
        SelfActionEnd = 23,
        EnemyActionStart = 24,
        EnemyAction = 25,
        EnemyActionEnd = 26,
        RoundEnd = 27,
        StepEnd = 28,
        SelfDead = 29,
        EnemyDead = 30,
        BattleLose = 31,
    }
}
