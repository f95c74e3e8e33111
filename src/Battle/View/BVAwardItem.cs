/*
 * Holds one reward for the battle-win screens: a treasure type paired with a resource item, both
 * fixed at construction. The star variant always uses TreasureType.Type1 and adds a first-time
 * flag.
 */
using Common.MaterialItem;

namespace Battle.View
{
    public class BVAwardItem
    {
        public TreasureType Type
        {
            get;
            private set;
        }

        public IResourceItem Item
        {
            get;
            private set;
        }

        public BVAwardItem(TreasureType type, IResourceItem item)
        {
            Type = type;
            Item = item;
        }
    }

    public class BVStarItem : BVAwardItem
    {
        public bool IsFirstTime
        {
            get;
            private set;
        }

        public BVStarItem(bool isFirstTime, IResourceItem item) : base(TreasureType.Type1, item)
        {
            IsFirstTime = isFirstTime;
        }
    }
}
