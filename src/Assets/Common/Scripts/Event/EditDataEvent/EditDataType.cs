namespace Assets.Common.Scripts.Event.EditDataEvent
{
    /// <summary>
    /// 編輯隊伍介面的事件種類
    /// </summary>
    public enum EditDataType
    {
        /// <summary>切換編輯介面 (EditController.UIType)</summary>
        CHANGE_PLAYER_UI,
        /// <summary>點選兵種</summary>
        CLICK_ARMY_ITEM,
    }
}
