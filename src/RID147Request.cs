using Engine.Net;

public class RID147Request : BaseRequestV2
{
    public RID147Request(
        int CID,
        int comChipAmount
        )
    {
        Json rc1820 = new Json();
        rc1820.IsArray = true;
        // Parameter order is item ID first, then amount.
        rc1820[0] = CID;
        rc1820[1] = comChipAmount;
        SingleValue = rc1820;
    }

    [JsonIgnore]
    public override int Rid
    {
        get { return (int)NetDataType.BuyShopItem; }
    }

    public override Json GetDebugData()
    {
        Json rc1821 = new Json();
        rc1821.IsArray = true;
        rc1821[0] = Rid;
        rc1821[1] = 0;
        Json rc1822 = new Json();
        rc1821[2] = rc1822;
        return rc1821;
    }
 }
