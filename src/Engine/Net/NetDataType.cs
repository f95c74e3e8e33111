namespace Engine.Net
{
    /// <summary>
    /// Request ids named by purpose; each value is the RID of the request that returns it as its Rid.
    /// </summary>
    public enum NetDataType
    {
        GetMissionListInfo = 117,
        CollectionBonus = 123,
        ExpTransfor = 127,
        BubbleSelfSearch = 128,
        BubbleFriendSearch = 129,
        AsherAdvance = 141,
        GetBonusList = 142,
        BonusAsherAdvance = 143,
        TryWearAsher = 144,
        GoShopTimeStone = 146,
        BuyShopItem = 147,
        AttackPlaceList = 151,
        AttackPlaceFriendList = 152,
        HeroBattleBegin = 153,
        PvP = 154,
        FriendQuestion = 155,
        Challengelist = 156,
        PvPFriend = 157,
        PvpAccept = 158,
        ChipExchangeV2 = 175,
    }
}
