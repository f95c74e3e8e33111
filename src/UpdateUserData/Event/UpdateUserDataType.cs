/*
 * Names the kinds of player-data change an event can carry. NONE is 0 and the rest count upward in
 * declaration order, so inserting a member shifts every value after it.
 */
namespace UpdateUserData.Event
{
    /// <summary>
    /// 玩家資料變動的事件種類, dispatched by UserData through UpdateUserDataEvent.
    /// </summary>
    public enum UpdateUserDataType
    {
        NONE = 0,
        /** 金钱徽记 */
        GOLD,
        /** 苔光石 */
        MONEY,
        /** 体力 */
        STAMINA,
        STAMINA_EXTRA_TIME,
        CROSS_KEY,
        CROSS_KEY_EXTRA_TIME,
        ROB_POINT,
        ROB_POINT_EXTRA_TIME,
        INTERNAL,
        INTERNAL_EXTRA_TIME,
        OFFICE_POINT,
        OFFICE_POINT_EXTRA_TIME,
        FRIEND_STONE,
        TOKEN,
        LEVEL,
        FRAME,
        PACKET,
        JIGSAW_ADD,
        JIGSAW_REMOVE,
        BATTLE_COUNT_OVER,
        ADS_COOLCOUNT_OVER
    }
}
