/*
 * Names why a main-menu button shines and the events the main menu dispatches.
 */
namespace Common.Data
{
    /// <summary>
    /// 主選單按鈕閃爍的原因
    /// </summary>
    public enum MainMenuBtnShineType
    {
        GUIDE_MISSION,
        DAILY_TASK,
    }

    /// <summary>
    /// 主選單事件
    /// </summary>
    public enum MainMenuEventType
    {
        SHINE,
        STOP_SHINE,
        CROSS_BATTLE_COUNT,
    }
}
