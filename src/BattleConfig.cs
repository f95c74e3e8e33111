public class BattleConfig  {

    public static readonly int SHAPE_UNIT_NUM = 9;

    #region 戰鬥場地

    public static readonly int MAP_WIDTH_UNIT_NUM = 7;
    public static readonly int MAP_HEIGHT_UNIT_NUM = 6;
    /// <summary>
    /// Board holds 7 by 6, so 42 units.
    /// </summary>
    public static readonly int MAP_TOTAL_UNIT_NUM = MAP_WIDTH_UNIT_NUM * MAP_HEIGHT_UNIT_NUM;

    /// <summary>
    /// UI 坐標單位寬高
    /// </summary>
    public static readonly int UNIT_WIDTH = 104;
    /// <summary>
    /// A full board row spans 7 × 104 = 728 UI units, and a column 6 × 104 = 624.
    /// </summary>
    public static readonly int UNIT_HEIGHT = 104;

    /// <summary>
    /// 行雲流水一坨一坨移動時間 基準
    /// </summary>
    public static readonly float UNIT_TRAIL_TIME_BASE = 0.05f;

    /// <summary>
    /// 行雲流水一坨一坨移動時間 主角攻擊
    /// </summary>
    public static readonly float UNIT_TRAIL_TIME_ATTACK_ME = 0.05f;

    /// <summary>
    /// 行雲流水一坨一坨移動時間 怪物攻擊
    /// </summary>
    public static readonly float UNIT_TRAIL_TIME_ATTACK_ENEMY = 0.05f;


    #endregion
}
