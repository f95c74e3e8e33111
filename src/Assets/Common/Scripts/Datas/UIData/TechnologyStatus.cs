namespace Assets.Common.Scripts.Datas.UIData
{
    /// <summary>
    /// 科技院部隊狀態
    /// </summary>
    public enum TechnologyStatus
    {
        /// <summary>未解鎖</summary>
        LOCK,
        /// <summary>可解鎖</summary>
        CAN_UNLOCK,
        NORMAL,
        /// <summary>可強化</summary>
        EHANCE,
        /// <summary>強化條件未達</summary>
        EHANCE_NOT_YET,
        /// <summary>可進化</summary>
        EVOLUTION,
        /// <summary>進化條件未達</summary>
        EVOLUTION_NOT_YET,
        /// <summary>已達最高階</summary>
        MAX,
    }
}
